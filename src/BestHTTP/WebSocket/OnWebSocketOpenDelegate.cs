/*
 * A callback receiving the WebSocket when it opens.
 */
using BestHTTP.WebSocket;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketOpenDelegate(WebSocket webSocket);
}
