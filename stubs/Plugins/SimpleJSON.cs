// Stand-in for the SimpleJSON parser: JSON.Parse and node access, handed on to System.Text.Json.
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => new JSONNode(JsonNode.Parse(aJSON));
    }

    // A missing key gives a node whose value is null.
    public class JSONNode
    {
        readonly JsonNode node;
        internal JSONNode(JsonNode node) { this.node = node; }

        public JSONNode this[string key] => new JSONNode(node is JsonObject o && o.TryGetPropertyValue(key, out var v) ? v : null);

        // Strings as their text, numbers and booleans as written, objects and arrays as JSON.
        public string Value => node == null ? null
            : node is JsonValue v && v.GetValueKind() == JsonValueKind.String ? v.GetValue<string>()
            : node.ToJsonString();

        public static implicit operator string(JSONNode n) => n?.Value;
        public override string ToString() => node?.ToJsonString() ?? "null";
    }
}
