// Stand-in for JsonFx's JsonReader (Pathfinding.Serialization.JsonFx): maps JSON text onto typed objects by reflection, over System.Text.Json.
using System;
using System.Collections;
using System.Collections.Generic;
using System.ComponentModel;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text.Json;

namespace Pathfinding.Serialization.JsonFx
{
    public class JsonReader
    {
        static readonly Dictionary<Type, Dictionary<string, MemberInfo>> members = new Dictionary<Type, Dictionary<string, MemberInfo>>();
        static readonly JsonDocumentOptions options = new JsonDocumentOptions { AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip };

        // Blank text gives default(T); JSON members the type lacks are skipped; null (or "" for a non-string) gives the member type's default.
        public static T Deserialize<T>(string value)
        {
            if (string.IsNullOrWhiteSpace(value))
            {
                return default(T);
            }
            using (JsonDocument doc = JsonDocument.Parse(value, options))
            {
                return (T)Read(doc.RootElement, typeof(T));
            }
        }

        static object Read(JsonElement e, Type type)
        {
            if (e.ValueKind == JsonValueKind.Null || e.ValueKind == JsonValueKind.Undefined)
            {
                return type.IsValueType ? Activator.CreateInstance(type) : null;
            }
            if (e.ValueKind == JsonValueKind.String && type != typeof(string) && type != typeof(object) && e.GetString().Trim().Length == 0)
            {
                return type.IsValueType && Nullable.GetUnderlyingType(type) == null ? Activator.CreateInstance(type) : null;
            }
            type = Nullable.GetUnderlyingType(type) ?? type;
            if (type == typeof(object))
            {
                return Plain(e);
            }
            if (type == typeof(string))
            {
                return e.ValueKind == JsonValueKind.String ? e.GetString() : e.GetRawText();
            }
            if (type.IsEnum)
            {
                return e.ValueKind == JsonValueKind.Number ? Enum.ToObject(type, e.GetInt64()) : Enum.Parse(type, Text(e), true);
            }
            if (type == typeof(bool))
            {
                if (e.ValueKind == JsonValueKind.Number)
                {
                    return e.GetDecimal() != 0;
                }
                return e.ValueKind == JsonValueKind.True || (e.ValueKind == JsonValueKind.String && bool.Parse(e.GetString().Trim()));
            }
            if (type.IsPrimitive || type == typeof(decimal))
            {
                return Number(Text(e), type);
            }
            if (e.ValueKind == JsonValueKind.Array)
            {
                return ReadArray(e, type);
            }
            if (e.ValueKind == JsonValueKind.Object)
            {
                return ReadObject(e, type);
            }
            TypeConverter converter = TypeDescriptor.GetConverter(type);
            if (e.ValueKind == JsonValueKind.String && converter.CanConvertFrom(typeof(string)))
            {
                return converter.ConvertFromInvariantString(e.GetString());
            }
            throw new FormatException("JsonReader: cannot read " + e.ValueKind + " " + e.GetRawText() + " as " + type);
        }

        static string Text(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.String:
                    return e.GetString().Trim();
                case JsonValueKind.True:
                    return "1";
                case JsonValueKind.False:
                    return "0";
                default:
                    return e.GetRawText();
            }
        }

