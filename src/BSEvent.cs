/*
 * Holds one organization event, either a tournament or a single game, loaded from JSON or from a
 * string key/value dictionary, and writes it back out in both forms. Spot, registration rules and
 * registration form fields are handed to three helper objects, which read from and append to the
 * same JSON object or dictionary. Divisions and stories are read only from JSON, and divisions are
 * written back only by exportToJSONWithDivisions. Schedule starts and breaks are kept as raw
 * strings and parsed again on every query. setValues applies spot values first and ends with
 * createId, and generateId builds on the spot id.
 */
using System;
using System.Collections.Generic;

public class BSEvent : BSOrganizationEvent
{
	public const string OBJECT_TYPE = "Event";
	/// <summary>
	/// Only TYPE_GAME changes behaviour, through isSingleGame; any other value acts as a
	/// tournament.
	/// </summary>
	public const int TYPE_TOURNAMENT = 0;
	public const int TYPE_GAME = 1;

	/// <summary>
	/// Default start time and duration for each area, used by createDefaultDayStart when the
	/// schedule string has no record for a day and area.
	/// </summary>
	protected const int DEFAULT_START_TIME = 830;
	protected const int DEFAULT_START_DURATION = 30;
	
	protected int __eventType;
	protected string __singleGameDivision = "";
	protected string __singleGameRound = "";
	/// <summary>
	/// Written by exportToJSON but not set by setValues; only JSON loading or setDateImport change
	/// it.
	/// </summary>
	protected DateTime __dateImport;
	protected string __videoURL;
    protected string __3rdPartyId = "";

	/// <summary>
	/// These helpers read their own keys from the same top-level JSON or dictionary as this class,
	/// and append their output to the object passed to them.
	/// </summary>
	protected BSDelegationSpot __spotMgr = new BSDelegationSpot();
	protected BSDelegationRegistrationRules __regInfo = new BSDelegationRegistrationRules();
	protected BSDelegationRegistrationFormFields __regFormFields = new BSDelegationRegistrationFormFields(true);

	/// <summary>
	/// Upper bound for the 1-based area numbers in schedule records; zero gives an empty default
	/// day.
	/// </summary>
	protected int __nbAreas = 1;

	/// <summary>
	/// These defaults only hold for objects not loaded from JSON, because initFromJSON replaces
	/// them with false and "" when the fields are absent.
	/// </summary>
	protected bool __gfxActive = true;
	protected string __gfxTemplate = "stact_v2";
	/// <summary>
	/// Records separated by '|', each holding '!'-separated ints in the order day, area, time,
	/// duration, with day and area counted from 1.
	/// </summary>
	protected string __scheduleStarts = "";
	protected string __scheduleBreaks = "";

    protected string __infoWebUrl = "";
    protected string __infoWhere = "";
    protected string __infoWhen = "";
    protected string __infoRestrictions = "";
    protected string __infoMore = "";

	/// <summary>
	/// Parsed from a comma-separated string on load, but never written back by the export methods
	/// here.
	/// </summary>
	protected List<string> __liveVideoIds = new List<string>();
    protected List<BSEventDivision> __divisions = new List<BSEventDivision>();
	protected List<BSEventStory> __stories = new List<BSEventStory>();

	protected List<BSEventOverallRanking> __overallRankings = new List<BSEventOverallRanking>();

	public BSEvent()
	{
	}

	public BSEvent(string _organizationId, bool _isTest, int _type = TYPE_TOURNAMENT) : base(_organizationId, _isTest)
	{
		__eventType = _type;
	}

