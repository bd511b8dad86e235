/*
 * An acknowledgement handler with the same socket, packet and arguments shape.
 */
namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOAckCallback(Socket socket, Packet packet, params object[] args);
}
