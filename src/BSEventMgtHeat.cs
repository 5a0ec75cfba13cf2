/*
 * Models one heat of a competition round: its status, countdown or count-up timer, participant
 * slots and the scoring object that ranks them, saved to and restored from JSON through the
 * BSObject base. A heat is built either from its live round, where the constructor copies
 * ranks-to-advance, heat size and scoring rules, or from JSON, where only the round id and a
 * BSDelegationHeatInfo snapshot are kept. That is why most round lookups try __round first and
 * fall back to __roundInfo. setStatus drives the lifecycle through start, pause, resume, timerOver
 * and finish. These update the dates and the remaining-time pair (__lastDuration,
 * __lastDurationUpdate) and forward each event to the scoring object. Ranks, ordering against
 * other heats, prize attribution and story detection all read the ranking returned by the scoring
 * object's getResult.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSEventMgtHeat : BSObject {

	// MEMBERS
	public const string OBJECT_TYPE = "EventMgtHeat";

	/// <summary>
	/// Lifecycle values stored in __status. canSwitchToStatus defines the allowed moves between
	/// them; for example, RUNNING can only be reached from WAITING, READY or PAUSED.
	/// </summary>
	public const int STATUS_WAITING = 0;
	public const int STATUS_READY = 1;
	public const int STATUS_RUNNING = 2;
	public const int STATUS_PAUSED = 3;
	public const int STATUS_TIMER_OVER = 4;
	public const int STATUS_FINISHED = 5;
	public const int STATUS_FINISHED_PENDING = 6;

	/// <summary>
	/// Live status a feed event gives the rankings: a heat going live or finishing.
	/// </summary>
	public static class eHeatStatusForRankings
	{
		/// <summary>
		/// These alias the status constants, so a rankings consumer compares against the same
		/// integers held in __status.
		/// </summary>
		public const int LIVE = STATUS_RUNNING;
		public const int FINISH = STATUS_FINISHED;
	}

	public const float RANK_TIE = -10000;

	/// <summary>
	/// Holds one of the STATUS_* values. It is 0 (STATUS_WAITING) on a new heat, and that is also
	/// the default when JSON has no "status" field.
	/// </summary>
	protected int                               __status;

	protected BSApp.Sport                                __sport;
	protected string                                     __roundId;
	/// <summary>
	/// Live round reference, set only by the round constructor or copied by merge; initFromJSON
	/// never assigns it, so heats loaded from JSON rely on __roundInfo.
	/// </summary>
	protected BSEventMgtAction_round       __round;
	/// <summary>
	/// Snapshot of round data (name, division, session flag, heat count, universal id) that is
	/// serialized under "round_info" and used whenever __round is null.
	/// </summary>
	protected BSDelegationHeatInfo             __roundInfo;
	protected int                               __indexInRound;
    protected int                               __indexUniversal;

	/// <summary>
	/// Created inline so both constructors have a manager; the slot count comes from the round
	/// constructor or from initFromJSON.
	/// </summary>
	protected BSEventMgtHeatMgrParticipants      __participantsMgr 	= new BSEventMgtHeatMgrParticipants();
	/// <summary>
	/// Stays null until the round constructor or initFromJSON creates it. Most accessors check for
	/// null, but allRunsDone, canEnterScore and reset call it directly, so they need a heat built
	/// by one of those paths.
	/// </summary>
	protected BSEventMgtHeatMgrScoring           __scoring;

	/// <summary>
	/// Both ranks are -1 on a bare heat and 0 when missing from JSON; they are passed to the
	/// scoring object's getResult each time results are computed.
	/// </summary>
	protected int                               __rankToAdvance		    = -1;
	protected int                               __rankToBestRound	    = -1;

	protected DateTime                          __start;
	protected DateTime                          __finish;
	/// <summary>
	/// Point in time (stored as UTC by start, pause, resume, setTime and exportToJSON) at which
	/// __lastDuration was last true; getTimeRemaining measures elapsed seconds from here.
	/// </summary>
	protected DateTime                          __lastDurationUpdate;
	/// <summary>
	/// Seconds left on the clock as of __lastDurationUpdate, or seconds already counted up when the
	/// heat has no timed duration (getDuration() == 0).
	/// </summary>
	protected float                             __lastDuration;
	/// <summary>
	/// Only set by merge in this class; when true, detectStories adds a buzzer-beater story.
	/// </summary>
	protected bool                              __isBuzzerBeater;

	protected List<BSEventMgtActionSeed>        __seeds;


	// INIT

	// Constructors
	public BSEventMgtHeat():
	base() {}

	/// <summary>
	/// The id comes from CreateId, so round "r7" with index 2 gives "r7_2". The slot count is set
	/// before the scoring object is created from the round's rules, and the round info is built
	/// from this heat after __round is set.
	/// </summary>
	public BSEventMgtHeat(BSEventMgtAction_round _round, int _indexInRound, int _universalIndex, BSApp.Sport _sport):
	base(BSEventMgtHeat.CreateId(_round.getId(), _indexInRound)){
        __round             = _round;
        __roundInfo         = new BSDelegationHeatInfo(this);
        __roundId			= _round.getId();
        __rankToAdvance		= _round.getRankToAdvance();
        __rankToBestRound	= _round.getRankToBestRound();
        __indexInRound 		= _indexInRound;
        __indexUniversal	= _universalIndex;
        __sport 			= _sport;
        __participantsMgr.setNbParticipants(_round.getNbParticipantsPerHeat());

        BSEventMgtScoringRules _rules = _round.getRules();
        __scoring               	= BSEventMgtHeatMgrScoring.CreateScoring(this, _rules);

    }

	public BSEventMgtHeat(JSONObject _json):
	base(_json){}

    /// <summary>
    /// Copies another heat's state into this object in place, so existing references to this heat
    /// see the update. Participants are merged slot by slot by index, which only works when both
    /// heats have the same slot count; otherwise the whole heat is reloaded from the other heat's
    /// JSON instead. A null argument or the heat itself is ignored.
    /// </summary>
    public void merge(BSEventMgtHeat _other) {
        if (_other == null) { return; }
        if (_other == this) { return; }

        if (getNbParticipants() != _other.getNbParticipants()) {
            JSONObject _json 	= _other.exportToJSON();
            initFromJSON(_json);
            return;
        }


        __sport         		= _other.getSport();
        __roundId				= _other.getRoundId();
        __round                 = _other.getRound();
        // The round info is cloned rather than shared, so later changes on the other heat don't
        // leak into this one.
        __roundInfo             = new BSDelegationHeatInfo(_other.getRoundInfo());
        __status				= _other.getStatus();
        __indexInRound 			= _other.getIndexInRound();
        __indexUniversal		= _other.getIndexUniversal();
        __rankToAdvance			= _other.getRankToAdvance();
        __rankToBestRound		= _other.getRankToBestRound();

        __start					= _other.getStartDate();
        __finish				= _other.getFinishDate();
        __lastDurationUpdate    = _other.getLastDurationUpdate();
        __lastDuration			= _other.getLastDuration();
        __isBuzzerBeater		= _other.isBuzzerBeater();

        // The scoring object is merged only if this heat already has one; a heat without scoring
        // stays without it.
        if (__scoring != null) {
        	__scoring.merge(_other.getScoring());
        }

        // merge participants.
        List<BSEventMgtHeatParticipant> _participants = getParticipants(false);
        // Walks this heat's slots, including invalid ones. For each slot, an existing participant
        // merges the other heat's participant at the same index, and an empty slot takes a copy of
        // it.
        for (int i=0; i<_participants.Count; i++) {
        	BSEventMgtHeatParticipant _otherParticipant = _other.getParticipant(i);
        	if (_participants[i] != null) {
	        	_participants[i].merge(_otherParticipant);
	        } else if (_otherParticipant != null) {
	        	// The copy is made through a JSON round trip, so the two heats never hold the same
	        	// participant instance.
	        	BSEventMgtHeatParticipant _newHeatParticipant = new BSEventMgtHeatParticipant(_otherParticipant.exportToJSON());
	        	__participantsMgr.setParticipant(i, _newHeatParticipant);
	        }
        }
    }
	

	// SERIALIZATION
	public override void initFromJSON(JSONObject _json) {
        base.initFromJSON(_json);

        // Each field falls back to a default when its key is missing, such as an unknown sport
        // string, status WAITING, or index 0.
        __sport 			    = BSApp.StringToSport(ISAWS.GetValueFromJSON(_json, "id_sport", 		""));
        __roundId				= ISAWS.GetValueFromJSON(_json, "round_id", "");
        __status				= ISAWS.GetValueFromJSONToInt(_json, "status", STATUS_WAITING);
        __indexInRound 			= ISAWS.GetValueFromJSONToInt(_json, "index_in_round", 0);
        __indexUniversal		= ISAWS.GetValueFromJSONToInt(_json, "index_universal", 0);
        __rankToAdvance			= ISAWS.GetValueFromJSONToInt(_json, "rank_to_advance", 0);
        __rankToBestRound		= ISAWS.GetValueFromJSONToInt(_json, "rank_to_bestround", 0);
        __lastDuration			= ISAWS.GetValueFromJSONToFloat(_json, "last_duration", 0);

        __lastDurationUpdate    = ISAWS.GetValueFromJSONToDate(_json, "last_duration_update", true);
        __start 				= ISAWS.GetValueFromJSONToDate(_json, "start_date", true);
        __finish 				= ISAWS.GetValueFromJSONToDate(_json, "finish_date", true);

        // The old round info is dropped first, so reloading JSON without "round_info" leaves the
        // heat with none, not with stale data.
        __roundInfo             = null;
        if (_json.HasField("round_info")) { 
            __roundInfo         = new BSDelegationHeatInfo(_json.GetField("round_info")); 
        }

        // Rebuilds the scoring object from the JSON each time, replacing any earlier instance,
        // before the participant slots are reloaded.
        __scoring               = BSEventMgtHeatMgrScoring.CreateScoring(this, _json);
        __participantsMgr.initFromJSON(_json);
    }

    /// <summary>
    /// Writes the heat's fields, the scoring data, the timer pair, the dates, the round info and
    /// the participants into the base object's JSON.
    /// </summary>
    public override JSONObject exportToJSON() {
        JSONObject _json = base.exportToJSON();

        // finish init to json
        _json.AddField("id_sport", 		__sport.ToString());
        _json.AddField("round_id", 		        __roundId);
        _json.AddField("status", 		        __status);        
        _json.AddField("index_in_round", 		__indexInRound);
        _json.AddField("index_universal", 		__indexUniversal);
        _json.AddField("rank_to_advance", 		__rankToAdvance);
        _json.AddField("rank_to_bestround", 	__rankToBestRound);

        if (__scoring != null) {
        	_json 				= __scoring.exportToJSON(_json);
        }

        // Exporting a running heat also snapshots its clock. The remaining time becomes the live
        // value and the update time becomes now, so a reader can extrapolate from
        // "last_duration_update". The heat's own fields change as a side effect.
        if (__status == STATUS_RUNNING) {
            __lastDuration 			= getTimeRemaining();
            __lastDurationUpdate    = DateTime.UtcNow;
        }

		
		// Dates use the "R" (RFC 1123) format. Unset dates are still written, as DateTime's
		// default value.
		_json.AddField("last_duration_update",  __lastDurationUpdate.ToString("R"));
        _json.AddField("last_duration", 		__lastDuration.ToString());
        _json.AddField("start_date", 			__start.ToString("R"));
        _json.AddField("finish_date", 			__finish.ToString("R"));

        if (__roundInfo != null) {
            _json.AddField("round_info", 		__roundInfo.exportToJSON());
        }

        _json 							= __participantsMgr.exportToJSON(_json);

        return _json;
    }


	// GET
	public BSApp.Sport getSport() { return __sport; }

	public BSEventMgtHeatMgrScoring getScoring() { return __scoring; }

	/// <summary>
	/// Each typed accessor returns null when the scoring object is a different kind or is missing,
	/// so callers check the matching is* method first.
	/// </summary>
	public BSEventMgtHeatMgrScoring_judging getJudging() { return __scoring as BSEventMgtHeatMgrScoring_judging; }
	public BSEventMgtHeatMgrScoring_timing getTiming() { return __scoring as BSEventMgtHeatMgrScoring_timing; }
	public BSEventMgtHeatMgrScoring_workout getWorkout() { return __scoring as BSEventMgtHeatMgrScoring_workout; }
    public BSEventMgtHeatMgrScoring_bvaldador getBvaldador() { return __scoring as BSEventMgtHeatMgrScoring_bvaldador; }

    public bool isJudging()	
	{ 
		return (__scoring != null && __scoring.isJudging()); 
	}

	public bool isTiming()	
	{ 
		return (__scoring != null && __scoring.isTiming()); 
	}

	public bool isWorkout()	
	{ 
		return (__scoring != null && __scoring.isWorkout()); 
	}

    public bool isBvaldador()
    {
        return (__scoring != null && __scoring.isBvaldaDor());
    }

    /// <summary>
    /// Only judging heats can be turn-by-turn; for every other scoring kind this returns false
    /// without touching the rules.
    /// </summary>
    public bool isTurnByTurn() {
		return (isJudging() && getJudging().getRules().isTurnByTurn());
	}

    public bool isBuzzerBeater() {
		return __isBuzzerBeater;
	}

    /// <summary>
    /// Deep copy through a JSON round trip; the copy's __round stays null, so it answers round
    /// questions from round_info only.
    /// </summary>
    public BSEventMgtHeat duplicate() {
        return new BSEventMgtHeat(exportToJSON());
    }

    public override string getObjectType() {
		return OBJECT_TYPE;
	}

	public BSEventMgtAction_round getRound() {
        return __round;
    }

    /// <summary>
    /// Prefers the live round, then the snapshot, and returns false when the heat has neither.
    /// </summary>
    public bool isPartOfSession() {
        if (__round != null) {
            return __round.isSession();
        }
        if (__roundInfo != null) {
            return __roundInfo.isSession();
        }
        return false;
    }

    public BSDelegationHeatInfo getRoundInfo() {
        return __roundInfo;
    }

    public int getNbHeatsInRound() {
        if (__round != null) {
            return __round.getNbHeats();
        }
        if (__roundInfo != null) {
            return __roundInfo.getRoundNbHeats();
        }
        return 0;
    }

    /// <summary>
    /// Reads only the snapshot, even when a live round exists. Without round info it logs an error
    /// and returns an empty string.
    /// </summary>
    public string getDivisionId() {
        if (__roundInfo != null) {
            return __roundInfo.getDivisionId();
        }
		Debug.LogError("Round INFO IS EMPTY!!");
        return "";
    }

    /// <summary>
    /// Falls back to area 1, after logging an error, when there is no live round.
    /// </summary>
    public int getCompetitionArea() {
		if (__round != null) {
			return __round.getScheduleArea();
		} else {
			Debug.LogError("Round is empty!!");
		}
		return 1;
	}

	public int getRankToAdvance() {
		return __rankToAdvance;
	}

	public int getRankToBestRound() {
		return __rankToBestRound;
	}

    public string getUniversalRoundId() {
        if (__roundInfo != null) {
            return __roundInfo.getRoundUniversalId();
        }
        return "";
    }

    public string getName() {
        return BSEventMgtHeat.BuildName(__indexInRound);
    }

    /// <summary>
    /// Shows the index one-based: index 0 fills "%v" in the "common_heat_name_heat" template with
    /// "1".
    /// </summary>
    public static string BuildName(int _indexInRound) {
        return ISLocalization.LocalizeAndReplace("common_heat_name_heat", (_indexInRound+1).ToString(), "%v");
    }

    /// <summary>
    /// A single-heat round is named by the localized round name alone. Otherwise the heat name is
    /// appended, so heat index 1 of a three-heat round gives "&lt;round&gt; / &lt;heat name for
    /// 2&gt;".
    /// </summary>
    public static string BuildFullName(int _indexInRound, BSEventMgtAction_round _round) {
        string _fullName = _round.getRoundName();
        _fullName        = BSEventMgtAction_round.LocalizeName(_fullName);
        if (_round.getNbHeats() == 1) {
            return _fullName;
        } else {
            string _heatName = BuildName(_indexInRound);
            return _fullName + " / " + _heatName;
        }
    }

    /// <summary>
    /// Same rule as the overload above, but the round name is built from the given parts instead of
    /// from a round object.
    /// </summary>
    public static string BuildFullName(int _indexInRound, int _nbHeats, int _depth, string _subEvent, string _roundUniversalId, int _sessionIndex = -1, string _overrideName = "") {
        string _fullName = BSEventMgtAction_round.BuildName(_nbHeats, _depth, _subEvent, _roundUniversalId, _sessionIndex, _overrideName);
        _fullName        = BSEventMgtAction_round.LocalizeName(_fullName);
        if (_nbHeats == 1) {
            return _fullName;
        } else {
            string _heatName = BuildName(_indexInRound);
            return _fullName + " / " + _heatName;
        }
    }

    public string getRoundName() {
        if (__round != null) {
            return __round.getRoundName();
        } 
        if (__roundInfo != null) {
            return __roundInfo.getRoundName();
        }
        return "n/a";
    }

    public string getRoundId() {
        return __roundId;
    }

    /// <summary>
    /// Unlike BuildFullName, this uses the round name without localizing it and always appends the
    /// heat name, even for single-heat rounds.
    /// </summary>
    public string getFullName() {
        string _heatName = getName();

        string _roundName = "";
        if (__round != null) {
            _roundName = __round.getRoundName();
        } else if (__roundInfo != null) {
            _roundName = __roundInfo.getRoundName();
        }
        if (!string.IsNullOrEmpty(_roundName)) {
            return _roundName + " / " + _heatName;
        }
        return _heatName;
    }

    public int getIndexInRound() {
        return __indexInRound;
    }

    public int getIndexUniversal() {
        return __indexUniversal;
    }

    public DateTime getLastDurationUpdate() {
        return __lastDurationUpdate;
    }

    public float getLastDuration() {
        return __lastDuration;
    }

    public void setLastDurationUdpateToUTCNow() {
        __lastDurationUpdate = DateTime.UtcNow;
    }

    /// <summary>
    /// Rounds down, so 59.9 seconds remaining gives 59.
    /// </summary>
    public int getTimeRemainingToInt() {
        return Mathf.FloorToInt(getTimeRemaining());
    }

    /// <summary>
    /// Returns seconds. For timed heats this is the time left; when getDuration() is 0 it is the
    /// time counted up. Finished states return 0 for timed heats, and for count-up heats the count
    /// up to the finish date. Waiting or ready heats return the full duration: 20 minutes gives
    /// 1200. Paused heats return the frozen value. Running heats extrapolate from the last update
    /// to _compareTo, or to now when it is left at its default.
    /// </summary>
    public float getTimeRemaining(DateTime _compareTo = new DateTime()) {
    
        if (__status == STATUS_FINISHED || __status == STATUS_TIMER_OVER || __status == STATUS_FINISHED_PENDING) { 
            if (getDuration() == 0) {
	            return __lastDuration + getElapsedTimeFromLastUpdate(__finish);
	        }
            return 0;
        }
        
        if (__status == STATUS_WAITING || __status == STATUS_READY) { 
            return getDuration() * 60;
        }

        if (__status == STATUS_PAUSED) {
            return __lastDuration;
        }
        
        float _elapsed = getElapsedTimeFromLastUpdate(_compareTo);
        if (getDuration() == 0) {
            return __lastDuration + _elapsed;
        }

        // Running countdown: with 600 s stored at 10:00:00 and a check at 10:04:00, this gives 600
        // - 240 = 360. The result is clamped at 0 once the clock has run out.
        float _timer = __lastDuration - _elapsed;
        if (_timer < 0) { _timer = 0; }
        return _timer;
    }

    /// <summary>
    /// For timed heats, this is duration minus remaining, clamped to [0, duration]: 1200 - 360 =
    /// 840 seconds. Count-up heats already report elapsed time in getTimeRemaining, so that value
    /// is returned as is.
    /// </summary>
    public float getElapsedTime() {
        float _timeRemaining = getTimeRemaining();
        float _durationSeconds = getDuration() * 60f;
        if (_durationSeconds == 0f) {
            return _timeRemaining;
        }
        return Mathf.Clamp(_durationSeconds - _timeRemaining, 0, _durationSeconds);
    }

    /// <summary>
    /// Returns 0 when the update time was never set (default DateTime), and also when the update
    /// lies in the future, so the clock never runs backwards.
    /// </summary>
    public float getElapsedTimeFromLastUpdate(DateTime _compareTo = new DateTime()) {
        if (__lastDurationUpdate == new DateTime()) {
            return 0;
        }
        if (_compareTo == new DateTime()) {
            _compareTo     = DateTime.UtcNow;
        }
        float _elapsed  = (float)(_compareTo - __lastDurationUpdate.ToUniversalTime()).TotalSeconds;
        if (_elapsed < 0) { _elapsed = 0; }
        return _elapsed;
    }

    /// <summary>
    /// Always extends the duration in minutes. The stored seconds only grow while running or
    /// paused, since before the start the remaining time is read from the duration: adding 2
    /// minutes adds 120 s.
    /// </summary>
    public void addTime(int _minutes) {
        setDuration(getDuration() + _minutes);
        if (__status == STATUS_RUNNING || __status == STATUS_PAUSED) {
            __lastDuration 	+= _minutes * 60f;
        }
    }

    /// <summary>
    /// The duration is only overwritten for timed heats, so count-up heats keep a duration of 0 and
    /// keep counting up. While running or paused, the clock is reset to _minutes × 60 seconds as of
    /// _dateUpdate, and the scoring object receives the same values.
    /// </summary>
    public void setTime(float _minutes, DateTime _dateUpdate) {
        if (getDuration() > 0) {
            setDuration(_minutes);
        }
        if (__status == STATUS_RUNNING || __status == STATUS_PAUSED) {
            __lastDuration			= _minutes * 60f;
            __lastDurationUpdate	= _dateUpdate.ToUniversalTime();
			if (__scoring != null) {
				__scoring.setTime(__lastDuration, __lastDurationUpdate);
			}
        }
    }
    
    public DateTime getStartDate() {
        return __start;
    }
    
    public DateTime getFinishDate() {
        return __finish;
    }

    /// <summary>
    /// Minutes, taken from the scoring object. A value of 0 marks a heat with no countdown, and
    /// getTimeRemaining then counts up.
    /// </summary>
    public int getDuration() {
        if (__scoring != null) {
            return __scoring.getDuration();
        }
        return 0;
    }

    public void setDuration(float _duration) {
        if (__scoring != null) {
            __scoring.setDuration(_duration);
        }
    }

    /// <summary>
    /// A heat with a positive duration ends on its timer; one with a duration of 0 ends on its
    /// runs, as isFinishedFromRuns says.
    /// </summary>
    public bool isFinishedFromTimer() {
        return getDuration() > 0;
    }

    public bool isFinishedFromRuns() {
        return getDuration() == 0;
    }

    public bool allRunsDone() {
        return (__scoring.allRunsDone());
    }

    public bool canEnterScore() {
        return (__scoring.canEnterScore());
    }

	/// <summary>
	/// Compares the slot count with the judging maximum number of runs. Non-judging heats use 0, so
	/// any heat with at least one slot returns true.
	/// </summary>
	public bool inverseRunParticipants() {
		int _nbRunsMax = (isJudging()) ? getJudging().getNbRunsMax() : 0;
		return (getNbParticipants() > _nbRunsMax);
	}

    public int getNbParticipants() {
        return __participantsMgr.getNbParticipants();
    }

    public int getNbParticipantsValid() {
		return __participantsMgr.getNbParticipantsValid();
	}
    
    /// <summary>
    /// Also registers this heat on the participant's underlying entity through addHeat.
    /// _participant must not be null, because it is dereferenced.
    /// </summary>
    public void setParticipant(int _index, BSEventMgtHeatParticipant _participant) {
        __participantsMgr.setParticipant(_index, _participant);
        if (_participant.getParticipant() != null) {
			_participant.getParticipant().addHeat(this);
		}
    }

    public bool containsParticipant(string _participantId) {
		return __participantsMgr.containsParticipant(_participantId);
	}
 
    public BSEventMgtHeatParticipant getParticipant(int _index) {
        return __participantsMgr.getParticipant(_index);
    }

    public BSEventMgtHeatParticipant_judging getParticipant_scoring(int _index) {
        return __participantsMgr.getParticipant_scoring(_index);
    }

    public string getParticipantName(int _index) {
        return __participantsMgr.getParticipantName(_index);
    }

    public List<BSEventMgtHeatParticipant> getParticipants(bool _onlyValid = false) {
        return __participantsMgr.getParticipants(_onlyValid);
    }

    /// <summary>
    /// Returns score strings for valid participants only, in slot order.
    /// </summary>
    public List<string> getParticipantScores() {
        List<BSEventMgtHeatParticipant> _participants   = getParticipants(true);
        List<string> _scores = new List<string>();
        for (int i=0; i<_participants.Count; i++) {
            _scores.Add(_participants[i].getScoreStr());
        }
        return _scores;
    }

	public string get3rdIdFromParticipant(int _riderIndex) {
		return __participantsMgr.get3rdIdFromParticipant(_riderIndex);
	}

   
    public void forceRanks(int[] _ranks, string[] _data) {
        __participantsMgr.forceRanks(_ranks, _data);
    }

    /// <summary>
    /// Forced ranks only count once the heat is FINISHED. finish() relies on this and runs after
    /// setStatus has already stored FINISHED.
    /// </summary>
    public bool isForcedRanks() {
        if (!isFinished()) { return false; }
        return __participantsMgr.isForcedRanks();
    }

    public string[] getIds() {
        return __participantsMgr.getIds();
    }

    public int getParticipantIndex(string _userId) {
        return __participantsMgr.getParticipantIndex(_userId);
    }

    public BSEventMgtHeatParticipant findParticipant(string _participantId) {
        return __participantsMgr.findParticipant(_participantId);
    }

    /// <summary>
    /// With _userRankOrder set, the ids follow the ranking from getResult instead of slot order.
    /// Null slots and slots without a user are skipped in both cases.
    /// </summary>
    public List<string> getParticipantUserIds(bool _userRankOrder = false) {
        List<string> _userIds = new List<string>();
        List<BSEventMgtHeatParticipant> _participants   = getParticipants();
        if (_userRankOrder) {
            _participants   = getResult();
        }
        for (int i=0; i<_participants.Count; i++) {
            if (_participants[i] == null) { continue; }
            if (_participants[i].isUserEmpty()) { continue; }
            _userIds.Add(_participants[i].getUserId());
        }
        return _userIds;
    }

    public void overrideLineup(int _riderIndex, string _lineup) {
        BSEventMgtHeatParticipant _participant = getParticipant(_riderIndex);
        if (_participant != null) {
            _participant.setLineup(_lineup);
        }
    }

    public int getStatus() {
        return __status;
    }

    /// <summary>
    /// Goes back to READY and clears the start date, so the next switch to RUNNING calls start()
    /// instead of resume(). Participants are cleared before the scoring object is reset.
    /// </summary>
    public void reset() {
        
        __status                    = STATUS_READY;
        __start                     = new DateTime();

        resetParticipants();

        __scoring.reset();
    }

    public void resetParticipants(bool _rankOnly = false) {
		__participantsMgr.resetParticipants(_rankOnly);
    }

    /// <summary>
    /// Allowed moves: RUNNING from WAITING, READY or PAUSED; PAUSED and TIMER_OVER from RUNNING;
    /// FINISHED_PENDING from TIMER_OVER or RUNNING; FINISHED from those plus FINISHED_PENDING.
    /// WAITING, READY and any other value are always allowed, so PAUSED to FINISHED is refused
    /// while PAUSED to READY is accepted.
    /// </summary>
    public bool canSwitchToStatus(int _status) {
       
        switch (_status) {
            case STATUS_RUNNING: 
                return (__status == STATUS_WAITING || __status == STATUS_READY || __status == STATUS_PAUSED);
            
            case STATUS_PAUSED: 
            case STATUS_TIMER_OVER:  
                return (__status == STATUS_RUNNING);
            
            case STATUS_FINISHED_PENDING: 
                return (__status == STATUS_TIMER_OVER || __status == STATUS_RUNNING);
            
            case STATUS_FINISHED: 
                return (__status == STATUS_TIMER_OVER || __status == STATUS_RUNNING || __status == STATUS_FINISHED_PENDING);
        }
        return true;
    }

    public bool isWaiting() {
        return (__status == STATUS_WAITING);
    }

    public bool isReady() {
        return (__status == STATUS_READY);
    }

    public bool isFinished() {
        return (__status == STATUS_FINISHED);
    }

    public bool isPaused() {
        return (__status == STATUS_PAUSED);
    }

    /// <summary>
    /// Every state except WAITING, READY and FINISHED counts as active.
    /// </summary>
    public bool isActive() {
        return (__status == STATUS_RUNNING || __status == STATUS_PAUSED || __status == STATUS_TIMER_OVER || __status == STATUS_FINISHED_PENDING);
    }

    public bool isFinishedPending() {
        return (__status == STATUS_FINISHED_PENDING);
    }

    public bool isTimerOver() {
        return (__status == STATUS_TIMER_OVER);
    }

    /// <summary>
    /// Stores the new status first, then runs the matching step. This method does not check
    /// canSwitchToStatus. For RUNNING and PAUSED, _newDuration is in seconds and becomes the stored
    /// clock value. _dateUpdate is the moment of the change.
    /// </summary>
    public void setStatus(int _status, float _newDuration = 0f, DateTime _dateUpdate = new DateTime()) {
        
        int _previousStatus     = __status;
        __status                = _status;
        if (__status == STATUS_RUNNING) {
            // The first run has no start date yet and goes through start(), which seeds the clock
            // from the full duration. Later runs resume from the seconds the caller passes.
            if (__start == new DateTime()) {
                start(_dateUpdate);
            } else {
                resume(_newDuration, _dateUpdate);
            }

            getResult();
        } else if (__status == STATUS_PAUSED) {
            pause(_newDuration, _dateUpdate);
        } else if (__status == STATUS_TIMER_OVER) {
            // The scoring object is only told the timer is over when a real date is supplied.
            if (_dateUpdate != new DateTime()) {
                timerOver(_dateUpdate);
            }
            
            // running timer-based => pause => stop
            if (_previousStatus == STATUS_FINISHED) {
                resetParticipants(true);
            }
        } else if (__status == STATUS_FINISHED) {
        	// finish reads isForcedRanks, which needs the FINISHED status already stored above.
        	finish(_dateUpdate);
        	getResult();
        }
    }

    /// <summary>
    /// Sets the start date to the given moment in UTC and fills the clock with the full duration in
    /// seconds, measured from that moment. Team starters are put on court before the scoring object
    /// is started.
    /// </summary>
    protected void start(DateTime _date) {
        __start                     = _date.ToUniversalTime();
        __lastDuration 				= getDuration() * 60f;
        __lastDurationUpdate        = __start;
        setTeamStartersOnCourt();
        if (__scoring != null) {
			__scoring.start(_date);
		}
    }

	/// <summary>
	/// Decided by slot 0 alone; an empty first slot reports false.
	/// </summary>
	public bool areParticipantsTeams() {
		BSEventMgtHeatParticipant _participant	= getParticipant(0);
		return (_participant != null && _participant.isTeam());
	}

	protected void setTeamStartersOnCourt() {
		List<BSEventMgtHeatParticipant> _participants = getParticipants(true);
		for (int i=0; i<_participants.Count; i++) {
			_participants[i].setTeamStartersOnCourt();
		}
    }	

    public void setSubstitution(int _riderIndex, string _id1, string _id2) {
        BSEventMgtHeatParticipant _participant = getParticipant(_riderIndex);
        if (_participant != null) { 
            _participant.setSubstitution(_id1, _id2);
        }
    }


    /// <summary>
    /// Stores the seconds reported by the caller, not a value computed from the running clock, as
    /// of the given moment in UTC.
    /// </summary>
    protected void pause(float _duration, DateTime _date) {
    	__lastDuration              = _duration;
    	__lastDurationUpdate  		= _date.ToUniversalTime();
        if (__scoring != null) {
			__scoring.pause(_date);
		}
    }    

    /// <summary>
    /// Like pause: the clock restarts from the caller's seconds at the given moment in UTC, then
    /// the scoring object resumes.
    /// </summary>
    protected void resume(float _duration, DateTime _date) {
        __lastDuration              = _duration;
        __lastDurationUpdate  		= _date.ToUniversalTime();

        if (__scoring != null) {
			__scoring.resume(_date);
		}
    }    

    protected void timerOver(DateTime _date) {
        if (__scoring != null) {
            __scoring.over(_date);
        }
    }    

    /// <summary>
    /// Records the finish date in UTC. getTimeRemaining uses it to freeze the count-up total of
    /// heats without a duration.
    /// </summary>
    protected void finish(DateTime _date) {
        __finish                    = _date.ToUniversalTime();

        if (__scoring != null) {
            __scoring.finish(isForcedRanks());
        }
    }


    //-------------
    // RESULT
    //-------------
    // CREATE
    public static string CreateId(string _roundId, int _indexInRound) {
        // Joins the round id and the zero-based index with an underscore: "abc" and 3 give
        // "abc_3".
        return (_roundId+"_"+_indexInRound);
    }

    // GET
    public int[] getRanks() {
        int[] _ranks = new int[__participantsMgr.getNbParticipantsReal()];
        List<BSEventMgtHeatParticipant> _results = getResult();
        for (int i=0; i<_results.Count; i++) {
            if (_results[i] != null) {
                _ranks[_results[i].getIndexInHeat()] = (i+1);
            }
        }
        return _ranks;
    }

    /// <summary>
    /// The ranking comes from the scoring object, which uses the ranks that decide advancement and
    /// best round. Without scoring, this returns an empty list.
    /// </summary>
    public List<BSEventMgtHeatParticipant> getResult() {
        if (__scoring != null) { 
            return __scoring.getResult(__rankToAdvance, __rankToBestRound);
        }
        return new List<BSEventMgtHeatParticipant>();
    }
    


    public List<BSEventMgtHeatParticipant> getParticipantsCopy() {
        return __participantsMgr.getParticipantsCopy();
    }




    public int getRoundScheduleOrder() {
        if (__round != null) {
            return __round.getScheduleOrder();
        }
        return 0;
    }

    /// <summary>
    /// Negative means this heat comes first. Active heats come before inactive ones, and
    /// FINISHED_PENDING counts as inactive. Two active heats are ordered by start date. Any other
    /// pair falls back to schedule order.
    /// </summary>
    public int CompareActive(BSEventMgtHeat _bItem) {
        if (_bItem == null) { return 1; }
        if (_bItem == this) { return 0; }

        bool aActive = (isActive() && !isFinishedPending());
        bool bActive = (_bItem.isActive() && !_bItem.isFinishedPending());
        if (aActive && !bActive) { return -1; }
        if (!aActive && bActive) { return 1; }

        if (aActive && bActive) {
            DateTime aStart = getStartDate();
            DateTime bStart = _bItem.getStartDate();
            return aStart.CompareTo(bStart);
        }

        return CompareToSchedule(_bItem);
    }


    /// <summary>
    /// Applies tiebreaks in order: active heats first; then interleaving of alternating rounds;
    /// then staying in the previous heat's round; then round schedule order; then the same division
    /// and round by heat index; and last, staying in the previous heat's division or comparing
    /// division ids.
    /// </summary>
    public int CompareToSchedule(BSEventMgtHeat _bItem, BSEventMgtHeat _previousHeat = null) {
        if (_bItem == null) { return 1; }
        if (_bItem == this) { return 0; }

        bool aActive = (isActive() && !isFinishedPending());
        bool bActive = (_bItem.isActive() && !_bItem.isFinishedPending());
        if (aActive && !bActive) { 
            return -1;
        }
        if (!aActive && bActive) { 
            return 1;
        }

        // same divison but alternating rounds?
        BSEventMgtAction_round _aRound = getRound();
        BSEventMgtAction_round _bRound = _bItem.getRound();
        // Only tested one way: this round names the other as its alternate. Heats are then
        // interleaved by index, and round schedule order decides heats with the same index.
        // Example: A0, B0, A1, B1.
        if (_aRound != null && _bRound != null && _aRound.getScheduleAlternating() == _bRound.getId()) {
            int _aHeatIndex = getIndexInRound();
            int _bHeatIndex = _bItem.getIndexInRound();
            if (_aHeatIndex == _bHeatIndex) { // same index (parallel): display rounds in same order
                return getRoundScheduleOrder().CompareTo(_bItem.getRoundScheduleOrder());
            }
            return getIndexInRound().CompareTo(_bItem.getIndexInRound()); // rank in rounds then: heats: rounds: rounds: 1 1, 2 2, 3 3
        }

        // if same as previous heat => keep same order.
        if (_previousHeat != null) {
            BSEventMgtAction_round _pRound = _previousHeat.getRound();
            if (_aRound != null && _bRound != null && _pRound != null) {
                if (_aRound == _bRound && _bRound == _pRound) {
                    return getIndexInRound().CompareTo(_bItem.getIndexInRound());
                }
                if (_aRound == _pRound) {
                    return -1;
                }
                if (_bRound == _pRound) {
                    return 1;
                }
            } 

        }

        // order by round schedule order
        int _sortRound = 0; 
        // Heats without a live round are compared by round id string and placed after heats that
        // have one.
        if (_aRound == null && _bRound == null) {
            _sortRound = string.CompareOrdinal(getRoundId(), _bItem.getRoundId());
        } else if (_aRound == null) { 
            _sortRound = 1;
        } else if (_bRound == null) {
            _sortRound = -1;
        } else {
            _sortRound = _aRound.CompareToSchedule(_bRound);
        }


        // same rounds?
        if (_sortRound == 0) {
            string _aDivId = getDivisionId();
            string _bDivId = _bItem.getDivisionId();
            if (_aDivId == _bDivId) {
                // same round? (non-teams?)
                string _aRoundId = getRoundId();
                string _bRoundId = _bItem.getRoundId();
                if (_aRoundId == _bRoundId) {
                    return getIndexInRound().CompareTo(_bItem.getIndexInRound());
                }
                if (_aRound != null && _bRound == null) { return 1; }
                if (_aRound == null && _bRound != null) { return -1; }
                return _aRound.CompareTo(_bRound);
            }

            // continue with previous division?
            if (_previousHeat != null) {
                string _pDivId = _previousHeat.getDivisionId();
                if (_aDivId == _pDivId) { 
                    return -1;
                }
                if (_bDivId == _pDivId) { 
                    return 1;
                }
            }
            return _aDivId.CompareTo(_bDivId);
        }

        // else by round schedule order
        return _sortRound;
    }

    // FINISH
    public void attributeHeatPrizeMoneyAndTourPoints(int _noShowPrizeMoney, Dictionary<string, int> _noShowPoints) {
        BSEventMgtAction_round _round = getRound();
        if (_round == null) {
			Debug.LogError("Round is empty!!");
			return;
		}
        List<BSEventMgtHeatParticipant> _result       = getResult();
        List<int> _prizeMoney                               = _round.getPrizeMoney();
        List<Dictionary<string, int>> _tourPoints           = _round.getTourPoints();


         for (int i=0; i<_result.Count; i++) {
            if (_result[i] != null && !_result[i].isUserEmpty()) {
                int _rankPrizeMoney                     = _prizeMoney[i];
                Dictionary<string,int> _rankTourPoints  = _tourPoints[i];

                _result[i].getParticipant().setPrizeMoneyAndTourPoints(_rankPrizeMoney, _rankTourPoints, _result[i].getIsNoShow(), _noShowPrizeMoney, _noShowPoints);
            } 
        }
    }


    // STORIES
    public List<BSEventStory> detectStories(List<BSEventStory> _stories, BSEventDivision _division, DateTime _date) {
        List<BSEventMgtHeatParticipant> _result = getResult();
        if (_result.Count >= 2 && _result[0] != null && _result[1] != null && _result[0].getForcedRank() == -1) {   // only take into account valid results & not fake ties

            // EVENT - HEAT PERFECT
            // EVENT - HEAT DOMINATION
            // EVENT - HEAT CLOSE
            // EVENT - HEAT HIGH-SCORING
            // EVENT - HEAT COMBO!
            if (!_result[0].isJudgingEmpty() && !_result[1].isJudgingEmpty()) {

                // points difference
                float _score1           = _result[0].getJudging().getTotalPoints();
                float _score2           = _result[1].getJudging().getTotalPoints();
                float _pointDifference  = _score1 - _score2;

                // HEAT PERFECT
                if (_score1 == 20) {
                    Debug.LogError("New story: Heat perfect winner => "+_result[0].getUserId());
                    _stories.Add(BSEventStory.EventHeat_perfect(_division, _date, this, _result));
                }

                // HEAT DOMINATION
                if (_pointDifference >= 7) {
                    Debug.LogError("New story: Heat domination winner => "+_result[0].getUserId());
                    _stories.Add(BSEventStory.EventHeat_domination(_division, _date, this, _result));

                // HEAT CLOSE
                } else if (_pointDifference <= 0.5f) {
                    Debug.LogError("New story: Heat close winner => "+_result[0].getUserId());
                    _stories.Add(BSEventStory.EventHeat_close(_division, _date, this, _result));
                }

                // HEAT HIGHSCORING
                if (_score1 >= 16 && _score2 >= 16) {
                    Debug.LogError("New story: Heat highscoring winner => "+_result[0].getUserId());
                    _stories.Add(BSEventStory.EventHeat_highscoring(_division, _date, this, _result));
                }
            }

            // HEAT BUZZER-BEATER
            if (isBuzzerBeater()) {
                Debug.LogError("New story: Heat buzzer_beater winner => "+_result[0].getUserId());
                _stories.Add(BSEventStory.EventHeat_buzzer_beater(_division, _date, this, _result));
            }

            // HEAT COMBO
            bool _comboed      = true;
            for (int i=1; i<_result.Count; i++) {
                if (_result[i] != null && !_result[i].isUserEmpty()) {
                    if (!_result[i].isJudgingEmpty()) {
                        if (_result[i].getJudging().getNeed1() <= 10) {
                            _comboed               = false;
                            break;
                        }
                    } else {
                        _comboed               = false;
                    }
                }

            }
            if (_comboed) {
                Debug.LogError("New story: comboed winner => "+_result[0].getUserId());
                _stories.Add(BSEventStory.EventHeat_comboed(_division, _date, this, _result));
            }
        

            // EVENT - RUN PERFECT
            for (int j=0; j<_result.Count; j++) {
                if (_result[j] != null && !_result[j].isUserEmpty() && !_result[j].isJudgingEmpty()) {
                    List<BSEventMgtHeatRun> _runs   = _result[j].getJudging().getRuns();
                    for (int i=0; i<_runs.Count; i++) {
                        if (_runs[i].getScore() == 10) {
                            Debug.LogError("New story: perfect run => "+_result[j].getUserId());
                            _stories.Add(BSEventStory.EventRun_perfect(_division, _date, this, _result[j], _runs[i].getIndex()));
                        }
                    }
                }
            }
        }
        return _stories;
    }

    public static BSEventMgtHeat CreateHeatForRound(BSEventMgtAction_round _round, int _indexInRound, int _universalIndex, BSApp.Sport _sport)
    {
        if (_round == null) { return null; }
        return new BSEventMgtHeat(_round, _indexInRound, _universalIndex, _sport);
    }

    /// <summary>
    /// The list is stored as given, not copied; getParticipantSeed returns null when no list is set
    /// or the index falls outside it.
    /// </summary>
    public void setParticipantSeeds(List<BSEventMgtActionSeed> _seeds) {
        __seeds = _seeds;
    }

    public BSEventMgtActionSeed getParticipantSeed(int _index) {
        if (__seeds == null) { return null; }
        if (_index < 0 || _index >= __seeds.Count) { return null; }
        return __seeds[_index];
    }

}
