namespace BestHTTP.SignalR
{
    /// <summary>
    /// Called when the connection is closed.
    /// </summary>
    public delegate void OnClosedDelegate(Connection connection);
}
