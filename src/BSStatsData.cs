/*
 * Parses stats records from JSON into a header (data type, user, data key, sport, timestamp) plus
 * a typed content object. BSStatsData_content.Create chooses the subclass from data_type, and the
 * base class copies every number and string field of the record into a dictionary that the typed
 * getters read. Heat results also parse an embedded "rivalry" string into BSStatsDataHeatRival
 * records on first use and cache them. An unknown data type leaves the content null, and the
 * accessors then return their defaults.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BSStatsData
{
	protected BSDataLog.DataType __type;
	protected string __userId;
	protected string __dataKey;
	protected string __sportId;
	protected string __timestamp;

	//detail
	protected BSStatsData_content __content;

	public BSStatsData()
	{

	}

	public BSStatsData(JSONObject _json)
	{
		initFromJSON(_json);
	}

	public void initFromJSON(JSONObject _json)
	{
		__type = BSDataLog.StringToDataType(ISAWS.GetValueFromJSON(_json, "data_type", ""));
		__userId = ISAWS.GetValueFromJSON(_json, "user_id", "");
		__dataKey = ISAWS.GetValueFromJSON(_json, "data_key", "");
		__sportId = ISAWS.GetValueFromJSON(_json, "sport_id", "");
		__timestamp = ISAWS.GetValueFromJSON(_json, "timestamp", "");

		// The content is built from the whole JSON record, so header keys such as user_id also
		// land in its value dictionary.
		__content = BSStatsData_content.Create(__type, __userId, _json);
	}

	public string toString(string _key, string _default = "")
	{
		// Only a missing content falls back to _default here; a missing key is answered by the
		// content's own default.
		if (__content == null)
			return _default;

		return __content.toString(_key);
	}

	public float toFloat(string _key, float _default = 0)
	{
		if (__content == null)
			return _default;

		return __content.toFloat(_key);
	}

	public int toInt(string _key, int _default = 0)
	{
		if (__content == null)
			return _default;

		return __content.toInt(_key);
	}


	//------------------------------------------------------------------------------------------------
	// GETTERS / SETTERS
	//------------------------------------------------------------------------------------------------
	public string getUserId()
	{
		return __userId;
	}

	public BSDataLog.DataType getType()
	{
		return __type;
	}

	public BSStatsData_content getContent()
	{
		return __content;
	}

	public BSStatsData_heatResult getContentHeatResult()
	{
		// Returns null unless the record's type is heat_result; the other typed getters below
		// follow the same rule for their own type.
		if (getType() == BSDataLog.DataType.heat_result)
			return __content as BSStatsData_heatResult;

		return null;
	}

	public BSStatsData_eventResult getContentEventResult()
	{
		if (getType() == BSDataLog.DataType.event_result)
			return __content as BSStatsData_eventResult;

		return null;
	}

	public BSStatsData_waveResult getContentWaveResult()
	{
		if (getType() == BSDataLog.DataType.wave_result)
			return __content as BSStatsData_waveResult;

		return null;
	}

	public BSStatsData_tourResult getContentTourResult()
	{
		if (getType() == BSDataLog.DataType.tour_result)
			return __content as BSStatsData_tourResult;

		return null;
	}

}

public abstract class BSStatsData_content : ISPluginObject
{
	protected BSDataLog.DataType __type;
	protected string __userId;
	/// <summary>
	/// The initializer runs before the constructor body in C#, so the dictionary exists when the
	/// constructor calls initFromJSON.
	/// </summary>
	protected Dictionary<string, object> __values = new Dictionary<string, object>();

	public BSStatsData_content(BSDataLog.DataType _type, string _userId, JSONObject _json)
	{
		__type = _type;
		__userId = _userId;
		initFromJSON(_json);
	}

	public virtual void initFromJSON(JSONObject _json)
	{
		List<string> keys = _json.keys;
		for (int i = 0; i < keys.Count; i++)
		{
			JSONObject obj = _json.GetField(keys[i]);
			// Only number and string fields are kept; objects, arrays, booleans and nulls are
			// dropped, so nested data such as rivalry is readable only when it arrives as a
			// string.
			if (obj.IsNumber)
				__values.Add(keys[i], obj.n);
			else if (obj.IsString)
				__values.Add(keys[i], obj.str);
		}
	}

	public BSDataLog.DataType getType()
	{
		return __type;
	}

	public string toString(string _key, string _default = "")
	{
		if (__values.ContainsKey(_key))
			return __values[_key] as string;

		return _default;
	}

	public float toFloat(string _key, float _default = 0)
	{
		// Unboxes the stored object, so a string stored under the key makes this cast throw
		// InvalidCastException.
		if (__values.ContainsKey(_key))
			return (float)__values[_key];

		return _default;
	}

	public int toInt(string _key, int _default = 0)
	{
		if (__values.ContainsKey(_key))
			return Mathf.RoundToInt((float)__values[_key]);

		return _default;
	}

    public string getUserId()
    {
        return __userId;
    }

	public static BSStatsData_content Create(BSDataLog.DataType _type, string _userId, JSONObject _json)
	{
		switch(_type)
		{
			case BSDataLog.DataType.heat_result:
			return new BSStatsData_heatResult(_type, _userId, _json);

			case BSDataLog.DataType.event_result:
			return new BSStatsData_eventResult(_type, _userId, _json);

			case BSDataLog.DataType.tour_result:
			return new BSStatsData_tourResult(_type, _userId, _json);

			case BSDataLog.DataType.wave_result:
			return new BSStatsData_waveResult(_type, _userId, _json);

			// Other data types get no content object.
			default:
			return null;
		}
	}
}

public class BSStatsData_eventResult : BSStatsData_content
{
	public BSStatsData_eventResult(BSDataLog.DataType _type, string _userId, JSONObject _json) : base(_type, _userId, _json)
	{

	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
	}
}

public class BSStatsData_heatResult : BSStatsData_content
{
	protected List<BSStatsDataHeatRival> __rivalries = null;
	
	public BSStatsData_heatResult(BSDataLog.DataType _type, string _userId, JSONObject _json) : base(_type, _userId, _json)
	{

	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
	}

	protected void initRivalries()
	{
		// Parsed only once; later calls reuse the list, and a missing or empty rivalry field
		// caches an empty list.
		if (__rivalries == null)
		{
			__rivalries = new List<BSStatsDataHeatRival>();

			string pRivalry = toString("rivalry");
			if (!string.IsNullOrEmpty(pRivalry))
			{
                // The rivalry JSON is stored as a string with escaped quotes, which are unescaped
                // before parsing; each key is a rival user id and its value holds the w, l and t
                // counts.
                pRivalry = pRivalry.Replace("\\\"", "\"");
                JSONObject json = JSONObject.Create(pRivalry);
                List<string> pKeys = json.keys;
				for (int i = 0; i < pKeys.Count; i++)
				{
					__rivalries.Add(new BSStatsDataHeatRival(pKeys[i], json.GetField(pKeys[i])));
				}
			}
		}
	}

	public BSStatsDataHeatRival getRivalry(string _userId)
	{
		initRivalries();

		for (int i = 0; i < __rivalries.Count; i++)
		{
			if (__rivalries[i].getUserId() == _userId)
				return __rivalries[i];
		}

		// A rival absent from the record gets a fresh zero-count object that is not added to the
		// cached list.
		return new BSStatsDataHeatRival(_userId);
	}

	public List<BSStatsDataHeatRival> getRivalries(int _nb = 3, BSStatsDataHeatRival.Sort _sort = BSStatsDataHeatRival.Sort.highest_total)
	{
		initRivalries();

		// Sorts the cached list in place, so the order persists for later callers; GetRange
		// returns a new list of the first nb, so 5 rivals with _nb 3 give the top three.
		__rivalries.Sort((BSStatsDataHeatRival a, BSStatsDataHeatRival b) =>
		{
			return a.CompareTo(b, _sort);
		});

		int nb = _nb;
		if (nb > __rivalries.Count)
			nb = __rivalries.Count;

		return __rivalries.GetRange(0, nb);
	}

	public int getSum()
	{
		return toInt("sum");
	}

	public int getSumRank(int _rank = 1)
	{
		return toInt("sum_rank_" + _rank);
	}

	public int getAdvanceTotal()
	{
		return toInt("advance_total");
	}

	public int getAdvanceSum()
	{
		return toInt("advance_sum");
	}
}

public class BSStatsData_tourResult : BSStatsData_content
{
	public BSStatsData_tourResult(BSDataLog.DataType _type, string _userId, JSONObject _json) : base(_type, _userId, _json)
	{

	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
	}
}

public class BSStatsData_waveResult : BSStatsData_content
{
	public BSStatsData_waveResult(BSDataLog.DataType _type, string _userId, JSONObject _json) : base(_type, _userId, _json)
	{

	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
	}
}
