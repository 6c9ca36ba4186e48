// Stand-in for the SimpleJSON library: JSON nodes the game reads and writes, built on System.Text.Json.Nodes.
using System.Globalization;
using System.Runtime.CompilerServices;
using System.Text.Encodings.Web;
using System.Text.Json;
using System.Text.Json.Nodes;

namespace SimpleJSON
{
    public static class JSON
    {
        public static JSONNode Parse(string aJSON) => JSONNode.Parse(aJSON);
    }

    public class JSONNode
    {
        private static readonly JsonDocumentOptions ParseOptions = new JsonDocumentOptions
        {
            AllowTrailingCommas = true,
            CommentHandling = JsonCommentHandling.Skip,
        };

        private static readonly JsonSerializerOptions WriteOptions = new JsonSerializerOptions
        {
            Encoder = JavaScriptEncoder.UnsafeRelaxedJsonEscaping,
        };

        // The wrapped JSON; null for a missing entry or a JSON null.
        private JsonNode node;

        // Where an empty node was read from, so that writing a value puts it there.
        private JsonNode container;
        private string key;
        private int index;

        internal JSONNode(JsonNode node, JsonNode container = null, string key = null, int index = -1)
        {
            this.node = node;
            this.container = container;
            this.key = key;
            this.index = index;
        }

        public static JSONNode Parse(string aJSON) => Wrap(JsonNode.Parse(aJSON, null, ParseOptions));

        private static JSONNode Wrap(JsonNode node, JsonNode container = null, string key = null, int index = -1)
        {
            return node is JsonObject obj ? new JSONObject(obj) : new JSONNode(node, container, key, index);
        }

        // A copy of the value's JSON, since a JsonNode can belong to one parent only.
        private static JsonNode Detach(JSONNode value) => value?.node?.DeepClone();

        // Puts a new value where this node sits in its parent (or where it was read from).
        private void Replace(JsonNode value)
        {
            JsonNode parent = node != null ? node.Parent : container;
            if (parent is JsonObject obj)
            {
                obj[node != null ? node.GetPropertyName() : key] = value;
            }
            else if (parent is JsonArray array)
            {
                array[node != null ? node.GetElementIndex() : index] = value;
            }
            node = value;
            container = null;
        }

        public virtual JSONNode this[string aKey]
        {
            get
            {
                if (node is JsonObject obj && aKey != null)
                {
                    obj.TryGetPropertyValue(aKey, out JsonNode child);
                    return Wrap(child, obj, aKey);
                }
                // The empty node given here is tied to nothing, so a value written through it is
                // lost, as in a["x"]["y"]["z"] = v under a missing "x"; SimpleJSON's lazy nodes
                // would build the missing levels instead.
                return new JSONNode(null);
            }
            set
            {
                if (node == null)
                {
                    Replace(new JsonObject());
                }
                if (node is JsonObject obj)
                {
                    obj[aKey] = Detach(value);
                }
            }
        }

        public virtual JSONNode this[int aIndex]
        {
            get
            {
                if (node is JsonArray array && aIndex >= 0 && aIndex < array.Count)
                {
                    return Wrap(array[aIndex], array, null, aIndex);
                }
                // An index out of range gives a node tied to no array, so a value written through
                // it is dropped, where SimpleJSON's lazy node would append it to the array.
                return new JSONNode(null);
            }
            set
            {
                if (node == null)
                {
                    Replace(new JsonArray());
                }
                if (node is JsonArray array && aIndex >= 0 && aIndex < array.Count)
                {
                    array[aIndex] = Detach(value);
                }
                else if (node is JsonArray end)
                {
                    end.Add(Detach(value));
                }
            }
        }

        public virtual int Count => node is JsonObject obj ? obj.Count : node is JsonArray array ? array.Count : 0;

        public virtual string Value
        {
            get
            {
                switch ((node as JsonValue)?.GetValueKind())
                {
                    case JsonValueKind.String:
                        return node.GetValue<string>();
                    case JsonValueKind.Number:
                        return node.ToJsonString();
                    case JsonValueKind.True:
                        return "true";
                    case JsonValueKind.False:
                        return "false";
                    default:
                        return "";
                }
            }
        }

        private double Number
        {
            get
            {
                double number;
                bool ok = double.TryParse(Value, NumberStyles.Float, CultureInfo.InvariantCulture, out number);
                return ok && double.IsFinite(number) ? number : 0;
            }
        }

        public virtual int AsInt
        {
            get => (int)Number;
            set => Replace(JsonValue.Create(value));
        }

        public virtual float AsFloat => (float)Number;

        public virtual JSONObject AsObject
        {
            get
            {
                if (node is JsonObject obj)
                {
                    return new JSONObject(obj);
                }
                // A node with no value gives a new empty object that is not put into the parent it
                // was read from, unlike SimpleJSON's lazy node, which inserts it there.
                return node == null ? new JSONObject(new JsonObject()) : null;
            }
        }

        // Equal when both wrap the same JSON; a missing node equals null.
        public static bool operator ==(JSONNode a, object b)
        {
            if (b != null && !(b is JSONNode))
            {
                return false;
            }
            return ReferenceEquals(ReferenceEquals(a, null) ? null : a.node, ((JSONNode)b)?.node);
        }

        public static bool operator !=(JSONNode a, object b) => !(a == b);

        public override bool Equals(object obj) => this == obj;

        public override int GetHashCode() => node == null ? 0 : RuntimeHelpers.GetHashCode(node);

        public override string ToString() => node == null ? "" : node.ToJsonString(WriteOptions);
    }

    public class JSONObject : JSONNode
    {
        internal JSONObject(JsonObject obj)
            : base(obj)
        {
        }
    }
}