	public BSEvent(JSONObject _json) : base(_json)
	{
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__eventType = ISAWS.GetValueFromJSONToInt(_json, "event_type", TYPE_TOURNAMENT);
		__singleGameDivision = ISAWS.GetValueFromJSON(_json, "single_game_division", "");
		__singleGameRound = ISAWS.GetValueFromJSON(_json, "single_game_round", "");

        __3rdPartyId = ISAWS.GetValueFromJSON(_json, "id_3rd_party", "");
		// A literal "null" text in any letter case is treated the same as an empty id.
		if (string.IsNullOrEmpty(__3rdPartyId) || __3rdPartyId.ToLower() == "null") {
			__3rdPartyId = "";
		}

		__spotMgr.initFromJSON(_json);
		
		__dateImport = ISAWS.GetValueFromJSONToDate(_json, "date_import", false);
		__videoURL = ISAWS.GetValueFromJSON(_json, "video_url", "");

		__nbAreas = ISAWS.GetValueFromJSONToInt(_json, "nb_areas", 1);
		// Only negative counts are reset to 1; zero is kept as loaded.
		if (__nbAreas < 0) {
			__nbAreas = 1;
		}

		// Only the integer 1 means active, so a missing field loads as inactive.
		__gfxActive = ISAWS.GetValueFromJSONToInt(_json, "gfx_active", 0) == 1;
		__gfxTemplate = ISAWS.GetValueFromJSON(_json, "gfx_template", "");
		__scheduleStarts = ISAWS.GetValueFromJSON(_json, "schedule_starts", "");
		__scheduleBreaks = ISAWS.GetValueFromJSON(_json, "schedule_breaks", "");
		
		__regInfo.initFromJSON(_json);
		__regFormFields.initFromJSON(_json);
		
        __infoWebUrl = ISAWS.GetValueFromJSON(_json, "info_web_url", "");
        __infoWhen = ISAWS.GetValueFromJSON(_json, "info_when", "");
        __infoWhere = ISAWS.GetValueFromJSON(_json, "info_where", "");
        __infoRestrictions = ISAWS.GetValueFromJSON(_json, "info_restrictions", "");
        __infoMore = ISAWS.GetValueFromJSON(_json, "info_more", "");

		__liveVideoIds = ISString.DeserializeList(ISAWS.GetValueFromJSON(_json, "status_livevideo", ""), ',');

		// Cleared on every load, even when the field is absent, so reloading never duplicates
		// divisions.
		__divisions.Clear();
		if (_json.HasField("divisions")) {
			List<JSONObject> aList = _json.GetField("divisions").list;
			if (aList != null) {
				for (int i = 0; i < aList.Count; i++) {
					BSEventDivision e = new BSEventDivision(aList[i]);
					__divisions.Add(e);
				}
                // Runs only when a divisions array was present, so it can promote the event status
                // based on what was just loaded.
                checkForFinishedStatus();
			}
		}

		__stories.Clear();
		if (_json.HasField("stories")) {
			List<JSONObject> aList = _json.GetField("stories").list;
			if (aList != null) {
				for (int i = 0; i < aList.Count; i++) {
					BSEventStory s = new BSEventStory(aList[i]);
					__stories.Add(s);
				}
			}
		}

		// Rankings arrive as a JSON string with escaped quotes; they are unescaped before parsing,
		// which mirrors the escaping in exportToJSON.
		string aStoresStr = ISAWS.GetValueFromJSON(_json, "overall_rankings", "").Replace("\\\"", "\"");
		initOverallRankings(aStoresStr);
	}

	/// <summary>
	/// Leaves the list empty when the string is empty, does not parse, or is not a JSON array;
	/// entries for which CreateFromJSON returns null are skipped.
	/// </summary>
	protected void initOverallRankings(string _str)
	{
		__overallRankings.Clear();

		if (ISString.IsEmpty(_str)) {
			return;
		}

		JSONObject json = JSONObject.Create(_str);
		if (json == null || json.IsNull || json.IsArray == false) {
			return;
		}

		if (json.list != null) {
			for (int i = 0; i < json.list.Count; i++) {
				BSEventOverallRanking data = BSEventOverallRanking.CreateFromJSON(json.list[i]);
				if (data != null) {
					__overallRankings.Add(data);
				}
			}
		}
	}
	
	/// <summary>
	/// Builds a JSON array from each ranking's own export, in list order, and returns it as text.
	/// </summary>
	protected string exportOverallRankings()
	{
		JSONObject json = new JSONObject(JSONObject.Type.ARRAY);

		for (int i = 0; i < __overallRankings.Count; i++) {
			json.Add(__overallRankings[i].exportToJSON());
		}

		return json.ToString();
	}

	/// <summary>
	/// Calls updateStatus with code 4 only when the event is not already finished, has at least one
	/// division, and every division reports finished; with no divisions the status is left alone.
	/// </summary>
	protected void checkForFinishedStatus() {
		if (isFinished() == false && __divisions.Count > 0) {
			bool isFinished = true;
			for (int i = 0; i < __divisions.Count; i++) {
				if (__divisions[i].isFinished() == false) {
					isFinished = false;
					break;
				}
			}

			if (isFinished) {
				updateStatus(4, "", 0);
			}
		}
	}
	
