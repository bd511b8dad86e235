using System;

namespace BestHTTP.SignalR
{
    /// <summary>
    /// Type of the HTTP request.
    /// </summary>
    public enum RequestTypes
    {
        /// <summary>
        /// Initial request that determines which transport to use
        /// </summary>
        Negotiate,

        /// <summary>
        /// The initial request, response doesn't ends
        /// </summary>
        Connect,

        /// <summary>
        /// First long-poll, response must end
        /// </summary>
        Start,

        /// <summary>
        /// Consequent long-poll, response must end
        /// </summary>
        Poll,

        /// <summary>
        /// Send operation
        /// </summary>
        Send,

        /// <summary>
        /// Reconnect operation
        /// </summary>
        Reconnect,

        /// <summary>
        /// Used when closing the connection
        /// </summary>
        Abort,

        /// <summary>
        /// Ping
        /// </summary>
        Ping
    }
}
