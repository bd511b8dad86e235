namespace BestHTTP.SignalR
{
    /// <summary>
    /// Called when the connection is connected to the server.
    /// </summary>
    public delegate void OnConnectedDelegate(Connection connection);
}
