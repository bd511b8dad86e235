using System;

namespace BestHTTP.WebSocket.Frames
{
    /// <summary>
    /// Represent a WebSocket frame that is sent or received.
    /// </summary>
    public interface IWebSocketFrameWriter
    {
        /// <summary>
        /// WebSocket frame type.
        /// </summary>
        WebSocketFrameTypes Type { get; }

        /// <summary>
        /// Encoded raw data of the frame.
        /// </summary>
        byte[] Get();
    }
}
