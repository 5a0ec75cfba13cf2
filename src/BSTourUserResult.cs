/*
 * Extends a tour with one user's result in it. The base parses the full tour JSON, including
 * years, divisions and events. This class then adds the division id, points and rank, which
 * exportToJSON appends after the tour's own fields.
 */
using UnityEngine;

public class BSTourUserResult : BSTour
{
	public const string OBJECT_TYPE = "TourUserResult";

	protected string __idDivision;
	protected int __points;
    protected int __rank = -1;

    // --------------------------------------------------------------------------------------------------
    public BSTourUserResult() { }
	public BSTourUserResult(JSONObject _json) : base(_json) { }
    // ------------------------------------------------------------------
    public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__idDivision = ISAWS.GetValueFromJSON(_json, "id_division", "");
		__points = ISAWS.GetValueFromJSONToInt(_json, "points", 0);
        // A missing rank reads as 0, replacing the -1 the field starts with.
        __rank = ISAWS.GetValueFromJSONToInt(_json, "rank", 0);
    }

	public override JSONObject exportToJSON()
	{
		JSONObject jResult = base.exportToJSON();
		jResult.AddField("id_division", __idDivision);
		jResult.AddField("points", __points);
        jResult.AddField("rank", __rank);
        return jResult;
	}

    // --------------------------------------------------------------------------------------------------
    public string getIdDivision() { return __idDivision; }
    public int getPoints() { return __points; }
    public int getRank() { return __rank; }

    public override string getObjectType() { return OBJECT_TYPE; }
}
