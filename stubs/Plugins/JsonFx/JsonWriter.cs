// Stand-in for JsonFx's JsonWriter (Pathfinding.Serialization.JsonFx): writes an object's public fields and read-write properties as JSON, over System.Text.Json.
using System;
using System.Collections;
using System.IO;
using System.Linq;
using System.Reflection;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonWriter
    {
        public static string Serialize(object data)
        {
            using (var stream = new MemoryStream())
            {
                using (var w = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                {
                    Write(w, data, 0);
                }
                return System.Text.Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, object value, int depth)
        {
            if (depth > 100)
            {
                throw new InvalidOperationException("JsonWriter: the object graph is too deep or has a cycle");
            }
            switch (value)
            {
                case null:
                    w.WriteNullValue();
                    return;
                case string s:
                    w.WriteStringValue(s);
                    return;
                case char c:
                    w.WriteStringValue(c.ToString());
                    return;
                case bool b:
                    w.WriteBooleanValue(b);
                    return;
                case Enum en:
                    w.WriteStringValue(en.ToString());
                    return;
                case decimal m:
                    w.WriteNumberValue(m);
                    return;
                case double d when double.IsFinite(d):
                    w.WriteNumberValue(d);
                    return;
                case float f when float.IsFinite(f):
                    w.WriteNumberValue(f);
                    return;
                case double _:
                case float _:
                    w.WriteNullValue();
                    return;
                case ulong u:
                    w.WriteNumberValue(u);
                    return;
                case IConvertible n when value.GetType().IsPrimitive:
                    w.WriteNumberValue(n.ToInt64(null));
                    return;
                case IDictionary dict:
                    w.WriteStartObject();
                    foreach (DictionaryEntry entry in dict)
                    {
                        w.WritePropertyName(Convert.ToString(entry.Key, System.Globalization.CultureInfo.InvariantCulture));
                        Write(w, entry.Value, depth + 1);
                    }
                    w.WriteEndObject();
                    return;
                case IEnumerable list:
                    w.WriteStartArray();
                    foreach (object item in list)
                    {
                        Write(w, item, depth + 1);
                    }
                    w.WriteEndArray();
                    return;
                case IFormattable formattable:
                    w.WriteStringValue(formattable.ToString(null, System.Globalization.CultureInfo.InvariantCulture));
                    return;
            }
            Type type = value.GetType();
            w.WriteStartObject();
            foreach (FieldInfo field in type.GetFields(BindingFlags.Public | BindingFlags.Instance))
            {
                w.WritePropertyName(field.Name);
                Write(w, field.GetValue(value), depth + 1);
            }
            foreach (PropertyInfo property in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetGetMethod() != null && p.GetSetMethod() != null && p.GetIndexParameters().Length == 0))
            {
                w.WritePropertyName(property.Name);
                Write(w, property.GetValue(value), depth + 1);
            }
            w.WriteEndObject();
        }
    }
}
