/*
 * A Socket.IO event handler given the socket, the packet and any number of arguments.
 */
namespace BestHTTP.SocketIO.Events
{
    public delegate void SocketIOCallback(Socket socket, Packet packet, params object[] args);
}
