/*
 * Represents one division of an event and converts it between JSON, an editable string dictionary
 * and its in-memory fields. initFromJSON and exportToJSON read and write the division's own
 * fields. They then pass the same JSON object to the embedded rules and registration price
 * objects, so those keys sit alongside. getValues and setValues do the same with a dictionary,
 * where prize money is kept only when the has_prize_money flag is "1". The tour stop list is
 * rebuilt on each load and backs the tour lookups, while the rule and price getters forward to
 * __rules or __regPrice.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Division information for an event (organization catalog division)
/// </summary>
public class BSEventDivision : BSDivisionObjectStatus {
	/// <summary>
	/// Returned by getObjectType to tag this record's kind.
	/// </summary>
	public const string OBJECT_TYPE = "EventDivision";

	protected string __3rdPartyId;
	protected int __prizeMoney;
	protected int __idRewardPrizeMoney;
	protected int __nbParticipantsHeatDraw;
	protected string __eventId;
	protected bool __dataPbp;
	/// <summary>
	/// The rules and the registration price are created with the division and then reused;
	/// initFromJSON and setValues refill these instances rather than replacing them.
	/// </summary>
	protected BSDelegationRules __rules = new BSDelegationRules();
	protected List<int> __prizeMoneyValues = new List<int>();
	protected string __currentAction = "";
	protected string __idMainEventDivision = "";
	protected string __idTrialEventDivision = "";
	/// <summary>
	/// Heats and scores start enabled for divisions built in code, but initFromJSON sets them false
	/// whenever the JSON lacks data_heats or data_scores.
	/// </summary>
	protected bool __dataHeats = true;
	protected bool __dataScores = true;
	protected BSDelegationRegistrationItemPrice __regPrice = new BSDelegationRegistrationItemPrice();
	protected List<BSTourDivisionStop> __tourStops = new List<BSTourDivisionStop>();

	public BSEventDivision() {}
	public BSEventDivision(JSONObject _json):base(_json) {}

	// Constructor with the event id only
	public BSEventDivision(string _eventId) {
		// Only the event id is set; every other field keeps its initializer value, and no id is
		// generated.
		__eventId = _eventId;
	}

	/// <summary>
	/// Builds a fresh division with a new GUID; a team division also switches participant
	/// identification to NAME before setDivision runs.
	/// </summary>
	public BSEventDivision(string _eventId, BSApp.Sport _sport,  BSAgeClass.Gender _gender, int _ageMin, int _ageMax, bool _isTeam) {
		__id = ISUtils.GenerateGUID();
		__eventId = _eventId;
		__sport = _sport;
		__isTeam = _isTeam;
		if(__isTeam) {
			// by default if it is a team, identification by team name
			__rules.setParticipantIdentification(BSDelegationRules.PARTICIPANT_IDENTIFICATION_NAME);
		}

		// Runs after the sport, the team flag and the identification rule are assigned, so it sees
		// those values.
		setDivision(_gender, _ageMin, _ageMax);
	}

	public BSEventDivision(string _eventId, BSOrganizationTplDivision _template) {
		// Round-trips the template through JSON, so every key that initFromJSON understands takes
		// the template's value, tour stops and rules included.
		JSONObject tplJSON = _template.exportToJSON();

		// Init data default with template data
		initFromJSON(tplJSON);

		// copy some data, overwrite
		__id = ISUtils.GenerateGUID();
		// The id and event id loaded from the template are overwritten afterwards, so the copy
		// gets its own GUID and points at the given event rather than the template's.
		__eventId = _eventId;
	}

	// --------------------------------------------------------------
	// get3rdPartyId
	public string get3rdPartyId() { return __3rdPartyId; }

	// --------------------------------------------------------------
	// initFromJSON
	override public void initFromJSON(JSONObject _json) {
		base.initFromJSON(_json);

		// Missing keys fall back to the defaults given here, so a partial JSON resets absent
		// fields instead of keeping their earlier values.
		__3rdPartyId = ISAWS.GetValueFromJSON(_json, "id_3rd_party", "");

		__eventId = ISAWS.GetValueFromJSON(_json, "id_event", "");
		__prizeMoney = ISAWS.GetValueFromJSONToInt(_json, "prize_money", 0);
		__idRewardPrizeMoney = ISAWS.GetValueFromJSONToInt(_json, "id_reward_prizemoney", 0);
		// prize_money_values arrives as one comma-separated string, e.g. "500,300,100" becomes
		// [500, 300, 100].
		__prizeMoneyValues = ISString.DeserializeListToInt(ISAWS.GetValueFromJSON(_json, "prize_money_values", ""), ',');
		// The rules object reads its own keys from the same flat JSON object, not from a nested
		// field.
		__rules.initFromJSON(_json);
		__nbParticipantsHeatDraw = ISAWS.GetValueFromJSONToInt(_json, "nb_participants_heatdraw", 0);
		__idMainEventDivision = ISAWS.GetValueFromJSON(_json, "id_main_eventdivision", "");
		__idTrialEventDivision = ISAWS.GetValueFromJSON(_json, "id_trial_eventdivision", "");
		// Only the integer 1 counts as true; an absent key reads as 0 and turns the flag off.
		__dataHeats = ISAWS.GetValueFromJSONToInt(_json, "data_heats", 0) == 1;
		__dataScores = ISAWS.GetValueFromJSONToInt(_json, "data_scores", 0) == 1;
		__dataPbp = ISAWS.GetValueFromJSONToInt(_json, "data_pbp", 0) == 1;

		__regPrice.initFromJSON(_json);

		// Cleared first so that reloading does not append to the stops of an earlier load; a
		// missing tour_stops field or a null list leaves it empty.
		__tourStops.Clear();
		if(_json.HasField("tour_stops")) {
			List<JSONObject> list = _json.GetField("tour_stops").list;
			if(list != null) {
				for(int i=0; i<list.Count; i++) {
					BSTourDivisionStop dts = new BSTourDivisionStop(list[i]);
					__tourStops.Add(dts);
				}
			}
		}
	}

	// --------------------------------------------------------------
	// exportToJSON
	override public JSONObject exportToJSON() {
		// Base fields come first, and the fields written here are added to that same object.
		JSONObject ret = base.exportToJSON();
		ret.AddField("id_3rd_party", __3rdPartyId);

		ret.AddField("id_event", __eventId);
		ret.AddField("prize_money", __prizeMoney.ToString());
		ret.AddField("id_reward_prizemoney", __idRewardPrizeMoney.ToString());
		ret.AddField("id_main_eventdivision", __idMainEventDivision);
		ret.AddField("id_trial_eventdivision", __idTrialEventDivision);
		// Written as "1" or "0" so that the == 1 test in initFromJSON reads them back unchanged.
		ret.AddField("data_heats", __dataHeats ? "1" : "0");
		ret.AddField("data_scores", __dataScores ? "1" : "0");
		ret.AddField("data_pbp", __dataPbp ? "1" : "0");

		// Both helpers add their keys to the object passed in and return it, and the result is
		// reassigned to ret.
		ret = __regPrice.exportToJSON(ret);

		ret = __rules.exportToJSON(ret);

		// tour_stops is left out when empty; initFromJSON treats a missing key as an empty list,
		// so the round trip still yields no stops.
		if(__tourStops.Count > 0) {
			JSONObject tourStopsJSON = new JSONObject(JSONObject.Type.ARRAY);
			for(int i=0; i<__tourStops.Count; i++) {
				tourStopsJSON.Add(__tourStops[i].exportToJSON());
			}
			ret.AddField("tour_stops", tourStopsJSON);
		}

		return ret;
	}

	// --------------------------------------------------------------
	public override string getObjectType() {
		return OBJECT_TYPE;
	}

	// --------------------------------------------------------------
	public List<int> getPrizeMoneyValues() {
		return __prizeMoneyValues;
	}

	// --------------------------------------------------------------
	// return Dictionary Key: tourDivisionId, Value: List of points
	public Dictionary<string, List<int>> getTourPointsValues() {
		// Keyed by tour division id; when two stops share an id, only the first stop's points are
		// kept, e.g. stops A, B, A give entries for A (from the first A) and B.
		Dictionary<string, List<int>> ret = new Dictionary<string,List<int>>();

		for(int i=0; i<__tourStops.Count; i++) {
			string tourDivisionId = __tourStops[i].getTourDivisionId();
			if(!ret.ContainsKey(tourDivisionId)) {
				ret.Add(__tourStops[i].getTourDivisionId(), __tourStops[i].getPointsValues());
			}
		}
		return ret;
	}

	// --------------------------------------------------------------
	// return the tourDivisionId
	public List<string> getTourDivisions() {
		// Distinct tour division ids, in the order their first stop appears.
		List<string> ret = new List<string>();

		for(int i=0; i<__tourStops.Count; i++) {
			string tourDivisionId = __tourStops[i].getTourDivisionId();
			if(!ret.Contains(tourDivisionId)) {
				ret.Add(tourDivisionId);
			}
		}
		return ret;
	}

	// --------------------------------------------------------------
	// setData
	public void setData(bool _heats, bool _scores=false, bool _pbp=false) {
		// Passing only _heats turns scores and play-by-play off, since both default to false.
		__dataHeats = _heats;
		__dataScores = _scores;
		__dataPbp = _pbp;
	}

	// --------------------------------------------------------------
	// setMainEvent(_id)
	public void setMainEvent(string _id)
	{
		__idMainEventDivision = _id;
	}

	// --------------------------------------------------------------
	// setTrialEvent(_id)
	public void setTrialEvent(string _id)
	{
		__idTrialEventDivision = _id;
	}

	// --------------------------------------------------------------
	public bool isTrialEvent()
	{
		// True when a main event division id is set, meaning this division refers to a main one;
		// the trial id field is not consulted.
		return(!string.IsNullOrEmpty(__idMainEventDivision));
	}

	// --------------------------------------------------------------
	public string makeTourDivisionId(string _tourId) {
		// Builds the composite id used on tour stops: the tour id, a colon, the sport enum name,
		// an underscore and the division id. For tour "T1" and division "D2" this gives "T1:" +
		// sport name + "_D2".
		return(_tourId + ":" + __sport.ToString() + "_" + __divisionId);
	}

	// --------------------------------------------------------------
	public List<BSTourDivisionStop> getTourStops() {
		// Returns the live list, so changes made by callers alter this division's stops.
		return __tourStops;
	}

	// --------------------------------------------------------------
	// getMainTourStop()
	// retourne le tourStops associé à l'event (en général le seul élément, à moins d'une division mergée.
	public BSTourDivisionStop getMainTourStop() {
		// Returns null instead of throwing when there are no stops.
		if(__tourStops.Count == 0) {
			return null;
		}
		return(__tourStops[0]);
	}

	// --------------------------------------------------------------
	// containsTourId()
	public bool containsTourId(string _tourId) {
		// Matches on the composite id from makeTourDivisionId, so a stop counts only if it carries
		// this division's current sport and division id under the given tour.
		string tourDivisionId = makeTourDivisionId(_tourId);
		for(int i=0; i<__tourStops.Count; i++) {
			if(tourDivisionId == __tourStops[i].getTourDivisionId()) {
				return true;
			}
		}
		return false;
	}

	// --------------------------------------------------------------
	public string getFirstTourId() {
		if(__tourStops.Count > 0) {
			// Returns "" when there are no stops.
			return(__tourStops[0].getTourId());
		}
		return("");
	}

	// --------------------------------------------------------------
	public string getTourIdAtIndex(int _index) {
		// Out-of-range indexes, negative ones included, give "" instead of throwing.
		if(_index < 0 || _index >= __tourStops.Count) {
			return("");
		}
		return(__tourStops[_index].getTourId());
	}

	// --------------------------------------------------------------
	public string getEventId() {
		return(__eventId);
	}

	// --------------------------------------------------------------
	// getTourIds
	public List<string> getTourIds() {
		// Collects distinct raw tour ids from getTourId, not composite division ids, in first-seen
		// order; a tour with several stops appears once.
		List<string> ret = new List<string>();

		for(int i=0; i<__tourStops.Count; i++) {
			string tourDivisionId = __tourStops[i].getTourId();
			if(!ret.Contains(tourDivisionId)) {
				ret.Add(tourDivisionId);
			}
		}
		return ret;
	}

	// --------------------------------------------------------------
	// getNbParticipantsHeatDraw
	public int getNbParticipantsHeatDraw() {
		return __nbParticipantsHeatDraw;
	}

	// --------------------------------------------------------------
	// setNbParticipantsHeatDraw
	public void setNbParticipantsHeatDraw(int _nb) {
		__nbParticipantsHeatDraw = _nb;
	}

	// --------------------------------------------------------------
	// getJerseyColor
	public string getJerseyColor(int _riderIndex, int _nbRidersInHeat) {
		// Jersey colors are answered entirely by the rules object.
		return __rules.getJerseyColor(_riderIndex, _nbRidersInHeat);
	}

	// --------------------------------------------------------------
	// getJerseyColors
	public string[] getJerseyColors(int _nbRidersInHeat) {
		return __rules.getJerseyColors(_nbRidersInHeat);
	}

	// --------------------------------------------------------------
	// getNbJudges
	public int getNbJudges() {
		return __rules.getNbJudges();
	}

	// --------------------------------------------------------------
	// getCurrentAction()
	public string getCurrentAction()
	{
		// __currentAction lives only in memory; none of the JSON or dictionary methods in this
		// class read or write it.
		return __currentAction;
	}

	// --------------------------------------------------------------
	// setCurrentAction()
	public void setCurrentAction(string _action)
	{
		__currentAction = _action;
	}

	// --------------------------------------------------------------
	// getValues()
	override public Dictionary<string, string> getValues() {
		// Keys added here must not already be in the base dictionary, since Dictionary.Add throws
		// on duplicates.
		Dictionary<string, string> ret = base.getValues();
		ret.Add("id_event", __eventId);

		// has_prize_money is derived rather than stored; setValues reads it back to decide whether
		// the prize fields are kept.
		bool checkPrizeMoney = hasPrizeMoney();
		ret.Add("has_prize_money", checkPrizeMoney ? "1" : "0");

		ret.Add("prize_money", __prizeMoney.ToString());
		ret.Add("id_reward_prizemoney", __idRewardPrizeMoney.ToString());

		ret.Add("id_3rd_party", __3rdPartyId);

		ret = __regPrice.getValues(ret);

		ret = __rules.getValues(ret);

		return ret;
	}

	// --------------------------------------------------------------
	// hasPrizeMoney()
	protected bool hasPrizeMoney() {
		// Either a reward id or an amount above zero counts; prize 0 with reward id 3 still gives
		// true.
		if(__idRewardPrizeMoney > 0) {
			return true;
		}
		if(__prizeMoney > 0) {
			return true;
		}
		return false;
	}

	// --------------------------------------------------------------
	// setValues()
	override public void setValues(Dictionary<string, string> _values) {
		// The base values and the rules are applied before the fields handled here.
		base.setValues(_values);
		__rules.setValues(_values);

		// Defaults to false, so a dictionary without has_prize_money clears both prize fields;
		// with has_prize_money "0" and prize_money "500", __prizeMoney becomes 0.
		bool checkPrizeMoney = false;
		if(_values.ContainsKey("has_prize_money")) {
			checkPrizeMoney = _values["has_prize_money"] == "1";
		}

		if(_values.ContainsKey("prize_money") && checkPrizeMoney != false) {
			__prizeMoney = ISString.ParseInt(_values["prize_money"]);
		} else {
			__prizeMoney = 0;
		}


		if(_values.ContainsKey("id_reward_prizemoney") && checkPrizeMoney != false) {
			__idRewardPrizeMoney = ISString.ParseInt(_values["id_reward_prizemoney"]);
		} else {
			// reset pre-registration prize money
			__idRewardPrizeMoney = 0;
		}

		// Only when no id exists yet, one is built from the event id, sport name and division id
		// as they stand after base.setValues, e.g. "E1_" + sport name + "_D2".
		if(string.IsNullOrEmpty(__id)) {
			__id = __eventId + "_" + __sport.ToString() + "_" + __divisionId;
		}

		// Left unchanged when the key is absent, unlike the prize fields, which reset.
		if(_values.ContainsKey("id_3rd_party")) {
			__3rdPartyId = _values["id_3rd_party"];
		}

		__regPrice.setValues(_values);
	}

	// --------------------------------------------------------------
	public int getPrizeMoney() {
		return __prizeMoney;
	}

	// --------------------------------------------------------------
	// getObjectNamesNeeded
	override public List<string> getObjectNamesNeeded() {
		// Merges the object names that each stop needs, dropping duplicates and keeping first-seen
		// order.
		List<string> ret = new List<string>();

		for(int i=0; i<__tourStops.Count; i++) {
			List<string> objectNames = __tourStops[i].getObjectNamesNeeded();
			for(int j=0; j<objectNames.Count; j++) {
				if(!ret.Contains(objectNames[j])) {
					ret.Add(objectNames[j]);
				}
			}
		}
		return(ret);
	}

	// --------------------------------------------------------------
	// Registration Price
	// --------------------------------------------------------------
	// getRegistrationIsChargeDelayed
	public bool getRegistrationIsChargeDelayed() {
		return __regPrice.getIsChargeDelayed();
	}

	// --------------------------------------------------------------
	// getRegistrationPrice
	public int getRegistrationPrice() {
		return __regPrice.getPrice();
	}

	// --------------------------------------------------------------
	// getRegistrationMax()
	public int getRegistrationMax() {
		return __regPrice.getMax();
	}

	// --------------------------------------------------------------
	// setRegistrationInfo
	public void setRegistrationInfo(int _price, int _max, bool _isDelayed) {
		__regPrice.setInfo(_price, _max, _isDelayed);
	}

	// --------------------------------------------------------------
	// setRegistrationPriceCurrency
	public void setRegistrationPriceCurrency(string _currency) {
		__regPrice.setCurrency(_currency);
	}

	// --------------------------------------------------------------
	// getRegistrationPriceCurrency
	public string getRegistrationPriceCurrency() {
		return __regPrice.getCurrency();
	}

	// --------------------------------------------------------------
	// isSoldOut
	public bool isSoldOut() {
		// A maximum of 0 means no limit; otherwise the division is sold out once participants
		// reach the maximum, e.g. a maximum of 20 with 20 participants gives true.
		int max = getRegistrationMax();
		if(max == 0) {
			return false;
		}
		return(__nbParticipants >= max);
	}

	// --------------------------------------------------------------
	// bibNumberRequired()
	public bool bibNumberRequired()
	{
		return __rules.bibNumberRequired();
	}

	// --------------------------------------------------------------
	// useTransponder()
	public bool useTransponder() {
		return __rules.useTransponder();
	}

	// --------------------------------------------------------------
	public bool useTeamGroup() {
		return __rules.useTeamGroup();
	}
} // end of BSEventDivision
