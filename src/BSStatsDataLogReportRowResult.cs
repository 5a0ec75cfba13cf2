/*
 * Holds one participant's result within a row, meaning a user id, score and rank read from a JSON
 * element. Missing keys default to an empty string, 0 and 0, and getRivalries compares that rank
 * against the row's own rank.
 */
using UnityEngine;

public class BSStatsDataLogReportRowResult
{
    protected int                                        __rank;
    protected float                                      __score;
    protected string                                     __userId				= "";

    public BSStatsDataLogReportRowResult()
    {
    }

    public BSStatsDataLogReportRowResult( JSONObject _json )
    {
        initFromJSON( _json );
    }

    public void initFromJSON( JSONObject _json )
    {
        __userId				    =                      ISAWS.GetValueFromJSON( _json, "id_user", "" );
        __score					    =    ISAWS.GetValueFromJSONToFloat( _json, "score", 0 );
        __rank					    =      ISAWS.GetValueFromJSONToInt( _json, "rank", 0 );
    }

    public int getRank()
    {
        return __rank;
    }

    public float getScore()
    {
        return __score;
    }

    public string getIdUser()
    {
        return __userId;
    }
}
