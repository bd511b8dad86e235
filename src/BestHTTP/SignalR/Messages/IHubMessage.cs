/*
 * A contract exposing a read-only 64-bit invocation id for hub messages.
 */
using System;

namespace BestHTTP.SignalR.Messages
{
    public interface IHubMessage
    {
        UInt64 InvocationId
        {
            get;
        }
    }
}
