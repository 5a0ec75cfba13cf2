/*
 * Stores one logged result with the context it came from. The constructor copies organizer, tour,
 * division, sport and year from a BSDataLogger, along with the caller's user id and real
 * timestamp. exportToJSON writes these fields, with the subclass's getType() as data_type.
 * Subclasses override exportToJSON and call the base first. The static helpers parse strings into
 * the two enums and fall back to a default when parsing fails.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public abstract class BSDataLog {




    public enum DataType
    {
        tour_result,
        event_result,
        heat_result,
        wave_result
    }
    public enum DataTypeFormat
    {
        integer,
        duration,
        currency
    }
 

    /// <summary>
    /// These strings match the DataType member names, so getType().ToString() produces the same
    /// text as these constants.
    /// </summary>
    public const string TYPE_TOUR_RESULT = "tour_result";
    public const string TYPE_EVENT_RESULT = "event_result";
    public const string TYPE_HEAT_RESULT = "heat_result";
    public const string TYPE_WAVE_RESULT = "wave_result";

    /// <summary>
    /// Each logger getter is read once here, so the record keeps the values that were current at
    /// construction.
    /// </summary>
    public BSDataLog(BSDataLogger _logger, DateTime _tsReal, string _userId)
    {
        __userId = _userId;
        __tsReal = _tsReal;
        __organizerId = _logger.getOrganizerId();
        __tourId = _logger.getTourId();
        __divisionId = _logger.getDivisionId();
        __sportId = _logger.getSportId();
        __year = _logger.getYear();
    }

    public virtual JSONObject exportToJSON()
    {
        JSONObject json = new JSONObject();
       
        json.AddField("user_id", __userId);
        json.AddField("data_type", getType().ToString());
        // In the shown code __ts keeps its initializer, the UTC time when the object was created;
        // timestamp_real is the value passed in.
        json.AddField("timestamp", ISString.DateToString(__ts, true, true, false));
        json.AddField("timestamp_real", ISString.DateToString(__tsReal, true, true, false));
        json.AddField("organizer_id", __organizerId);
        json.AddField("tour_id", __tourId);
        json.AddField("division_id", __divisionId);
        json.AddField("sport_id", __sportId);
        json.AddField("year", __year);

        return json;
    }
    public abstract DataType getType();

    protected string __userId = "";
    protected int __year = 0;
    protected DateTime __ts = DateTime.UtcNow;
    protected DateTime __tsReal = DateTime.UtcNow;
    protected string __organizerId = "";
    protected string __tourId = "";
    protected string __divisionId = "";
    protected string __sportId = "";

    public static DataType StringToDataType(string _value)
    {
        try
        {
            // Enum.Parse matches names case-sensitively. An unknown, empty or null string throws,
            // and the catch turns that into heat_result.
            return (DataType)System.Enum.Parse(typeof(DataType), _value);
        }
        catch
        {
            return DataType.heat_result;
        }
    }

    public static DataTypeFormat StringToDataTypeFormat(string _value)
    {
        try
        {
            return (DataTypeFormat)System.Enum.Parse(typeof(DataTypeFormat), _value);
        }
        catch
        {
            // Any parse failure gives integer.
            return DataTypeFormat.integer;
        }
    }
}
