/*
 * Describes one captured media clip, such as a rider's run, loaded from JSON. initFromJSON reads
 * the capture date, storage path and object id, the user and event ids, the rider and run indexes
 * and the run score. It then parses the info field, itself a JSON string, into a heat info object,
 * which the division, round and heat getters read from. getObjectNames and getPathToDownload
 * derive search keys and a download path from the loaded fields, and exportToJSON writes only what
 * the base class exports.
 */
using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// Media captured during an event (video of a rider's run)
/// </summary>
public class BSEventMedia : BSObject {
	/// <summary>
	/// Prefixes for search keys of the form prefix:id, as built in getObjectNames.
	/// </summary>
	public const string SEARCH_USER = "user";
	public const string SEARCH_ORGANIZER = "organization";
	public const string SEARCH_EVENT = "event";
	public const string SEARCH_HEAT = "heat";

	public const string SORT_TIME = "time";
	public const string SORT_SCORE = "score";

	public const string FILTER_SCORE_ALL = "all";
	public const string FILTER_SCORE_GOOD = "good";
	public const string FILTER_SCORE_EXCELLENT = "excellent";

	public const string OBJECT_TYPE = "EventMedia";

	protected System.DateTime __date;
	protected string __path;
	protected string __objectId;

	protected string __idUser;
	protected string __idEvent;

	protected int __riderIndex;
	protected int __runIndex;
	protected float __score;

	protected BSDelegationHeatInfo __heatInfo = new BSDelegationHeatInfo();

	public BSEventMedia() {}
	public BSEventMedia(JSONObject _json) : base(_json) {}

	// --------------------------------------------------------------
	override public void initFromJSON(JSONObject _json) {
		base.initFromJSON(_json);

		__date = ISAWS.GetValueFromJSONToDate(_json, "date_capture", true);
		__path = ISAWS.GetValueFromJSON(_json, "url_dest", "");
		__objectId = ISAWS.GetValueFromJSON(_json, "dest_id", "");
		__idUser = ISAWS.GetValueFromJSON(_json, "id_user", "");
		__idEvent = ISAWS.GetValueFromJSON(_json, "id_event", "");
		__riderIndex = ISAWS.GetValueFromJSONToInt(_json, "rider_index", 0);
		__runIndex = ISAWS.GetValueFromJSONToInt(_json, "run_index", 0);
		__score = ISAWS.GetValueFromJSONToFloat(_json, "run_score", 0f);

		// info holds JSON encoded as text, so it needs a second parse.
		string infoStr = ISAWS.GetValueFromJSON(_json, "info", "");
		// Reset first so that a missing, empty or unparsable info string leaves no heat data from
		// an earlier load.
		__heatInfo.empty();
		if(!string.IsNullOrEmpty(infoStr)) {
			JSONObject infoJSON = JSONObject.Create(infoStr);
			if(infoJSON != null && infoJSON.IsNull == false) {
				__heatInfo.initFromJSON(infoJSON);
			}
		}
	}

	// --------------------------------------------------------------
	public List<string> getObjectNames() {
		List<string> ret = new List<string>();
		// Only user and event keys are produced, e.g. "user:U1" and "event:E9"; the heat and
		// organization prefixes are not used here.
		ret.Add(SEARCH_USER + ":" + __idUser);
		ret.Add(SEARCH_EVENT + ":" + __idEvent);
		return(ret);
	}
	// --------------------------------------------------------------
	public System.DateTime getDate() { return __date; }

	// --------------------------------------------------------------
	public string getIdUser() { return __idUser; }

	// --------------------------------------------------------------
	public string getIdEvent() { return __idEvent; }

	// --------------------------------------------------------------
	public float getScore() { return __score; }

	// --------------------------------------------------------------
	public int getRiderIndex() { return __riderIndex; }

	// --------------------------------------------------------------
	public int getRunIndex() { return __runIndex; }

	// --------------------------------------------------------------
	// getDivisionName()
	public string getDivisionName() {
		return(__heatInfo.getName());
	}

	// --------------------------------------------------------------
	// getDivisionId()
	public string getDivisionId() {
		return(__heatInfo.getDivisionId());
	}

	// --------------------------------------------------------------
	// getRoundId()
	public string getRoundId() {
		return(__heatInfo.getRoundId());
	}

	// --------------------------------------------------------------
	// getHeatIndex()
	public int getHeatIndex() {
		return(__heatInfo.getHeatIndex());
	}

	// --------------------------------------------------------------
	public string getPath() { return __path; }
	public string getPathToDownload() {
		// Appends "_mp4/" and the object id, e.g. path "media/run1" with object id "abc" gives
		// "media/run1_mp4/abc.mp4".
		return(__path + "_mp4/" + __objectId + ".mp4");
	}
	public string getObjectId() { return __objectId; }

	// --------------------------------------------------------------
	override public JSONObject exportToJSON() {
		// None of the media fields are added, so the JSON holds only the base class output.
		return base.exportToJSON();
	}

	// --------------------------------------------------------------
	override public string getObjectType() {
		return OBJECT_TYPE;
	}
}
