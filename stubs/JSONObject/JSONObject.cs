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

    public bool b;
    public List<JSONObject> list { get { return _list; } }
    /// <summary>The field names of an object; null for any other value.</summary>
    public List<string> keys { get { return type == Type.OBJECT ? _keys : null; } }
    public bool IsBool { get { return type == Type.BOOL; } }

    public JSONObject() { }

    /// <summary>An object of string fields.</summary>
    public JSONObject(Dictionary<string, string> fields)
    {
        type = Type.OBJECT;
        foreach (var field in fields)
        {
            _keys.Add(field.Key);
            _list.Add(new JSONObject { type = Type.STRING, str = field.Value });
        }
    }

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
                b = e.GetBoolean();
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
    /// <summary>The elements of an array; null when it is not one.</summary>
    public static JSONObject[] GetJSONArrayFromArray(JSONObject array)
    {
        return array == null || array.type != Type.ARRAY ? null : array._list.ToArray();
    }

    /// <summary>The fields of an object, each as text (a string as it is, anything else as JSON).</summary>
    public Dictionary<string, string> ToDictionary()
    {
        var result = new Dictionary<string, string>();
        for (int i = 0; i < _keys.Count; i++)
            result[_keys[i]] = _list[i].type == Type.STRING ? _list[i].str : _list[i].ToString();
        return result;
    }

    /// <summary>The value as JSON text.</summary>
    public override string ToString()
    {
        switch (type)
        {
            case Type.STRING: return JsonSerializer.Serialize(str);
            case Type.INT: return intValue.ToString(System.Globalization.CultureInfo.InvariantCulture);
            case Type.NUMBER: return n.ToString("R", System.Globalization.CultureInfo.InvariantCulture);
            case Type.BOOL: return b ? "true" : "false";
            case Type.ARRAY:
                var items = new List<string>();
                foreach (var item in _list) items.Add(item.ToString());
                return "[" + string.Join(",", items) + "]";
            case Type.OBJECT:
                var fields = new List<string>();
                for (int i = 0; i < _keys.Count; i++) fields.Add(JsonSerializer.Serialize(_keys[i]) + ":" + _list[i].ToString());
                return "{" + string.Join(",", fields) + "}";
            default: return "null";
        }
    }
}
