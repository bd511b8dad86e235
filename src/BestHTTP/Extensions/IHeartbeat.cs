/*
 * A contract for objects updated on a heartbeat, given a TimeSpan difference on each update.
 */
using System;

namespace BestHTTP.Extensions
{
    /// <summary>
    /// Common interface for time/heartbeat based updates.
    /// </summary>
    public interface IHeartbeat
    {
        void OnHeartbeatUpdate(TimeSpan dif);
    }
}
