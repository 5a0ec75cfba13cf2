/*
 * Holds one report row: event, division, round and heat identifiers and names, a string-keyed data
 * log, and per-participant results, all parsed from one JSON element. Typed accessors read data
 * log values with caller-chosen defaults, which the report's queries use to tell missing fields
 * apart. Naming helpers turn result user ids into "user:" keys and resolve them through
 * BSApp.GetObjectName.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSStatsDataLogReportRow
{
    protected int __heatIndex;

    protected string __eventId				= "";
    protected string __eventName			= "";
    protected string __divisionId			= "";
    protected string __divisionName			= "";
    protected string __roundId				= "";
    protected string __roundName			= "";
    protected string __heatId				= "";

    /// <summary>
    /// Values stay strings and are parsed again on every read.
    /// </summary>
    protected Dictionary<string, string> __dataLog = new Dictionary<string, string>();
    protected List<BSStatsDataLogReportRowResult> __results = new List<BSStatsDataLogReportRowResult>();

    // -------------------------------------------------------
    // constructor
    // -------------------------------------------------------
    public BSStatsDataLogReportRow()
    {
    }

    public BSStatsDataLogReportRow( JSONObject _json )
    {
        initFromJSON( _json );
    }

    // -------------------------------------------------------
    // initFromJSON
    // -------------------------------------------------------
    public void initFromJSON( JSONObject _json )
    {
        __eventId           =  ISAWS.GetValueFromJSON( _json, "event_id", "" );
        __eventName         =  ISAWS.GetValueFromJSON( _json, "event_name", "" );
        __divisionId        =  ISAWS.GetValueFromJSON( _json, "division_id", "" );
        __divisionName      =  ISAWS.GetValueFromJSON( _json, "division_name", "" );
        __roundId           =  ISAWS.GetValueFromJSON( _json, "round_id", "" );
        __roundName         =  ISAWS.GetValueFromJSON( _json, "round_name", "" );
        __heatId            =  ISAWS.GetValueFromJSON( _json, "heat_id", "" );
        __heatIndex         =  ISAWS.GetValueFromJSONToInt( _json, "heat_index", 0 );

        // The datalog arrives as one serialized string, which is split into a dictionary with ']'
        // and '[' as separators.
        __dataLog           =  ISString.DeserializeDictionary( ISAWS.GetValueFromJSON( _json, "datalog", "" ), ']', '[');

        // Clearing makes a repeated initFromJSON replace the results instead of appending to them.
        __results.Clear();
        if( _json.HasField( "results" ))
        {
            List<JSONObject> items = _json.GetField("results").list;

            if( items != null )
            {
                for( int i = 0; i < items.Count; i ++ )
                {
                    BSStatsDataLogReportRowResult heatResult = new BSStatsDataLogReportRowResult( items[ i ] );
                    __results.Add( heatResult );
                }
            }
        }
    }

    // -------------------------------------------------------
    // getObjectNames
    // -------------------------------------------------------
    public List<string> getObjectNames()
    {
        List<string> objects = new List<string>();

        for( int i = 0; i < __results.Count; i++ )
        {
            objects.Add( "user:" + __results[ i ].getIdUser() );
        }

        return objects;
    }

    /// <summary>
    /// A field containing one '/' is a ratio: both keys are looked up, a missing key reads as 0,
    /// and the result is their quotient when the denominator is positive, otherwise -1 rather than
    /// _default. For example "hits/shots" with 3 and 4 gives 0.75. A field with more than one '/'
    /// returns _default.
    /// </summary>
    public float toFloat( string _field, float _default = 0 )
    {
        if( _field.Contains( '/'.ToString() ) )
        {
            string[] split = _field.Split( '/' );
            if( split.Length == 2 )
            {
                float[] val = new float[2];
                for( int f = 0; f < 2; f++ )
                {
                    if( __dataLog.ContainsKey( split[ f ] ) )
                    {
                        val[ f ] = ISString.ParseFloat(__dataLog[ split[ f ] ]);
                    }

                }

                if( val[ 1 ] > 0 )
                {
                    return val[ 0 ] / val[ 1 ];
                }
                return -1;
            }
        }
        else if( __dataLog.ContainsKey( _field ) )
        {
            return ISString.ParseFloat(__dataLog[ _field ]);
        }

        return _default;
    }

    public int toInt( string _field, int _default = 0 )
    {
        if( __dataLog.ContainsKey( _field ) )
        {
            return ISString.ParseInt(__dataLog[ _field ]);
        }
        else
        {
            return _default;
        }
    }

    /// <summary>
    /// The -1 default for a missing rank is what getRivalries uses to skip rows.
    /// </summary>
    public int getRank()
    {
        return toInt("rank", -1);
    }

    public string toString( string _field, string _default = "" )
    {
        if( __dataLog.ContainsKey( _field ) )
        {
            return __dataLog[ _field ];
        }
        else
        {
            return _default;
        }
    }

    public string getName()
    {
        return __eventName;
    }

    /// <summary>
    /// Takes the first result whose id differs from _idUser, in result order, and falls back to the
    /// event name when there are no results or every result is the user's.
    /// </summary>
    public string buildNameFromOpponents( string _idUser )
    {
        string idOpponent = "";
        for( int i = 0; i < __results.Count; i++ )
        {
            if( __results[ i ].getIdUser() != _idUser )
            {
                idOpponent = __results[ i ].getIdUser();
                break;
            }
        }

        if( ISString.IsEmpty( idOpponent ) )
        {
            return getName();
        }

        return BSApp.GetObjectName( "user:" + idOpponent );
    }

    /// <summary>
    /// Includes every participant, the user too, with abbreviated names joined by " VS ".
    /// </summary>
    public string buildCompleteName()
    {
        List<string> objects = new List<string>();

        for( int i = 0; i < __results.Count; i++ )
        {
            string objectName = BSApp.GetObjectName( "user:" + __results[ i ].getIdUser() );
            objects.Add( ISString.AbbreviateName(objectName) );
        }

        return ISString.Serialize(objects, " VS ", false);
    }

    /// <summary>
    /// Parses every stored value into a fresh float dictionary, which fillColumns reads stats from.
    /// </summary>
    public Dictionary<string, float> getDataLog()
    {
        Dictionary<string, float> res = new Dictionary<string, float>();
        foreach(var elt in __dataLog)
        {
            res.Add( elt.Key, ISString.ParseFloat( elt.Value ) );
        }

        return res;
    }

    public List<BSStatsDataLogReportRowResult> getResults()
    {
        return __results;
    }

    /// <summary>
    /// Splits the runs value on '|' and keeps the entries that start with the prefix plus '_', with
    /// that part removed; for example, prefix "shot" and the runs value "shot_1_x|other" give
    /// "1_x".
    /// </summary>
    public List<string> getRunData(string _prefix)
    {
        List<string> runs = new List<string>();
        _prefix += "_";

        string dataLog = toString( BSStatsDataLogReport.HEAT_RESULT_RUNS );
        if( !ISString.IsEmpty( dataLog ) )
        {
            string[] splitted = dataLog.Split( '|' );
            for( int i = 0; i < splitted.Length; i++ )
            {
                if( splitted[i].StartsWith( _prefix ) )
                {
                    runs.Add( splitted[i].Substring( _prefix.Length ) );
                }
            }
        }

        return runs;
    }
}
