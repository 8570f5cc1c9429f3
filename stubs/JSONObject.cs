// Replacement for the outside JSON script (JSONObject, JSONTemplates): a JSON tree that the
// repositories build and read, parsed, written and mapped to classes by Newtonsoft.Json.
using System.Collections.Generic;
using Newtonsoft.Json;
using Newtonsoft.Json.Linq;

public class JSONObject
{
    public enum Type { NULL, STRING, NUMBER, OBJECT, ARRAY, BOOL }

    public Type type = Type.NULL;
    /// <summary>The values of an object's fields (beside keys) or an array's items.</summary>
    public List<JSONObject> list = new List<JSONObject>();
    public List<string> keys = new List<string>();
    private JValue value;

    public JSONObject(Type type)
    {
        this.type = type;
    }

    /// <summary>Text that is empty or not JSON gives a NULL object.</summary>
    public JSONObject(string text, int maxDepth, bool storeExcessLevels, bool strict)
    {
        // These three arguments are ignored in this stub, unlike the JSONObject library, which
        // uses them to limit and check the parse.
        JToken token = null;
        try
        {
            if (!string.IsNullOrEmpty(text))
                token = JToken.Parse(text);
        }
        catch (JsonReaderException)
        {
        }
        Read(token);
    }

    private JSONObject(JToken token)
    {
        Read(token);
    }

    private void Read(JToken token)
    {
        switch (token == null ? JTokenType.Null : token.Type)
        {
            case JTokenType.Object:
                type = Type.OBJECT;
                foreach (JProperty property in ((JObject)token).Properties())
                {
                    keys.Add(property.Name);
                    list.Add(new JSONObject(property.Value));
                }
                break;
            case JTokenType.Array:
                type = Type.ARRAY;
                foreach (JToken item in (JArray)token)
                    list.Add(new JSONObject(item));
                break;
            case JTokenType.Null:
            case JTokenType.Undefined:
                type = Type.NULL;
                break;
            default:
                value = (JValue)token;
                type = token.Type == JTokenType.Boolean ? Type.BOOL
                    : token.Type == JTokenType.Integer || token.Type == JTokenType.Float ? Type.NUMBER : Type.STRING;
                break;
        }
    }

    public void AddField(string name, string text)
    {
        AddField(name, new JSONObject(new JValue(text)));
    }

    public void AddField(string name, int number)
    {
        AddField(name, new JSONObject(new JValue(number)));
    }

    public void AddField(string name, long number)
    {
        AddField(name, new JSONObject(new JValue(number)));
    }

    public void AddField(string name, bool flag)
    {
        AddField(name, new JSONObject(new JValue(flag)));
    }

    public void AddField(string name, JSONObject field)
    {
        // Unlike the JSONObject library, which makes the receiver an OBJECT on AddField, this stub
        // keeps its type, so a field added to a NULL object is not written by ToString.
        keys.Add(name);
        list.Add(field);
    }

    private JToken ToToken()
    {
        switch (type)
        {
            case Type.OBJECT:
                var obj = new JObject();
                for (int i = 0; i < list.Count; i++)
                    obj[keys[i]] = list[i].ToToken();
                return obj;
            case Type.ARRAY:
                var array = new JArray();
                foreach (JSONObject item in list)
                    array.Add(item.ToToken());
                return array;
            case Type.NULL:
                return JValue.CreateNull();
            default:
                return value;
        }
    }

    /// <summary>The JSON text.</summary>
    public override string ToString()
    {
        return ToToken().ToString(Formatting.None);
    }
}

public class JSONTemplates
{
    /// <summary>A T whose public fields and properties are filled by name, nested ones included.</summary>
    public T FromJSON<T>(JSONObject json)
    {
        return JsonConvert.DeserializeObject<T>(json.ToString());
    }
}
