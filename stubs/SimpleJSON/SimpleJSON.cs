// Stand-in for SimpleJSON: JSON.Parse and JSONNode, handing the parsing on to System.Text.Json.
using System.Globalization;
using System.Text.Json;

namespace SimpleJSON
{
    public class JSONNode
    {
        readonly JsonElement element;
        readonly bool present;
        internal JSONNode(JsonElement element, bool present) { this.element = element; this.present = present; }

        public JSONNode this[string key]
        {
            get
            {
                return present && element.ValueKind == JsonValueKind.Object && element.TryGetProperty(key, out var child)
                    ? new JSONNode(child, true) : new JSONNode(default(JsonElement), false);
            }
        }
        public string Value
        {
            get
            {
                if (!present) return "";
                // For an object or array this gives its raw JSON text, where SimpleJSON gives an
                // empty string.
                return element.ValueKind == JsonValueKind.String ? element.GetString() : element.ValueKind == JsonValueKind.Null ? "" : element.GetRawText();
            }
        }
        public float AsFloat { get { float.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out var f); return f; } }
    }

    public static class JSON
    {
        public static JSONNode Parse(string aJSON) { return new JSONNode(JsonDocument.Parse(aJSON).RootElement.Clone(), true); }
    }
}
