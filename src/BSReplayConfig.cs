/*
 * Loads replay settings from config.json in the persistent data folder into a string dictionary.
 * readConfig first moves any config.json found in the working directory into place. If reading
 * fails, it writes a default file and retries once with default creation off. On success it
 * creates the output and temp folders. When a key is absent or nothing is loaded, the getters fall
 * back: paths become empty strings, flags true, refresh time 2, and the colour the fixed hex
 * value.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSReplayConfig
{
	public const string CONFIG_FILENAME = "config.json";

	protected const string DEFAULT_COLOR = "1CB21D";

	protected const string PARAM_PATH_OUT = "out_path";
	protected const string PARAM_PATH_TMP = "tmp_path";
	protected const string PARAM_LOAD_FIRST = "load_first";
	protected const string PARAM_DEL_ORIGINAL = "delete_original";
	protected const string PARAM_GFX_REFRESH = "gfx_refresh";
	protected const string PARAM_GFX_GREEN = "gfx_green_color";

	protected Dictionary<string, string> __localConfig;

	public BSReplayConfig()
	{
	}

	protected void migrateConfig()
	{
		string pathV1 = "./" + CONFIG_FILENAME;
		if(ISUtils.FileExists(pathV1))
		{
			string pathV2 = getConfigFilePath();
			Debug.Log("Migrating config file from '" + pathV1 + "' to '" + pathV2 + "'");
			ISUtils.MoveFile(pathV1, pathV2);
		}
	}

	protected string getConfigFilePath()
		{ return Application.persistentDataPath + "/" + CONFIG_FILENAME; }

	public void readConfig(bool _createDefault = true)
	{
		migrateConfig();

		string path = getConfigFilePath();
		string localFileContent = "";
		// A nonzero r means the read failed.
		int r = ISUnityUtils.ReadText(ref localFileContent, path, false);
		if(r != 0)
		{
			if(_createDefault)
			{
				createDefaultConfig(path);
				// The retry passes false, so a failed default write ends in the error log instead
				// of recursing again.
				readConfig(false);
				return;
			}
		}

		if(r == 0)
		{
			JSONObject localFile = new JSONObject(localFileContent, -2, false, false);
			__localConfig = ISAWS.GetValueFromJSONToStringDictionnary(localFile);

			ISUtils.CreateDirectory(getPathOut());
			ISUtils.CreateDirectory(getPathTmp());
		}
		else
		{
			Debug.LogError("[App] configuration file '" + path + "' doesn't exist!");
		}
	}

	protected void createDefaultConfig(string _path)
	{
		Dictionary<string, string> defaultConfig = new Dictionary<string, string>();
		defaultConfig.Add(PARAM_PATH_OUT, Application.persistentDataPath + "/video_replay/final/");
		defaultConfig.Add(PARAM_PATH_TMP, Application.persistentDataPath + "/video_replay/tmp/");
		defaultConfig.Add(PARAM_LOAD_FIRST, "1");
		defaultConfig.Add(PARAM_DEL_ORIGINAL, "1");
		defaultConfig.Add(PARAM_GFX_REFRESH, "2");
		defaultConfig.Add(PARAM_GFX_GREEN, DEFAULT_COLOR);

		// The JSON text is built by hand, one tab-indented pair per line with a comma after every
		// pair but the last, e.g. "\t\"load_first\": \"1\",".
		string s = "{\n";
		int i = 0;
		foreach(KeyValuePair<string, string> el in defaultConfig)
		{
			s += "\t\"" + el.Key + "\": \"" + el.Value + "\"";
			if(i < defaultConfig.Count - 1)
			{ s += ",\n"; }
			i++;
		}
		s += "\n}";

		ISUtils.WriteAllText(_path, s);
	}

	public string getPathOut()
		{ return getLocalConfig(PARAM_PATH_OUT); }

	public string getPathTmp()
		{ return getLocalConfig(PARAM_PATH_TMP); }

	public bool getLoadFirst()
		{ return getLocalConfigToBool(PARAM_LOAD_FIRST); }

	public bool getDeleteOriginal()
		{ return getLocalConfigToBool(PARAM_DEL_ORIGINAL); }

	public float getGFXRefreshTime()
		{ return getLocalConfigToFloat(PARAM_GFX_REFRESH, 2); }

	public Color getGFXGreenColor()
		{ return getLocalConfigToColor(PARAM_GFX_GREEN); }

	/// <summary>
	/// Only the exact string "1" is true; "true" or "yes" read as false, while an absent key gives
	/// the default.
	/// </summary>
	protected bool getLocalConfigToBool(string _field, bool _default = true)
		{ return getLocalConfig(_field, _default ? "1" : "0") == "1"; }

	/// <summary>
	/// An absent key yields "", which is handed to ParseFloat with the fallback value.
	/// </summary>
	protected float getLocalConfigToFloat(string _field, float _default = 0)
		{ return ISString.ParseFloat(getLocalConfig(_field), _default); }

	/// <summary>
	/// An absent key falls back to DEFAULT_COLOR before the hex conversion.
	/// </summary>
	protected Color getLocalConfigToColor(string _field)
		{ return ISUnityUtils.HexToColor(getLocalConfig(_field, DEFAULT_COLOR)); }

	protected string getLocalConfig(string _field, string _default = "")
	{
		// Null before readConfig runs or after a failed read, so every getter returns its default.
		if(__localConfig == null) { return _default; }
		if(!__localConfig.ContainsKey(_field)) { return _default; }
		return __localConfig[_field];
	}
}
