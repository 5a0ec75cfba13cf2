/*
 * Holds one user's standing in a tour division: the overall rank and points, the user object when
 * the JSON embeds it, and a per-stop result list. Lookups match results by tour division stop id.
 * The embedded user and the results are read from JSON but not exported.
 */
using System.Collections.Generic;

using UnityEngine;

public class BSTourDivisionParticipant : BSObject
{
	public const string OBJECT_TYPE = "TourDivisionParticipant";

	protected string __idUser;
	protected string __idTourDivision;
	protected int __points;
	protected int __rank = -1;
	protected BSUser __user;

	protected List<BSTourDivisionStopParticipant> __results = new List<BSTourDivisionStopParticipant>();

    // --------------------------------------------------------------------------------------------------
    public BSTourDivisionParticipant() { }
	public BSTourDivisionParticipant(JSONObject _json) : base(_json) { }
	
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		__idTourDivision = ISAWS.GetValueFromJSON(_json, "id_tourdivision", "");
		__idUser = ISAWS.GetValueFromJSON(_json, "id_user", "");
		// A missing rank reads as 0, not the -1 the field starts with.
		__rank = ISAWS.GetValueFromJSONToInt(_json, "rank", 0);
		__points = ISAWS.GetValueFromJSONToInt(_json, "points", 0);

		if (_json.HasField("user"))
		{
			JSONObject jDivision = _json.GetField("user");
            __user = new BSUser(jDivision);
		}

		__results.Clear();
		if (_json.HasField("results"))
		{
			List<JSONObject> jEvents = _json.GetField("results").list;
			if (jEvents != null)
			{
				for (int i = 0; i < jEvents.Count; i++)
				{
					var stop = new BSTourDivisionStopParticipant(jEvents[i]);
					__results.Add(stop);
				}
			}
		}
	}

	public override JSONObject exportToJSON()
	{
		JSONObject jResult = base.exportToJSON();
		jResult.AddField("id_tourdivision", __idTourDivision);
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
    public BSUser getUser() { return __user; }

	public List<string> getStops()
	{
		List<string> result = new List<string>();
		for (int i = 0; i < __results.Count; i++)
		{
            result.Add(__results[i].getIdStop());
		}
		// Sorted with the default string ordering, so numeric ids such as "10" come before "2".
		result.Sort();
		return result;
	}

	public BSTourDivisionStopParticipant getResult(string _tourStopId)
	{
		for (int i = 0; i < __results.Count; i++)
		{
            // The first match wins; null when the user has no result for that stop.
            if (__results[i].getIdStop() == _tourStopId) return __results[i];
		}
		return null;
	}

	public int getPointsForStop(string _tourStopId)
	{
		var result = getResult(_tourStopId);
		if (result != null) return result.getPoints();
		// A stop without a result reports 0 points, the same as a scored zero.
		return 0;
	}
}