        static object Number(string text, Type type)
        {
            if (type == typeof(double) || type == typeof(float))
            {
                return Convert.ChangeType(double.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture), type, CultureInfo.InvariantCulture);
            }
            if (type == typeof(char))
            {
                return text.Length == 1 ? text[0] : (char)int.Parse(text, CultureInfo.InvariantCulture);
            }
            if (type == typeof(ulong))
            {
                return ulong.Parse(text, NumberStyles.Integer, CultureInfo.InvariantCulture);
            }
            decimal value = decimal.Parse(text, NumberStyles.Float, CultureInfo.InvariantCulture);
            return type == typeof(decimal) ? value : Convert.ChangeType(decimal.Truncate(value), type, CultureInfo.InvariantCulture);
        }

        static object Plain(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    return ReadObject(e, typeof(Dictionary<string, object>));
                case JsonValueKind.Array:
                    return ReadArray(e, typeof(object[]));
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
            }
            if (e.TryGetInt32(out int i))
            {
                return i;
            }
            if (e.TryGetInt64(out long l))
            {
                return l;
            }
            return e.GetDouble();
        }

        static Type Generic(Type type, Type definition)
        {
            if (type.IsGenericType && type.GetGenericTypeDefinition() == definition)
            {
                return type;
            }
            return type.GetInterfaces().FirstOrDefault(i => i.IsGenericType && i.GetGenericTypeDefinition() == definition);
        }

        static object ReadArray(JsonElement e, Type type)
        {
            if (type.IsArray)
            {
                Type item = type.GetElementType();
                Array array = Array.CreateInstance(item, e.GetArrayLength());
                int n = 0;
                foreach (JsonElement child in e.EnumerateArray())
                {
                    array.SetValue(Read(child, item), n++);
                }
                return array;
            }
            Type collection = Generic(type, typeof(ICollection<>)) ?? Generic(type, typeof(IEnumerable<>)) ?? Generic(type, typeof(IReadOnlyCollection<>));
            Type element = collection != null ? collection.GetGenericArguments()[0] : typeof(object);
            object result = type.IsInterface || type.IsAbstract ? Activator.CreateInstance(typeof(List<>).MakeGenericType(element)) : Activator.CreateInstance(type, true);
            if (!type.IsInstanceOfType(result))
            {
                throw new FormatException("JsonReader: cannot read an array as " + type);
            }
            MethodInfo add = result is IList ? null : result.GetType().GetMethod("Add", new[] { element });
            if (!(result is IList) && add == null)
            {
                throw new FormatException("JsonReader: cannot read an array as " + type);
            }
            foreach (JsonElement child in e.EnumerateArray())
            {
                object value = Read(child, element);
                if (add == null)
                {
                    ((IList)result).Add(value);
                }
                else
                {
                    add.Invoke(result, new[] { value });
                }
            }
            return result;
        }

        static object ReadObject(JsonElement e, Type type)
        {
            Type map = Generic(type, typeof(IDictionary<,>));
            if (map != null || typeof(IDictionary).IsAssignableFrom(type))
            {
                Type[] args = map != null ? map.GetGenericArguments() : new[] { typeof(object), typeof(object) };
                Type concrete = type.IsInterface ? typeof(Dictionary<,>).MakeGenericType(args[0] == typeof(object) ? typeof(string) : args[0], args[1]) : type;
                var dict = (IDictionary)Activator.CreateInstance(concrete, true);
                foreach (JsonProperty p in e.EnumerateObject())
                {
                    object key = args[0] == typeof(string) || args[0] == typeof(object) ? p.Name : TypeDescriptor.GetConverter(args[0]).ConvertFromInvariantString(p.Name);
                    dict[key] = Read(p.Value, args[1]);
                }
                return dict;
            }
            if (type.IsInterface || type.IsAbstract || type.IsPrimitive || type == typeof(string) || typeof(Delegate).IsAssignableFrom(type))
            {
                throw new FormatException("JsonReader: cannot read an object as " + type);
            }
            object result = Activator.CreateInstance(type, true);
            Dictionary<string, MemberInfo> known = Members(type);
            foreach (JsonProperty p in e.EnumerateObject())
            {
                if (!known.TryGetValue(p.Name, out MemberInfo member))
                {
                    member = known.FirstOrDefault(m => string.Equals(m.Key, p.Name, StringComparison.OrdinalIgnoreCase)).Value;
                    if (member == null)
                    {
                        continue;
                    }
                }
                var field = member as FieldInfo;
                if (field != null)
                {
                    field.SetValue(result, Read(p.Value, field.FieldType));
                }
                else
                {
                    var property = (PropertyInfo)member;
                    property.SetValue(result, Read(p.Value, property.PropertyType));
                }
            }
            return result;
        }

        static Dictionary<string, MemberInfo> Members(Type type)
        {
            lock (members)
            {
                if (!members.TryGetValue(type, out Dictionary<string, MemberInfo> found))
                {
                    found = new Dictionary<string, MemberInfo>();
                    foreach (FieldInfo f in type.GetFields(BindingFlags.Public | BindingFlags.Instance).Where(f => !f.IsInitOnly))
                    {
                        found.TryAdd(f.Name, f);
                    }
                    foreach (PropertyInfo p in type.GetProperties(BindingFlags.Public | BindingFlags.Instance).Where(p => p.GetSetMethod() != null && p.GetIndexParameters().Length == 0))
                    {
                        found.TryAdd(p.Name, p);
                    }
                    members[type] = found;
                }
                return found;
            }
        }
    }
}
