/*
 * Scores a two-team game in which each team sits at seat 0 or 1. A change for one team is mirrored
 * onto the other, as points scored by an opponent or as possession lost. Besides its rules, the
 * manager tracks only the current period and its UTC start, set by start and cleared by reset,
 * from which getPeriod derives elapsed seconds. Point and possession changes refresh the heat's
 * results, while play changes go to the team's participant without a refresh. getResult ranks
 * teams by their own comparison, and getAllPlays merges both teams' plays into one sorted list.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/**
 * \brief Scoring bvaldador management object.
 */
public class BSEventMgtHeatMgrScoring_bvaldador : BSEventMgtHeatMgrScoring
{
    // A game has two teams; a team's forced score reads "own_opponent" (see setForcedRank).
    public const int MAX_PARTICIPANT = 2;
    public const string SCORES_SEP = "_";

    //== Heat attributes start ==
    protected int __period;
    /// <summary>
    /// UTC start of the current period, saved as RFC 1123 text; reset sets it to the default
    /// DateTime.
    /// </summary>
    protected DateTime __periodStart;
    //== Heat attributes end ==
    protected BSEventMgtScoringRules_bvaldador __rules = new BSEventMgtScoringRules_bvaldador();
    /// <summary>
    /// Stays 2 when built from rules; initFromJSON and overrideRules replace it.
    /// </summary>
    protected int __inputLevel = 2;


    //=Methods
    public BSEventMgtHeatMgrScoring_bvaldador(BSEventMgtHeat _heat, BSEventMgtScoringRules _rules) : base(_heat, _rules)
    {
    }

    public BSEventMgtHeatMgrScoring_bvaldador(BSEventMgtHeat _heat, JSONObject _json) : base(_heat, _json)
    {
    }

    public override bool isBvaldaDor()
    {
        return true;
    }

    protected override void initFromRules(BSEventMgtScoringRules _rules)
    {
        // Rules of another type are ignored, leaving the default rules; matching rules are passed
        // through a JSON round trip into __rules.
        BSEventMgtScoringRules_bvaldador rules = (_rules as BSEventMgtScoringRules_bvaldador);
        if (rules != null)
        {
            initRules(rules.exportRulesToJSON());
        }
    }

    protected override void initFromCopy(BSEventMgtHeatMgrScoring _copy)
    {
        // Takes the other manager's full export, so input level, period and period start are
        // copied along with the rules.
        initFromJSON(_copy.exportRulesToJSON());
    }

    public override void initFromJSON(JSONObject _json)
    {
        initRules(_json);
        __inputLevel = ISAWS.GetValueFromJSONToInt(_json, "input_level");

        __period = ISAWS.GetValueFromJSONToInt(_json, "period");
        __periodStart = ISAWS.GetValueFromJSONToDate(_json, "period_start", true);
    }

    protected void initRules(JSONObject _json)
    {
        __rules.initFromJSON(_json);
    }

