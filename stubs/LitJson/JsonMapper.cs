// Stand-in of LitJson's JsonMapper: parses JSON text into JsonData (the parsing is handed on to System.Text.Json).
using System.Text.Json;

namespace LitJson
{
    public static class JsonMapper
    {
        /// <summary>
        /// LitJson's reader accepts single-quoted strings by default; System.Text.Json rejects
        /// them, so such text throws here.
        /// </summary>
        static readonly JsonDocumentOptions Options = new JsonDocumentOptions
        {
            AllowTrailingCommas = true, CommentHandling = JsonCommentHandling.Skip, MaxDepth = 256
        };

        // JSON null gives null, as LitJson does; invalid text throws JsonException.
        public static JsonData ToObject(string json)
        {
            if (json == null) throw new JsonException("Can't parse a null string as JSON");
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json, Options)) return From(doc.RootElement);
            }
            catch (System.Text.Json.JsonException e)
            {
                throw new JsonException("Invalid JSON: " + e.Message, e);
            }
        }

        static JsonData From(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonData obj = new JsonData();
                    obj.SetJsonType(JsonType.Object);
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = From(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JsonData array = new JsonData();
                    array.SetJsonType(JsonType.Array);
                    foreach (JsonElement item in e.EnumerateArray()) array.Add(From(item));
                    return array;
                case JsonValueKind.String: return new JsonData(e.GetString());
                case JsonValueKind.Number:
                    int i; long l;
                    if (e.TryGetInt32(out i)) return new JsonData(i);
                    if (e.TryGetInt64(out l)) return new JsonData(l);
                    return new JsonData(e.GetDouble());
                case JsonValueKind.True: return new JsonData(true);
                case JsonValueKind.False: return new JsonData(false);
                default: return null;
            }
        }
    }
}
