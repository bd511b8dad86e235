namespace BestHTTP.SignalR
{
    /// <summary>
    /// Will be called when the client receive a non-hub message from the server.
    /// </summary>
    public delegate void OnNonHubMessageDelegate(Connection connection, object data);
}
