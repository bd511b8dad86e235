using BestHTTP.Extensions;

namespace BestHTTP
{
    /// <summary>
    /// Parameter is the recycled connection.
    /// </summary>
    internal delegate void HTTPConnectionRecycledDelegate(ConnectionBase conn);
}
