// Stand-in of LitJson's JsonData: one JSON value (object with keys in insertion order, array, string, number, bool),
// indexed, filled and written back as compact JSON (the writing is handed on to System.Text.Json).
using System;
using System.Collections.Generic;
using System.Collections.ObjectModel;
using System.Globalization;
using System.IO;
using System.Text;
using System.Text.Encodings.Web;
using System.Text.Json;

namespace LitJson
{
    public class JsonData
    {
        JsonType type;
        Dictionary<string, JsonData> map;   // Object
        List<string> keys;                  // Object: keys in insertion order
        List<JsonData> list;                // Array
        string str;
        long num;                           // Int and Long
        double dbl;
        bool flag;

        public JsonData() { }
        public JsonData(string value) { type = JsonType.String; str = value; }
        public JsonData(int value) { type = JsonType.Int; num = value; }
        public JsonData(long value) { type = JsonType.Long; num = value; }
        public JsonData(double value) { type = JsonType.Double; dbl = value; }
        public JsonData(bool value) { type = JsonType.Boolean; flag = value; }

        public JsonType GetJsonType() { return type; }

        // Gives the value the new kind, empty (or zero) of that kind.
        public void SetJsonType(JsonType kind)
        {
            if (kind == type) return;
            type = kind;
            map = null; keys = null; list = null; str = null; num = 0; dbl = 0; flag = false;
            if (kind == JsonType.Object) { map = new Dictionary<string, JsonData>(); keys = new List<string>(); }
            else if (kind == JsonType.Array) list = new List<JsonData>();
        }

        void EnsureObject()
        {
            if (type == JsonType.None) SetJsonType(JsonType.Object);
            else if (type != JsonType.Object) throw new InvalidOperationException("The JsonData instance is not an object but " + type);
        }

        void EnsureArray()
        {
            if (type == JsonType.None) SetJsonType(JsonType.Array);
            else if (type != JsonType.Array) throw new InvalidOperationException("The JsonData instance is not an array but " + type);
        }

        public int Count
        {
            get
            {
                if (type == JsonType.Object) return keys.Count;
                if (type == JsonType.Array) return list.Count;
                // A fresh JsonData counts as 0 here, whereas LitJson throws
                // InvalidOperationException for Count on an uninitialized instance.
                if (type == JsonType.None) return 0;
                throw new InvalidOperationException("A JsonData of kind " + type + " has no Count");
            }
        }

        public ICollection<string> Keys
        {
            get { EnsureObject(); return keys.AsReadOnly(); }
        }

        // A missing key throws KeyNotFoundException, as in LitJson (the app's optString/optInt avoid that).
        public JsonData this[string key]
        {
            get
            {
                EnsureObject();
                JsonData value;
                if (!map.TryGetValue(key, out value)) throw new KeyNotFoundException("The given key '" + key + "' was not present in the JsonData");
                return value;
            }
            set
            {
                EnsureObject();
                if (!map.ContainsKey(key)) keys.Add(key);
                map[key] = value;
            }
        }

        // Arrays by position; objects by the position of their keys.
        public JsonData this[int index]
        {
            get
            {
                if (type == JsonType.Object) return map[keys[index]];
                EnsureArray();
                return list[index];
            }
            set
            {
                if (type == JsonType.Object) { map[keys[index]] = value; return; }
                EnsureArray();
                list[index] = value;
            }
        }

        // Appends to the array (a fresh JsonData becomes one), wrapping plain values.
        public int Add(object value)
        {
            EnsureArray();
            list.Add(Wrap(value));
            return list.Count - 1;
        }

        public void Clear()
        {
            if (type == JsonType.Object) { map.Clear(); keys.Clear(); }
            else if (type == JsonType.Array) list.Clear();
        }

        static JsonData Wrap(object value)
        {
            if (value == null || value is JsonData) return (JsonData)value;
            if (value is string) return new JsonData((string)value);
            if (value is bool) return new JsonData((bool)value);
            if (value is int || value is short || value is byte || value is sbyte || value is ushort) return new JsonData(Convert.ToInt32(value));
            if (value is long || value is uint) return new JsonData(Convert.ToInt64(value));
            if (value is double || value is float || value is decimal) return new JsonData(Convert.ToDouble(value, CultureInfo.InvariantCulture));
            throw new ArgumentException("Unable to wrap " + value.GetType() + " into a JsonData");
        }

