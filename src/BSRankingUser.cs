/// <summary>
/// Represents one user's entry in a ranking: the id from BSObject, a rank and a score. Rank and
/// score come from the constructor or from JSON, and the format is set separately through
/// setFormat. getScoreToString formats the score according to that format. ToString joins rank,
/// score and id for display.
/// </summary>
public class BSRankingUser : BSObject
{
    #region VARIABLES
    
    /** @var OBJECT_TYPE (const string) Object type identifier */
    public const string OBJECT_TYPE = "RankingUser";
    
    #region VARS_INT
    /** @var __rank (int) General rank */
    protected int __rank = 0;
    #endregion VARS_INT

    #region VARS_FLOAT
    /** @var __score (float) Score to rank */
    protected float __score = 0;
    #endregion VARS_FLOAT

    #region VARS_ENUM
    /** @var __format (DataTypeFormat) Score format */
    protected BSDataLog.DataTypeFormat __format;
    #endregion VARS_ENUM

    #endregion VARIABLES
    
    #region FUNCTIONS

    public BSRankingUser()
    {

    }
    
    public BSRankingUser(string _id, int _rank, float _score) : base(_id)
    {
        __rank = _rank;
        __score = _score;
    }
    
    public BSRankingUser(JSONObject _json) : base(_json)
    {
    }

    /// <summary>
    /// Rank and score are read with 0 as the default. The format is not part of the JSON and stays
    /// at its default until setFormat is called.
    /// </summary>
    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);
        
        __rank = ISAWS.GetValueFromJSONToInt(_json, "rank", 0);
        __score = ISAWS.GetValueFromJSONToFloat(_json, "score", 0);
    }

    /// Returns the serial object type
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

    public string getUserId()
    {
        return __id;
    }

    public void setFormat(BSDataLog.DataTypeFormat _format)
    {
        __format = _format;
    }

    public float getScore()
    {
        return __score;
    }

    public string getScoreToString()
    {
        // Currency drops the fractional part: 12.7 gives "$12".
        if (__format == BSDataLog.DataTypeFormat.currency)
        {
            return "$" + ((int) __score).ToString();
        }
        else if (__format == BSDataLog.DataTypeFormat.duration)
        {
            // The cast applies before the multiplication, so 2.5 passes 2 * 60 = 120 to
            // FormatTime.
            return ((int)__score * 60).FormatTime();
        }
        // Other formats show at most two decimals: 3.456 gives "3.46" and 4 gives "4".
        return __score.ToString("0.##");
    }
    
    public int getRank()
    {
        return __rank;
    }

    /// <summary>
    /// Gives text such as "1. 7.5 - u1", always using the plain score format, whatever the format
    /// setting.
    /// </summary>
    public override string ToString()
    {
        return __rank.ToString() + ". " + __score.ToString("0.##") + " - " + __id;
    }
    #endregion FUNCTIONS
}
