/*
 * SignalR protocol versions stored as a byte; Protocol_2_0 is zero.
 */
namespace BestHTTP.SignalR
{
    public enum ProtocolVersions : byte
    {
        Protocol_2_0,
        Protocol_2_1,
        Protocol_2_2
    }
}
