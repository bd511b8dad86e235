/*
 * A callback receiving a WebSocket and a text message string.
 */
using BestHTTP.WebSocket;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketMessageDelegate(WebSocket webSocket, string message);
}
