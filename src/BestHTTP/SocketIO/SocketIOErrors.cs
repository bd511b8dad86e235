/*
 * Socket.IO error codes with explicit values 0 to 5; User is the last.
 */
namespace BestHTTP.SocketIO
{
    /// <summary>
    /// Socket.IO specific error codes.
    /// </summary>
    public enum SocketIOErrors
    {
        UnknownTransport = 0,
        UnknownSid = 1,
        BadHandshakeMethod = 2,
        BadRequest = 3,
        Internal = 4,
        User = 5
    }
}
