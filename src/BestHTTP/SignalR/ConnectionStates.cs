/*
 * SignalR connection states in declaration order: Initial, Authenticating, Negotiating,
 * Connecting, Connected, then Reconnecting after a loss and Closed as the end.
 */
namespace BestHTTP.SignalR
{
    /// <summary>
    /// States of the SignalR connection.
    /// </summary>
    public enum ConnectionStates
    {
        /// <summary>
        /// Initial state.
        /// </summary>
        Initial,
        /// <summary>
        /// Value 1, between Initial and Negotiating.
        /// </summary>
        Authenticating,

        /// <summary>
        /// The client connects and gets some information about the server.
        /// </summary>
        Negotiating,

        /// <summary>
        /// Connecting state.
        /// </summary>
        Connecting,

        /// <summary>
        /// Connected. The client and server are connected and any messages can be sent and received.
        /// </summary>
        Connected,

        /// <summary>
        /// The connection is in the process of re-establishing a connection after a partial or full connection loss.
        /// </summary>
        Reconnecting,

        /// <summary>
        /// The SignalR instance is closed. No further step is possible.
        /// </summary>
        Closed
    }
}
