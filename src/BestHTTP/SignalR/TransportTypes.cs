/*
 * The three SignalR transports; WebSocket is the zero default.
 */
namespace BestHTTP.SignalR
{
    public enum TransportTypes
    {
        WebSocket,
        ServerSentEvents,
        LongPoll
    }
}