        // Compact JSON, keys in insertion order, non-ASCII text written as is. A fresh JsonData writes "{}".
        public string ToJson()
        {
            using (MemoryStream stream = new MemoryStream())
            {
                using (Utf8JsonWriter writer = new Utf8JsonWriter(stream, new JsonWriterOptions { Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping }))
                    Write(writer, this);
                return Encoding.UTF8.GetString(stream.ToArray());
            }
        }

        static void Write(Utf8JsonWriter w, JsonData d)
        {
            if (d == null) { w.WriteNullValue(); return; }
            switch (d.type)
            {
                case JsonType.None:
                case JsonType.Object:
                    w.WriteStartObject();
                    if (d.keys != null)
                        foreach (string key in d.keys) { w.WritePropertyName(key); Write(w, d.map[key]); }
                    w.WriteEndObject();
                    break;
                case JsonType.Array:
                    w.WriteStartArray();
                    foreach (JsonData item in d.list) Write(w, item);
                    w.WriteEndArray();
                    break;
                case JsonType.String:
                    if (d.str == null) w.WriteNullValue(); else w.WriteStringValue(d.str);
                    break;
                case JsonType.Int:
                case JsonType.Long: w.WriteNumberValue(d.num); break;
                case JsonType.Double:
                    if (!double.IsFinite(d.dbl)) { w.WriteNullValue(); break; }
                    string text = d.dbl.ToString("R", CultureInfo.InvariantCulture);
                    w.WriteRawValue(text.IndexOfAny(new[] { '.', 'E', 'e' }) < 0 ? text + ".0" : text); // stays a double when read back
                    break;
                case JsonType.Boolean: w.WriteBooleanValue(d.flag); break;
            }
        }

        // Strings give themselves, numbers and bools their JSON text, objects and arrays their JSON.
        public override string ToString()
        {
            switch (type)
            {
                case JsonType.String: return str;
                case JsonType.Int:
                case JsonType.Long: return num.ToString(CultureInfo.InvariantCulture);
                case JsonType.Double: return dbl.ToString(CultureInfo.InvariantCulture);
                case JsonType.Boolean: return flag ? "true" : "false";
                default: return ToJson();
            }
        }

        public static implicit operator JsonData(string value) { return new JsonData(value); }
        public static implicit operator JsonData(int value) { return new JsonData(value); }
        public static implicit operator JsonData(long value) { return new JsonData(value); }
        public static implicit operator JsonData(double value) { return new JsonData(value); }
        public static implicit operator JsonData(bool value) { return new JsonData(value); }

        static InvalidCastException Cast(JsonData d, string to)
        {
            return new InvalidCastException("Instance of JsonData doesn't hold " + to + " (it holds " + (d == null ? "null" : d.type.ToString()) + ")");
        }

        public static explicit operator string(JsonData d)
        {
            if (d == null) return null;
            if (d.type != JsonType.String) throw Cast(d, "a string");
            return d.str;
        }

        public static explicit operator int(JsonData d)
        {
            if (d == null || d.type != JsonType.Int) throw Cast(d, "an int");
            return (int)d.num;
        }

        public static explicit operator long(JsonData d)
        {
            if (d == null || (d.type != JsonType.Int && d.type != JsonType.Long)) throw Cast(d, "a long");
            return d.num;
        }

        public static explicit operator double(JsonData d)
        {
            if (d != null && d.type == JsonType.Double) return d.dbl;
            // Ints and longs also convert to double here, whereas LitJson's cast throws
            // InvalidCastException unless the value holds a Double.
            if (d != null && (d.type == JsonType.Int || d.type == JsonType.Long)) return d.num;
            throw Cast(d, "a double");
        }

        public static explicit operator bool(JsonData d)
        {
            if (d == null || d.type != JsonType.Boolean) throw Cast(d, "a bool");
            return d.flag;
        }
    }
}
