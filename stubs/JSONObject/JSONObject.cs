// Stand-in for the JSONObject Unity asset (not its code): a JSON value as the game's code reads it,
// parsed with System.Text.Json.
using System.Collections.Generic;
using System.Text.Json;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, INT, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    public string str;
    public float n;
    public int intValue;
    private readonly List<JSONObject> _list = new List<JSONObject>();
    private readonly List<string> _keys = new List<string>();

    public JSONObject() { }

    public JSONObject(string json)
    {
        using (var doc = JsonDocument.Parse(json))
            Read(doc.RootElement);
    }

    private JSONObject(JsonElement e) { Read(e); }

    private void Read(JsonElement e)
    {
        switch (e.ValueKind)
        {
            case JsonValueKind.Object:
                type = Type.OBJECT;
                foreach (var p in e.EnumerateObject()) { _keys.Add(p.Name); _list.Add(new JSONObject(p.Value)); }
                break;
            case JsonValueKind.Array:
                type = Type.ARRAY;
                foreach (var item in e.EnumerateArray()) _list.Add(new JSONObject(item));
                break;
            case JsonValueKind.String:
                type = Type.STRING;
                str = e.GetString();
                break;
            case JsonValueKind.Number:
                int i;
                n = (float)e.GetDouble();
                if (e.TryGetInt32(out i)) { type = Type.INT; intValue = i; }
                else type = Type.NUMBER;
                break;
            case JsonValueKind.True:
            case JsonValueKind.False:
                type = Type.BOOL;
                break;
        }
    }

    /// <summary>The field of an object by name; null when it has none.</summary>
    public JSONObject this[string key]
    {
        get
        {
            int index = type == Type.OBJECT ? _keys.IndexOf(key) : -1;
            return index < 0 ? null : _list[index];
        }
    }
}
