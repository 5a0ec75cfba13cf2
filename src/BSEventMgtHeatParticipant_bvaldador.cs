/*
 * Holds one heat participant's possession flag, own score, opponent score and list of plays, and
 * loads and saves them as JSON under the keys possession, score, score_o and plays. Plays are
 * added, edited and removed by source id. Points added through addPts and addPtsOpponent never
 * take a score below zero, while setForcedRank can set both scores to -1, which getForcedScoreStr
 * shows as "--". getAllRuns gathers the shot data of every play for locations 1 and 2 into tagged
 * strings.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSEventMgtHeatParticipant_bvaldador : BSEventMgtHeatParticipantScoring
{
	// //////////////////////////////////////////////////////////
	// VARS
	// //////////////////////////////////////////////////////////
	protected bool __hasPossession = false;
	/// <summary>
	/// Normally zero or more; -1 is set by setForcedRank when its data has no single underscore
	/// split.
	/// </summary>
	protected int __score = 0;
	protected int __scoreOpponent = 0;

	/// <summary>
	/// removePlay replaces this list with a new instance, so a list returned earlier by getAllPlays
	/// no longer reflects later changes.
	/// </summary>
	protected List<BSEventMgtHeatPlay> __plays = new List<BSEventMgtHeatPlay>();

	// //////////////////////////////////////////////////////////
	// CONSTRUCTOR
	// //////////////////////////////////////////////////////////
	public BSEventMgtHeatParticipant_bvaldador():
	base()
	{
	}

	public BSEventMgtHeatParticipant_bvaldador(JSONObject _json):
	base(_json)
	{
	}

	public override bool isBvaldaDor()
	{
		return true;
	}

	public override void initFromJSON(JSONObject _json)
	{
		// Possession is true only when the stored value is exactly 1; any other value or a missing
		// key gives false.
		__hasPossession = (ISAWS.GetValueFromJSONToInt(_json, "possession", 0) == 1);
		__score = ISAWS.GetValueFromJSONToInt(_json, "score", 0);
		__scoreOpponent = ISAWS.GetValueFromJSONToInt(_json, "score_o", 0);

		// Plays
		__plays.Clear();
		// The list was cleared above, so loading twice does not duplicate plays; without a plays
		// field the participant ends up with none.
		if (_json.HasField("plays"))
		{
			List<JSONObject> listPlays = _json.GetField("plays").list;
			for (int i = 0; i < listPlays.Count; i++)
			{
				BSEventMgtHeatPlay play = new BSEventMgtHeatPlay(listPlays[i]);
				__plays.Add(play);
			}
		}
	}

	public override JSONObject exportToJSON(JSONObject _json)
	{
		// Base fields are written first and this participant's fields are added to the same
		// object.
		_json = base.exportToJSON(_json);

		_json.AddField("possession", __hasPossession ? "1" : "0");
		_json.AddField("score", __score);
		_json.AddField("score_o", __scoreOpponent);

		// Plays
		JSONObject listPlays = new JSONObject(JSONObject.Type.ARRAY);
		for (int i = 0; i < __plays.Count; i++)
		{
			// Null entries are skipped, so they are dropped from the exported array.
			if(__plays[i] != null)
			{
				JSONObject arrayPlay = __plays[i].exportToJSON();
				listPlays.Add(arrayPlay);
			}
		}
		_json.AddField("plays", listPlays);

		return _json;
	}

	/// <summary>
	/// Clears everything.
	/// </summary>
	public override void reset()
	{
		__hasPossession = false;
		__score = 0;
		__scoreOpponent = 0;
		__plays.Clear();
	}

	public void addPlay(int _riderIndex, string _playId, string _params, string _scores, string _sourceId, string _linkedId)
	{
		BSEventMgtHeatPlay play = BSEventMgtHeatPlay.CreateFromParams(_riderIndex, _playId, _params, _scores);
		play.setSourceId(_sourceId);
		play.setLinkedId(_linkedId);
		__plays.Add(play);
	}
	
	public void editPlay(string _playId, string _params, string _scores, string _sourceId)
	{
		// Only the first play with this source id is edited; an unknown id changes nothing.
		BSEventMgtHeatPlay play = findPlayFromSource(_sourceId);
		if(play != null)
		{
			// The existing team index is kept; only the play id, parameters and scores are
			// replaced.
			play.initFromParams(play.getTeamIndex(), _playId, _params, _scores);
		}
	}
	
	public void removePlay(string _sourceId)
	{
		// Drops every play whose source id matches and also every play whose linked id matches, so
		// plays linked to the removed one go with it.
		List<BSEventMgtHeatPlay> plays = new List<BSEventMgtHeatPlay>();
		for (int i = 0; i < __plays.Count; i++)
		{
			bool shouldKeep = true;
			if(__plays[i].getSourceId() == _sourceId)
			{
				shouldKeep = false;
			}
			else if(__plays[i].getLinkedId() == _sourceId)
			{
				shouldKeep = false;
			}
			if(shouldKeep)
			{
				plays.Add(__plays[i]);
			}
		}

		__plays = plays;
	}

	protected BSEventMgtHeatPlay findPlayFromSource(string _sourceId)
	{
		for(int i=0; i<__plays.Count; i++)
		{
			if(__plays[i].getSourceId() == _sourceId)
			{
				return __plays[i];
			}
		}
		
		return null;
	}

	public List<BSEventMgtHeatPlay> getAllPlays()
	{
		return __plays;
	}
	
	public void setRules()
	{
	}
	
	public void addPts(int _pts)
	{
		__score += _pts;
		// Clamped at zero: with a score of 3, addPts(-5) leaves 0.
		if(__score < 0)
		{
			__score = 0;
		}
	}
	
	public override void setForcedRank(int _rank, string _moreData = "")
	{
		string [] decomposeData = ISString.Split(_moreData, '_');
		// For example, "12_7" gives a score of 12 and an opponent score of 7; "", "12" or "1_2_3"
		// give -1 for both.
		if(decomposeData.Length == 2)
		{
			__score = ISString.ParseInt(decomposeData[0], 0, false);
			__scoreOpponent = ISString.ParseInt(decomposeData[1], 0, false);
		}
		else
		{
			__score = -1;
			__scoreOpponent = -1;
		}
	}
	
	public override string getForcedScoreStr()
	{
		// A negative score, as set by setForcedRank, is shown as "--".
		if(__score >= 0)
		{
			return __score.ToString();
		}
		
		return "--";
	}
	
	public int getScore()
	{
		return __score;
	}

	public bool hasPossession()
	{
		return __hasPossession;
	}
	
	public void setHasPossession(bool _hasPossession = true)
	{
		__hasPossession = _hasPossession;
	}

	public void addPtsOpponent(int _pts)
	{
		__scoreOpponent += _pts;
		if(__scoreOpponent < 0)
		{
			__scoreOpponent = 0;
		}
	}

	public int getScoreOpponent()
	{
		return __scoreOpponent;
	}

	/// <summary>
	/// Compare with another participant_bb
	/// </summary>
	/// <returns>Positive if this participant has the higher score.</returns>
	/// <param name="_bItem">Participant to compare.</param> 
	public int CompareTo(BSEventMgtHeatParticipant_bvaldador _bItem) 
	{
		// A null participant ranks below this one.
		if (_bItem == null)
		{
			return 1;
		}
		
		if(this == _bItem)
		{
			return 0;
		}

		// Get score
		int score = getScore();
		
		// Get score of b
		int scoreOfB = _bItem.getScore();

		if(score == scoreOfB)
		{
			return 0;
		}
		else if(score <= scoreOfB)
		{
			return -1;
		}
		
		return 1;
	}

	public List<string> getShots(int _location, string _idPlayerFilter = "")
	{
		List<string> shotList = new List<string>();
		for(int i=0; i<__plays.Count; i++)
		{
			string playData = __plays[i].getShotData(_location, _idPlayerFilter);
			// Plays that give no shot data for this location and filter are left out.
			if(!ISString.IsEmpty(playData))
			{
				shotList.Add(playData);
			}
		}
		return shotList;
	}

	public override List<string> getAllRuns(string _idPlayerFilter = "")
	{
		List<string> allRuns = new List<string>();
		for(int loc=1; loc<=2; loc++)
		{
			List<string> shotDatas = getShots(loc, _idPlayerFilter);
			for(int i=0; i<shotDatas.Count; i++)
			{
				// For example, shot data "abc" at location 2 becomes "shot_2_abc".
				string run = "shot_" + loc.ToString() + "_" + shotDatas[i];
				allRuns.Add(run);
			}
		}
		return allRuns;
	}
}
