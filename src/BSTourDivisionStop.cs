/*
 * Links a tour division to one event division as a numbered stop. It carries the points table, a
 * reward-points id, a rating and the event's name and dates. Location and dates go through a spot
 * delegation object. That object reads the same JSON, receives the spot through setSpot, and
 * supplies the dates returned by getDateStart and getDateEnd. Stops order by stop index, and
 * getObjectNamesNeeded names the tour and tour division records this stop refers to.
 */
using System.Collections.Generic;

using UnityEngine;

public class BSTourDivisionStop : BSDivisionObjectStatus
{
	public const string OBJECT_TYPE = "TourDivisionStop";

    protected string __tourDivisionId;
	protected string __eventId; 
    protected string __eventDivisionId;
    protected string __eventName = "";

    protected List<int> __pointsValues = new List<int>();
	protected int __idRewardPoints;
	protected int __rating;
	protected int __stopIndex;

    protected bool __isPrivate = true;
		
    protected string __dateStartStr;
    protected string __dateEndStr;

    protected BSDelegationSpot __spotMgr = new BSDelegationSpot();
    
    // --------------------------------------------------------------------------------------------------
    public BSTourDivisionStop() { }
	public BSTourDivisionStop(JSONObject _json) : base(_json) { }
    public BSTourDivisionStop(string _idTourDivision) { __tourDivisionId = _idTourDivision; }

    // --------------------------------------------------------------------------------------------------
    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        __tourDivisionId = ISAWS.GetValueFromJSON(_json, "id_tourdivision", "");
        __eventId = ISAWS.GetValueFromJSON(_json, "id_event", "");
        __eventDivisionId = ISAWS.GetValueFromJSON(_json, "id_eventdivision", "");

        __idRewardPoints = ISAWS.GetValueFromJSONToInt(_json, "id_reward_points", 0);
        // points_values holds a comma-separated list that is parsed into integers.
        __pointsValues = ISString.DeserializeListToInt(ISAWS.GetValueFromJSON(_json, "points_values", ""), ',');
        __rating = ISAWS.GetValueFromJSONToInt(_json, "rating", 0);
        __stopIndex = ISAWS.GetValueFromJSONToInt(_json, "stop_index", 0);
        __eventName = ISAWS.GetValueFromJSON(_json, "event_name", "");

        // Only "1" marks the stop private; a missing field makes it public, even though the field
        // starts as true.
        __isPrivate = ISAWS.GetValueFromJSON(_json, "is_private", "") == "1"; 

        __dateStartStr = ISAWS.GetValueFromJSON(_json, "date_start", "");
        __dateEndStr = ISAWS.GetValueFromJSON(_json, "date_end", "");

        // The spot manager reads its own fields from the same JSON object.
        __spotMgr.initFromJSON(_json);
	}

	public override JSONObject exportToJSON()
	{
		JSONObject jResult = base.exportToJSON();
		jResult.AddField("id_tourdivision", __tourDivisionId);
		jResult.AddField("id_eventdivision", __eventDivisionId);
		// Only the ids, index, reward id and rating are written; the event id, name, points table,
		// privacy flag and dates are not.
		jResult.AddField("stop_index", __stopIndex.ToString());
		jResult.AddField("id_reward_points", __idRewardPoints.ToString());
		jResult.AddField("rating", __rating.ToString());
		return jResult;
	}

	public override Dictionary<string, string> getValues()
	{
		Dictionary<string, string> values = base.getValues();
        values.Add("id_tourdivision", __tourDivisionId);
		values.Add("id_eventdivision", __eventDivisionId);
		values.Add("id_reward_points", __idRewardPoints.ToString());
		values.Add("rating", __rating.ToString());
		return values;
	}

	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);
        if (_values.ContainsKey("id_tourdivision")) { __tourDivisionId = _values["id_tourdivision"]; }
		if (_values.ContainsKey("id_eventdivision")) { __eventDivisionId = _values["id_eventdivision"]; }
		if (_values.ContainsKey("id_reward_points")) { __idRewardPoints = ISString.ParseInt(_values["id_reward_points"]); }
		if (_values.ContainsKey("rating")) { __rating = ISString.ParseInt(_values["rating"]); }
	}

	public override string getObjectType() { return OBJECT_TYPE; }

	public override bool isTourDivisionStop() { return true; }

    // --------------------------------------------------------------------------------------------------

    public string getEventId() { return __eventId; }
	/// <summary>
	/// Relies on tour division ids having the form tourId:sport_divisionId built by
	/// BSTourDivision.getValues, taking the part before ":".
	/// </summary>
	public string getTourId() { return ISString.SplitLeft(__tourDivisionId, ':'); }
    public void setTourDivisionId(string _id) { __tourDivisionId = _id; }
    public string getTourDivisionId() { return __tourDivisionId; }
    public int getStopIndex() { return __stopIndex; }

    public int getSpotId() { return __spotMgr.getSpotId(); }

    public void setSpot(ISSurfAtlasSpot _spot) { __spotMgr.setSpot(_spot); }
    /// <summary>
    /// The raw date strings reach the spot manager only here, and getDateStart and getDateEnd read
    /// the spot manager's dates rather than these strings.
    /// </summary>
    public void updateDatesFromSpotTimezone() { __spotMgr.updateDatesFromSpotTimezone(__dateStartStr, __dateEndStr); }

    public string getEventName() { return __eventName; }
    public List<int> getPointsValues() { return __pointsValues; }
    public System.DateTime getDateStart() { return __spotMgr.getDateStart(); }
    public System.DateTime getDateEnd() { return __spotMgr.getDateEnd(); }
    public int CompareTo(BSTourDivisionStop _bItem)
    {
        // A null comparand sorts before this stop.
        if (_bItem == null) { return 1; }
        
        // Ascending stop index: a stop with index 3 compared with one of index 1 gives a positive
        // result, so it sorts later.
        return (getStopIndex().CompareTo(_bItem.getStopIndex()));

    }

    public override List<string> getObjectNamesNeeded()
    {
	    List< string> names = base.getObjectNamesNeeded();
	    // Adds the tour and the tour division, each written as type:id, to the names the base
	    // already needs.
	    names.Add("tour:" + getTourId());
	    names.Add("tourdivision:" + getTourDivisionId());
	    return names;
    }
}