	/// <summary>
	/// Base fields come first; then the event fields and the escaped rankings string; then the
	/// three helpers append theirs. Divisions, stories, live video ids and the video URL are not
	/// included.
	/// </summary>
	public override JSONObject exportToJSON()
	{
		JSONObject json = base.exportToJSON();
		
		json.AddField("event_type", __eventType.ToString());
		json.AddField("single_game_division", __singleGameDivision);
		json.AddField("single_game_round", __singleGameRound);
        json.AddField("id_3rd_party", __3rdPartyId);

		json.AddField("date_import", ISString.DateToString(__dateImport, true, true, false));
		
		json.AddField("nb_areas", __nbAreas.ToString());
		json.AddField("gfx_active", __gfxActive ? "1" : "0");
		json.AddField("gfx_template", __gfxTemplate);
		json.AddField("schedule_starts", __scheduleStarts);
		json.AddField("schedule_breaks", __scheduleBreaks);

        json.AddField("info_web_url", __infoWebUrl);
        json.AddField("info_where", __infoWhere);
        json.AddField("info_when", __infoWhen);
        json.AddField("info_restrictions", __infoRestrictions);
        json.AddField("info_more", __infoMore);
        // Quotes are escaped so the array text can be stored as a plain string value; initFromJSON
        // reverses this.
        json.AddField("overall_rankings", exportOverallRankings().Replace("\"", "\\\""));
        
		// Each helper returns the object it filled, so the result is reassigned to keep the chain.
		json = __regInfo.exportToJSON(json);
		json = __regFormFields.exportToJSON(json);
		json = __spotMgr.exportToJSON(json);
        
		return json;
	}

	/// <summary>
	/// Adds the "divisions" array in the shape initFromJSON reads back, one entry per division in
	/// the current list order.
	/// </summary>
	public JSONObject exportToJSONWithDivisions() {
		JSONObject json = exportToJSON();

		JSONObject jsonDivisions = new JSONObject(JSONObject.Type.ARRAY);
		for (int i = 0; i < __divisions.Count; i++) {
			jsonDivisions.Add(__divisions[i].exportToJSON());
		}
		json.AddField("divisions", jsonDivisions);

		return json;
	}

    public string get3rdPartyId() {
        return __3rdPartyId;
    }

    public bool has3rdPartyId() {
        return !ISString.IsEmpty(__3rdPartyId);
    }

    public override string getObjectType()
	{
		return OBJECT_TYPE;
	}
	
	public override int getYear()
	{
		return __spotMgr.getYear();
	}
	
	public DateTime getDateImport()
	{
		return __dateImport;
	}

	public void setDateImport(DateTime _date)
	{
		__dateImport = _date;
	}

	public override DateTime getDateStart()
	{
		return __spotMgr.getDateStart();
	}

	public override DateTime getDateEnd()
	{
		return __spotMgr.getDateEnd();
	}

	public DateTime getPlaybackTime()
	{
		return __spotMgr.getPlaybackTime();
	}

	/// <summary>
	/// Order comes from BSEventDivision.CompareTo; List.Sort is not stable, so divisions that
	/// compare equal may swap places.
	/// </summary>
	public void sortDivisions()
	{
		__divisions.Sort(delegate(BSEventDivision _e1, BSEventDivision _e2) {
			return _e1.CompareTo(_e2);
		});
	}

	public string getVideoURL()
	{
		return __videoURL;
	}
	
	public int getSpotId()
	{
		return __spotMgr.getSpotId();
	}
	
	public int getSpotWaveDirection()
	{
		return __spotMgr.getSpotWaveDirection();
	}

	public int getNbAreas()
	{
		return __nbAreas;
	}

	public ISSurfAtlasSpot getSpot()
	{
		return __spotMgr.getSpot();
	}

	public void setSpot(ISSurfAtlasSpot _spot)
	{
		__spotMgr.setSpot(_spot);
	}

