using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One entry in an overall ranking. Points are accumulated per slot index.
/// </summary>
public class BSEventOverallRankingParticipant : BSObject {
	public const string OBJECT_TYPE = "EventOverallRankingParticipant";

	protected int __rank;
	protected string __name = "";
	protected List<int> __points = new List<int>();

	public BSEventOverallRankingParticipant() {}

	public BSEventOverallRankingParticipant(string _id, string _name) : base(_id) {
		__name = _name;
	}

	public BSEventOverallRankingParticipant(JSONObject _json) : base(_json) {}

	// --------------------------------------------------------------
	override public void initFromJSON(JSONObject _json) {
		base.initFromJSON(_json);
		__name = ISAWS.GetValueFromJSON(_json, "name", "");
		__rank = ISAWS.GetValueFromJSONToInt(_json, "rank", 0);
		__points = ISString.DeserializeListToInt(ISAWS.GetValueFromJSON(_json, "pts", ""));
	}

	// --------------------------------------------------------------
	override public JSONObject exportToJSON() {
		JSONObject ret = base.exportToJSON();
		ret.AddField("name", __name);
		ret.AddField("rank", __rank.ToString());
		ret.AddField("pts", ISString.Serialize(__points));
		return(ret);
	}

	// --------------------------------------------------------------
	override public string getObjectType() {
		return OBJECT_TYPE;
	}

	// --------------------------------------------------------------
	// addScore()
	public void addScore(int _index, int _pts) {
		// The list grows with zeros up to the index, so addScore(3, 5) on an empty list gives
		// [0,0,0,5]. A negative index throws.
		while(__points.Count < (_index + 1)) {
			__points.Add(0);
		}
		__points[_index] += _pts;
	}

	// --------------------------------------------------------------
	public string getName() {
		return(__name);
	}

	// --------------------------------------------------------------
	// getTotalScore()
	// Trie les scores et renvoi la somme des N premiers scores
	// si la _size est -1, tous les scores sont pris en compte
	public int getTotalScore(int _size=-1, bool _reverse=false) {
		// When _size is not -1, only the best _size values are summed: the highest ones, or the
		// lowest when _reverse is set. A size larger than the count sums all values. For example,
		// [5,9,2] with size 2 gives 14, and with reverse gives 7.
		int totalPts = 0;

		// no filtering, just count the points
		if(_size == -1) {
			for(int i=0; i<__points.Count; i++) {
				totalPts += __points[i];
			}
		} else {
			// make a copy
			List<int> ptsSort = new List<int>();
			for(int i=0; i<__points.Count; i++) {
				ptsSort.Add(__points[i]);
			}

			// sort
			if(_reverse == false) {
				ptsSort.Sort((int a, int b) => { return b.CompareTo(a); });
			} else {
				ptsSort.Sort((int a, int b) => { return a.CompareTo(b); });
			}

			// get the sum of the _size first points
			for(int i=0; i<_size; i++) {
				if(i < ptsSort.Count) {
					totalPts += ptsSort[i];
				}
			}
		}

		return totalPts;
	}

	// --------------------------------------------------------------
	public int getRank() {
		return __rank;
	}

	// --------------------------------------------------------------
	public void setRank(int _rank) {
		__rank = _rank;
	}


	// --------------------------------------------------------------
	// CompareTo
	// < 0 if this item is located ahead of the object
	// > 0 if this item is located after the object
	// == 0 if this is the same position
	public int CompareTo(BSEventOverallRankingParticipant _bItem, int _nbScores, bool _reverse) {
		if(_bItem == null) {
			return(1);
		}

		if(this == _bItem) {
			return 0;
		}

		// Ties are broken by comparing the best N, then the best N-1 values, and so on down to 1;
		// the totals are used, not the individual slots.
		int pts = getTotalScore(_nbScores, _reverse);
		int bPts = _bItem.getTotalScore(_nbScores, _reverse);
		_nbScores--;
		while(pts == bPts && _nbScores > 0) {
			pts = getTotalScore(_nbScores, _reverse);
			bPts = _bItem.getTotalScore(_nbScores, _reverse);
			_nbScores--;
		}
		if(pts == bPts) {
			return 0;
		}

		if(_reverse == true) {
			if(pts >= bPts) {
				return(-1);
			}
			return(1);
		}

		if(pts <= bPts) {
			return(-1);
		}
		return(1);
	}
} // end of BSEventOverallRankingParticipant
