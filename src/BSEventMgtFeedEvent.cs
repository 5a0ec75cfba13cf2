/// <summary>
/// Holds one entry of an event-management feed: a numeric type code, a creation time, the round,
/// heat, rider and wave it concerns, a time offset, and up to three string parameters whose meaning
/// depends on the type. Entries are normally built by a static Create method. It calls the division
/// constructor to get a fresh id and a UTC creation time, then the matching set method to fill the
/// type and its fields. Each set method writes only the fields its type uses, so every other field
/// keeps its earlier value. initFromJSON and exportToJSON move the same fields to and from a
/// JSONObject, while passFilter, match and the is... predicates classify entries by type and
/// position.
/// </summary>
public class BSEventMgtFeedEvent : BSObject 
{
	/// <summary>
	/// The numeric codes are written to and read back from the "type" JSON key, so changing a value
	/// would make entries stored earlier decode as a different type. isEventWithRider tests ranges
	/// of these values rather than single codes, so their numeric order also matters: a new code
	/// placed inside a tested range is counted by that range automatically.
	/// </summary>
	public const int		TYPE_EVENT_STATUS			= 1;
	public const int		TYPE_EVENT_JUDGING			= 2;
	public const int		TYPE_HEAT_START				= 10;
	public const int		TYPE_HEAT_PAUSE				= 11;
	public const int		TYPE_HEAT_RESUME			= 12;
	public const int		TYPE_HEAT_OVER				= 13;
	public const int		TYPE_HEAT_FINISHED			= 14;
	public const int		TYPE_HEAT_SKIPPED			= 15;
	public const int		TYPE_HEAT_FORCE_FINISHED	= 16;
	public const int		TYPE_HEAT_RESET				= 17;
	public const int		TYPE_HEAT_ADD_TIME			= 18;
	public const int		TYPE_HEAT_SET_TIME			= 19;
	public const int		TYPE_HEAT_SET_RESULTS		= 20;
	public const int		TYPE_HEAT_FINISHED_PENDING	= 21;
	public const int		TYPE_HEAT_REOPEN			= 22;
	public const int		TYPE_INFO_SETCOMING			= 30;
	public const int		TYPE_INFO_PADDLING_START	= 31;
	public const int		TYPE_INFO_PADDLING_STOP		= 32;
	/// <summary>
	/// Codes 40 through 46 form one block that isEventWithRider tests as a single range, covering
	/// both interference and deduction entries. For any filter other than -1, passFilter rejects
	/// 40, 41 and 44 outright, while 42, 43, 45 and 46 still reach the position checks.
	/// </summary>
	public const int		TYPE_INTERFERENCE_ADD		= 40;
	public const int		TYPE_INTERFERENCE_SET		= 41;
	public const int		TYPE_INTERFERENCE_DEL		= 42;
	public const int		TYPE_INTERFERENCE_FINAL		= 43;
	public const int		TYPE_INTERFERENCE_REOPEN	= 44;
	public const int		TYPE_DEDUCTION_ADD			= 45;
	public const int		TYPE_DEDUCTION_DEL			= 46;
	/// <summary>
	/// isEventWithRider tests codes 50 through 55 as one range. Codes 56 to 59 fall outside it, so
	/// trick scores, run time and run penalties are not counted as rider entries by that check.
	/// isEventStartingRun still reports 58 as true.
	/// </summary>
	public const int		TYPE_SCORE_WAITING			= 50;
	public const int		TYPE_SCORE_JUDGE			= 51;
	public const int		TYPE_SCORE_FINAL			= 52;
	public const int		TYPE_SCORE_REMOVE			= 53;
	public const int		TYPE_SCORE_INTERFERENCE	    = 54;
	public const int		TYPE_SCORE_REOPEN			= 55;
	public const int		TYPE_SCORE_JUDGE_TRICK_OVERALL 	= 56;
	public const int		TYPE_SCORE_JUDGE_TRICK_SCORES   = 57;
	public const int		TYPE_SCORE_RUN_TIME				= 58;
	public const int		TYPE_SCORE_RUN_PENALTIES		= 59;
	public const int		TYPE_PRIORITY_CHANGED		= 60;
	/// <summary>
	/// isEventWithRider treats the whole span from 70 through 89 as run entries. Any code later
	/// numbered between TYPE_RUN_WHAMMY_DEL and TYPE_RUN_STOP would count as a rider entry without
	/// further changes.
	/// </summary>
	public const int		TYPE_RUN_START				= 70;
	public const int		TYPE_RUN_TRICK				= 71;
	public const int		TYPE_RUN_EDIT_TRICK			= 72;
	public const int		TYPE_RUN_REMOVE_TRICK		= 73;
	public const int		TYPE_RUN_WHAMMY_ADD			= 74;
	public const int		TYPE_RUN_WHAMMY_DEL			= 75;
	public const int		TYPE_RUN_STOP				= 89;
	public const int		TYPE_OVERRIDE_RIDER			= 90;
	public const int		TYPE_OVERRIDE_COLORS		= 91;
	public const int		TYPE_OVERRIDE_LINEUP		= 92;
	public const int		TYPE_RIDER_NO_SHOW			= 100;
	public const int		TYPE_RACE_FLAG				= 110;
	public const int		TYPE_RACE_LAP				= 115;
	public const int		TYPE_RACE_LAP_SPLIT			= 116;
	public const int		TYPE_RACE_FORCE_TOTAL		= 120;
	public const int		TYPE_RACE_FORCE_BEST		= 121;
	public const int		TYPE_RACE_FORCE_STATUS		= 122;
	/// <summary>
	/// The crowd codes 150 to 152, and the workout codes 170 to 176 below, are each tested as one
	/// contiguous range by isEventWithRider.
	/// </summary>
	public const int		TYPE_CROWD_START			= 150;
	public const int		TYPE_CROWD_STOP				= 151;
	public const int		TYPE_CROWD_CLOSING			= 152;
	public const int		TYPE_WORKOUT_NEXT			= 170;
	public const int		TYPE_WORKOUT_PREVIOUS		= 171;
	public const int		TYPE_WORKOUT_PENALTY_TIME_ADD	= 172;
	public const int		TYPE_WORKOUT_PENALTY_TIME_DEL	= 173;
	public const int		TYPE_WORKOUT_ELIMINATE		= 174;
	public const int		TYPE_WORKOUT_RESTORE		= 175;
	public const int		TYPE_WORKOUT_FINISH			= 176;
	/// <summary>
	/// Of the codes from 300 up, passFilter drops only 300, and isEventWithRider counts only 301
	/// and 302. Codes 303, 304 and 305 are neither filtered out nor treated as rider entries.
	/// </summary>
	public const int		TYPE_BVALDADOR_ADD_PTS			= 300;
	public const int		TYPE_BVALDADOR_ADD_PLAY		= 301;
	public const int		TYPE_BVALDADOR_EDIT_PLAY		= 302;
	public const int		TYPE_BVALDADOR_DEL_PLAY		= 303; 
	public const int		TYPE_BVALDADOR_SET_POSSESSION	= 304; 
	public const int		TYPE_BVALDADOR_RESET_POSSESSION= 305; 
	
	public const string		OBJECT_TYPE					= "BSEventMgtFeedEvent";
	
	//
	// MEMBERS
	//
	
	protected string			__linkedId					= "";
	/// <summary>
	/// Exported under "src_id". setBvaldaDorDelPlay stores its feed id argument here rather than in
	/// a parameter slot, so getSrcId is how that id is read back.
	/// </summary>
	protected string			__srcId						= "";
	/// <summary>
	/// Holds one of the TYPE_ codes and stays 0 until a set method or initFromJSON assigns one. Any
	/// integer read from "type" is kept as it is.
	/// </summary>
	protected int 				__type						= 0;
	/// <summary>
	/// The parameterless constructor leaves this at default(DateTime). The division constructor and
	/// refreshDateCreation set it from DateTime.UtcNow, and initFromJSON reads it from
	/// "date_creation".
	/// </summary>
	protected System.DateTime 	__dateCreation;			    // UTC
	/// <summary>
	/// Exported as "event_index". Neither the set methods nor the division constructor touch it, so
	/// it stays 0 until setIndex or initFromJSON assigns it.
	/// </summary>
	protected int				__index						= 0;
	/// <summary>
	/// Set by the division constructor and setDivisionId, but serialized under the JSON key
	/// "event_id", so the key and the field name differ.
	/// </summary>
	protected string			__idDivision				= "";
	protected string			__idRound					= "";
	protected int				__heatIndex					= 0;
	protected int				__riderIndex				= 0;
	/// <summary>
	/// Besides wave indexes, several set methods reuse this slot for other per-entry positions. It
	/// holds the run index in setScoreRunPenalties, the lap index in setRaceLap and
	/// setRaceLapSplit, and the stage index in setWorkoutNext. match and passFilter compare it the
	/// same way whatever it holds.
	/// </summary>
	protected int				__waveIndex					= 0;
	
