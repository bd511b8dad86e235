/*
 * A JSON codec converting between strings and lists of objects.
 */
using System.Collections.Generic;

namespace BestHTTP.SocketIO.JsonEncoders
{
    public interface IJsonEncoder
    {
        List<object> Decode(string json);
        string Encode(List<object> obj);
    }
}
