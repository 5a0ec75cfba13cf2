/*
 * Stores a live snapshot of an event: a status object, an optional full heat, the current and
 * previous heat info for each area, and live video IDs for each area. initFromJSON gives the whole
 * JSON to the status, then parses the status content string into the two per-area dictionaries.
 * Getters take a 1-based area and return an empty string or null when that area has no info. Only
 * the status fields are exported, so the heat, the heat infos and the video IDs do not survive an
 * export.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSEventMgtLiveStatus : BSObject
{
    public const string OBJECT_TYPE = "EventMgtLiveStatus";

    protected BSEventMgtHeat __heat = null;
    protected BSDelegationStatus __status = new BSDelegationStatus();
    /// <summary>
    /// Both dictionaries are keyed by area number and are rebuilt from the status content each time
    /// it loads.
    /// </summary>
    protected Dictionary<int, BSDelegationHeatInfo> __currentHeat = new Dictionary<int, BSDelegationHeatInfo>();
    protected Dictionary<int, BSDelegationHeatInfo> __previousHeat = new Dictionary<int, BSDelegationHeatInfo>();

    /// <summary>
    /// Indexed by area minus one. getLiveVideoId performs the conversion.
    /// </summary>
    protected List<string> __liveVideoIds = new List<string>();

    // ----------------------------------
    // INIT
    // ----------------------------------
    public BSEventMgtLiveStatus()
    {
    }

    public BSEventMgtLiveStatus(JSONObject _json) : base(_json)
    {
    }

    // ----------------------------------
    // CORE
    // ----------------------------------
    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        __status.initFromJSON(_json);
        __liveVideoIds = ISString.DeserializeList(ISAWS.GetValueFromJSON(_json, "status_livevideo"), ',');
        // Must run after __status is loaded, because it reads that object's content string.
        initInfoFromStatus();

        if (_json.HasField("heat")) {
            __heat = new BSEventMgtHeat(_json.GetField("heat"));
        }
    }

    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();

        // Only the status values are written, so a round trip through JSON drops the heat and the
        // video list.
        json.AddField("status", __status.getStatus().ToString());
        json.AddField("status_sub", __status.getSubStatus().ToString());
        json.AddField("status_content", __status.getStatusContent());

        return json;
    }

    /// <summary>
    /// Clears both dictionaries, then reads each key of the content JSON. A key starting with
    /// "current" or "previous" becomes a heat info for the area named after the underscore.
    /// </summary>
    protected void initInfoFromStatus()
    {
        __currentHeat.Clear();
        __previousHeat.Clear();

        string status = __status.getStatusContent();
        if (!String.IsNullOrEmpty(status)) {
            JSONObject json = JSONObject.Create(status);
            if (json != null && !json.IsNull) {
                // look for "current_x" or "previous_x" (can have multiple area)
                for (int i = 0; i < json.keys.Count; i++) {
                    string field = json.keys[i];
                    // A key with no underscore, such as "current", maps to area 1, and "current_2"
                    // maps to area 2. A key with more than one underscore also stays at area 1.
                    int area = 1;
                    string[] parts = field.Split('_');
                    if (parts.Length == 2) {
                        area = ISString.ParseInt(parts[1], 0, false);
                    }

                    if (field.StartsWith("current")) {
                        BSDelegationHeatInfo heatInfo = new BSDelegationHeatInfo(json.GetField(field));
                        // Dictionary.Add throws on a duplicate key, so two keys that map to the
                        // same area, such as "current" and "current_1", stop the parse.
                        __currentHeat.Add(area, heatInfo);
                    }
                    else if (field.StartsWith("previous")) {
                        BSDelegationHeatInfo heatInfo = new BSDelegationHeatInfo(json.GetField(field));
                        __previousHeat.Add(area, heatInfo);
                    }
                }
            }
        }
    }

    // ----------------------------------
    // GET / SET
    // ----------------------------------
    public override string getObjectType()
    {
        return BSEventMgtLiveStatus.OBJECT_TYPE;
    }

    public bool hasHeat(bool _current = true, int _area = 1)
    {
        if (_current) {
            // The current case checks the full heat object, not the per-area info, so _area is
            // ignored here. The previous case also requires the info to report itself valid.
            return __heat != null;
        }
        return __previousHeat.ContainsKey(_area) && __previousHeat[_area].isValid();
    }

    public string getLiveVideoId(int _area = 1)
    {
        // Converts the 1-based area to a list index. Area 0 or below falls back to the first ID,
        // and an area past the end gives an empty string.
        _area--;
        if (_area < 0) _area = 0;
        if (_area < __liveVideoIds.Count) {
            return __liveVideoIds[_area];
        }
        return "";
    }

    public string getHeatName(bool _current = true, int _area = 1)
    {
        if (_current) {
            if (__currentHeat.ContainsKey(_area)) {
                // An area with no current info gives an empty string rather than null.
                return __currentHeat[_area].getName();
            }
        } else {
            if (__previousHeat.ContainsKey(_area)) {
                return __previousHeat[_area].getName();
            }
        }
        return "";
    }

    public string getRoundName(bool _current = true, int _area = 1)
    {
        if (_current) {
            if (__currentHeat.ContainsKey(_area)) {
                return __currentHeat[_area].getRoundName();
            }
        } else {
            if (__previousHeat.ContainsKey(_area)) {
                return __previousHeat[_area].getRoundName();
            }
        }
        return "";
    }

    public string getHeatDivisionId(bool _current = true, int _area = 1)
    {
        if (_current) {
            if (__currentHeat.ContainsKey(_area)) {
                return __currentHeat[_area].getDivisionId();
            }
        } else {
            if (__previousHeat.ContainsKey(_area)) {
                return __previousHeat[_area].getDivisionId();
            }
        }
        return "";
    }

    /// <summary>
    /// Returns null when the area has no info, unlike the name getters, which return an empty
    /// string.
    /// </summary>
    public BSDelegationHeatInfo getHeatInfo(bool _current = true, int _area = 1)
    {
        if (_current) {
            if (__currentHeat.ContainsKey(_area)) {
                return __currentHeat[_area];
            }
        } else {
            if (__previousHeat.ContainsKey(_area)) {
                return __previousHeat[_area];
            }
        }
        return null;
    }

    public BSEventMgtHeat getHeat()
    {
        return __heat;
    }

    public bool isFinished()
    {
        return __status.isFinished();
    }

    public bool isRunning()
    {
        return __status.isRunning();
    }

    public bool isOnHold()
    {
        return __status.isOnHold();
    }

    public BSDelegationStatus getStatus()
    {
        return __status;
    }

    public bool compare(BSEventMgtLiveStatus _other)
    {
        // Only the status objects are compared. The heat, the heat infos and the video IDs play no
        // part.
        return __status.compare(_other.getStatus());
    }
}
