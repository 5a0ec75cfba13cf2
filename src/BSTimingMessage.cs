using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One parsed or synthesized line from the timing board: a type code plus named string params. The
/// param names come from GetParamsFromType, so field order in the line decides which name each
/// value gets.
/// </summary>
public class BSTimingMessage
{
	#region STATIC API
	/// <summary>
	/// Possible values of the type of a message
	/// @see getType
	/// </summary>
	#region TYPES
	public const string TYPE_HEARTBEAT = "F";  // race status
	public const string TYPE_COMPETITOR_INFO = "A"; // list of competitors; used to register competitors
	public const string TYPE_COMPETITOR_DETAILS = "COMP"; // competitor details
	public const string TYPE_RUN_INFO = "B";  // general run info; used to mark the session
	public const string TYPE_CLASS_INFO = "C";  // class info; used to define classes
	public const string TYPE_SETTING_INFO = "E"; // setting info (track name, track length)
	public const string TYPE_RACE_INFO = "G";  // race results
	public const string TYPE_QUALIF_INFO = "H";  // qualification results
	public const string TYPE_INIT = "I";  // session start and date
	public const string TYPE_PASSING = "J";  // passing
	public const string TYPE_LINE_CROSSING = "L";


	public const string TYPE_DAKTRONICS_RACE = "SR";  // race results from the Daktronics board
	public const string TYPE_DAKTRONICS_PRACTICE = "SP";  // practice results from the Daktronics board


	#endregion // TYPES

	#region PARAMS
	/// <summary>
	/// Possible keys of the params of a message
	/// @see getValue
	/// </summary>
	public const string PARAM_LAPS_TO_GO = "lapstogo";
	public const string PARAM_TIME_TO_GO = "timetogo";
	public const string PARAM_TIME_OF_DAY = "timeofday";
	public const string PARAM_RACE_TIME = "racetime";
	public const string PARAM_FLAG_STATUS = "flagstatus";
	public const string PARAM_REG_NUMBER = "registration";
	public const string PARAM_NUMBER = "number";
	public const string PARAM_TRANS_NUMBER = "transponder";
	public const string PARAM_FIRST_NAME = "first_name";
	public const string PARAM_LAST_NAME = "last_name";
	public const string PARAM_NATIONALITY = "nationality";
	public const string PARAM_CLASS = "class";
	public const string PARAM_DATA = "data";
	public const string PARAM_KEY = "key";
	public const string PARAM_POSITION = "position";
	public const string PARAM_LAPS = "laps";
	public const string PARAM_TOTAL_TIME = "totaltime";
	public const string PARAM_BEST_LAP = "bestlap";
	public const string PARAM_BEST_LAP_TIME = "bestlaptime";
	public const string PARAM_DATE = "date";
	public const string PARAM_LAP_TIME = "laptime";
	public const string PARAM_TIMELINE_NUMBER = "timelinenumber";
	public const string PARAM_TIMELINE_NAME = "timelinename";
	public const string PARAM_TIMELINE_DATE = "timelinedate";
	public const string PARAM_TIMELINE_TIME = "timelinetime";
	public const string PARAM_LAP_SPEED = "lapspeed";

	#endregion // PARAMS
	#endregion // STATIC API

	#region OBJECT API
	/// <summary>
	/// Vars
	/// </summary>
	protected System.DateTime __dateCreation;
	protected string __type = "";
	protected Dictionary<string, string> __values;


	public BSTimingMessage(string _type, Dictionary<string, string> _values) {
		__dateCreation = System.DateTime.UtcNow;
		__type = _type;
		__values = _values;
	}

	public override string ToString() {
		return "MSG: type=" + __type;
	}

	public string getType() { return __type; }

	public bool hasValue(string _id) {
		if(__values == null) return false;
		return __values.ContainsKey(_id);
	}

	public string getValue(string _id, string _default = "") {
		if(!hasValue(_id)) return _default;
		return __values[_id];
	}


	public int getValueToInt(string _id, int _default = 0) {
		if(!hasValue(_id)) return _default;
		// Present but unparsable values fall back to 0, not to _default; _default is used only
		// when the key is absent.
		return ISString.ParseInt(__values[_id], 0);
	}

