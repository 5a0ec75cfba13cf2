/*
 * Base for the per-format scoring managers of a heat. It keeps a back-reference to the heat and
 * forwards participant lookups, result refreshes and the division id to it, returning empty values
 * when the heat is null. A subclass loads its own state through initFromRules, initFromJSON and
 * initFromCopy, and handles the heat lifecycle calls. CreateScoring picks the subclass from a
 * rules object or from saved JSON. getScoringType maps the subclass's flags back to a ScoringType
 * that exportToJSON writes as scoring_type, so a saved manager is recreated as the same kind.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * \brief Scoring management object.
 */
public abstract class BSEventMgtHeatMgrScoring
{
	//=Variables
	protected BSEventMgtHeat __heat;


	// Abstract methods
	protected abstract void initFromRules(BSEventMgtScoringRules _rules);
	protected abstract void initFromCopy(BSEventMgtHeatMgrScoring _copy);
	public abstract void initFromJSON(JSONObject _json);
	
	public abstract void start(DateTime _date);
	public abstract void over(DateTime _date);
	public abstract void resume(DateTime _date);
	public abstract void pause(DateTime _date);
	public abstract void finish(bool _isForcedRanks);
	/**
	 * Actualiser la minuterie s'il y a lieu.
	 */
	public abstract void setTime(float _secs, DateTime _dateUpdate);

	public abstract void reset();
	
	//=Methods
	public BSEventMgtHeatMgrScoring(BSEventMgtHeat _heat, BSEventMgtScoringRules _rules)
	{
		// The heat is stored before initFromRules runs so the subclass can reach it there; the
		// init runs inside the base constructor, after subclass field initializers but before the
		// subclass constructor body.
		__heat = _heat;
		initFromRules(_rules);
	}

	public BSEventMgtHeatMgrScoring(BSEventMgtHeat _heat, JSONObject _json)
	{
		__heat = _heat;
		// Same order as the rules constructor: heat first, then the subclass's JSON loader.
		initFromJSON(_json);
	}

	public BSEventMgtHeat getHeat()
	{
		return __heat;
	}

	/// <summary>
	/// Null and self are ignored; anything else goes to initFromCopy, which decides what is copied.
	/// </summary>
	public void merge(BSEventMgtHeatMgrScoring _other)
	{
		if (_other == null)
		{
			return;
		}
		if (_other == this)
		{
			return;
		}
		initFromCopy(_other);
	}

	/// <summary>
	/// Starts from an empty object and lets the most derived exportToJSON fill it, so the result
	/// carries the subclass's whole exported state, not only its rules.
	/// </summary>
	public JSONObject exportRulesToJSON()
	{
		JSONObject json = new JSONObject();
		exportToJSON(json);
		return json;
	}

	public virtual JSONObject exportToJSON(JSONObject _json)
	{
		BSEventMgtScoringRules.ScoringType scoringType = getScoringType();
		_json.AddField("scoring_type", scoringType.ToString());
		return _json;
	}

	public abstract System.Collections.Generic.List < BSEventMgtHeatParticipant > getResult(int _rankToAdvance, int _rankToBestRound);

	public BSEventMgtScoringRules.ScoringType getScoringType()
	{
		// Flags are checked in the order timing, workout, bvaldador, falling back to judging;
		// isJudging is not consulted, so a subclass setting none of the three reports judging.
		if (isTiming())
		{
			return BSEventMgtScoringRules.ScoringType.timing;
		}
		else if (isWorkout())
		{
			return BSEventMgtScoringRules.ScoringType.workout;
		}
        else if (isBvaldaDor())
        {
            return BSEventMgtScoringRules.ScoringType.bvaldador;
        }

        return BSEventMgtScoringRules.ScoringType.judging;
	}

	public virtual bool isJudging()
	{
		return false;
	}

	public virtual bool isTiming()
	{
		return false;
	}

	public virtual bool isWorkout()
	{
		return false;
	}

    public virtual bool isBvaldaDor()
    {
        return false;
    }

    public virtual int getDuration()
	{
		return 0;
	}

	public virtual void setDuration(float _duration)
	{
	}

	protected string get3rdIdFromParticipant(int _riderIndex)
	{
		if (__heat != null)
		{
			return __heat.get3rdIdFromParticipant(_riderIndex);
		}
		return "";
	}

	public List<BSEventMgtHeatParticipant> getParticipants(bool _onlyValid = false)
	{
		if (__heat != null)
		{
			return __heat.getParticipants(_onlyValid);
		}
		return new List<BSEventMgtHeatParticipant>();
	}

