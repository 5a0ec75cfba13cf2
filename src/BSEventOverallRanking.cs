/*
 * Defines an overall ranking across an event's divisions: a name, a grouping mode (per user or per
 * team group), the divisions that award points and a points table for each, ordered by finishing
 * rank. JSON stores both lists as serialized strings. Point lookups fall back to the first table
 * when the division index is out of range, and to the table's last value when the rank is.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSEventOverallRanking : BSObject {
	public const string OBJECT_TYPE = "EventOverallRanking";

	public const int GROUP_BY_USER = 0;
	public const int GROUP_BY_TEAMGROUP = 1;

	protected int __groupBy;
	protected string __name = "";
	// divisions ............. la liste des divisions pour lesquelles on a des ponts d'attribuer (il n'est pas nécessaire que ce soit toutes)
	// pts ................... les ponts ordonnés par division
	protected List<string> __divisions = new List<string>();
	/// <summary>
	/// Parallel to __divisions: table i belongs to division i, and entry r-1 of a table holds the
	/// points for rank r.
	/// </summary>
	protected List<List<int>> __ptsEarnedByDivision = new List<List<int>>();

	public BSEventOverallRanking() {}
	public BSEventOverallRanking(JSONObject _json) : base(_json) {}

	// --------------------------------------------------------------
	public static BSEventOverallRanking CreateFromJSON(JSONObject _json) {
		BSEventOverallRanking ret = new BSEventOverallRanking();
		ret.initFromJSON(_json);
		return(ret);
	}

	// --------------------------------------------------------------
	override public void initFromJSON(JSONObject _json) {
		base.initFromJSON(_json);
		__name = ISAWS.GetValueFromJSON(_json, "name", "");
		__groupBy = ISAWS.GetValueFromJSONToInt(_json, "group_by", 0);
		__divisions = ISString.DeserializeList(ISAWS.GetValueFromJSON(_json, "divisions", ""));
		// pts is one string holding a list of integer lists, written back with
		// SerializeListOfListInt in exportToJSON.
		__ptsEarnedByDivision = ISString.DeserializeListOfListInt(ISAWS.GetValueFromJSON(_json, "pts", ""));
	}

	// --------------------------------------------------------------
	override public JSONObject exportToJSON() {
		JSONObject ret = base.exportToJSON();
		ret.AddField("name", __name);
		ret.AddField("group_by", __groupBy.ToString());
		ret.AddField("divisions", ISString.Serialize(__divisions));
		ret.AddField("pts", ISString.SerializeListOfListInt(__ptsEarnedByDivision));
		return(ret);
	}

	// --------------------------------------------------------------
	override public string getObjectType() {
		return OBJECT_TYPE;
	}

	// --------------------------------------------------------------
	// Info
	// --------------------------------------------------------------
	public string getName() {
		return(__name);
	}

	// --------------------------------------------------------------
	// getNbDivisions
	public int getNbDivisions() {
		return(__divisions.Count);
	}

	// --------------------------------------------------------------
	// getDivisionAt
	public string getDivisionAt(int _index) {
		if(_index >= 0 && _index < __divisions.Count) {
			return(__divisions[_index]);
		}
		return("");
	}

	// --------------------------------------------------------------
	// isGroupByTeam
	public bool isGroupByTeam() {
		// Only the value 1 means team grouping; any other stored value is treated as per user.
		return(__groupBy == GROUP_BY_TEAMGROUP);
	}

	// --------------------------------------------------------------
	// Points
	// --------------------------------------------------------------
	// getPointsForDivisionRank
	public int getPointsForDivisionRank(int _divisionIndex, int _rank) {
		List<int> pts = getPointsForDivision(_divisionIndex);
		// Ranks are 1-based: with table [100, 80, 60], rank 2 gives 80, while rank 5 and rank 0
		// both give 60 (the last entry); an empty table gives 0.
		int index = _rank - 1;
		if(index >= 0 && index < pts.Count) {
			return(pts[index]);
		}
		if(pts.Count > 0) {
			return(pts[pts.Count - 1]);
		}
		return(0);
	}

	// --------------------------------------------------------------
	// getPointsForDivision
	public List<int> getPointsForDivision(int _divisionIndex) {
		// With no tables at all, an empty new list is returned; an index outside __divisions falls
		// back to the first table.
		if(__ptsEarnedByDivision.Count == 0) {
			return(new List<int>());
		}
		if(_divisionIndex >= 0 && _divisionIndex < __divisions.Count) {
			return(__ptsEarnedByDivision[_divisionIndex]);
		}
		return(__ptsEarnedByDivision[0]);
	}

	// --------------------------------------------------------------
	// Determine an ordering where the ranking is reverse to the points
	public bool reverseSort() {
		// Looks only at the first table: [10, 20, 30] starts lower than it ends and gives true,
		// [100, 80] gives false, and fewer than two entries give false.
		List<int> pts = getPointsForDivision(0);
		if(pts.Count < 2) {
			return false;
		}
		// first point is lower than the last -> Reverse Ranking
		return(pts[0] < pts[pts.Count - 1]);
	}
}