	public float getValueToFloat(string _id, float _default = 0f) {
		if(!hasValue(_id)) return _default;
		return ISString.ParseFloat(__values[_id], 0f);
	}

	/// <summary>
	/// An empty or missing value returns _default; any other text is left to BSRaceModel.ParseTime.
	/// </summary>
	public float getValueToTime(string _id, float _default = 0f) {
		string timeStr = getValue(_id, "");
		if(string.IsNullOrEmpty(timeStr)) return _default;
		return BSRaceModel.ParseTime(timeStr);
	}



	/// <summary>
	/// return message string in the protocol format (€XXX,<val1>,<val2>,...)
	/// </summary>
	public string toStactProtocolString() {
		List<string> toSerialize = new List<string>();
		// The type is written with a leading "€", while Create only accepts lines starting with
		// "$", so this output cannot be fed back to Create.
		toSerialize.Add("€" + __type);
		// Values are written in dictionary enumeration order and names are dropped, so the output
		// follows the order the params were added, not the field order GetParamsFromType expects
		// for that type.
		foreach(KeyValuePair<string, string> param in __values) {
			toSerialize.Add(param.Value);
		}
		return ISString.Serialize(toSerialize, ",", false);
	}




	//
	//	FACTORIES
	//

	/// <summary>
	/// Parse the message
	/// </summary>
	public static BSTimingMessage Create(string _line) {
		// A line with no comma still yields one field, so the empty check below only fails in
		// theory; a missing "$" is what rejects such input.
		string[] fields = _line.Split(',');
		if(fields.Length == 0) {
			Debug.LogError("No fields found: " + _line);
			return null;
		}
		string startChr = fields[0];
		if(!startChr.StartsWith("$")) {
			Debug.LogError("Not a valid message: " + _line);
			return null;
		}

		// ok we can go
		string type = startChr.Remove(0, 1).ToUpper();
		List<string> paramNameList = GetParamsFromType(type);

		if(paramNameList == null) {
			Debug.LogError("No params for type: " + type);
			return null;
		}
		// The field count must match exactly; a trailing comma or a comma inside a quoted value
		// adds a field and the whole line is dropped.
		if(paramNameList.Count != fields.Length - 1) {
			Debug.LogError("No enough params for type: " + type);
			return null;
		}

		// Dictionary.Add would throw on a repeated name, so each list from GetParamsFromType must
		// hold each param once.
		Dictionary<string, string> dict = new Dictionary<string, string>();
		for(int i = 0; i < paramNameList.Count; i++) {
			string val = fields[i + 1];
			val = val.Trim();
			// Only one quote is stripped at each end, with a trim on both sides, so ' "Smith" '
			// becomes Smith.
			if(val.StartsWith("\"")) val = val.Remove(0, 1);
			if(val.EndsWith("\"")) val = val.Remove(val.Length - 1, 1);
			val = val.Trim();
			dict.Add(paramNameList[i], val);
		}
		return new BSTimingMessage(type, dict);
	}



	/// <summary>
	/// Create a race start message 
	/// </summary>
	/// <returns>The race start.</returns>
	/// <param name="_nbLapsToGo">Nb laps to go.</param>
	/// <param name="_timeToGo">Time to go.</param>
	/// <param name="_timeElapsed">Time elapsed.</param>
	public static BSTimingMessage CreateRaceStart(int _nbLapsToGo = 0, float _timeToGo = -1f, float _timeElapsed = -1f) {
		string type = TYPE_HEARTBEAT;
		Dictionary<string, string>  dict = new Dictionary<string, string>();
		dict.Add(PARAM_LAPS_TO_GO, _nbLapsToGo.ToString());
		dict.Add(PARAM_TIME_TO_GO, _timeToGo.ToString());
		dict.Add(PARAM_TIME_OF_DAY, "");
		dict.Add(PARAM_RACE_TIME, _timeElapsed.ToString());
		dict.Add(PARAM_FLAG_STATUS, "green");
		return new BSTimingMessage(type, dict);

	}

