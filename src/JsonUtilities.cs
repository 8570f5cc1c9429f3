/*
 * Turns JSON text into domain objects. Both methods parse the string into a JSONObject and hand it
 * to JSONTemplates.FromJSON. The instance method treats the root as an array and maps each element
 * to a Level. The static generic method maps the whole root to one T.
 */
using System;
using System.Collections.Generic;
using System.Xml.XPath;
using MagicArrow.Domain;

public class JsonUtilities
{
	public JsonUtilities()
	{
	}

    public List<Level> JsonDeserializeLevel(string str)
    {
        JSONObject r = new JSONObject(str, -2, false, true);
        JSONTemplates templates = new JSONTemplates();

        List<Level> lsLevel = new List<Level> ();
        // A NULL root gives an empty list, never null.
        if (r.type != JSONObject.Type.NULL)
            foreach (JSONObject o in r.list)
            {
                Level level = templates.FromJSON<Level>(o);
                lsLevel.Add(level);
            }
        return lsLevel;
    }

    public static T JsonDeserializeGeneric<T>(string str)
    {
        T ret = default(T);
        JSONObject r = new JSONObject(str, -2, false, true);
        JSONTemplates templates = new JSONTemplates();

        // A NULL root leaves ret at default(T), which is null for reference types.
        if (r.type != JSONObject.Type.NULL)
        {
            ret = templates.FromJSON<T>(r);
        }

        return ret;
    }
}
