using System;

namespace BestHTTP.Logger
{
    /// <summary>
    /// Logging levels.
    /// </summary>
    public enum Loglevels
    {
        /// <summary>
        /// All messages will be written, including internal debug messages.
        /// </summary>
        All,

        /// <summary>
        /// Information and greater log messages will be logged.
        /// </summary>
        Information,

        /// <summary>
        /// Warning, Error and Exception level messages will be logged.
        /// </summary>
        Warning,

        /// <summary>
        /// Error and Exception level messages will be logged.
        /// </summary>
        Error,

        /// <summary>
        /// Only exception level messages will be logged.
        /// </summary>
        Exception,

        /// <summary>
        /// On this level HTTPManager won't write any log messages.
        /// </summary>
        None
    }
}
