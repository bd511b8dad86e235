/*
 * A close callback given the 16-bit close code and the message text.
 */
using BestHTTP.WebSocket;
using System;

namespace BestHTTP.WebSocket
{
    public delegate void OnWebSocketClosedDelegate(WebSocket webSocket, UInt16 code, string message);
}
