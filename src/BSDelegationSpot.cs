/*
 * Links a delegation to a surf spot and works out its start and end dates in that spot's time
 * zone. Only the spot id is persisted. The spot object, time zone and dates are filled in
 * afterwards through setSpot and then updateDatesFromSpotTimezone, in that order, because the
 * dates use whichever spot is set at the time. The location getters fall back to "spot " plus the
 * id when no spot object is attached.
 */
using System;
using System.Collections.Generic;

public class BSDelegationSpot
{
    protected int __spotId;
    protected ISSurfAtlasSpot __spot;
    protected TimeZoneInfo __timezone;
    protected DateTime __dateStart;
    protected DateTime __dateEnd;
    
    public void initFromJSON(JSONObject _json)
    {
        __spotId = ISAWS.GetValueFromJSONToInt(_json, "spot_id");
    }
    public JSONObject exportToJSON(JSONObject _json)
    {
        _json.AddField("spot_id", __spotId.ToString());
        return _json;
    }
    public void setValues(Dictionary<string, string> _values)
    {
        if (_values.ContainsKey("spot_id")) __spotId = ISString.ParseInt(_values["spot_id"]);
    }
    public Dictionary<string, string> getValues(Dictionary<string, string> _values)
    {
        // An id of 0 is written as an empty string.
        _values.Add("spot_id" , (__spotId == 0 ? "" : __spotId.ToString()));
        return _values;
    }

    public int getYear()
    {
        return __dateStart.Year;
    }
    public DateTime getDateStart()
    {
        return __dateStart;
    }
    public DateTime getDateEnd()
    {
        return __dateEnd;
    }
    /// <summary>
    /// Returns 10:00 on the end date, built from its calendar parts, so the result's DateTimeKind
    /// is unspecified.
    /// </summary>
    public DateTime getPlaybackTime()
    {
        return new DateTime(__dateEnd.Year, __dateEnd.Month, __dateEnd.Day, 10, 0, 0);
    }

    public int getSpotId()
    {
        return __spotId;
    }
    public int getSpotWaveDirection()
    {
        if (__spot != null)
        {
            return __spot.getBreakingWay();
        }
        return 0;
    }
    public ISSurfAtlasSpot getSpot()
    {
        return __spot;
    }
    /// <summary>
    /// Also overwrites the id from the spot, so passing null throws.
    /// </summary>
    public void setSpot(ISSurfAtlasSpot _spot)
    {
        __spot = _spot;
        __spotId = _spot.getId();
    }
    /// <summary>
    /// Without a spot, the date strings are parsed as UTC.
    /// </summary>
    public void updateDatesFromSpotTimezone(string _startStr, string _endStr)
    {
        if (__spot != null)
        {
            __timezone = __spot.getTimeZoneInfo();
        }
        else
        {
            __timezone = TimeZoneInfo.Utc;
        }
        __dateStart = ISString.ParseDateWithTimezone(_startStr, __timezone);
        __dateEnd = ISString.ParseDateWithTimezone(_endStr, __timezone);
    }

    public string getLocationCountryCode()
    {
        if (__spot == null) return "aa";
        return __spot.getCountryCode();
    }
    public string getLocationFullName()
    {
        if (__spot == null) return "spot " + __spotId;
        return __spot.getFullName();
    }
    public string getLocationName()
    {
        if (__spot == null) return "spot " + __spotId;
        return __spot.getName();
    }
    /// <summary>
    /// Joins the non-empty city and region with ", ", so a spot that has only a city yields just
    /// the city name.
    /// </summary>
    public string getLocationRegion()
    {
        if (__spot == null) return "spot " + __spotId;
        List<String> loc = new List<String>();
        String s = "";
        s = __spot.getCity();
        if (!ISString.IsEmpty(s)) loc.Add(s);
        s = __spot.getRegion();
        if (!ISString.IsEmpty(s)) loc.Add(s);
        return ISString.Serialize(loc,", ");
    }
}
