/*
 * Loads the "colors" object of a JSON stylesheet into a table that maps names to Color32 and
 * answers lookups, returning white for unknown names. The constructor stores itself in the static
 * Instance, which the static GetColor uses. load clears the table first and returns -1 when the
 * file cannot be read.
 */
using System.Collections.Generic;
using System;
using System.Reflection;
using UnityEngine;
using UnityEngine.Networking;
using Random = UnityEngine.Random;

/// Holds named colors loaded from a JSON stylesheet
public class ISStylesheet
{
    public static ISStylesheet Instance;

    protected Dictionary<string, Color32> __colors = new Dictionary<string, Color32>();

	public ISStylesheet()
	{
        Instance = this;
	}

	public int load(string _path, bool _fromResources = true)
	{
		Debug.Log("[ISStylesheet] Loading stylesheet:" + _path);
        __colors.Clear();
		string json = "";
		if(ISUnityUtils.ReadText(ref json, _path, _fromResources) == -1)
		{
			Debug.LogError("[ISStylesheet] Can't load stylesheet file: "+_path);
			return -1;
		}
		JSONObject data = new JSONObject(json);
		if(data.HasField("colors"))
		{
			foreach (KeyValuePair<string, string> pair in data.GetField("colors").ToDictionary())
			{
				__colors.Add(pair.Key, (Color32)ISUnityUtils.HexToColor(pair.Value));
			}
		}
		Debug.Log("[ISStylesheet] stylesheet loaded!");
		return 0;
	}

	public Color getColor(string _key)
    {
        if(__colors.ContainsKey(_key))
		{
			return __colors[_key];
		}
		return Color.white;
    }

	public static Color GetColor(string _key)
	{
		// A seven-character string starting with '#' is parsed directly, as in "#FF0000". Any
		// other key falls through to the name lookup.
		if (_key.StartsWith("#") && _key.Length == 7)
		{
			return ISUtils.HexToColor(_key);
		}
		if (Instance == null)
		{
			return Color.white;
		}
		return Instance.getColor(_key);
	}
}