    public static BSTimingMessage CreateRaceFinish() {
        string type = TYPE_HEARTBEAT;
		Dictionary<string, string>  dict = new Dictionary<string, string>();
		dict.Add(PARAM_LAPS_TO_GO, "0");
		dict.Add(PARAM_TIME_TO_GO, "0");
		dict.Add(PARAM_TIME_OF_DAY, "");
		dict.Add(PARAM_RACE_TIME, "-1");
		dict.Add(PARAM_FLAG_STATUS, "finish");
		return new BSTimingMessage(type, dict);
    }

    public static BSTimingMessage CreateRaceOver() {
        string type = TYPE_HEARTBEAT;
		Dictionary<string, string>  dict = new Dictionary<string, string>();
		dict.Add(PARAM_LAPS_TO_GO, "0");
		dict.Add(PARAM_TIME_TO_GO, "0");
		dict.Add(PARAM_TIME_OF_DAY, "");
		dict.Add(PARAM_RACE_TIME, "-1");
		dict.Add(PARAM_FLAG_STATUS, "over");
		return new BSTimingMessage(type, dict);
    }

	public static BSTimingMessage CreateCompetitorInfo(string _racerId, string _firstName, string _lastName, string _transponder = "", string _class = "", string _nationality = "") {
		string type = TYPE_COMPETITOR_INFO;
		Dictionary<string, string> dict = new Dictionary<string, string>();
		// Added in the protocol's field order, which toStactProtocolString writes. The racer id goes
		// into both registration and number, so lookups by either key find the same racer.
		dict.Add(PARAM_REG_NUMBER, _racerId);
		dict.Add(PARAM_NUMBER, _racerId);
		dict.Add(PARAM_TRANS_NUMBER, _transponder);
		dict.Add(PARAM_FIRST_NAME, _firstName);
		dict.Add(PARAM_LAST_NAME, _lastName);
		dict.Add(PARAM_NATIONALITY, _nationality);
		dict.Add(PARAM_CLASS, _class);
		return new BSTimingMessage(type, dict);
	}
    

	public static BSTimingMessage CreatePassing(string _racerId, string _lapTimeStr, float _totalTime = -1) {
		string type = TYPE_PASSING;
		Dictionary<string, string> dict = new Dictionary<string, string>();
		dict.Add(PARAM_REG_NUMBER, _racerId);
		dict.Add(PARAM_LAP_TIME, _lapTimeStr);
		// The default -1 is written as "-1", not left empty, so readers of this param see a value.
		dict.Add(PARAM_TOTAL_TIME, _totalTime.ToString());
		return new BSTimingMessage(type, dict);
	}




