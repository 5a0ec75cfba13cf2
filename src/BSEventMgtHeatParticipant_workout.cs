/*
 * Tracks a workout participant's progress as a list of checkpoints, each holding reps and a time,
 * plus optional final values that take precedence once set. setRules fixes the size of a complete
 * workout as stages per round times rounds. addCheckpoint and previousCheckpoint grow and shrink
 * the list, and getNextCheckpoint and isCompleted compare its length with that size. getNbReps and
 * getTime prefer the final values and otherwise sum the checkpoint reps or take the last
 * checkpoint's time from start, with the penalty added to the time. CompareTo ranks on those two
 * results and then the tie-break time, and getScoreFromData formats them for display.
 */
using System;
using System.Collections.Generic;

public class BSEventMgtHeatParticipant_workout : BSEventMgtHeatParticipantScoring {

	protected List<BSEventMgtWorkoutCheckpoint> __checkpoints = new List<BSEventMgtWorkoutCheckpoint>();

	/// <summary>
	/// -1 marks a final value as unset, and the getters then fall back to the checkpoints.
	/// </summary>
	protected int __finalReps = -1;
	protected float __finalTime = -1;
	protected float __finalTimeTieBreaker;
	protected int __timePenalty;
	protected bool __isEliminated;
	protected int __nbStagesPerRound;
	protected int __nbRoundsMax;

	//	creation / destruction

	public BSEventMgtHeatParticipant_workout() : base() {
	}

	public BSEventMgtHeatParticipant_workout(JSONObject _json) : base(_json) {
	}

	public override bool isWorkout() {
		return true;
	}

	//	import / export

	public override void initFromJSON(JSONObject _json) {

		__finalReps = ISAWS.GetValueFromJSONToInt(_json, "reps", 0);
		__finalTime = ISAWS.GetValueFromJSONToFloat(_json, "time", 0f);
		__finalTimeTieBreaker = ISAWS.GetValueFromJSONToFloat(_json, "time_tie", 0f);
		__timePenalty = ISAWS.GetValueFromJSONToInt(_json, "time_penalty", 0);
		// Only the value 1 marks the participant as eliminated.
		__isEliminated = ISAWS.GetValueFromJSONToInt(_json, "is_eliminated", 0) == 1;
		__nbStagesPerRound = ISAWS.GetValueFromJSONToInt(_json, "nb_stages", 0);
		__nbRoundsMax = ISAWS.GetValueFromJSONToInt(_json, "nb_rounds", 0);

		// Clearing first means reloading the same object does not keep the old checkpoints.
		__checkpoints.Clear();
		if (_json.HasField("checkpoints")) {
			List<JSONObject> aList = _json.GetField("checkpoints").list;
			for (int i = 0; i < aList.Count; i++) {
				BSEventMgtWorkoutCheckpoint aScore = new BSEventMgtWorkoutCheckpoint(aList[i]);
				__checkpoints.Add( aScore);
			}
		}
	}

	public override JSONObject exportToJSON(JSONObject _json) {

		_json = base.exportToJSON(_json);
		_json.AddField( "reps", __finalReps);
		_json.AddField( "time", __finalTime.ToString());
		_json.AddField( "time_tie", __finalTimeTieBreaker.ToString());
		_json.AddField( "time_penalty", __timePenalty);
		_json.AddField( "is_eliminated", __isEliminated ? "1" : "0");
		_json.AddField( "nb_stages", __nbStagesPerRound);
		_json.AddField( "nb_rounds", __nbRoundsMax);

		// Null entries are skipped on export, so they are gone after a reload.
		JSONObject _jsonAllCheckpoints = new JSONObject(JSONObject.Type.ARRAY);
		for (int i=0; i<__checkpoints.Count; i++) {
			if ( __checkpoints[i] != null) {
				JSONObject _jsonCheckpoint = __checkpoints[i].exportToJSON();
				_jsonAllCheckpoints.Add( _jsonCheckpoint);
			}
		}
		_json.AddField( "checkpoints", _jsonAllCheckpoints);
		return _json;
	}

	//	main

	public override void reset() {
		// The stage and round counts survive a reset; only the results are cleared.
		__checkpoints.Clear();
		__finalReps = -1;
		__finalTime = -1;
		__finalTimeTieBreaker = -1;
		__timePenalty = 0;
		__isEliminated = false;
	}

	public void setRules( int _nbStages, int _nbRounds) {
		__nbStagesPerRound = _nbStages;
		__nbRoundsMax = _nbRounds;
	}

	/// <summary>
	/// Returns the index the next checkpoint would take, or -1 once the list holds stages × rounds
	/// entries. A round count of 0 means there is no limit. With 3 stages and 2 rounds there are 6
	/// slots, so 4 checkpoints return 4 and 6 return -1.
	/// </summary>
	public int getNextCheckpoint() {

		int iNbCheckpoints = __checkpoints.Count;
		if ( __nbRoundsMax == 0) {
			return iNbCheckpoints;
		}
		int iNbMax = __nbRoundsMax * __nbStagesPerRound;
		if ( iNbCheckpoints < iNbMax) {
			return iNbCheckpoints;
		}
		return -1;
	}

	/// <summary>
	/// Returns true exactly when getNextCheckpoint would return -1.
	/// </summary>
	public bool isCompleted() {
		if ( __nbRoundsMax == 0) {
			return false;
		}
		int iNbCheckpoints = __checkpoints.Count;
		int iNbMax = __nbRoundsMax * __nbStagesPerRound;
		if ( iNbCheckpoints >= iNbMax) {
			return true;
		}
		return false;
	}

