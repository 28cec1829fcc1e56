// Stands in for the JSON decoder InAppAndroid imports (namespace fastJSON), handing on to System.Text.Json:
// objects -> Dictionary<string,object>, arrays -> ArrayList, strings, numbers (double), bools, null.
using System.Collections;
using System.Collections.Generic;
using System.Text.Json;

namespace fastJSON
{
    public static class JsonParser
    {
        public static object JsonDecode(string json)
        {
            bool success = false;
            return JsonDecode(json, ref success);
        }

        public static object JsonDecode(string json, ref bool success)
        {
            success = false;
            if (json == null) return null;
            try
            {
                using (JsonDocument doc = JsonDocument.Parse(json))
                {
                    object value = Convert(doc.RootElement);
                    success = true;
                    return value;
                }
            }
            catch (JsonException) { return null; }
        }

        private static object Convert(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    var dict = new Dictionary<string, object>();
                    foreach (JsonProperty p in e.EnumerateObject()) dict[p.Name] = Convert(p.Value);
                    return dict;
                case JsonValueKind.Array:
                    var list = new ArrayList();
                    foreach (JsonElement item in e.EnumerateArray()) list.Add(Convert(item));
                    return list;
                case JsonValueKind.String: return e.GetString();
                case JsonValueKind.Number: return e.GetDouble();
                case JsonValueKind.True: return true;
                case JsonValueKind.False: return false;
                default: return null;
            }
        }
    }
}