	/// <summary>
	/// Time value whose meaning depends on __type. Most set methods take it as an offset argument,
	/// but setHeatStart stores the heat duration here, and setHeatPause and setHeatResume store the
	/// remaining duration.
	/// </summary>
	protected float				__dtFromHeat				= 0f;
	/// <summary>
	/// Serialized as "dt_wave". The interference, deduction, run and crowd set methods reset it to
	/// 0 rather than leaving an earlier value in place.
	/// </summary>
	protected float				__dtFromWave				= 0f; 
	/// <summary>
	/// The three parameter slots have contents fixed per type by the set methods. For example,
	/// TYPE_SCORE_JUDGE keeps the judge index in __p1 and the score in __p2, while most run entries
	/// keep a UTC timestamp string in __p1. Readers use getParam and the getParamTo helpers with
	/// the same slot number.
	/// </summary>
	protected string			__p1						= "";
	protected string			__p2						= "";
	protected string			__p3						= "";

	//
	// CONSTRUCTOR
	//
	
	public BSEventMgtFeedEvent() 
	{
	}
	
	/// <summary>
	/// Builds a new entry. The base id comes from CreateId, so each call gets a distinct id of the
	/// form division, colon, guid, even for the same division, and the creation time is stamped now
	/// in UTC. Every Create factory in this class goes through this constructor.
	/// </summary>
	public BSEventMgtFeedEvent(string _divisionId) : base(CreateId(_divisionId))
	{
		__idDivision = _divisionId;
		__dateCreation = System.DateTime.UtcNow;
	}
	
	/// <summary>
	/// Adds nothing of its own; all state is taken from _json through the base constructor.
	/// </summary>
	public BSEventMgtFeedEvent(JSONObject _json) : base(_json)
	{
	}
	