	/// <summary>
	/// Hands the base class's raw start and end date strings to the spot helper, which recomputes
	/// dates against the spot's timezone.
	/// </summary>
	public void updateDatesFromSpotTimezone()
	{
		__spotMgr.updateDatesFromSpotTimezone(__dateStartStr, __dateEndStr);
	}

	public string getLocationCountryCode()
	{
		return __spotMgr.getLocationCountryCode();
	}
	
	public string getLocationFullName()
	{
		return __spotMgr.getLocationFullName();
	}

	public string getLocationName()
	{
		return __spotMgr.getLocationName();
	}

	public string getLocationRegion()
	{
		return __spotMgr.getLocationRegion();
	}

	public string getGFXTemplate()
	{
		return __gfxTemplate;
	}

	public bool isGFXActive()
	{
		return __gfxActive;
	}

	/// <summary>
	/// Stamps the event's registration currency onto every division before returning the internal
	/// list itself, not a copy; findDivision and getDivisionAt skip this step.
	/// </summary>
	public List<BSEventDivision> getDivisions()
	{
		populateDivisions();
		return __divisions;
	}

	protected void populateDivisions()
	{
		string eventCurrency = __regInfo.getCurrency();
		for (int i = 0; i < __divisions.Count; i++) {
			__divisions[i].setRegistrationPriceCurrency(eventCurrency);
		}
	}
	
	public List<string> getDivisionIds()
	{
		List<string> r = new List<string>();
		for (int i = 0; i < __divisions.Count; i++) {
			r.Add(__divisions[i].getId());
		}
		return r;
	}


	/// <summary>
	/// A null or empty id returns the internal list; any other id returns a new list of the stories
	/// whose division id matches exactly.
	/// </summary>
	public List<BSEventStory> getStories(string _divisionId = "")
	{
		if (string.IsNullOrEmpty(_divisionId)) {
			return __stories;
		}
		List<BSEventStory> r = new List<BSEventStory>();
		for (int i = 0; i < __stories.Count; i++) {
			if (__stories[i].getDivisionId() == _divisionId) {
				r.Add(__stories[i]);
			}
		}
		return r;
	}

	public BSEventDivision findDivision(string _id)
	{
		for (int i = 0; i < __divisions.Count; i++) {
			if (_id == __divisions[i].getId()) {
				return __divisions[i];
			}
		}
		return null;
	}

	public int getNbDivisions()
	{
		return __divisions.Count;
	}

	/// <summary>
	/// Falls back to the id itself when no division matches, so callers always get a displayable
	/// string.
	/// </summary>
	public string getDivisionName(string _id)
	{
		BSEventDivision division = findDivision(_id);
		if (division != null) {
			return division.getDivisionName();
		}
		return _id;
	}

	public BSEventDivision getDivisionAt(int _index)
	{
		if (_index >= 0 && _index < __divisions.Count) {
			return __divisions[_index];
		}
		return null;
	}

	/// <summary>
	/// No duplicate check; the same division can be added twice.
	/// </summary>
	public void addDivision(BSEventDivision _division)
	{
		__divisions.Add(_division);
	}
	
	/// <summary>
	/// Compares end dates with _now. An event still running is preferred over one already ended. Of
	/// two running events the one ending first wins, and of two ended events the one that ended
	/// most recently wins; ties go to _event1. Example: now 12:00, event1 ends 13:00 (3600 s),
	/// event2 ends 11:00 (-3600 s), so event1 is chosen. Seconds are truncated toward zero, so an
	/// end less than one second in the past counts as 0, which means still running.
	/// </summary>
	static public BSEvent ChooseClosest(DateTime _now, BSEvent _event1, BSEvent _event2)
	{
		if (_event1 == null) {
			return _event2;
		}
		if (_event2 == null) {
			return _event1;
		}

		int seconds1 = (int)(_event1.getDateEnd() - _now).TotalSeconds;
		int seconds2 = (int)(_event2.getDateEnd() - _now).TotalSeconds;

		if (seconds1 >= 0 && seconds2 >= 0) {
			if (seconds1 <= seconds2) {
				return _event1;
			} else {
				return _event2;
			}
		} else if (seconds1 < 0 && seconds2 < 0) {
			if (seconds1 >= seconds2) {
				return _event1;
			} else {
				return _event2;
			}
		} else if (seconds1 >= 0) {
			return _event1;
		} else {
			return _event2;
		}
	}

