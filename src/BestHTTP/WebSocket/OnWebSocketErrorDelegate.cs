/*
 * An error callback passing the WebSocket and the thrown exception.
 */
using System;
using BestHTTP.WebSocket;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketErrorDelegate(WebSocket webSocket, Exception ex);
}
