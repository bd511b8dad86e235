/*
 * A callback receiving a WebSocket and the raw bytes of a binary message.
 */
namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketBinaryDelegate(WebSocket webSocket, byte[] data);
}
