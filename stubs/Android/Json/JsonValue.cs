// Stand-in for System.Json (the Xamarin JSON API): not the real library; it hands on to System.Text.Json. See README.
using System.IO;
using Nodes = System.Text.Json.Nodes;

namespace System.Json
{
    public abstract partial class JsonValue
    {
        internal Nodes.JsonNode Node;

        public static JsonValue Load(TextReader textReader)
        {
            Nodes.JsonNode lNode = Nodes.JsonNode.Parse(textReader.ReadToEnd());
            if (lNode is Nodes.JsonArray) return new JsonArray { Node = lNode };
            if (lNode is Nodes.JsonObject) return new JsonObject { Node = lNode };
            return new JsonPrimitive { Node = lNode };
        }

        public override string ToString()
        {
            return Node == null ? "null" : Node.ToJsonString();
        }
    }

    public partial class JsonArray : JsonValue
    {
    }

    public partial class JsonObject : JsonValue
    {
    }

    public partial class JsonPrimitive : JsonValue
    {
    }
}