	protected List<BSEventMgtHeatParticipant> getParticipantsCopy()
	{
		if (__heat != null)
		{
			return __heat.getParticipantsCopy();
		}
		return new List<BSEventMgtHeatParticipant>();
	}

	/// <summary>
	/// Sorts _participants with _compare, where _compare(a, b) is never given an empty slot: the empty
	/// slots (null) go last.
	/// </summary>
	protected static void SortEmptyLast(List<BSEventMgtHeatParticipant> _participants, Comparison<BSEventMgtHeatParticipant> _compare)
	{
		// Trace: a present and b null gives -1, a null and b present gives 1, both null gives 0,
		// so nulls end after every participant. List.Sort is not stable, so equal participants may
		// swap order.
		_participants.Sort((a, b) => (b != null ? (a != null ? _compare(a, b) : 1) : (a != null ? -1 : 0)));
	}

	protected BSEventMgtHeatParticipant_judging getParticipant_scoring(int _index)
	{
		if (__heat != null)
		{
			return __heat.getParticipant_scoring(_index);
		}
		return null;
	}

	protected BSEventMgtHeatParticipant getParticipant(int _index)
	{
		if (__heat != null)
		{
			return __heat.getParticipant(_index);
		}
		return null;
	}

	protected int getNbParticipants()
	{
		if (__heat != null)
		{
			return __heat.getNbParticipants();
		}
		return 0;
	}
	
	protected void refreshResult()
	{
		if (__heat != null)
		{
			// The returned list is discarded.
			__heat.getResult();
		}
	}
	
	public System.Collections.Generic.List < string > getParticipantUserIds(bool _userRankOrder = false)
	{
		if (__heat != null)
		{
			return __heat.getParticipantUserIds(_userRankOrder);
		}
		return new List<string>();
	}
	
	public string getDivisionId()
	{
		if (__heat != null)
		{
			return __heat.getDivisionId();
		}
		// Logs an error and returns an empty id when no heat is attached.
		Debug.LogError("HEAT IS EMPTY");
		return "";
	}

	public virtual bool allRunsDone()
	{
		return false;
	}

	public virtual bool canEnterScore()
	{
		return false;
	}
	
	public static BSEventMgtHeatMgrScoring CreateScoring(BSEventMgtHeat _heat, BSEventMgtScoringRules _rules)
	{
		// Rules are tested in the order judging, timing, workout, bvaldador; rules matching none
		// of them yield null.
		if (_rules.isJudging())
		{
			return new BSEventMgtHeatMgrScoring_judging(_heat, _rules);
		}
		else if (_rules.isTiming())
		{
			return new BSEventMgtHeatMgrScoring_timing(_heat, _rules);
		}
		else if (_rules.isWorkout())
		{
			return new BSEventMgtHeatMgrScoring_workout(_heat, _rules);
		}
        else if (_rules.isBvaldador())
        {
            return new BSEventMgtHeatMgrScoring_bvaldador(_heat, _rules);
        }
		else 
		{
			return null;
		}
	}
	
	public static BSEventMgtHeatMgrScoring CreateScoring(BSEventMgtHeat _heat, JSONObject _json)
	{
		// Defaults to judging. An explicit scoring_type wins; without it, a
		// scoring_judging_run_tocount key selects judging, or else a race_type key selects timing.
		BSEventMgtScoringRules.ScoringType scoringType = BSEventMgtScoringRules.ScoringType.judging;
		if (_json.HasField("scoring_type"))
		{
			scoringType = BSEventMgtScoringRules.StringToScoringType(ISAWS.GetValueFromJSON(_json, "scoring_type"));
		}
		else if (_json.HasField("scoring_judging_run_tocount"))
		{
			scoringType = BSEventMgtScoringRules.ScoringType.judging;
		}
		else if (_json.HasField("race_type"))
		{
			scoringType = BSEventMgtScoringRules.ScoringType.timing;
		}

		if (scoringType == BSEventMgtScoringRules.ScoringType.timing)
		{
			return new BSEventMgtHeatMgrScoring_timing(_heat, _json);
		}
		else if (scoringType == BSEventMgtScoringRules.ScoringType.workout)
		{
			return new BSEventMgtHeatMgrScoring_workout(_heat, _json);
		}
        else if (scoringType == BSEventMgtScoringRules.ScoringType.bvaldador)
        {
            return new BSEventMgtHeatMgrScoring_bvaldador(_heat, _json);
        }
        else 
		{
			// Any type not matched above, judging included, builds a judging manager, so this
			// overload never returns null.
			return new BSEventMgtHeatMgrScoring_judging(_heat, _json);
		}
	}
}
