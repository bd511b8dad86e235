/*
 * A SignalR hub contract: bound to a Connection, it sends client messages through Call, which
 * returns a bool, and answers whether a message id was sent. It receives method calls and server
 * messages and can be closed.
 */
using System;
using BestHTTP.SignalR;

namespace BestHTTP.SignalR.Hubs
{
    /// <summary>
    /// Common interface for Hubs.
    /// </summary>
    public interface IHub
    {
        Connection Connection { get; set; }

        bool Call(BestHTTP.SignalR.Messages.ClientMessage msg);

        bool HasSentMessageId(UInt64 id);

        void Close();

        void OnMethod(BestHTTP.SignalR.Messages.MethodCallMessage msg);

        void OnMessage(BestHTTP.SignalR.Messages.IServerMessage msg);
    }
}
