namespace BestHTTP.SocketIO.Transports
{
    /// <summary>
    /// The state machine states of a transport.
    /// </summary>
    public enum TransportStates
    {
        /// <summary>
        /// Performing the initial request.
        /// </summary>
        Connecting,

        /// <summary>
        /// Performing the follow-up connection steps.
        /// </summary>
        Opening,

        /// <summary>
        /// Fully connected and able to send and receive messages.
        /// </summary>
        Open,

        /// <summary>
        /// Closed. This state can be reached by local or by remote demand too.
        /// </summary>
        Closed,

        /// <summary>
        /// Pausing its communication. This is only for XHRPolling transport.
        /// </summary>
        Paused,
    }
}
