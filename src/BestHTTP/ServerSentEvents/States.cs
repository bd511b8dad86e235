namespace BestHTTP.ServerSentEvents
{
    /// <summary>
    /// EventSource state machine.
    /// </summary>
    public enum States
    {
        /// <summary>
        /// This is the initial state of the EventSource.
        /// </summary>
        Initial,

        /// <summary>
        /// Waiting for the response from the server.
        /// </summary>
        Connecting,

        /// <summary>
        /// Connected to the server and messages can be received.
        /// </summary>
        Open,

        /// <summary>
        /// Waiting to reconnect after a retry time.
        /// </summary>
        Retrying,

        /// <summary>
        /// Closing.
        /// </summary>
        Closing,

        /// <summary>
        /// Closed. After this state none of the reconnect are available, it only can be reastablished by a new Open call.
        /// </summary>
        Closed
    }
}