    public void overrideRules(int _inputLevel)
    {
        // The level is stored before each team's setRules call runs; empty seats and seats without
        // game data are skipped.
        __inputLevel = _inputLevel;

        List<BSEventMgtHeatParticipant> participants = getParticipants();
        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].isBvaldaDorEmpty())
            {
                participants[i].getBvaldaDor().setRules();
            }
        }
    }


    public int getInputLevel()
    {
        return __inputLevel;
    }

    public override JSONObject exportToJSON(JSONObject _json)
    {
        _json = base.exportToJSON(_json);

        _json = __rules.exportToJSON(_json);
        _json.AddField("input_level", __inputLevel);

        _json.AddField("period", __period);
        // "R" writes RFC 1123 text, which keeps only whole seconds.
        _json.AddField("period_start", __periodStart.ToString("R"));

        return _json;
    }
    
    public override int getDuration()
    {
        return __rules.getHeatDuration();
    }

    public override bool allRunsDone()
    {
        // Reports every run as done at all times.
        return true;
    }


    //=== GLOBAL HEAT METHODS ===

    public override void start(DateTime _date)
    {
        __period = 0;
        // Stored as UTC so getPeriod can subtract it from a UTC time.
        __periodStart = _date.ToUniversalTime();
    }

    public override void pause(DateTime _date)
    {
    }

    public override void resume(DateTime _date)
    {
    }

    public override void over(DateTime _date)
    {
		// DO NOTHING
    }

    public override void setTime(float _secs, DateTime _dateUpdate)
    {
		// DO NOTHING
    }

    public override void reset()
    {
        __period = 0;
        __periodStart = new DateTime();
    }

    public override void finish(bool _isForcedRanks)
    {
        // Clears possession for every seat that holds game data.
        List<BSEventMgtHeatParticipant> participants = getParticipants();
        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].isBvaldaDorEmpty())
            {
                participants[i].getBvaldaDor().setHasPossession(false);
            }
        }
    }

    public void getPeriod(ref int _period, ref int _periodTime, DateTime _time = default(DateTime))
    {
        // default(DateTime) means now, taken in UTC.
        if (_time == default(DateTime))
        {
            _time = DateTime.UtcNow;
        }
        _period = __period;
        // Elapsed seconds since the period start, truncated and floored at 0: a start 90.7 seconds
        // before _time gives 90, and a start after _time gives 0.
        _periodTime = (int)(_time - __periodStart.ToUniversalTime()).TotalSeconds;
        if (_periodTime < 0)
        {
            _periodTime = 0;
        }
    }


    //== Results ==
    public override List<BSEventMgtHeatParticipant> getResult(int _rankToAdvance, int _rankToBestRound)
    {
        List<BSEventMgtHeatParticipant> results = getParticipantsCopy();
        // Sorted best first by comparing b with a; null entries go last.
        SortEmptyLast(results, (a, b) => b.CompareTo_bvaldador(a));

        // Real teams get ranks 1, 2, … in sorted order, while seats with an empty user take ranks
        // counting down from the list length; null seats get none. For the sorted order [A, empty,
        // B] this gives A 1, the empty seat 3, B 2.
        int rank = 1;
        int invalidRank = results.Count;
        for (int i = 0; i < results.Count; i++)
        {
            if (results[i] != null)
            {
                if (results[i].isUserEmpty())
                {
                    results[i].setRank(invalidRank);
                    invalidRank--;
                }
                else
                {
                    results[i].setRank(rank);
                    ++rank;
                }
            }
        }

        return results;
    }

    //== Participant attributes start ==

	protected BSEventMgtHeatParticipant_bvaldador getParticipantBvaldador(int _riderIndex)
	{	
		// Returns null for an out-of-range index, an empty seat, an empty user or a participant
		// without game data, so callers treat all of these alike as nothing to do.
		BSEventMgtHeatParticipant participant = getParticipant(_riderIndex);
	    if (participant == null)
	    {
	        return null;
	    }
	    if (participant.isUserEmpty())
	    {
	        return null;
	    }
	    if (participant.isBvaldaDorEmpty())
	    {
	        return null;
	    }
	    return participant.getBvaldaDor();
	}

    public void bvaldador_addPts(int _riderIndex, int _pts)
    {
        BSEventMgtHeatParticipant_bvaldador bvaldaDorParticipant = getParticipantBvaldador(_riderIndex);
        if (bvaldaDorParticipant != null)
        {
            bvaldaDorParticipant.addPts(_pts);

            // The opposite team is 1 - index, so 0 and 1 mirror each other; for index 2 or more it
            // is negative, so only the scoring team changes.
            BSEventMgtHeatParticipant_bvaldador bvaldaDorParticipantOpposite = getParticipantBvaldador(1 - _riderIndex);
            if (bvaldaDorParticipantOpposite != null)
            {
                bvaldaDorParticipantOpposite.addPtsOpponent(_pts);
            }
            refreshResult();
        }
    }
    
    public void bvaldador_setPossession(int _riderIndex)
    {
        BSEventMgtHeatParticipant_bvaldador bvaldaDorParticipant = getParticipantBvaldador(_riderIndex);
        if (bvaldaDorParticipant != null)
        {
            // Possession is exclusive: giving it to one team takes it from the other.
            bvaldaDorParticipant.setHasPossession(true);

            BSEventMgtHeatParticipant_bvaldador bvaldaDorParticipantOpposite = getParticipantBvaldador(1 - _riderIndex);
            if (bvaldaDorParticipantOpposite != null)
            {
                bvaldaDorParticipantOpposite.setHasPossession(false);
            }
            refreshResult();
        }
    }

    public void bvaldador_resetPossession()
    {
        // Only seats 0 and 1 are cleared; the result refresh runs even when neither seat holds a
        // team.
        for (int i = 0; i < 2; i++)
        {
            BSEventMgtHeatParticipant_bvaldador bvaldaDorParticipant = getParticipantBvaldador(i);
            if (bvaldaDorParticipant != null)
            {
                bvaldaDorParticipant.setHasPossession(false);
            }
        }
        refreshResult();
    }

    public void bvaldador_addPlay(int _riderIndex, string _playId, string _params, string _scores, string _sourceId, string _linkedId)
    {
		BSEventMgtHeatParticipant_bvaldador bvaldaDorParticipant = getParticipantBvaldador(_riderIndex);
		if (bvaldaDorParticipant != null)
		{
			// Play changes are passed straight to the team and, unlike points and possession, do
			// not trigger a result refresh.
			bvaldaDorParticipant.addPlay(_riderIndex, _playId, _params, _scores, _sourceId, _linkedId);
		}
	}

	public void bvaldador_editPlay(int _riderIndex, string _playId, string _params, string _scores, string _sourceId)
	{
		BSEventMgtHeatParticipant_bvaldador bvaldaDorParticipant = getParticipantBvaldador(_riderIndex);
		if (bvaldaDorParticipant != null)
		{
			bvaldaDorParticipant.editPlay(_playId, _params, _scores, _sourceId);
		}
	}

	public void bvaldador_removePlay(int _riderIndex, string _sourceId)
	{
        BSEventMgtHeatParticipant_bvaldador bvaldaDorParticipant = getParticipantBvaldador(_riderIndex);
		if (bvaldaDorParticipant != null)
		{
			bvaldaDorParticipant.removePlay(_sourceId);
		}
	}

	//== Participant attributes end ==

	public BSEventMgtScoringRules_bvaldador getRules()
    {
        return __rules;
    }

	public List<BSEventMgtHeatPlay> getAllPlays()
    {
        List<BSEventMgtHeatPlay> plays = new List<BSEventMgtHeatPlay>();
        // Collects from every declared seat, skipping those without game data, then orders the
        // combined list with BSEventMgtHeatPlay.CompareTo.
        for (int i = 0; i < getNbParticipants(); i++)
        {
            BSEventMgtHeatParticipant_bvaldador participantBvaldador = getParticipantBvaldador(i);
            if (participantBvaldador != null)
            {
            	plays.AddRange(participantBvaldador.getAllPlays());
            }
        }
        
        plays.Sort((BSEventMgtHeatPlay a, BSEventMgtHeatPlay b) => {
            return a.CompareTo(b);
        });

        return plays;
    }
}
