namespace BestHTTP.SignalR
{
    /// <summary>
    /// Implement this to get state update from a connection.
    /// </summary>
    public delegate void OnStateChanged(Connection connection, ConnectionStates oldState, ConnectionStates newState);
}
