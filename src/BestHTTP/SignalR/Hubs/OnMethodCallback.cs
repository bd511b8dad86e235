/*
 * A callback given a hub and the method call message it received.
 */
using BestHTTP.SignalR;

namespace BestHTTP.SignalR.Hubs
{
    public delegate void OnMethodCallCallbackDelegate(Hub hub, BestHTTP.SignalR.Messages.MethodCallMessage methodCall);
}
