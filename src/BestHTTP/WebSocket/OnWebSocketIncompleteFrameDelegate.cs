/*
 * A callback receiving a WebSocket and the frame reader of an incomplete frame.
 */
using BestHTTP.WebSocket.Frames;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketIncompleteFrameDelegate(WebSocket webSocket, WebSocketFrameReader frame);
}
