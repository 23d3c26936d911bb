// Small replacement of SimpleJson (the single-file JSON library): JsonObject, JsonArray and the static
// SerializeObject / DeserializeObject<T>, with the parsing and writing handed to System.Text.Json.
// Parsed numbers become long when integral, else double; strings, bools and null as such.
using System.Collections.Generic;
using System.Text.Json;

namespace SimpleJson
{
    public class JsonObject : Dictionary<string, object>
    {
        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }

    public class JsonArray : List<object>
    {
        public override string ToString()
        {
            return SimpleJson.SerializeObject(this);
        }
    }

    public static class SimpleJson
    {
        public static string SerializeObject(object json)
        {
            return json == null ? "null" : JsonSerializer.Serialize(json, json.GetType());
        }

        // T is JsonObject or JsonArray (the only types the game reads).
        public static T DeserializeObject<T>(string json)
        {
            using (JsonDocument doc = JsonDocument.Parse(json))
            {
                return (T)Convert(doc.RootElement);
            }
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JsonObject o = new JsonObject();
                    foreach (JsonProperty p in e.EnumerateObject()) o[p.Name] = Convert(p.Value);
                    return o;
                case JsonValueKind.Array:
                    JsonArray a = new JsonArray();
                    foreach (JsonElement i in e.EnumerateArray()) a.Add(Convert(i));
                    return a;
                case JsonValueKind.String:
                    return e.GetString();
                case JsonValueKind.Number:
                    long l;
                    return e.TryGetInt64(out l) ? (object)l : e.GetDouble();
                case JsonValueKind.True:
                    return true;
                case JsonValueKind.False:
                    return false;
                default:
                    return null;
            }
        }
    }
}
