/*
 * Records one user's rank and points at a single tour division stop. The record is read from or
 * written to JSON, or built directly, and is formatted for display. Only a positive rank counts as
 * ranked.
 */
using UnityEngine;

public class BSTourDivisionStopParticipant : BSObject
{
    public const string OBJECT_TYPE = "TourDivisionStopParticipant";

	protected string __idUser;
	protected string __idTourDivisionStop;
	protected int __points;
    protected int __rank = -1;

    // --------------------------------------------------------------------------------------------------
    public BSTourDivisionStopParticipant() { }
    public BSTourDivisionStopParticipant(string _idUser, string _idTourDivisionStop, int _rank, int _points) : base("")
    {
        __idUser = _idUser;
        __idTourDivisionStop = _idTourDivisionStop;
        __rank = _rank;
        __points = _points;
    }

    public BSTourDivisionStopParticipant(JSONObject _json) : base(_json) { }

    // ------------------------------------------------------------------
    public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		__idTourDivisionStop = ISAWS.GetValueFromJSON(_json, "id_tourdivisionstop", "");
		__idUser = ISAWS.GetValueFromJSON(_json, "id_user", "");
		// A missing rank reads as 0, which the display helpers below treat as unranked.
		__rank = ISAWS.GetValueFromJSONToInt(_json, "rank", 0);
		__points = ISAWS.GetValueFromJSONToInt(_json, "points", 0);
	}

	public override JSONObject exportToJSON()
	{
		JSONObject jResult = base.exportToJSON();
		jResult.AddField("id_tourdivisionstop", __idTourDivisionStop);
		jResult.AddField("id_user", __idUser);
		jResult.AddField("rank", __rank);
		jResult.AddField("points", __points);
		return jResult;
	}
	
	public override string getObjectType() { return OBJECT_TYPE; }

    // --------------------------------------------------------------------------------------------------
    public string getIdUser() { return __idUser; }
    public int getRank() { return __rank; }
    public int getPoints() { return __points; }

    public string getIdStop() { return __idTourDivisionStop;  }

    public string getRankStr(string _default = "-")
    {
        // Rank 3 gives "#3"; 0 or the default -1 gives _default, which is "-" unless another value
        // is passed.
        if (__rank > 0) return '#' + __rank.ToString();
        return _default;
    }

    public string getPointsStr()
    {
        // Points show only with a positive rank, so an unranked entry gives an empty string even
        // when it has points.
        if (__rank > 0) return __points.ToString();
        return "";

    }
   
}