	/// <summary>
	/// Reads every field back from the keys that exportToJSON writes, after the base class has read
	/// its own part. The parameter slots have the quote escaping added on export undone.
	/// </summary>
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		
		// Several keys differ from the field names. "event_index" feeds __index, "event_id" feeds
		// __idDivision, and "dt_heat" and "dt_wave" feed the two time offsets.
		__linkedId = ISAWS.GetValueFromJSON(_json, "linked_id"); 
		__srcId = ISAWS.GetValueFromJSON(_json, "src_id"); 
		__type = ISAWS.GetValueFromJSONToInt(_json, "type");
		__dateCreation = ISAWS.GetValueFromJSONToDate(_json, "date_creation");
		__index = ISAWS.GetValueFromJSONToInt(_json, "event_index");
		__idDivision = ISAWS.GetValueFromJSON(_json, "event_id");
		__idRound = ISAWS.GetValueFromJSON(_json, "round_id");
		__heatIndex = ISAWS.GetValueFromJSONToInt(_json, "heat_index");
		__riderIndex = ISAWS.GetValueFromJSONToInt(_json, "rider_index");
		__waveIndex = ISAWS.GetValueFromJSONToInt(_json, "wave_index");
		__dtFromHeat = ISAWS.GetValueFromJSONToFloat(_json, "dt_heat");
		__dtFromWave = ISAWS.GetValueFromJSONToFloat(_json, "dt_wave");
		// Each backslash-quote pair becomes a plain quote, so a slot exported as a\"b is restored
		// as a"b. This is the exact reverse of the replacement in exportToJSON.
		__p1 = ISAWS.GetValueFromJSON(_json, "p1").Replace("\\\"", "\""); 
		__p2 = ISAWS.GetValueFromJSON(_json, "p2").Replace("\\\"", "\"");
		__p3 = ISAWS.GetValueFromJSON(_json, "p3").Replace("\\\"", "\"");
	}
	
	/// <summary>
	/// Extends the base object's JSON with this entry's fields. The keys must stay identical to
	/// those read in initFromJSON, or a save and reload would lose the field whose key changed.
	/// </summary>
	public override JSONObject exportToJSON()
	{
		JSONObject json = base.exportToJSON();
		
		json.AddField("linked_id", __linkedId);
		json.AddField("src_id", __srcId);
		// The type code and the indexes go out as numbers. The creation date goes through
		// ISString.DateToString, and the two offsets go through float.ToString as text.
		json.AddField("type", __type);
		json.AddField("date_creation", ISString.DateToString(__dateCreation));
		json.AddField("event_index", __index);
		json.AddField("event_id", __idDivision);
		json.AddField("round_id", __idRound);
		json.AddField("heat_index", __heatIndex);
		json.AddField("rider_index", __riderIndex);
		json.AddField("wave_index", __waveIndex);
		// The offsets are written as strings rather than numbers. initFromJSON parses them back
		// with GetValueFromJSONToFloat.
		json.AddField("dt_heat", __dtFromHeat.ToString());
		json.AddField("dt_wave", __dtFromWave.ToString());
		// Each double quote in a parameter is prefixed with a backslash before it goes into the
		// JSON, so a"b becomes a\"b. initFromJSON reverses exactly this replacement.
		json.AddField("p1", __p1.Replace("\"", "\\\""));
		json.AddField("p2", __p2.Replace("\"", "\\\""));
		json.AddField("p3", __p3.Replace("\"", "\\\""));
		
		return json;
	}
	
	public override string getObjectType()
	{
		return OBJECT_TYPE;
	}

	//
	// Linked ID
	//
	
	public void setLinkedId(string _id)
	{
		__linkedId = _id;
	}
	
	public string getLinkedId()
	{ 
		return __linkedId;
	}

	//
	// Source ID
	//
	
	public void setSrcId(string _id)
	{
		__srcId = _id;
	}
	
	public string getSrcId()
	{ 
		return __srcId;
	}

	/// <summary>
	/// True when ISString.IsEmpty does not report __linkedId as empty. Apart from initFromJSON,
	/// only setLinkedId can change the answer.
	/// </summary>
	public bool isLinked()
	{
		return !ISString.IsEmpty(__linkedId);
	}

	//
	// DATE, CALCULATE TIME
	//
	
	public float getDtFromHeat()
	{
		return __dtFromHeat;
	}
	
	public System.DateTime getDateCreation()
	{ 
		return __dateCreation;
	}
	
	/// <summary>
	/// The parameter defaults to default(DateTime), which also serves as a "not given" marker.
	/// Calling with no argument, or with DateTime.MinValue, which has the same ticks, stamps
	/// DateTime.UtcNow. Any other date is stored exactly as passed, with its Kind unchanged.
	/// </summary>
	public void refreshDateCreation(System.DateTime _date = new System.DateTime())
	{
		__dateCreation = _date==new System.DateTime()?System.DateTime.UtcNow:_date;
	}
	
	/// <summary>
	/// Exact-key test over type, division, round, heat, rider and the __waveIndex slot, returning
	/// false at the first mismatch. _runIndex is compared against __waveIndex, so for types that
	/// keep a lap or stage there, the test matches on that value instead. The string ids are
	/// compared by value, so an entry with an empty round only matches an empty argument.
	/// </summary>
	public bool match(int _type, string _idDivision, string _idRound, int _heatIndex, int _riderIndex, int _runIndex)
	{
		if (__type != _type) return false;
		if (__idDivision != _idDivision) return false;
		if (__idRound != _idRound) return false;
		if (__heatIndex != _heatIndex) return false;
		if (__riderIndex != _riderIndex) return false;
		if (__waveIndex != _runIndex) return false;
		
		return true;
	}

	//
	// STANDARD
	//
	
	// IDs
	
	public static string CreateId(string _eventId)
	{
		// Joins the id with a new Guid in its default hyphenated 36-character form, for example
		// "div7:" followed by the guid. Each call therefore yields a fresh id that starts with the
		// given division id.
		return _eventId + ":" + System.Guid.NewGuid().ToString();
	}

	public void setDivisionId(string _id)
	{
		__idDivision = _id;
	}
	
	public void setIndex(int _index)
	{
		__index = _index;
	}

	public void setRoundId(string _id)
	{
		__idRound = _id;
	}
	
	public int getIndex()
	{ 
		return __index;
	}
	
	public int getType()
	{ 
		return __type;
	}

	public string getIdDivision()
	{ 
		return __idDivision; 
	}
	
	public string getIdRound()
	{ 
		return __idRound;
	}
	
	/// <summary>
	/// The heat id is not stored. It is built on each call from the current round id and heat index
	/// through BSEventMgtHeat.CreateId, so it follows any later change to either field.
	/// </summary>
	public string getIdHeat()
	{
		return BSEventMgtHeat.CreateId(__idRound, __heatIndex);
	}
	
	public int getHeatIndex()
	{ 
		return __heatIndex;
	}
	
	public int getRiderIndex()
	{ 
		return __riderIndex;
	}

	public int getWaveIndex()
	{ 
		return __waveIndex;
	}
	
	//
	// FILTER
	//

	public bool passFilter(int _filterType, string _idRound = "", int _heatIndex = 0, 
							int _riderIndex = 0, int _waveIndex = 0)
	{

		// Filter type -1 accepts every entry, including the types rejected just below; it is the
		// only filter under which those entries pass.
		if (_filterType == -1) return true;
		
		// For every other filter value, judge-level and intermediate entries are always rejected
		// before any position check. These are judge scores, trick overall and trick scores, score
		// removal and reopen, interference add, set and reopen, event judging, and code 300.
		if (__type == TYPE_SCORE_JUDGE) return false; 
		if (__type == TYPE_SCORE_REMOVE) return false;
		if (__type == TYPE_SCORE_REOPEN) return false;
		if (__type == TYPE_INTERFERENCE_ADD) return false;
		if (__type == TYPE_INTERFERENCE_SET) return false;
		if (__type == TYPE_INTERFERENCE_REOPEN) return false;
		if (__type == TYPE_EVENT_JUDGING) return false;
		if (__type == TYPE_SCORE_JUDGE_TRICK_OVERALL) return false;  
		if (__type == TYPE_SCORE_JUDGE_TRICK_SCORES) return false;
		if (__type == TYPE_BVALDADOR_ADD_PTS) return false;
		
		// Filter 3 narrows to one wave: round, heat, rider and __waveIndex must all equal the
		// arguments. An entry for round "r1", heat 2, rider 1, wave 4 passes passFilter(3, "r1",
		// 2, 1, 4) but fails passFilter(3, "r1", 2, 1, 0).
		if (_filterType == 3)
		{
			if (__idRound != _idRound) return false;
			if (__heatIndex != _heatIndex) return false;
			if (__riderIndex != _riderIndex) return false;
			if (__waveIndex != _waveIndex) return false;
			return true;
		}
		else if (_filterType == 2)
		{
			// Filter 2 narrows to one heat and ignores rider and wave, so the same entry passes
			// passFilter(2, "r1", 2) whatever rider or wave it holds.
			if (__idRound != _idRound) return false;
			if (__heatIndex != _heatIndex) return false;
			return true;
		}
		
		// Any other filter value, such as 0 or 1, applies no position check and accepts every type
		// not rejected above.
		return true;
	}
	
	/// <summary>
	/// Decides by type alone whether the entry concerns a single rider and never looks at
	/// __riderIndex. For example, 45 (deduction add) lies inside 40 to 46 and returns true, 57
	/// (trick scores) lies outside 50 to 55 and returns false, and 60 (priority change) is in no
	/// range and returns false.
	/// </summary>
	public bool isEventWithRider()
	{
		if (__type == TYPE_INFO_PADDLING_START) return true;
		if (__type == TYPE_INFO_PADDLING_STOP) return true;
		if (__type >= TYPE_SCORE_WAITING && __type <= TYPE_SCORE_REOPEN) return true;
		if (__type >= TYPE_RUN_START && __type <= TYPE_RUN_STOP) return true;
		if (__type >= TYPE_INTERFERENCE_ADD && __type <= TYPE_DEDUCTION_DEL) return true;
		if (__type >= TYPE_CROWD_START && __type <= TYPE_CROWD_CLOSING) return true;
		if (__type >= TYPE_WORKOUT_NEXT && __type <= TYPE_WORKOUT_FINISH) return true;
		if (__type == TYPE_BVALDADOR_ADD_PLAY || __type == TYPE_BVALDADOR_EDIT_PLAY) return true;
		return false;
	}

	/// <summary>
	/// True for four codes only: 50, 51, 58 and 89. TYPE_RUN_START (70) returns false here.
	/// </summary>
	public bool isEventStartingRun()
	{
		if (__type == TYPE_SCORE_WAITING) return true;
		if (__type == TYPE_SCORE_JUDGE) return true;
		if (__type == TYPE_SCORE_RUN_TIME) return true;
		if (__type == TYPE_RUN_STOP) return true;
		return false;
	}
	
	public bool isEventStatusChanged()
	{
		return __type == TYPE_EVENT_STATUS;
	}
	
	/// <summary>
	/// Counts finished, force-finished, skipped and finished-pending as finished. TYPE_HEAT_OVER
	/// (13) and TYPE_HEAT_RESET (17) return false.
	/// </summary>
	public bool isHeatStatusFinished()
	{
		return __type == TYPE_HEAT_FINISHED 
			|| __type == TYPE_HEAT_FORCE_FINISHED
			|| __type == TYPE_HEAT_SKIPPED
			|| __type == TYPE_HEAT_FINISHED_PENDING;
	}

	//
	// COMPLEMENTARY
	//

	public void setDTFromHeat(float _dt)
	{
		__dtFromHeat = _dt;
	}
	
	/// <summary>
	/// Only 2 and 3 select __p2 and __p3. Every other index, including 0, 4 or a negative number,
	/// writes __p1, so an out-of-range index overwrites the first slot.
	/// </summary>
	public void setParam(string _value, int _index = 1)
	{
		if (_index == 2) __p2 = _value;
		else if (_index == 3) __p3 = _value;
		else __p1 = _value;
	}
	
	/// <summary>
	/// Uses the same mapping as setParam, so any index other than 2 or 3 reads __p1.
	/// </summary>
	public string getParam(int _index = 1)
	{
		if (_index == 2) return __p2;
		else if (_index == 3) return __p3;
		else return __p1;
	}
	
	/// <summary>
	/// Useful only for slots that a set method filled with a single number. A composite slot, such
	/// as the rank;total text written by setScoreFinal or the comma list written by
	/// setInterferenceAdd, must be split before parsing.
	/// </summary>
	public int getParamToInt(int _index = 1)
	{
		return ISString.ParseInt(getParam(_index));
	}
	
	public float getParamToFloat(int _index = 1)
	{
		return ISString.ParseFloat(getParam(_index));
	}
	
	/// <summary>
	/// Pairs with the slots that set methods fill through ISString.UtcNowToString, such as __p1 of
	/// heat-over, run-start or whammy entries, and reads them back through ISString.ParseUtcDate.
	/// </summary>
	public System.DateTime getParamToDateTime(int _index = 1)
	{
		return ISString.ParseUtcDate(getParam(_index));
	}

    //
    // EVENT EVENTS
    //

	public void setEventStatus(int _status, int _subStatus = 0, string _statusParam = "")
	{
		// Status and sub-status are kept as decimal strings in __p1 and __p2, and the free-form
		// parameter goes to __p3. No round or heat is written, so on a fresh entry these keep an
		// empty round and heat 0.
		__type = TYPE_EVENT_STATUS;
		__p1 = _status.ToString();
		__p2 = _subStatus.ToString();
		__p3 = _statusParam;
	}

	/// <summary>
	/// __p1 receives an event id that is separate from this entry's division id, since the factory
	/// takes both. The area defaults to 1 and goes to __p3 as text.
	/// </summary>
	public void setEventJudging(string _idEvent, string _info, int _area = 1)
	{
		__type = TYPE_EVENT_JUDGING;
		__p1 = _idEvent;
		__p2 = _info;
		__p3 = _area.ToString();
	}

	//
	// HEAT EVENTS
	//
	
    public void setHeatStart(string _idRound, int _heatIndex, int _duration, int _nbJudges = -1)
    {
        // The planned duration is written twice: as the float __dtFromHeat and as text in __p1.
        // __p2 records the start moment as a UTC string, and __p3 the judge count, where the
        // default -1 becomes "-1".
        __type = TYPE_HEAT_START;
        __idRound = _idRound;
        __heatIndex = _heatIndex;
        __dtFromHeat = _duration;
        __p1 = _duration.ToString();
		__p2 = ISString.UtcNowToString();
		__p3 = _nbJudges.ToString();
    }
	
	/// <summary>
	/// Records only round, heat and the reopen moment in __p1. __dtFromHeat and the other slots are
	/// left as they were.
	/// </summary>
	public void setHeatReopen(string _idRound, int _heatIndex)
	{
		__type = TYPE_HEAT_REOPEN;
        __idRound = _idRound;
        __heatIndex = _heatIndex;
		__p1 = ISString.UtcNowToString();
	}
	
	/// <summary>
	/// Stores the remaining duration both in __dtFromHeat and as text in __p1, with the pause
	/// moment in __p2. setHeatResume fills the same slots, so the two entries differ only in their
	/// type.
	/// </summary>
	public void setHeatPause(string _idRound, int _heatIndex, float _durationRemaining)
	{
		__type = TYPE_HEAT_PAUSE;
        __idRound = _idRound;
        __heatIndex = _heatIndex;
        __dtFromHeat = _durationRemaining;
        __p1 = _durationRemaining.ToString();
		__p2 = ISString.UtcNowToString();
	}
	
	public void setHeatResume(string _idRound, int _heatIndex, float _durationRemaining)
	{
		__type = TYPE_HEAT_RESUME;
        __idRound = _idRound;
        __heatIndex = _heatIndex;
        __dtFromHeat = _durationRemaining;
        __p1 = _durationRemaining.ToString();
		__p2 = ISString.UtcNowToString();
	}
	
	/// <summary>
	/// Carries round, heat and the moment the heat ran out, in __p1. Note that isHeatStatusFinished
	/// does not count this type.
	/// </summary>
	public void setHeatOver(string _idRound, int _heatIndex)
	{
		__type = TYPE_HEAT_OVER;
        __idRound = _idRound;
        __heatIndex = _heatIndex;
		__p1 = ISString.UtcNowToString();
	}

	/// <summary>
	/// __p1 gets the finish moment and __p2 the caller's heat data string unchanged.
	/// setHeatForceFinished and setHeatSkipped use the same layout, and setHeatFinishedPending uses
	/// it without the data slot.
	/// </summary>
	public void setHeatFinished(string _idRound, int _heatIndex, string _heatData)
	{
		__type = TYPE_HEAT_FINISHED;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__p1 = ISString.UtcNowToString();
		__p2 = _heatData;
	}
	
	public void setHeatFinishedPending(string _idRound, int _heatIndex)
	{
		__type = TYPE_HEAT_FINISHED_PENDING;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__p1 = ISString.UtcNowToString();
	}
	
	public void setHeatForceFinished(string _idRound, int _heatIndex, string _heatData)
	{
		__type = TYPE_HEAT_FORCE_FINISHED;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__p1 = ISString.UtcNowToString();
		__p2 = _heatData;
	}
	
	public void setHeatSkipped(string _idRound, int _heatIndex, string _heatData)
	{
		__type = TYPE_HEAT_SKIPPED;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__p1 = ISString.UtcNowToString();
		__p2 = _heatData;
	}
	
	/// <summary>
	/// Sets only type, round and heat. No timestamp is recorded, and every other field keeps its
	/// earlier value.
	/// </summary>
	public void setHeatReset(string _idRound, int _heatIndex)
	{
		__type = TYPE_HEAT_RESET;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
	}
	
	/// <summary>
	/// __p1 holds the added minutes as an integer string, so 5 becomes "5". Unlike setHeatSetTime,
	/// no timestamp is recorded.
	/// </summary>
	public void setHeatAddTime(string _idRound, int _heatIndex, float _dtFromHeat, int _addMin)
	{
		__type = TYPE_HEAT_ADD_TIME;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _addMin.ToString();
	}
	
	/// <summary>
	/// The new duration is a float, so __p1 may hold a fractional value written by float.ToString.
	/// __p2 gets the moment of the change.
	/// </summary>
	public void setHeatSetTime(string _idRound, int _heatIndex, float _dtFromHeat, float _durationMin)
	{
		__type = TYPE_HEAT_SET_TIME;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _durationMin.ToString();
		__p2 = ISString.UtcNowToString();
	}
	
	/// <summary>
	/// The ranks and scores arrays are each serialized by ISString.Serialize with a comma
	/// separator, ranks into __p1 and scores into __p2. They are stored independently, and nothing
	/// here ties their lengths together.
	/// </summary>
	public void setHeatSetResults(string _idRound, int _heatIndex, int[] _ranks, string[] _scores)
	{
		__type = TYPE_HEAT_SET_RESULTS;
        __idRound = _idRound;
        __heatIndex = _heatIndex;
        __p1 = ISString.Serialize(_ranks, ',');
        __p2 = ISString.Serialize(_scores, ',');
	}
	
	//
	// RIDER EVENTS
	//
	
	public void setInfoSetComing(string _idRound, int _heatIndex, float _dtFromHeat)
	{
		// A heat-wide notice: no rider index is written, so __riderIndex keeps its earlier value,
		// which is 0 on a fresh entry.
		__type = TYPE_INFO_SETCOMING;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__dtFromHeat = _dtFromHeat;
	}

	public void setInfoPaddleStart(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
	{
		// Only position and offset are stored, and the parameter slots stay as they were.
		// setInfoPaddleStop has the same layout under its own code.
		__type = TYPE_INFO_PADDLING_START;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
	}

	public void setInfoPaddleStop(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
	{
		__type = TYPE_INFO_PADDLING_STOP;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
	}
	
	public void setScoreJudge(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, 
							  int _judgeIndex, float _score)
	{
		// The judge index goes to __p1 and the float score to __p2, so getParamToInt(1) and
		// getParamToFloat(2) read them back.
		__type = TYPE_SCORE_JUDGE;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _judgeIndex.ToString();
		__p2 = _score.ToString();
	}
	
	public void setScoreJudgeTrickOverall(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, 
							  int _judgeIndex, int _score)
	{
		// Same layout as setScoreJudge, except that the score is an int, so __p2 never holds a
		// decimal mark.
		__type = TYPE_SCORE_JUDGE_TRICK_OVERALL;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _judgeIndex.ToString();
		__p2 = _score.ToString();
	}
	
	public void setScoreJudgeTrickScores(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, 
							  int _judgeIndex, string _scores)
	{
		// __p2 takes the caller's score string as given, so its inner format is decided by the
		// caller.
		__type = TYPE_SCORE_JUDGE_TRICK_SCORES;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _judgeIndex.ToString();
		__p2 = _scores; 
	}
	
	public void setScoreRunTime(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, 
							  float _time)
	{
		// The time is the only payload, in __p1. This type is one of the four that
		// isEventStartingRun reports as true.
		__type = TYPE_SCORE_RUN_TIME;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _time.ToString();
	}
	
	public void setScoreRunPenalties(string _idRound, int _heatIndex, int _runIndex, float _dtFromHeat, 
							  string _penalties)
	{
		// Takes no rider index: _runIndex goes into __waveIndex, and __riderIndex keeps its
		// earlier value. match and passFilter(3) therefore compare the run index through the wave
		// slot.
		__type = TYPE_SCORE_RUN_PENALTIES;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__waveIndex = _runIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _penalties;
	}

	public void setScoreFinal(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, 
							  float _score, string _judgesScores, int _newRank = -1, float _newTotal = -1f)
	{
		// __p3 packs rank and total as rank;total. With the defaults it is "-1;-1", and with rank
		// 2 and total 15.5 it holds 2 and 15.5 joined by a semicolon, so readers must split on ';'
		// before parsing.
		__type = TYPE_SCORE_FINAL;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _score.ToString();
		__p2 = _judgesScores;
		__p3 = _newRank.ToString()+";"+_newTotal.ToString();
	}

	public void setScoreRemove(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, 
							  bool _reset = false)
	{
		// The reset flag is stored as "1" or "0" in __p1; the other slots are left as they were.
		__type = TYPE_SCORE_REMOVE;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _reset ? "1" : "0";
	}
	
	public void setScoreInterference(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, 
							  float _interference)
	{
		// The interference value is a float written to __p1; the other slots are untouched.
		__type = TYPE_SCORE_INTERFERENCE;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _interference.ToString();
	}
	
	public void setScoreReopen(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat)
	{
		// Carries only the position and offset; no parameter slot is written.
		__type = TYPE_SCORE_REOPEN;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
	}
	
	public void setPriorityChanged(string _idRound, int _heatIndex, float _dtFromHeat, string _priorities)
	{
		// __p1 holds the caller's priorities string unchanged. No rider or wave index is written.
		__type = TYPE_PRIORITY_CHANGED;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _priorities;
	}
	
	public void setInterferenceSet(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, int _slot,  int _judgeIndex, bool _confirm)
	{
		// __p1 takes the slot, __p2 the judge index, and __p3 the confirm flag as "1" or "0". Like
		// every interference setter here, it also zeroes __dtFromWave.
		__type = TYPE_INTERFERENCE_SET;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = _slot.ToString();
		__p2 = _judgeIndex.ToString();
		__p3 = _confirm ? "1" : "0";
	}
	
	public void setInterferenceFinal(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, int _slot,  int _score, string _judges)
	{
		// __p1 takes the slot, __p2 the int score, and __p3 the caller's judges string as given.
		__type = TYPE_INTERFERENCE_FINAL;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = _slot.ToString();
		__p2 = _score.ToString();
		__p3 = _judges;
	}
	
	public void setInterferenceReopen(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, int _slot)
	{
		// Only the slot number is stored, in __p1, so __p2 and __p3 keep whatever they held.
		// setInterferenceDelete has the same layout.
		__type = TYPE_INTERFERENCE_REOPEN;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = _slot.ToString();
	}
	
	public void setInterferenceDelete(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, int _slot)
	{
		__type = TYPE_INTERFERENCE_DEL;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = _slot.ToString();
	}

	public void setInterferenceAdd(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat,
	                                int _slot, bool _isPriority, int _otherRider, int _otherWave, int _otherSlot)
	{
		// __p2 holds the priority flag as "1" or "0". __p3 packs the other rider, wave and slot as
		// comma-separated ints: with the factory defaults it is "-1,-1,0", and for rider 2, wave
		// 3, slot 1 it is "2,3,1".
		__type = TYPE_INTERFERENCE_ADD;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = _slot.ToString();
		__p2 = _isPriority ? "1" : "0";
		__p3 = _otherRider.ToString()+","+_otherWave.ToString()+","+_otherSlot.ToString();
	}
	
	public void setDeductionAdd(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, int _index, string _name, int _value)
	{
		// __waveIndex is not written, so match or passFilter(3) compare whatever the entry already
		// held there, which is 0 when fresh. __p1 takes the index, __p2 the name, and __p3 the int
		// value.
		__type = TYPE_DEDUCTION_ADD;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = _index.ToString();
		__p2 = _name;
		__p3 = _value.ToString();
	}
	
	public void setDeductionDel(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, int _index)
	{
		// Only the index is written, to __p1, naming the deduction by the same number
		// setDeductionAdd stored.
		__type = TYPE_DEDUCTION_DEL;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = _index.ToString();
	}

	//
	// RUN EVENTS
	//
		
	public void setRunStart(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, string _p2 = "", string _p3 = "")
	{
		// __p1 always receives the current UTC time, so the caller's extras land in __p2 and __p3.
		// setRunStop uses the same layout.
		__type = TYPE_RUN_START;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = ISString.UtcNowToString();
		__p2 = _p2;
		__p3 = _p3;
	}
	
	public void setRunTrick(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, string _trick, int _pts = 0)
	{
		// __p1 gets the moment the trick was logged, __p2 the trick text, and __p3 the points,
		// which default to 0.
		__type = TYPE_RUN_TRICK;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = ISString.UtcNowToString();
		__p2 = _trick;
		__p3 = _pts.ToString();
	}
	
	public void setRunEditTrick(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, int _trickIndex, string _trick, int _pts = 0)
	{
		// Unlike setRunTrick, __p1 holds the index of the trick to change rather than a timestamp,
		// so getParamToInt(1) returns that index.
		__type = TYPE_RUN_EDIT_TRICK;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = _trickIndex.ToString();
		__p2 = _trick;
		__p3 = _pts.ToString();
	}

	public void setRunRemoveTrick(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, int _trickIndex)
	{
		// Only the trick index is stored, in __p1, so __p2 and __p3 keep their earlier contents.
		__type = TYPE_RUN_REMOVE_TRICK;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = _trickIndex.ToString();
	}
	
	public void setRunWhammyAdd(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat)
	{
		// Only a UTC timestamp is stored, in __p1. setRunWhammyDel writes the same layout under
		// its own code.
		__type = TYPE_RUN_WHAMMY_ADD;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = ISString.UtcNowToString();
	}
	
	public void setRunWhammyDel(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat)
	{
		__type = TYPE_RUN_WHAMMY_DEL;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = ISString.UtcNowToString();
	}
	
	public void setRunStop(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, 
						   string _p2 = "", string _p3 = "")
	{
		__type = TYPE_RUN_STOP;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = ISString.UtcNowToString();
		__p2 = _p2;
		__p3 = _p3;
	}

	//
	// CROWD EVENT
	//
	
	public void setCrowdStart(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, int _dt, int _range, string _key)
	{
		// __p1 gets the start moment and __p2 the integer _dt. __p3 joins range and key with '|',
		// so range 10 and key "k" give "10|k".
		__type = TYPE_CROWD_START;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = ISString.UtcNowToString();
		__p2 = _dt.ToString();
		__p3 = _range.ToString()+"|"+_key;
	}
	
	public void setCrowdStop(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, float _score, int _size)
	{
		// Stores the float score in __p1 and the size in __p2. Unlike setCrowdStart, no timestamp
		// is recorded.
		__type = TYPE_CROWD_STOP;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
		__p1 = _score.ToString();
		__p2 = _size.ToString();
	}
	
	public void setCrowdClosing(string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat)
	{
		// Carries only position and offset and zeroes __dtFromWave; no parameter slot is written.
		__type = TYPE_CROWD_CLOSING;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _waveIndex;
		__dtFromHeat = _dtFromHeat;
		__dtFromWave = 0;
	}
	
	
	//
	// OVERRIDE EVENTS
	//
	
	public void setOverrideRider(string _idRound, int _heatIndex, int _riderIndex, string _userId, bool _swap = false)
	{
		// __p1 holds the user id and __p2 the swap flag as "1" or "0". No offset is set, so
		// __dtFromHeat stays 0 on a fresh entry.
		__type = TYPE_OVERRIDE_RIDER;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__p1 = _userId;
		__p2 = _swap ? "1" : "0";
	}

	public void setOverrideColors(string _idRound, int _heatIndex, string[] _colors)
	{
		// The color list is serialized by ISString.Serialize with a comma separator into __p1. No
		// rider index is written.
		__type = TYPE_OVERRIDE_COLORS;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__p1 = ISString.Serialize(_colors, ',');
	}

	//
	// SPECIAL EVENT
	//

	public void setRiderNoShow(string _idRound, int _heatIndex, int _riderIndex)
	{
		// Records only type and position; no offset or parameter is written.
		__type = TYPE_RIDER_NO_SHOW;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
	}

    //
    // RACE 
    //
	
	public void setRaceFlag(string _idRound, int _heatIndex, string _flag, float _dtFromHeat)
	{
		// __p1 takes the flag string as given. No rider is written, so this is a heat-wide entry.
		__type = TYPE_RACE_FLAG;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _flag;
	}
	
	public void setRaceLap(string _idRound, int _heatIndex, int _riderIndex, int _lapIndex, float _dtFromHeat, float _time, bool _isBest = false)
	{
		// The lap index is stored in __waveIndex. The time uses the "##.000" format, which always
		// gives three decimals but only the integer digits needed, so 65.4321 gives "65.432" and
		// 0.5 gives ".500" with no leading zero. __p2 marks a best lap with "1".
		__type = TYPE_RACE_LAP;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _lapIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _time.ToString("##.000");
		__p2 = _isBest ? "1" : "0";
	}
	
	public void setRaceLapSplit(string _idRound, int _heatIndex, int _riderIndex, int _lapIndex, float _dtFromHeat, float _time)
	{
		// Uses the same lap slot and "##.000" time format as setRaceLap, without a best-lap flag.
		__type = TYPE_RACE_LAP_SPLIT;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _lapIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _time.ToString("##.000");
	}
	
	public void setRaceForceTotal(string _idRound, int _heatIndex, int _riderIndex, float _time, int _nbLaps, float _dtFromHeat)
	{
		// __p1 holds the total time in "##.000" form and __p2 the lap count. No lap index is
		// written to __waveIndex.
		__type = TYPE_RACE_FORCE_TOTAL;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _time.ToString("##.000");
		__p2 = _nbLaps.ToString();
	}
	
	public void setRaceForceBest(string _idRound, int _heatIndex, int _riderIndex, float _time, int _lap, float _dtFromHeat)
	{
		// __p2 takes the lap number as an int string, kept in a parameter slot rather than in
		// __waveIndex as setRaceLap does.
		__type = TYPE_RACE_FORCE_BEST;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _time.ToString("##.000");
		__p2 = _lap.ToString();
	}
	
	public void setRaceForceStatus(string _idRound, int _heatIndex, int _riderIndex, int _status, float _dtFromHeat)
	{
		// The status is stored as an integer string in __p1.
		__type = TYPE_RACE_FORCE_STATUS;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _status.ToString();
	}
	
	//
	// WORKOUT
	//
	
	public void setWorkoutNext(string _idRound, int _heatIndex, int _riderIndex, int _stageIndex, float _dtFromHeat, int _nbReps, float _time)
	{
		// The stage index is stored in __waveIndex, __p1 holds the repetition count, and __p2
		// holds the time.
		__type = TYPE_WORKOUT_NEXT;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__waveIndex = _stageIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _nbReps.ToString();
		__p2 = _time.ToString();
	}
	
	public void setWorkoutPrevious(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
	{
		// Records only type, position and offset; no stage or parameter is written.
		__type = TYPE_WORKOUT_PREVIOUS;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
	}
	
	public void setWorkoutAddPenaltyTime(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, int _penaltyTimeValue)
	{
		// The add and delete variants carry the same int value in __p1 and differ only in their
		// type code.
		__type = TYPE_WORKOUT_PENALTY_TIME_ADD;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _penaltyTimeValue.ToString();
	}

	public void setWorkoutDelPenaltyTime(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, int _penaltyTimeValue)
	{
		__type = TYPE_WORKOUT_PENALTY_TIME_DEL;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _penaltyTimeValue.ToString();
	}

	public void setWorkoutEliminate(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
	{
		// Records only type, position and offset. setWorkoutRestore writes the same fields under
		// its own code.
		__type = TYPE_WORKOUT_ELIMINATE;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
	}
	
	public void setWorkoutRestore(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
	{
		__type = TYPE_WORKOUT_RESTORE;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
	}

	public void setWorkoutFinish(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, int _nbReps, float _time, float _timeTieBreaker)
	{
		// __p1 takes the repetition count, and __p2 and __p3 take the time and the tie-breaker
		// time, both floats written as text.
		__type = TYPE_WORKOUT_FINISH;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _nbReps.ToString();
		__p2 = _time.ToString();
		__p3 = _timeTieBreaker.ToString();
	}

    //
    // BVALDADOR
    //

	public void setBvaldaDorAddPts(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, int _points)
	{
		// The points go to __p1 as an int string. This is the code passFilter rejects for every
		// filter except -1.
		__type = TYPE_BVALDADOR_ADD_PTS;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _points.ToString();
	}

	public void setBvaldaDorSetPossession(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
	{
		// Marks one rider by position only; no parameter slot is written.
		__type = TYPE_BVALDADOR_SET_POSSESSION;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
	}

	public void setBvaldaDorResetPossession(string _idRound, int _heatIndex, float _dtFromHeat)
	{
		// No rider index is written, so this is a heat-wide entry.
		__type = TYPE_BVALDADOR_RESET_POSSESSION;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__dtFromHeat = _dtFromHeat;
	}

	public void setBvaldaDorAddPlay(string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, string _playId, string _params, string _scores)
	{
		// __p1 takes the play id, and __p2 and __p3 take the caller's strings as given.
		// setBvaldaDorEditPlay uses the same layout under its own code.
		__type = TYPE_BVALDADOR_ADD_PLAY;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _playId;
		__p2 = _params;
		__p3 = _scores;
	}
	
	public void setBvaldaDorEditPlay(string _idRound, int _heatIndex, int _riderIndex,float _dtFromHeat, string _playId, string _params, string _scores)
	{
		__type = TYPE_BVALDADOR_EDIT_PLAY;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__dtFromHeat = _dtFromHeat;
		__p1 = _playId;
		__p2 = _params;
		__p3 = _scores;
	}
	
	public void setBvaldaDorDelPlay(string _idRound, int _heatIndex, int _riderIndex, string _feedId)
	{
		// The id of the feed entry to remove goes into __srcId, not a parameter slot, so getSrcId
		// rather than getParam returns it.
		__type = TYPE_BVALDADOR_DEL_PLAY;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		__srcId = _feedId;
	}
	
	public void setOverrideLineUp(string _idRound, int _heatIndex, int _riderIndex, string _lineup)
	{
		__type = TYPE_OVERRIDE_LINEUP;
		__idRound = _idRound;
		__heatIndex = _heatIndex;
		__riderIndex = _riderIndex;
		// The lineup string is stored unchanged in __p1.
		__p1 = _lineup;
	}

	//
	// Generators
	//

	public static BSEventMgtFeedEvent CreateOverrideLineUp(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, string _lineup)
	{
		// Every Create method follows this pattern: the division constructor gives a fresh id and
		// UTC creation time, then one set method fills the type-specific fields. Because the
		// object is new, the fields the set method skips keep their defaults of "" and 0.
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setOverrideLineUp(_idRound, _heatIndex, _riderIndex, _lineup);
		return se;
	}

	public static BSEventMgtFeedEvent CreateBvaldaDorAddPts(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, int _points)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setBvaldaDorAddPts(_idRound, _heatIndex, _riderIndex, _dtFromHeat, _points);
		return se;
	}

	public static BSEventMgtFeedEvent CreateBvaldaDorSetPossession(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setBvaldaDorSetPossession(_idRound, _heatIndex, _riderIndex, _dtFromHeat);
		return se;
	}


	public static BSEventMgtFeedEvent CreateBvaldaDorResetPossession(string _idEvent, string _idRound, int _heatIndex, float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setBvaldaDorResetPossession(_idRound, _heatIndex, _dtFromHeat);
		return se;
	}

	public static BSEventMgtFeedEvent CreateBvaldaDorAddPlay(string _idEvent, string _idRound, int _heatIndex, int _riderIndex,
								                              float _dtFromHeat, string _playId, string _params, string _scores)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setBvaldaDorAddPlay(_idRound, _heatIndex, _riderIndex, _dtFromHeat, _playId, _params, _scores);
		return se;
	}

	public static BSEventMgtFeedEvent CreateBvaldaDorEditPlay(string _idEvent, string _idRound, int _heatIndex, int _riderIndex,
								                              float _dtFromHeat, string _playId, string _params, string _scores)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setBvaldaDorEditPlay(_idRound, _heatIndex, _riderIndex, _dtFromHeat, _playId, _params, _scores);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateBvaldaDorDelPlay(string _idEvent, string _idRound, int _heatIndex, int _riderIndex,
								                            string _srcId)
	{
		// _srcId is the id of the entry being removed, passed on as setBvaldaDorDelPlay's feed id.
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setBvaldaDorDelPlay(_idRound, _heatIndex, _riderIndex, _srcId);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateEventStatus(string _idEvent, int _status, int _subStatus = 0, string _statusParam = "")
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setEventStatus(_status, _subStatus, _statusParam);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateEventJudging(string _idDivision, string _idEvent, string _info, int _area = 1)
	{
		// The first id becomes the new entry's division and id prefix; the second is only stored
		// in __p1.
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idDivision);
		se.setEventJudging(_idEvent, _info, _area);
		return se;
	}
	
    public static BSEventMgtFeedEvent CreateHeatReopen(string _idEvent, string _idRound, int _heatIndex)
    {
        BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
        se.setHeatReopen(_idRound, _heatIndex);
        return se;
    }
    
    public static BSEventMgtFeedEvent CreateHeatStart(string _idEvent, string _idRound, int _heatIndex, int _duration, int _nbJudges = -1)
    {
        BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
        se.setHeatStart(_idRound, _heatIndex, _duration, _nbJudges);
        return se;
    }
    
    public static BSEventMgtFeedEvent CreateHeatStart(BSEventMgtHeat _heat, int _duration, int _nbJudges = -1)
    {
        // The heat overloads take the division, round and in-round index from the BSEventMgtHeat.
        // getIdHeat on the new entry then rebuilds a heat id from that round id and index.
        BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_heat.getDivisionId());
        se.setHeatStart(_heat.getRoundId(), _heat.getIndexInRound(), _duration, _nbJudges);
        return se;
    }
    
    public static BSEventMgtFeedEvent CreateHeatPause(string _idEvent, string _idRound, int _heatIndex, float _durationRemaining)
    {
        BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
        se.setHeatPause(_idRound, _heatIndex, _durationRemaining);
        return se;
    }
    
	public static BSEventMgtFeedEvent CreateHeatPause(BSEventMgtHeat _heat, float _durationRemaining)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_heat.getDivisionId());
		se.setHeatPause(_heat.getRoundId(), _heat.getIndexInRound(), _durationRemaining);
		return se;
	}
	
    public static BSEventMgtFeedEvent CreateHeatResume(string _idEvent, string _idRound, int _heatIndex, float _durationRemaining)
    {
        BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
        se.setHeatResume(_idRound, _heatIndex, _durationRemaining);
        return se;
    }
    
	public static BSEventMgtFeedEvent CreateHeatResume(BSEventMgtHeat _heat, float _durationRemaining)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_heat.getDivisionId());
		se.setHeatResume(_heat.getRoundId(), _heat.getIndexInRound(), _durationRemaining);
		return se;
	}
	
    public static BSEventMgtFeedEvent CreateHeatOver(string _idEvent, string _idRound, int _heatIndex)
    {
        BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
        se.setHeatOver(_idRound, _heatIndex);
        return se;
    }
    
	public static BSEventMgtFeedEvent CreateHeatOver(BSEventMgtHeat _heat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_heat.getDivisionId());
		se.setHeatOver(_heat.getRoundId(), _heat.getIndexInRound());
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateHeatFinished(string _idEvent, string _idRound, int _heatIndex, string _heatData)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setHeatFinished(_idRound, _heatIndex, _heatData);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateHeatFinishedPending(string _idEvent, string _idRound, int _heatIndex)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setHeatFinishedPending(_idRound, _heatIndex);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateHeatForceFinished(string _idEvent, string _idRound, int _heatIndex, string _heatData)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setHeatForceFinished(_idRound, _heatIndex, _heatData);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateHeatSkipped(string _idEvent, string _idRound, int _heatIndex, string _heatData)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setHeatSkipped(_idRound, _heatIndex, _heatData);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateHeatReset(string _idEvent, string _idRound, int _heatIndex)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setHeatReset(_idRound, _heatIndex);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateHeatAddTime(string _idEvent, string _idRound, int _heatIndex, float _dtFromHeat, int _addMin)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setHeatAddTime(_idRound, _heatIndex, _dtFromHeat, _addMin);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateHeatSetTime(string _idEvent, string _idRound, int _heatIndex, float _dtFromHeat, float _durationMin)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setHeatSetTime(_idRound, _heatIndex, _dtFromHeat, _durationMin);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateHeatSetTime(BSEventMgtHeat _heat, float _dtFromHeat, float _durationMin)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_heat.getDivisionId());
		se.setHeatSetTime(_heat.getRoundId(), _heat.getIndexInRound(), _dtFromHeat, _durationMin);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateHeatSetResults(string _idEvent, string _idRound, int _heatIndex, int[] _ranks, string[] _scores)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setHeatSetResults(_idRound, _heatIndex, _ranks, _scores);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateInfoSetComing(string _idEvent, string _idRound, int _heatIndex, float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setInfoSetComing(_idRound, _heatIndex, _dtFromHeat);
		return se;
	}
	
    public static BSEventMgtFeedEvent CreateInfoPaddleStart(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
    {
        BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
        se.setInfoPaddleStart(_idRound, _heatIndex, _riderIndex, _dtFromHeat);
        return se;
    }
	
    public static BSEventMgtFeedEvent CreateInfoPaddleStop(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
    {
        BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
        se.setInfoPaddleStop(_idRound, _heatIndex, _riderIndex, _dtFromHeat);
        return se;
    }
	
	public static BSEventMgtFeedEvent CreateScoreJudge(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, int _judgeIndex, float _score)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setScoreJudge(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _judgeIndex, _score);
		return se;
	}

	public static BSEventMgtFeedEvent CreateScoreJudgeTrickOverall(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, int _judgeIndex, int _score)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setScoreJudgeTrickOverall(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _judgeIndex, _score);
		return se;
	}

	public static BSEventMgtFeedEvent CreateScoreJudgeTrickScores(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, int _judgeIndex, string _scores)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setScoreJudgeTrickScores(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _judgeIndex, _scores);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateScoreRunTime(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, 
													float _dtFromHeat,  float _time)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setScoreRunTime(_idRound, _heatIndex, _riderIndex,  _waveIndex, _dtFromHeat, _time);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateScoreRunPenalties(string _idEvent, string _idRound, int _heatIndex, int _runIndex, float _dtFromHeat, string _penalties)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setScoreRunPenalties(_idRound, _heatIndex, _runIndex, _dtFromHeat, _penalties);
		return se;
	}

	public static BSEventMgtFeedEvent CreateScoreFinal(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, float _score, string _judgesScores, int _newRank = -1, float _newTotal = -1f)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setScoreFinal(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _score, _judgesScores, _newRank, _newTotal);
		return se;
	}

	public static BSEventMgtFeedEvent CreateScoreRemove(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, bool _reset = false)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setScoreRemove(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _reset);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateScoreInterference(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat, float _interference)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setScoreInterference(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _interference);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateScoreReopen(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setScoreReopen(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreatePriorityChanged(string _idEvent, string _idRound, int _heatIndex, float _dtFromHeat, string _priorities)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setPriorityChanged(_idRound, _heatIndex, _dtFromHeat, _priorities);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateInterferenceAdd(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, 
															int _waveIndex, float _dtFromHeat,
															int _slot = 0, bool _isPriority = false, int _otherRider = -1, int _otherWave = -1, int _otherSlot = 0)
	{
		// With only the required arguments, the entry gets slot 0, priority "0" and a __p3 of
		// "-1,-1,0".
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setInterferenceAdd(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _slot, _isPriority, _otherRider, _otherWave, _otherSlot);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateInterferenceSet(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, 
															int _waveIndex, float _dtFromHeat, 
															int _slot,  int _judgeIndex, bool _confirm)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setInterferenceSet(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _slot,  _judgeIndex, _confirm);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateInterferenceFinal(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, 
															int _waveIndex, float _dtFromHeat, 
															int _slot,  int _score, string _judges)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setInterferenceFinal(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _slot,  _score, _judges);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateInterferenceReopen(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, 
															int _waveIndex, float _dtFromHeat, 
															int _slot)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setInterferenceReopen(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _slot);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateInterferenceDelete(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, 
															   int _waveIndex, float _dtFromHeat, int _slot)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setInterferenceDelete(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _slot);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateDeductionAdd(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, 
														float _dtFromHeat, int _index, string _name, int _value)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setDeductionAdd(_idRound, _heatIndex, _riderIndex, _dtFromHeat, _index, _name, _value);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateDeductionDel(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, int _index)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setDeductionDel(_idRound, _heatIndex, _riderIndex, _dtFromHeat, _index);
		return se;
	}

    public static BSEventMgtFeedEvent CreateRunStart(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, 
													float _dtFromHeat, string _p1 = "", string _p2 = "")
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		// The factory's _p1 and _p2 are passed on as setRunStart's _p2 and _p3 and end up in __p2
		// and __p3, because __p1 always holds the start timestamp.
		se.setRunStart(_idRound, _heatIndex, _riderIndex,  _waveIndex, _dtFromHeat, _p1, _p2);
		return se;
	}
	
    public static BSEventMgtFeedEvent CreateRunTrick(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, 
													float _dtFromHeat, string _trick, int _pts = 0)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setRunTrick(_idRound, _heatIndex, _riderIndex,  _waveIndex, _dtFromHeat, _trick, _pts);
		return se;
	}
	
    public static BSEventMgtFeedEvent CreateRunEditTrick(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, 
													float _dtFromHeat, int _trickIndex, string _trick, int _pts = 0)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setRunEditTrick(_idRound, _heatIndex, _riderIndex,  _waveIndex, _dtFromHeat, _trickIndex, _trick, _pts);
		return se;
	}

    public static BSEventMgtFeedEvent CreateRunRemoveTrick(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, 
													float _dtFromHeat,  int _trickIndex)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setRunRemoveTrick(_idRound, _heatIndex, _riderIndex,  _waveIndex, _dtFromHeat, _trickIndex);
		return se;
	}
	
    public static BSEventMgtFeedEvent CreateRunWhammyAdd(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, 
													float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setRunWhammyAdd(_idRound, _heatIndex, _riderIndex,  _waveIndex, _dtFromHeat);
		return se;
	}
	
    public static BSEventMgtFeedEvent CreateRunWhammyDel(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, 
													float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setRunWhammyDel(_idRound, _heatIndex, _riderIndex,  _waveIndex, _dtFromHeat);
		return se;
	}
	
    public static BSEventMgtFeedEvent CreateRunStop(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, 
													float _dtFromHeat, string _p1 = "", string _p2 = "")
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		// Same shift as CreateRunStart: the caller's _p1 and _p2 are stored in __p2 and __p3,
		// behind the stop timestamp.
		se.setRunStop(_idRound, _heatIndex, _riderIndex,  _waveIndex, _dtFromHeat, _p1, _p2);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateCrowdStart(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, 
													float _dtFromHeat, int _dt, int _range, string _key)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setCrowdStart(_idRound, _heatIndex, _riderIndex,  _waveIndex, _dtFromHeat, _dt, _range, _key);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateCrowdStop(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, 
													float _dtFromHeat, float _score, int _size)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setCrowdStop(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat, _score, _size);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateCrowdClosing(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, 
													float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setCrowdClosing(_idRound, _heatIndex, _riderIndex, _waveIndex, _dtFromHeat);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateOverrideRider(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, string _userId, bool _swap = false)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setOverrideRider(_idRound, _heatIndex, _riderIndex, _userId, _swap);
		return se;
	}

	public static BSEventMgtFeedEvent CreateOverrideColors(string _idEvent, string _idRound, int _heatIndex, string[] _colors)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setOverrideColors(_idRound, _heatIndex, _colors);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateRiderNoShow(string _idEvent, string _idRound, int _heatIndex, int _riderIndex)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setRiderNoShow(_idRound, _heatIndex, _riderIndex);
		return se;
	}

	public static BSEventMgtFeedEvent CreateRaceFlag(BSEventMgtHeat _heat, string _flag, float _dtFromHeat)
	{
		// Each race factory takes a BSEventMgtHeat rather than separate ids, so division, round
		// and heat index always come from that heat.
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_heat.getDivisionId());
		se.setRaceFlag(_heat.getRoundId(), _heat.getIndexInRound(), _flag, _dtFromHeat);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateRaceLap(BSEventMgtHeat _heat, int _riderIndex, int _lapIndex, float _dtFromHeat, float _time, bool _isBest = false)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_heat.getDivisionId());
		se.setRaceLap(_heat.getRoundId(), _heat.getIndexInRound(), _riderIndex, _lapIndex,  _dtFromHeat, _time, _isBest);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateRaceLapSplit(BSEventMgtHeat _heat, int _riderIndex, int _lapIndex, float _dtFromHeat, float _time)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_heat.getDivisionId());
		se.setRaceLapSplit(_heat.getRoundId(), _heat.getIndexInRound(), _riderIndex, _lapIndex,  _dtFromHeat, _time);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateRaceForceTotal(BSEventMgtHeat _heat, int _riderIndex, float _time, int _nbLaps, float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_heat.getDivisionId());
		se.setRaceForceTotal(_heat.getRoundId(), _heat.getIndexInRound(), _riderIndex,  _time, _nbLaps, _dtFromHeat);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateRaceForceBest(BSEventMgtHeat _heat, int _riderIndex, float _time, int _lap, float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_heat.getDivisionId());
		se.setRaceForceBest(_heat.getRoundId(), _heat.getIndexInRound(), _riderIndex,  _time, _lap, _dtFromHeat);
		return se;
	}

	public static BSEventMgtFeedEvent CreateRaceForceStatus(BSEventMgtHeat _heat, int _riderIndex, int _status, float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_heat.getDivisionId());
		se.setRaceForceStatus(_heat.getRoundId(), _heat.getIndexInRound(), _riderIndex,  _status, _dtFromHeat);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateWorkoutNext(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, int _stageIndex, float _dtFromHeat, int _nbReps, float _time)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		// _stageIndex becomes __waveIndex through setWorkoutNext, so passFilter(3) compares the
		// stage against its wave argument.
		se.setWorkoutNext(_idRound, _heatIndex, _riderIndex, _stageIndex, _dtFromHeat, _nbReps, _time);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateWorkoutPrevious(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setWorkoutPrevious(_idRound, _heatIndex, _riderIndex, _dtFromHeat);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateWorkoutAddPenaltyTime(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, int _penaltyTimeValue)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setWorkoutAddPenaltyTime(_idRound, _heatIndex, _riderIndex, _dtFromHeat, _penaltyTimeValue);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateWorkoutDelPenaltyTime(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, int _penaltyTimeValue)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setWorkoutDelPenaltyTime(_idRound, _heatIndex, _riderIndex, _dtFromHeat, _penaltyTimeValue);
		return se;
	}

	public static BSEventMgtFeedEvent CreateWorkoutEliminate(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setWorkoutEliminate(_idRound, _heatIndex, _riderIndex, _dtFromHeat);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateWorkoutRestore(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat)
	{
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setWorkoutRestore(_idRound, _heatIndex, _riderIndex, _dtFromHeat);
		return se;
	}
	
	public static BSEventMgtFeedEvent CreateWorkoutFinish(string _idEvent, string _idRound, int _heatIndex, int _riderIndex, float _dtFromHeat, int _nbReps, float _time, float _timeTieBreaker)
	{
		// Like the other workout factories, it takes the division id as a string rather than a
		// heat object.
		BSEventMgtFeedEvent se = new BSEventMgtFeedEvent(_idEvent);
		se.setWorkoutFinish(_idRound, _heatIndex, _riderIndex, _dtFromHeat, _nbReps, _time, _timeTieBreaker);
		return se;
	}
}