	/// <summary>
	/// The list order here is the field order on the wire after the type. Return null for unknown
	/// types, which makes Create reject the line.
	/// </summary>
	protected static List<string> GetParamsFromType(string _type) {
		switch(_type) {

			case TYPE_HEARTBEAT:            // race status
				List<string> ret = new List<string>();
				ret.Add(PARAM_LAPS_TO_GO);   // laps remaining 
				ret.Add(PARAM_TIME_TO_GO);   // time to go
				ret.Add(PARAM_TIME_OF_DAY);   // time of day
				ret.Add(PARAM_RACE_TIME);   // elapsed race time
				ret.Add(PARAM_FLAG_STATUS);   // flag status
				return ret;

			case TYPE_COMPETITOR_INFO:            // list of competitors; used to register competitors
				List<string> ret2 = new List<string>();
				ret2.Add(PARAM_REG_NUMBER);   // Registration number
				ret2.Add(PARAM_NUMBER);   // Competitor Number
				ret2.Add(PARAM_TRANS_NUMBER);   // Transponder number
				ret2.Add(PARAM_FIRST_NAME);   // First name
				ret2.Add(PARAM_LAST_NAME);   // Last name
				ret2.Add(PARAM_NATIONALITY);   // Nationality
				ret2.Add(PARAM_CLASS);   // Class Code
				return ret2;

			case TYPE_COMPETITOR_DETAILS:		
				List<string> ret3 = new List<string>();
				ret3.Add(PARAM_REG_NUMBER);   // Registration number
				ret3.Add(PARAM_NUMBER);   // Competitor Number
				ret3.Add(PARAM_CLASS);   // Class Code
				ret3.Add(PARAM_FIRST_NAME);   // First name
				ret3.Add(PARAM_LAST_NAME);   // Last name
				ret3.Add(PARAM_NATIONALITY);   // Nationality
				ret3.Add(PARAM_DATA);   // details
				return ret3;

			case TYPE_RUN_INFO:       // general run info; used to mark the session
				List<string> ret4 = new List<string>();
				ret4.Add(PARAM_NUMBER);  // number
				ret4.Add(PARAM_DATA);   // run name
				return ret4;


			case TYPE_CLASS_INFO:       // class info; used to define classes
				List<string> ret5 = new List<string>();
				ret5.Add(PARAM_NUMBER);  // Class Code
				ret5.Add(PARAM_DATA);  // Description
				return ret5;

			case TYPE_SETTING_INFO:     // setting info
				List<string> ret6 = new List<string>();
				ret6.Add(PARAM_KEY);  // Info type
				ret6.Add(PARAM_DATA);  // data
				return ret6;

			case TYPE_RACE_INFO:       // race results
				List<string> ret7 = new List<string>();
				ret7.Add(PARAM_POSITION);  // sorted position
				ret7.Add(PARAM_REG_NUMBER);  // Registration ID
				ret7.Add(PARAM_LAPS);  // Laps
				ret7.Add(PARAM_TOTAL_TIME);  // Total time
				return ret7;

			case TYPE_QUALIF_INFO:      // qualification results
				List<string> ret8 = new List<string>();
				ret8.Add(PARAM_POSITION);  // sorted position
				ret8.Add(PARAM_REG_NUMBER);  // Registration ID
				ret8.Add(PARAM_BEST_LAP);  // best lap
				ret8.Add(PARAM_BEST_LAP_TIME);  // best lap time
				return ret8;

			case TYPE_INIT:     // session start and date
				List<string> ret9 = new List<string>();
				ret9.Add(PARAM_TIME_OF_DAY);  // time of day
				ret9.Add(PARAM_DATE);  // date
				return ret9;

			case TYPE_PASSING:    // passing
				List<string> ret10 = new List<string>();
				ret10.Add(PARAM_REG_NUMBER);  // Registration number
				ret10.Add(PARAM_LAP_TIME);  // lap time
				ret10.Add(PARAM_TOTAL_TIME);  // total time
				return ret10;

			case TYPE_LINE_CROSSING:
				List<string> ret11 = new List<string>();
				ret11.Add(PARAM_REG_NUMBER);  // Registration number
				ret11.Add(PARAM_TIMELINE_NUMBER);  // timeline number
				ret11.Add(PARAM_TIMELINE_NAME);  // timeline name
				ret11.Add(PARAM_TIMELINE_DATE);  // timeline date
				ret11.Add(PARAM_TIMELINE_TIME);  // timeline time
				return ret11;



			// The two board result layouts are parsed but have no case in
			// BSTimingProcessor_raceMgr, so they only reach the log.
			case TYPE_DAKTRONICS_RACE:	// race results from the Daktronics board
				List<string> retA = new List<string>();
				retA.Add(PARAM_POSITION);
				retA.Add(PARAM_REG_NUMBER);
				retA.Add(PARAM_LAPS);
				retA.Add(PARAM_LAP_TIME);
				retA.Add(PARAM_LAP_SPEED);
				return retA;



			case TYPE_DAKTRONICS_PRACTICE:	// practice results from the Daktronics board
				List<string> retB = new List<string>();
				retB.Add(PARAM_POSITION);
				retB.Add(PARAM_REG_NUMBER);
				retB.Add(PARAM_BEST_LAP);
				retB.Add(PARAM_BEST_LAP_TIME);
				retB.Add(PARAM_LAP_SPEED);
				return retB;
		
		}

		return null;
	}
	#endregion // OBJECT API
}
