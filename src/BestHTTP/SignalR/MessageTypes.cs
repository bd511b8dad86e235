/*
 * Kinds of SignalR server messages, from keep-alives that are ignored through data, batched,
 * result, failure and method-call messages to progress reports.
 */
using System;

namespace BestHTTP.SignalR
{
    #region MESSAGE TYPES

    /// <summary>
    /// Values run in declaration order from KeepAlive 0 to Progress 6; IServerMessage.Type reports
    /// one of them.
    /// </summary>
    public enum MessageTypes
    {
        /// <summary>
        /// When this message arrives it must be ignored.
        /// </summary>
        KeepAlive,

        /// <summary>
        /// Data contain incremental update or other pertinent changes that should be integrated into the application state.
        /// </summary>
        Data,

        /// <summary>
        /// It combines many to-be process messagesed into one transmition.
        /// </summary>
        Multiple,

        /// <summary>
        /// Data contain the result of a client to server call. 
        /// </summary>
        Result,

        /// <summary>
        /// Data contain information about a server failure to process client messages or execute server invocations.
        /// </summary>
        Failure,

        /// <summary>
        /// Data contain a request from the server for the client to execute a method.
        /// </summary>
        MethodCall,

        /// <summary>
        /// Progress report for a long running operation.
        /// </summary>
        Progress
    }

    #endregion
}