	/// <summary>
	/// Missing slots up to _index are filled with empty checkpoints. Writing index 5 into a list of
	/// 2 adds four entries, indices 2 to 5, and scores only the last one. A negative index is
	/// ignored.
	/// </summary>
	public void addCheckpoint( int _index, int _nbReps, float _time) {

		if ( _index < 0) return;

		while ( _index >= __checkpoints.Count) {
			__checkpoints.Add( new BSEventMgtWorkoutCheckpoint());
		}
		__checkpoints[ _index].setScore( _nbReps, _time);
	}

	/// <summary>
	/// Drops only the last entry, and does nothing on an empty list.
	/// </summary>
	public void previousCheckpoint() {

		if ( __checkpoints.Count > 0) {
			__checkpoints.RemoveAt( __checkpoints.Count -1);
		}
	}

	public void addTimePenalty( int _value) {
		__timePenalty += _value;
	}

	/// <summary>
	/// The penalty never goes below 0, so removing 30 from 20 leaves 0.
	/// </summary>
	public void delTimePenalty( int _value) {
		__timePenalty -= _value;
		if ( __timePenalty < 0) {
			__timePenalty = 0;
		}
	}

	public bool isEliminated() {
		return __isEliminated;
	}

	public void setEliminated( bool _eliminated) {
		__isEliminated = _eliminated;
	}

	public int getNbReps() {

		if ( __finalReps >= 0) {
			return __finalReps;
		}
		return getNbRepsFromCheckpoints();
	}

	public int getNbRepsFromCheckpoints() {

		int _nbReps = 0;
		for ( int i=0; i<__checkpoints.Count; i++) {
			_nbReps += __checkpoints[i].getNbReps();
		}
		return _nbReps;
	}

	/// <summary>
	/// Returns the final reps not covered by the checkpoints, clamped at 0. A final value of 50
	/// with checkpoints summing to 42 gives 8, and an unset or zero final value gives 0.
	/// </summary>
	public int getNbRepsFinalDifference() {

		if ( __finalReps <= 0) {
			return 0;
		}
		int _nbReps = getNbRepsFromCheckpoints();
		int _diff = __finalReps - _nbReps;
		if ( _diff < 0) {
			_diff = 0;
		}
		return _diff;
	}

	/// <summary>
	/// Uses the final time if set, else the last checkpoint's time from start, or 0 when there are
	/// no checkpoints. The penalty is then added, so a last checkpoint at 120 with a penalty of 10
	/// gives 130.
	/// </summary>
	public float getTime() {

		float _time = 0;
		if ( __finalTime >= 0) {
			_time = __finalTime;
		}
		else if ( __checkpoints.Count > 0) {
			_time = __checkpoints[ __checkpoints.Count -1].getDTFromStart();
		}
		_time += __timePenalty;
		return _time;
	}

	public int getTimePenalty() {
		return __timePenalty;
	}

	public float getTimeTieBreaker() {
		return __finalTimeTieBreaker;
	}

	public int getCurrentIndex() {
		return __checkpoints.Count;
	}

	public int getLastIndexDone() {
		return __checkpoints.Count -1;
	}

	/// <summary>
	/// Reps and time that are zero or less are stored as -1, so the getters fall back to the
	/// checkpoints. A tie-break of zero or less is stored as 0.
	/// </summary>
	public void setFinal( int _nbReps, float _time, float _timeTieBreaker) {
		if ( _nbReps <= 0) {
			_nbReps = -1;
		}
		if ( _time <= 0) {
			_time = -1;
		}
		if ( _timeTieBreaker <= 0) {
			_timeTieBreaker = 0;
		}
		__finalReps = _nbReps;
		__finalTime = _time;
		__finalTimeTieBreaker = _timeTieBreaker;
	}

	/// <summary>
	/// Returns 1 when this participant ranks higher: more reps first, then a lower total time
	/// including penalty, then a lower tie-break time. For example, 40 reps at 300 against 40 reps
	/// at 320 returns 1, and any participant ranks above null.
	/// </summary>
	public int CompareTo( BSEventMgtHeatParticipant_workout _bItem) {
		if ( _bItem == null) {
			return 1;
		}
		if ( System.Object.ReferenceEquals( this, _bItem)) {
			// Comparing a participant with itself returns 0.
			return 0;
		}

		int myReps = getNbReps();
		int otherReps = _bItem.getNbReps();

		if ( myReps == otherReps) {

			float myTime = getTime();
			float otherTime = _bItem.getTime();

			if ( myTime == otherTime) {

				float myTieBreakerTime = getTimeTieBreaker();
				float otherTieBreakerTime = _bItem.getTimeTieBreaker();

				if ( myTieBreakerTime == otherTieBreakerTime) {
					return 0;
				}
				if ( myTieBreakerTime < otherTieBreakerTime) {
					return 1;
				}
				return -1;
			}
			if ( myTime < otherTime) {
				return 1;
			}
			return -1;
		}
		if ( myReps > otherReps) {
			return 1;
		}
		return -1;
	}

	/// <summary>
	/// Any unknown data type falls through to the rep count, as "reps" does. "stage" gives the last
	/// filled index, which is -1 when there are no checkpoints.
	/// </summary>
	public string getScoreFromData( string _dataType) {

		switch ( _dataType) {
		case "time": return BSRaceModel.OutputTime( getTime(), false, false, true);
		case "penalty_time": return __timePenalty.ToString();
		case "tie_breaker": return BSRaceModel.OutputTime( getTimeTieBreaker(), false, false, true);
		case "stage": return getLastIndexDone().ToString();
		default: case "reps": return getNbReps().ToString();
		}
	}
}
