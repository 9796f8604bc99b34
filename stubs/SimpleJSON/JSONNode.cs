// Stand-in for SimpleJSON, which no registry serves: a small JSONNode with only what the game
// calls (Parse, Count, AsObject, the cast to string), handing the parsing on to System.Text.Json.
using System.Collections.Generic;
using System.Linq;
using System.Text.Json;

namespace SimpleJSON {
    public class JSONNode {
        private readonly JsonElement _element;

        private JSONNode(JsonElement element) {
            _element = element;
        }

        public static JSONNode Parse(string json) {
            using (JsonDocument document = JsonDocument.Parse(json)) {
                return new JSONNode(document.RootElement.Clone());
            }
        }

        /// <summary>The members of an object, the items of an array, else 0.</summary>
        public int Count {
            get {
                switch (_element.ValueKind) {
                    case JsonValueKind.Object:
                        return _element.EnumerateObject().Count();
                    case JsonValueKind.Array:
                        return _element.GetArrayLength();
                    default:
                        return 0;
                }
            }
        }

        public IEnumerable<KeyValuePair<string, JSONNode>> AsObject {
            get { return _element.EnumerateObject().Select(p => new KeyValuePair<string, JSONNode>(p.Name, new JSONNode(p.Value))); }
        }

        /// <summary>A string's value; any other node as its JSON text.</summary>
        public static explicit operator string(JSONNode node) {
            return node._element.ValueKind == JsonValueKind.String ? node._element.GetString() : node._element.GetRawText();
        }
    }
}
