namespace BestHTTP.SignalR
{
    /// <summary>
    /// This event is called when an error occurred in the connection while in a state that cannot be recovered.
    /// </summary>
    public delegate void OnErrorDelegate(Connection connection, string error);
}
