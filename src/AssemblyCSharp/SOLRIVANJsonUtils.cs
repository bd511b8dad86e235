/*
 * Converts between LitJson JsonData, JSON text and typed objects, with JsonFx doing the typed
 * reading and writing.
 */
using LitJson;
using Pathfinding.Serialization.JsonFx;
using UnityEngine;
using UnityEngine.Networking;

namespace AssemblyCSharp
{
    public class SOLRIVANJsonUtils
    {
        public SOLRIVANJsonUtils()
        {
        }

        public static T Deserialize<T>(JsonData data) {
            // The LitJson data is turned back into text for JsonFx. A null input or a null result
            // becomes a new T through its parameterless constructor, so callers receive an object
            // rather than null.
            object obj = data == null ? null : Pathfinding.Serialization.JsonFx.JsonReader.Deserialize<T>(data.ToJson());
            if (obj == null) {
                obj = System.Activator.CreateInstance<T>();
            }
            return (T)obj;
        }

        public static T DeserializeWithString<T>(string dataString) {
            var obj = Pathfinding.Serialization.JsonFx.JsonReader.Deserialize<T>(dataString);
            return obj;
        }

        public static string UnDeserialize(object data) {
            string str = Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(data);
            return str;
        }

        public static JsonData UnDeserializeToJsonData(object data) {
            string str=Pathfinding.Serialization.JsonFx.JsonWriter.Serialize(data);
            return JsonMapper.ToObject(str);
        }
    }

}
