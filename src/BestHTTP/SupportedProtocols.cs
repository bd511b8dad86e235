/*
 * Protocol kinds the library tells apart; Unknown is the zero default.
 */
namespace BestHTTP
{
    /// <summary>
    /// Known and supported protocol types.
    /// </summary>
    public enum SupportedProtocols
    {
        Unknown,
        HTTP,
        WebSocket,
        ServerSentEvents
    };
}
