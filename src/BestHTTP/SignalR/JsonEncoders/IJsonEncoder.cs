/*
 * A pluggable JSON codec: Encode serializes any object, and DecodeMessage returns a dictionary
 * with string keys.
 */
using System.Collections;
using System.Collections.Generic;

using BestHTTP.Forms;

namespace BestHTTP.SignalR.JsonEncoders
{
    public interface IJsonEncoder
    {
        string Encode(object obj);
        IDictionary<string, object> DecodeMessage(string json);
    }
}
