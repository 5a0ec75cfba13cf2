/*
 * Provides the common base for a heat participant's score, which comes in four kinds: timing,
 * workout, bvaldador and judging. CreateScoring reads a JSON object, picks the kind and builds the
 * matching subclass, and that subclass's constructor loads the data through the abstract
 * initFromJSON. A subclass reports its kind by overriding one of the is... checks, and
 * getScoringType maps that back to the enum. exportToJSON writes the kind as "scoring_type", so
 * passing the exported object back to CreateScoring builds the same subclass.
 */
using System.Collections.Generic;

public abstract class BSEventMgtHeatParticipantScoring {

	//	import / export

	public BSEventMgtHeatParticipantScoring() {
	}

	/// <summary>
	/// The virtual call runs the subclass's initFromJSON before the subclass constructor body.
	/// Subclass field initializers have already run by then, so any value the loader reads replaces
	/// them.
	/// </summary>
	public BSEventMgtHeatParticipantScoring( JSONObject _json) {
		initFromJSON( _json);
	}

	/// <summary>
	/// The checks run in a fixed order and judging is the fallback. A subclass that answers false
	/// to all three is reported as judging, whatever isJudging returns.
	/// </summary>
	public BSEventMgtScoringRules.ScoringType getScoringType() {
		if ( isTiming()) {
			return BSEventMgtScoringRules.ScoringType.timing;
		}
		if ( isWorkout()) {
			return BSEventMgtScoringRules.ScoringType.workout;
		}
		if ( isBvaldaDor()) {
			return BSEventMgtScoringRules.ScoringType.bvaldador;
		}
		return BSEventMgtScoringRules.ScoringType.judging;
	}

	public virtual JSONObject exportToJSON( JSONObject _json) {

		BSEventMgtScoringRules.ScoringType scoringType = getScoringType();
		_json.AddField( "scoring_type", scoringType.ToString());
		return _json;
	}

	public abstract void initFromJSON( JSONObject _json);

	//	main
	public virtual bool isJudging() {
		return false;
	}

	public virtual bool isTiming() {
		return false;
	}

	public virtual bool isWorkout() {
		return false;
	}

	public virtual bool isBvaldaDor() {
		return false;
	}

	public virtual void setForcedRank( int _rank, string _moreData = "") {
	}

	public abstract void reset();

	public virtual string getForcedScoreStr() {
		return "--";
	}

	/// <summary>
	/// With no "scoring_type", a "scores" or "jersey_color" field selects judging, and any other
	/// object is treated as timing. An empty object therefore yields a timing participant with
	/// default values.
	/// </summary>
	public static BSEventMgtHeatParticipantScoring CreateScoring( JSONObject _json) {

		BSEventMgtScoringRules.ScoringType scoringType = BSEventMgtScoringRules.ScoringType.judging;

		if ( _json.HasField("scoring_type")) {
			// An unrecognized string leads to whatever StringToScoringType returns, and anything
			// that is not timing, workout or bvaldador becomes judging.
			scoringType = BSEventMgtScoringRules.StringToScoringType( ISAWS.GetValueFromJSON( _json, "scoring_type", ""));
		}
		else if ( _json.HasField("scores") || _json.HasField("jersey_color")) {	//	no scoring type stored: guess from the fields present
			scoringType = BSEventMgtScoringRules.ScoringType.judging;
		}
		else {
			scoringType = BSEventMgtScoringRules.ScoringType.timing;
		}

		if ( scoringType == BSEventMgtScoringRules.ScoringType.timing) {
			return new BSEventMgtHeatParticipant_timing( _json);
		}
		if ( scoringType == BSEventMgtScoringRules.ScoringType.workout) {
			return new BSEventMgtHeatParticipant_workout( _json);
		}
		if ( scoringType == BSEventMgtScoringRules.ScoringType.bvaldador) {
			return new BSEventMgtHeatParticipant_bvaldador( _json);
		}
		return new BSEventMgtHeatParticipant_judging( _json);
	}

	/// <summary>
	/// The base version ignores the filter and returns a new empty list.
	/// </summary>
	public virtual List<string> getAllRuns( string _idPlayerFilter = "") {
		return new List<string>();
	}
}
