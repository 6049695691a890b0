/*
 * Reads values in the style of optXxx from JSON objects. The private opt helper returns a value
 * only when the data is an object containing the key. optString converts by JSON type, and the
 * number getters go through toNumber, which parses either a number's JSON text or a trimmed string
 * with invariant culture. Anything unreadable yields the caller's default.
 */
using System.Globalization;
using LitJson;

namespace Selbenex
{
    /// <summary>
    /// JsonData的取值方法(仿Android JSONObject.optXxx): 键不存在或值为null时返回默认值,
    /// 其它类型的值会被转换(数字"12"字符串 -> 12, 数字 -> 文本)
    /// </summary>
    public static class JsonDataExtension
    {
        public static string optString(this JsonData data, string key)
        {
            return optString(data, key, string.Empty);
        }

        public static string optString(this JsonData data, string key, string defaultValue)
        {
            JsonData value = opt(data, key);
            if (value == null)
            {
                return defaultValue;
            }
            switch (value.GetJsonType())
            {
                case JsonType.String:
                    return (string)value;
                case JsonType.Boolean:
                    // Lowercase, so booleans read as their JSON spelling.
                    return (bool)value ? "true" : "false";
                case JsonType.None:
                    return defaultValue;
                default:
                    // Numbers, arrays and objects come back as JSON text: 12 gives "12", [1,2]
                    // gives "[1,2]".
                    return value.ToJson();
            }
        }

        public static int optInt(this JsonData data, string key)
        {
            return optInt(data, key, 0);
        }

        public static int optInt(this JsonData data, string key, int defaultValue)
        {
            double d;
            // The cast truncates toward zero: "12.9" gives 12, and -1.5 gives -1.
            return toNumber(opt(data, key), out d) ? (int)d : defaultValue;
        }

        public static float optFloat(this JsonData data, string key, float defaultValue)
        {
            double d;
            return toNumber(opt(data, key), out d) ? (float)d : defaultValue;
        }

        private static JsonData opt(JsonData data, string key)
        {
            // Arrays, strings and other non-object data give the default instead of throwing on
            // key access.
            if (data == null || key == null || data.GetJsonType() != JsonType.Object || !data.Keys.Contains(key))
            {
                return null;
            }
            return data[key];
        }

        private static bool toNumber(JsonData value, out double d)
        {
            d = 0;
            if (value == null)
            {
                return false;
            }
            switch (value.GetJsonType())
            {
                case JsonType.Int:
                case JsonType.Long:
                case JsonType.Double:
                    // Numbers round-trip through their JSON text. Invariant culture keeps '.' as
                    // the decimal point whatever the device's locale.
                    return double.TryParse(value.ToJson(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                case JsonType.String:
                    // " 12 " gives 12; text that does not parse, such as "abc", falls back to the
                    // default. Booleans and objects also fall back.
                    return double.TryParse(((string)value).Trim(), NumberStyles.Float, CultureInfo.InvariantCulture, out d);
                default:
                    return false;
            }
        }
    }
}
