using BestHTTP.SignalR.Messages;

namespace BestHTTP.SignalR.Hubs
{
    /// <summary>
    /// Called when the client receives a Failure message from the server.
    /// </summary>
    public delegate void OnMethodFailedDelegate(Hub hub, ClientMessage originalMessage, FailureMessage error);
}
