// Stand-in for the sproto C# library (SpObject, SpRpc, SpRpcResult, SpRpcOp): the values the old version builds and
// reads, and a packet of its own instead of sproto's schema encoding: one request or response as UTF-8 JSON
// {"op","proto","session","arg"}. NetUtil puts a 4-byte big-endian length before each packet on the socket.
using System;
using System.Collections.Generic;
using System.IO;
using System.Text.Json;

public class SpObject
{
    public enum ArgType { Null, Int, Boolean, String, Array, Table }

    public ArgType type;
    object value;

    // Table: key, value, key, value…; Array: the items; other types: the value.
    public SpObject(ArgType type, params object[] args)
    {
        this.type = type;
        if (type == ArgType.Table)
        {
            Dictionary<string, SpObject> table = new Dictionary<string, SpObject>();
            for (int i = 0; i + 1 < args.Length; i += 2)
                table[(string)args[i]] = Wrap(args[i + 1]);
            value = table;
        }
        else if (type == ArgType.Array)
        {
            List<SpObject> list = new List<SpObject>();
            foreach (object a in args)
                list.Add(Wrap(a));
            value = list;
        }
        else if (args.Length > 0)
            value = args[0];
    }

    static SpObject Wrap(object v)
    {
        if (v is SpObject s)
            return s;
        if (v == null)
            return new SpObject(ArgType.Null);
        if (v is bool)
            return new SpObject(ArgType.Boolean, v);
        if (v is string)
            return new SpObject(ArgType.String, v);
        return new SpObject(ArgType.Int, Convert.ToInt64(v));
    }

    // A table's field, or null when it has none.
    public SpObject this[string key]
    {
        get
        {
            SpObject v = null;
            (value as Dictionary<string, SpObject>)?.TryGetValue(key, out v);
            return v;
        }
    }

    public void Insert(string key, object v)
    {
        ((Dictionary<string, SpObject>)value)[key] = Wrap(v);
    }

    public int AsInt() { return Convert.ToInt32(value); }
    public bool AsBoolean() { return (bool)value; }
    public string AsString() { return (string)value; }
    public List<SpObject> AsArray() { return (List<SpObject>)value; }

    public override string ToString()
    {
        MemoryStream ms = new MemoryStream();
        using (Utf8JsonWriter w = new Utf8JsonWriter(ms, new JsonWriterOptions { Encoder = System.Text.Encodings.Web.JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
            Write(w);
        return System.Text.Encoding.UTF8.GetString(ms.ToArray());
    }

    internal void Write(Utf8JsonWriter w)
    {
        switch (type)
        {
            case ArgType.Int: w.WriteNumberValue(Convert.ToInt64(value)); break;
            case ArgType.Boolean: w.WriteBooleanValue((bool)value); break;
            case ArgType.String: w.WriteStringValue((string)value); break;
            case ArgType.Array:
                w.WriteStartArray();
                foreach (SpObject o in AsArray())
                    o.Write(w);
                w.WriteEndArray();
                break;
            case ArgType.Table:
                w.WriteStartObject();
                foreach (KeyValuePair<string, SpObject> kv in (Dictionary<string, SpObject>)value)
                {
                    w.WritePropertyName(kv.Key);
                    kv.Value.Write(w);
                }
                w.WriteEndObject();
                break;
            default: w.WriteNullValue(); break;
        }
    }

    internal static SpObject Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Number: return new SpObject(ArgType.Int, e.GetInt64());
            case JsonValueKind.True:
            case JsonValueKind.False: return new SpObject(ArgType.Boolean, e.GetBoolean());
            case JsonValueKind.String: return new SpObject(ArgType.String, e.GetString());
            case JsonValueKind.Array:
                SpObject list = new SpObject(ArgType.Array);
                foreach (JsonElement item in e.EnumerateArray())
                    list.AsArray().Add(Read(item));
                return list;
            case JsonValueKind.Object:
                SpObject table = new SpObject(ArgType.Table);
                foreach (JsonProperty p in e.EnumerateObject())
                    table.Insert(p.Name, Read(p.Value));
                return table;
            default: return new SpObject(ArgType.Null);
        }
    }
}

public enum SpRpcOp { Request, Response }

public class SpProtocol
{
    public string Name;
}

public class SpRpcResult
{
    public SpRpcOp Op;
    public SpProtocol Protocol;
    public int Session;
    public SpObject Arg;
}

/// <summary>
/// This class encodes with no protocol schema, so any protocol name and any argument fields are
/// written as given; sproto's SpRpc is an instance created from a protocol schema and encodes
/// against it.
/// </summary>
public static class SpRpc
{
    public static byte[] Request(string proto, SpObject arg, int session)
    {
        MemoryStream ms = new MemoryStream();
        using (Utf8JsonWriter w = new Utf8JsonWriter(ms))
        {
            w.WriteStartObject();
            w.WriteString("op", "request");
            w.WriteString("proto", proto);
            w.WriteNumber("session", session);
            w.WritePropertyName("arg");
            if (arg == null)
                w.WriteNullValue();
            else
                arg.Write(w);
            w.WriteEndObject();
        }
        return ms.ToArray();
    }

    public static SpRpcResult Dispatch(byte[] packet)
    {
        using (JsonDocument doc = JsonDocument.Parse(packet))
        {
            JsonElement root = doc.RootElement;
            SpRpcResult result = new SpRpcResult();
            result.Op = root.GetProperty("op").GetString() == "response" ? SpRpcOp.Response : SpRpcOp.Request;
            result.Protocol = new SpProtocol { Name = root.GetProperty("proto").GetString() };
            result.Session = root.GetProperty("session").GetInt32();
            JsonElement arg;
            if (root.TryGetProperty("arg", out arg) && arg.ValueKind != JsonValueKind.Null)
                result.Arg = SpObject.Read(arg);
            return result;
        }
    }
}
