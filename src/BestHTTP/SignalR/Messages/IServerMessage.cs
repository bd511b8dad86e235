/*
 * Server messages report their MessageTypes kind and fill themselves from decoded data through
 * Parse.
 */
using System;

namespace BestHTTP.SignalR.Messages
{
    /// <summary>
    /// Interface for all message thats received from the server
    /// </summary>
    public interface IServerMessage
    {
        MessageTypes Type { get; }

        void Parse(object data);
    }
}