	/// <summary>
	/// Adds the event's own keys on top of the base dictionary, then lets the three helpers add
	/// theirs; the keys match those read by setValues.
	/// </summary>
	public override Dictionary<string, string> getValues()
	{
		Dictionary<string, string> dataValues = base.getValues();
		
		dataValues.Add("event_type", __eventType.ToString());
		dataValues.Add("id_3rd_party", __3rdPartyId);

		dataValues.Add("nb_areas", __nbAreas.ToString());
		dataValues.Add("gfx_active", __gfxActive ? "1" : "0");
		dataValues.Add("gfx_template", __gfxTemplate);
		dataValues.Add("schedule_starts", __scheduleStarts);
		dataValues.Add("schedule_breaks", __scheduleBreaks);
		
        dataValues.Add("info_web_url", __infoWebUrl);
        dataValues.Add("info_where", __infoWhere);
        dataValues.Add("info_when", __infoWhen);
        dataValues.Add("info_restrictions", __infoRestrictions);
        dataValues.Add("info_more", __infoMore);

        dataValues = __regInfo.getValues(dataValues);
		dataValues = __regFormFields.getValues(dataValues);
        dataValues = __spotMgr.getValues(dataValues);

		return dataValues;
	}

	/// <summary>
	/// Appends the spot id only when it is positive; for example, base id "abc" with spot 42 gives
	/// "abc42".
	/// </summary>
	protected override string generateId()
	{
		string id = base.generateId();

		int spotId = __spotMgr.getSpotId();
		if (spotId > 0) {
			id += spotId.ToString();
		}
		
		return id;
	}
	
	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);
		// Spot values are applied before anything else, so the createId call at the end sees the
		// new spot.
		__spotMgr.setValues(_values);
		
		if (_values.ContainsKey("event_type")) {
			// Event type is read before the reg_activated check below, because isSingleGame
			// depends on it.
			__eventType = ISString.ParseInt(_values["event_type"], TYPE_TOURNAMENT);
		}
		
		if (_values.ContainsKey("reg_activated")) {
			// Online registrations are disabled for test and for single games
			if (__isTest || isSingleGame()) {
				// This writes into the caller's dictionary, so the change stays visible to the
				// caller and is seen by __regInfo.setValues next.
				_values["reg_activated"] = "0";
			}
		}
		
		__regInfo.setValues(_values);
		__regFormFields.setValues(_values);
		
		if (_values.ContainsKey("id_3rd_party")) {
			__3rdPartyId = _values["id_3rd_party"];
		}
		
		if (_values.ContainsKey("nb_areas")) {
			// Unparseable text gives 0 here, unlike the JSON path, which defaults to 1.
			__nbAreas = ISString.ParseInt(_values["nb_areas"], 0);
		}

		if (_values.ContainsKey("gfx_active")) {
            __gfxActive = _values["gfx_active"] == "1";
		}

		if (_values.ContainsKey("gfx_template")) {
			__gfxTemplate = _values["gfx_template"];
		}

		if (_values.ContainsKey("schedule_starts")) {
			__scheduleStarts = _values["schedule_starts"];
		}

		if (_values.ContainsKey("schedule_breaks")) {
			__scheduleBreaks = _values["schedule_breaks"];
		}

        if (_values.ContainsKey("info_web_url")) {
            __infoWebUrl = _values["info_web_url"];
        }
        
        if (_values.ContainsKey("info_where")) {
            __infoWhere = _values["info_where"];
        }
        
        if (_values.ContainsKey("info_when")) {
            __infoWhen = _values["info_when"];
        }
        
        if (_values.ContainsKey("info_restrictions")) {
            __infoRestrictions = _values["info_restrictions"];
        }
        
        if (_values.ContainsKey("info_more")) {
            __infoMore = _values["info_more"];
        }

        // A single game always ends on the day it starts, so the end date string is overwritten
        // with the start.
        if (isSingleGame()) {
			__dateEndStr = __dateStartStr;
		}

		createId();
	}

	public bool isSingleGame()
	{
		return __eventType == TYPE_GAME;
	}

	public int getEventType()
	{
		return __eventType;
	}

	public string getSingleGameDivision()
	{
		return __singleGameDivision;
	}

	public string getSingleGameRound()
	{
		return __singleGameRound;
	}

	public string getScheduleStarts()
	{
		return __scheduleStarts;
	}

	/// <summary>
	/// One [time, duration] pair per area, as a fresh list each call, so the grid built from it can
	/// be edited freely.
	/// </summary>
	public List<List<int>> createDefaultDayStart()
	{
		List<List<int>> r = new List<List<int>>();
		for (int i = 0; i < __nbAreas; i++) {
			r.Add(new List<int>() { DEFAULT_START_TIME, DEFAULT_START_DURATION });
		}
		return r;
	}

	/// <summary>
	/// Builds a day-by-area grid for days 1 to the highest day found in the records. Every cell
	/// starts with the defaults, and records with exactly four ints then overwrite theirs. Example:
	/// "1!1!900!45|2!2!1000!60" with two areas gives two days of two areas; day 1 area 1 becomes
	/// [900,45], day 2 area 2 becomes [1000,60], and the other cells keep the defaults. Records
	/// with an area above __nbAreas are ignored.
	/// </summary>
	public List<List<List<int>>> getScheduleStartsValues()
	{
		List<List<List<int>>> r = new List<List<List<int>>>();
		List<List<int>> rawData = ISString.DeserializeListOfListInt(__scheduleStarts, '|', '!');

		int maxDay = detectHighestDayFromRawData(rawData);
		for (int i = 0; i < maxDay; i++) {
			List<List<int>> dayStart = createDefaultDayStart();
			r.Add(dayStart);
		}
		
		for (int i = 0; i < rawData.Count; i++) {
			if (rawData[i].Count == 4) {
				int day = rawData[i][0];
				int area = rawData[i][1];
				if (day >= 1 && area >= 1 && area <= __nbAreas) {
					// The day index is already in range because the grid size comes from the
					// highest day; this guards the area index against the row length.
					if (area-1 < r[day-1].Count) {
						r[day-1][area-1][0] = rawData[i][2];
						r[day-1][area-1][1] = rawData[i][3];
					}
				}
			}
		}

		return r;
	}

	/// <summary>
	/// Day and area are 1-based. Returns false and leaves both ref values unchanged when either is
	/// out of range. The grid is rebuilt on every call.
	/// </summary>
	public bool getScheduleStartTimeAndDuration(int _day, int _area, ref int _time, ref int _duration)
	{
		List<List<List<int>>> startsValues = getScheduleStartsValues();
		
		_day--;
		if (_day >= 0 && _day < startsValues.Count) {
			_area--;
			if (_area >= 0 && _area < startsValues[_day].Count) {
				_time = startsValues[_day][_area][0];
				_duration = startsValues[_day][_area][1];
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Matches day and area exactly as stored, 1-based; the result is keyed by start time, and when
	/// a time repeats the first record wins.
	/// </summary>
	public Dictionary<int, int> getScheduleBreaksForDay(int _day, int _area)
	{
		Dictionary<int, int> r = new Dictionary<int, int>();

		List<List<int>> breaksData = getScheduleBreaksValues();
		for (int i = 0; i < breaksData.Count; i++) {
			if (breaksData[i].Count == 4 && breaksData[i][0] == _day && breaksData[i][1] == _area) {
				int time = breaksData[i][2];
				int duration = breaksData[i][3];
				if (!r.ContainsKey(time)) {
					r.Add(time, duration);
				}
			}
		}
		
		return r;
	}

	/// <summary>
	/// Inverse of getScheduleStartsValues. Every cell is written, defaults included, with 1-based
	/// day and area; for example, one day holding one area [900,45] gives "1!1!900!45".
	/// </summary>
	public string serializeStartsValues(List<List<List<int>>> _values)
	{
		List<string> list = new List<string>();
		for (int d = 0; d < _values.Count; d++) {
			for (int a = 0; a < _values[d].Count; a++) {
				string s = (d+1).ToString() + "!" + (a+1).ToString() + "!" + _values[d][a][0].ToString() + "!" + _values[d][a][1].ToString();
				list.Add(s);
			}
		}
		return ISString.Serialize(list, '|');
	}

	/// <summary>
	/// Only records of exactly four ints count; returns 0 when there are none, which yields an
	/// empty grid.
	/// </summary>
	protected int detectHighestDayFromRawData(List<List<int>> _data)
	{
		int highestDay = 0;
		for (int i = 0; i < _data.Count; i++) {
			if (_data[i].Count == 4) {
				int day = _data[i][0];
				if (day > highestDay) {
					highestDay = day;
				}
			}
		}
		return highestDay;
	}

	public List<List<int>> getScheduleBreaksValues()
	{
		return ISString.DeserializeListOfListInt(__scheduleBreaks, '|', '!');
	}

	public void setScheduleStarts(string _value)
	{
		__scheduleStarts = _value;
	}

	public string getScheduleBreaks()
	{
		return __scheduleBreaks;
	}

	public void setScheduleBreaks(string _value)
	{
		__scheduleBreaks = _value;
	}

	/// <summary>
	/// Both sport and division id must match; the result is a new list in division order.
	/// </summary>
	public List<BSEventDivision> filterDivisions(BSApp.Sport _sport, string _divisionId)
	{
		List<BSEventDivision> r = new List<BSEventDivision>();

		for (int i = 0; i < __divisions.Count; i++) {
			if (__divisions[i].getSport() == _sport && __divisions[i].getDivisionId() == _divisionId) {
				r.Add(__divisions[i]);
			}
		}
		
		return r;
	}

	public BSDelegationRegistrationRules.RegistrationStatus getRegistrationStatus()
	{
		return __regInfo.getRegistrationStatus();
	}

	public bool hasRegistrations()
	{
		return __regInfo.hasRegistrations();
	}

	public DateTime getRegistrationDateStart()
	{
		return __regInfo.getRegistrationDateStart();
	}

	public DateTime getRegistrationDateEnd()
	{
		return __regInfo.getRegistrationDateEnd();
	}

	public List<BSEventRegDiscount> getRegistrationDiscounts()
	{
		// Discounts are evaluated against the raw end date string rather than a parsed date.
		return __regInfo.getRegistrationDiscounts(__dateEndStr);
	}

	public BSEventRegDiscount findActiveEarlyBirdDiscount()
	{
		return __regInfo.findActiveEarlyBirdDiscount(__dateEndStr);
	}

	public override string getWebUrl()
	{
		// An explicit info web URL takes precedence over the base URL.
		if (!ISString.IsEmpty(__infoWebUrl)) {
			return __infoWebUrl;
		}
		return __webUrl;
	}

	/// <summary>
	/// True when any of the four info text fields is non-empty; the info web URL is not considered.
	/// </summary>
	public bool hasInfo()
	{
		if (!ISString.IsEmpty(__infoWhere)) {
			return true;
		}
		if (!ISString.IsEmpty(__infoWhen)) {
			return true;
		}
		if (!ISString.IsEmpty(__infoRestrictions)) {
			return true;
		}
		if (!ISString.IsEmpty(__infoMore)) {
			return true;
		}
		return false;
	}

	public string getInfoWhere()
	{
		return __infoWhere;
	}

	public string getInfoWhen()
	{
		return __infoWhen;
	}

	public string getInfoRestrictions()
	{
		return __infoRestrictions;
	}

	public string getInfoMore()
	{
		return __infoMore;
	}

	public bool hasOverallRankings()
	{
		return __overallRankings.Count > 0;
	}

	/// <summary>
	/// Out-of-range indexes return null instead of throwing.
	/// </summary>
	public BSEventOverallRanking getOverallRankingAt(int _index)
	{
		if (_index >= 0 && _index < __overallRankings.Count) {
			return __overallRankings[_index];
		}
		return null;
	}

	public List<BSEventOverallRanking> getOverallRankings()
	{
		return __overallRankings;
	}

	/// <summary>
	/// Collects every division's tour ids without duplicates, keeping first-seen order; the
	/// Contains check scans the list each time.
	/// </summary>
	public List<string> getTourIds()
	{
		List<string> tourIds = new List<string>();
		for (int i = 0; i < __divisions.Count; i++) {
			List<string> divisionTourIds = __divisions[i].getTourIds();
			for (int j = 0; j < divisionTourIds.Count; j++) {
				if (!tourIds.Contains(divisionTourIds[j])) {
					tourIds.Add(divisionTourIds[j]);
				}
			}
		}
		return tourIds;
	}

}
