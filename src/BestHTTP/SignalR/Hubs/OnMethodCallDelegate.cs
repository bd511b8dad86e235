namespace BestHTTP.SignalR.Hubs
{
    /// <summary>
    /// Called when the hub receives a method call from the server.
    /// </summary>
    public delegate void OnMethodCallDelegate(Hub hub, string method, params object[] args);
}
