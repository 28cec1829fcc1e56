// Stand-in for the SimpleJSON library: a JSON tree of objects, arrays and string values; parsing is handed on to System.Text.Json.
//
// Printed form (ToString), one canonical compact text: no whitespace; objects {"key":value,...} with keys in insertion
// order; arrays [a,b,...]; every value a JSON string "..." (numbers, true, false and null read from a document are kept
// as their text: 5 -> "5", true -> "true", null -> "null"), escaping only " \ and control characters (\n \r \t \b \f,
// others \u00xx), nothing else. A value made in code from a null string prints null. A missing key reads as a node
// that prints "" (empty text), converts to a null string and gives 0 / false.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Text;
using System.Text.Json;

namespace SimpleJSON
{
    public abstract class JSONNode
    {
        internal static readonly CultureInfo Inv = CultureInfo.InvariantCulture;

        public virtual JSONNode this[string key]
        {
            get { return new JSONMissing(); }
            set { }
        }

        public virtual JSONNode this[int index]
        {
            get { return new JSONMissing(); }
        }

        public virtual int Count
        {
            get { return 0; }
        }

        public virtual void Add(JSONNode item)
        {
            throw new InvalidOperationException("JSON: only an array takes Add");
        }

        // The value's text for a string value, the JSON text for an object or array, null for a missing key.
        internal virtual string Text
        {
            get { return ToString(); }
        }

        public int AsInt
        {
            get
            {
                int i;
                double d;
                if (int.TryParse(Text, NumberStyles.Integer, Inv, out i)) return i;
                if (double.TryParse(Text, NumberStyles.Float, Inv, out d) && d > int.MinValue - 1.0 && d < int.MaxValue + 1.0) return (int)d;
                return 0;
            }
        }

        public float AsFloat
        {
            get
            {
                float f;
                return float.TryParse(Text, NumberStyles.Float, Inv, out f) ? f : 0f;
            }
        }

        public bool AsBool
        {
            get
            {
                bool b;
                double d;
                if (bool.TryParse(Text, out b)) return b;
                return double.TryParse(Text, NumberStyles.Float, Inv, out d) && d != 0;
            }
        }

        public static implicit operator JSONNode(string value)
        {
            return new JSONData(value);
        }

        public static implicit operator string(JSONNode node)
        {
            return (object)node == null ? null : node.Text;
        }

        public abstract override string ToString();

        internal static void Quote(StringBuilder sb, string s)
        {
            if (s == null) { sb.Append("null"); return; }
            sb.Append('"');
            foreach (char c in s)
            {
                switch (c)
                {
                    case '"': sb.Append("\\\""); break;
                    case '\\': sb.Append("\\\\"); break;
                    case '\n': sb.Append("\\n"); break;
                    case '\r': sb.Append("\\r"); break;
                    case '\t': sb.Append("\\t"); break;
                    case '\b': sb.Append("\\b"); break;
                    case '\f': sb.Append("\\f"); break;
                    default:
                        if (c < ' ') sb.Append("\\u").Append(((int)c).ToString("x4", Inv));
                        else sb.Append(c);
                        break;
                }
            }
            sb.Append('"');
        }
    }

    // An object: keys in the order they were first set.
    public class JSONClass : JSONNode
    {
        readonly OrderedDictionary<string, JSONNode> items = new OrderedDictionary<string, JSONNode>();

        public override JSONNode this[string key]
        {
            get
            {
                JSONNode node;
                return items.TryGetValue(key, out node) ? node : new JSONMissing();
            }
            set { items[key] = value ?? new JSONData(null); }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("{");
            foreach (KeyValuePair<string, JSONNode> kv in items)
            {
                if (sb.Length > 1) sb.Append(',');
                Quote(sb, kv.Key);
                sb.Append(':').Append(kv.Value.ToString());
            }
            return sb.Append('}').ToString();
        }
    }

    public class JSONArray : JSONNode
    {
        readonly List<JSONNode> items = new List<JSONNode>();

        public override JSONNode this[int index]
        {
            get { return index >= 0 && index < items.Count ? items[index] : new JSONMissing(); }
        }

        public override int Count
        {
            get { return items.Count; }
        }

        public override void Add(JSONNode item)
        {
            items.Add(item ?? new JSONData(null));
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder("[");
            for (int i = 0; i < items.Count; i++)
            {
                if (i > 0) sb.Append(',');
                sb.Append(items[i].ToString());
            }
            return sb.Append(']').ToString();
        }
    }

    // A value, always held as its text.
    public class JSONData : JSONNode
    {
        readonly string value;

        public JSONData(string value)
        {
            this.value = value;
        }

        internal override string Text
        {
            get { return value; }
        }

        public override string ToString()
        {
            StringBuilder sb = new StringBuilder();
            Quote(sb, value);
            return sb.ToString();
        }
    }

    // What reading a key or index that is not there gives.
    sealed class JSONMissing : JSONNode
    {
        internal override string Text
        {
            get { return null; }
        }

        public override string ToString()
        {
            return string.Empty;
        }
    }

    public static class JSON
    {
        // The tree of a JSON text; null for empty text; throws a JsonException on malformed text.
        public static JSONNode Parse(string text)
        {
            if (string.IsNullOrWhiteSpace(text)) return null;
            using (JsonDocument doc = JsonDocument.Parse(text))
                return Build(doc.RootElement);
        }

        static JSONNode Build(JsonElement e)
        {
            switch (e.ValueKind)
            {
                case JsonValueKind.Object:
                    JSONClass obj = new JSONClass();
                    foreach (JsonProperty p in e.EnumerateObject()) obj[p.Name] = Build(p.Value);
                    return obj;
                case JsonValueKind.Array:
                    JSONArray arr = new JSONArray();
                    foreach (JsonElement item in e.EnumerateArray()) arr.Add(Build(item));
                    return arr;
                case JsonValueKind.String:
                    return new JSONData(e.GetString());
                default:
                    // number, true, false, null: kept as their text
                    return new JSONData(e.GetRawText());
            }
        }
    }
}
