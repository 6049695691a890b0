// Stand-in of LitJson's JsonType and JsonException: the kinds a JsonData can hold, and the error of a bad JSON text.
using System;

namespace LitJson
{
    public enum JsonType { None, Object, Array, String, Int, Long, Double, Boolean }

    public class JsonException : Exception
    {
        public JsonException(string message, Exception inner = null) : base(message, inner) { }
    }
}
