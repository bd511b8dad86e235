namespace BestHTTP.SignalR
{
    /// <summary>
    /// Called after an HTTPRequest for sending is created, but before it is dispatched to the server. The connection automatically add an onUpgraded callback.
    /// </summary>
    /// <param name="req">The new request. At this point it's state is Initial.</param>
    /// <param name="type">The transpor type of the request.</param>
    public delegate void OnPrepareRequestDelegate(Connection connection, HTTPRequest req, RequestTypes type);
}
