namespace BestHTTP
{
    /// <summary>
    /// Common interface for protocol handlers.
    /// </summary>
    public interface IProtocol
    {
        /// <summary>
        /// Has the protocol closed?
        /// </summary>
        bool IsClosed { get; }

        /// <summary>
        /// Immediately called by each Http- or WebSocketResponse after a successful connection handshake.
        /// </summary>
        void HandleEvents();
    }
}
