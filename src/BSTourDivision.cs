/*
 * Describes a division of a tour: how many stops it has, how many count towards the ranking, and
 * whether stops are ranked separately above and below a rating threshold. It loads from JSON, or
 * from an organization division template. A template is round-tripped through JSON and then given
 * a fresh id and its tour id. The stops arrive under "events" and are sorted by stop index.
 * Progress is read from the inherited sub-status.
 */
using System.Collections.Generic;

using UnityEngine;

public class BSTourDivision : BSDivisionObjectStatus
{
    public const string OBJECT_TYPE = "TourDivision";

    protected string __tourId;
    protected int __nbStops;
    protected int __nbStopsToCount; // nb of stops to count in rank every time (-1 = all)
    protected bool __isRatingSplit; // each rating group is ranked separately
    protected int __ratingThreshold; // threshold rating to rank stops separately
    protected int __nbStopsToCountBelowThresh; // nb of stops to count for stops with rating below threshold (-1 = all)

    protected List<BSTourDivisionStop> __stops = new List<BSTourDivisionStop>();

    // --------------------------------------------------------------------------------------------------
    public BSTourDivision() { }
	public BSTourDivision(JSONObject _json) : base(_json) { }

    public BSTourDivision(string _tourId, BSOrganizationTplDivision _template)
    {
        JSONObject jJson = _template.exportToJSON();

        // The template is copied by exporting it to JSON and loading that. The id and tour id are
        // set afterwards because initFromJSON would otherwise overwrite them.
        initFromJSON(jJson);

        __id = ISUtils.GenerateGUID();
        __tourId = _tourId;
    }
    // --------------------------------------------------------------------------------------------------
    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        __tourId = ISAWS.GetValueFromJSON(_json, "id_tour", "");
        __nbStops = ISAWS.GetValueFromJSONToInt(_json, "nb_stops", 0);
        __nbStopsToCount = ISAWS.GetValueFromJSONToInt(_json, "nb_stops_tocount", 0);
        // Only the value 1 turns the split on; 0, a missing field or any other number leaves it
        // off.
        __isRatingSplit = ISAWS.GetValueFromJSONToInt(_json, "rating_split", 0) == 1;
        __ratingThreshold = ISAWS.GetValueFromJSONToInt(_json, "rating_threshold", 0);
        __nbStopsToCountBelowThresh = ISAWS.GetValueFromJSONToInt(_json, "nb_stops_tocount_below", 0);

        __stops.Clear();
        if (_json.HasField("events"))
        {
            List<JSONObject> jEvents = _json.GetField("events").list;
            if (jEvents != null)
            {
                for (int i = 0; i < jEvents.Count; i++)
                {
                    var stop = new BSTourDivisionStop(jEvents[i]);
                    __stops.Add(stop);
                }
            }
        }

        // Sorted with BSTourDivisionStop.CompareTo, so stops run in ascending stop index and
        // getStopAt(0) is the lowest index.
        __stops.Sort((a, b) => a.CompareTo(b));
    }

    public override JSONObject exportToJSON()
    {
        JSONObject jResult = base.exportToJSON();
        jResult.AddField("id_tour", __tourId);
        // Numbers and the flag are written as strings; the stops themselves are not exported.
        jResult.AddField("nb_stops", __nbStops.ToString());
        jResult.AddField("nb_stops_tocount", __nbStopsToCount.ToString());
        jResult.AddField("rating_split", __isRatingSplit ? "1" : "0");
        jResult.AddField("rating_threshold", __ratingThreshold.ToString());
        jResult.AddField("nb_stops_tocount_below", __nbStopsToCountBelowThresh.ToString());

        return jResult;
    }

    public override Dictionary<string, string> getValues()
    {
        Dictionary<string, string> values = base.getValues();
        values.Add("nb_stops_tocount", __nbStopsToCount.ToString());
        values.Add("rating_split", __isRatingSplit ? "1" : "0");
        values.Add("rating_threshold", __ratingThreshold.ToString());
        values.Add("nb_stops_tocount_below", __nbStopsToCountBelowThresh.ToString());
        // Reading values has a side effect: a division with no id gets one built from tour id,
        // sport and division id, such as "T1:surf_open". BSTourDivisionStop.getTourId relies on
        // the part before ":" being the tour id.
        if (string.IsNullOrEmpty(__id))
        {
            __id = __tourId + ":" + __sport + "_" + __divisionId;
        }
        return values;
    }

    public override void setValues(Dictionary<string, string> _values)
    {
        base.setValues(_values);
        // Each key is applied only when present, so a partial dictionary leaves the other settings
        // unchanged.
        if (_values.ContainsKey("nb_stops_tocount")) { __nbStopsToCount = ISString.ParseInt(_values["nb_stops_tocount"]); }
        if (_values.ContainsKey("rating_split")) { __isRatingSplit = ISString.ParseInt(_values["rating_split"]) == 1; }
        if (_values.ContainsKey("rating_threshold")) { __ratingThreshold = ISString.ParseInt(_values["rating_threshold"]); }
        if (_values.ContainsKey("nb_stops_tocount_below")) { __nbStopsToCountBelowThresh = ISString.ParseInt(_values["nb_stops_tocount_below"]); }
    }

    public override string getObjectType() { return OBJECT_TYPE; }

    public List<BSTourDivisionStop> getStops() { return __stops; }

    public BSTourDivisionStop getStopAt(int _index)
    {
        if (_index >= 0 && _index < __stops.Count) return __stops[_index];
        return null;
    }

    // --------------------------------------------------------------------------------------------------
    public string getTourId() { return __tourId; }
    public int getNbStops() { return __nbStops; }
    public int getNbStopsDone() { return getSubStatus(); }
    public int getNbStopsToCount() { return __nbStopsToCount; }
    /// <summary>
    /// Pending means every stop is done but the division is not finished yet: 5 stops with a
    /// sub-status of 5 and not finished gives true.
    /// </summary>
    public bool isPendingValidation() { return !isFinished() && getNbStopsDone() == getNbStops(); }
    public int getRatingThreshold() { return __ratingThreshold; }
    public int getNbStopsToCountBelowThreshold() { return __nbStopsToCountBelowThresh; }

    public override bool isTour() { return true; }
}
