// Stand-in for the JSONObject plug-in: parses JSON text (with System.Text.Json) into a tree of
// JSONObject nodes: objects keep keys and values in order, arrays their items, scalars their value.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject {
	public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

	public Type type;
	public List<JSONObject> list;
	public List<string> keys;
	public string str;
	public float n;
	public bool b;

	public JSONObject(string text, bool strict) {
		using (JsonDocument doc = JsonDocument.Parse(text))
			Read(doc.RootElement);
	}

	JSONObject(JsonElement e) {
		Read(e);
	}

	void Read(JsonElement e) {
		switch (e.ValueKind) {
		case JsonValueKind.Object:
			type = Type.OBJECT;
			list = new List<JSONObject>();
			keys = new List<string>();
			foreach (JsonProperty p in e.EnumerateObject()) {
				keys.Add(p.Name);
				list.Add(new JSONObject(p.Value));
			}
			break;
		case JsonValueKind.Array:
			type = Type.ARRAY;
			list = new List<JSONObject>();
			foreach (JsonElement item in e.EnumerateArray())
				list.Add(new JSONObject(item));
			break;
		case JsonValueKind.String:
			type = Type.STRING;
			str = e.GetString();
			break;
		case JsonValueKind.Number:
			type = Type.NUMBER;
			n = (float)e.GetDouble();
			break;
		case JsonValueKind.True:
		case JsonValueKind.False:
			type = Type.BOOL;
			b = e.GetBoolean();
			break;
		default:
			type = Type.NULL;
			break;
		}
	}

	// A node that exists is true.
	public static implicit operator bool(JSONObject o) {
		return (object)o != null;
	}
}
