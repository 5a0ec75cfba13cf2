/*
 * Scores a workout heat from rules that describe its stages. Progress is recorded directly on each
 * participant's workout scoring, and the clock and lifecycle overrides do nothing. Rules can
 * arrive from a rules object, a copy or JSON, and every path ends in initRules, which loads the
 * rules and then rebuilds the stage list so the two stay in step. Per-rider actions resolve the
 * index to a participant's workout record, change it and call refreshResult. getResult orders
 * participants by CompareTo_workout and hands out ranks, while allRunsDone and getNbStagesTodo
 * read each participant's current stage index.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSEventMgtHeatMgrScoring_workout : BSEventMgtHeatMgrScoring {
    /// <summary>
    /// The scorer's own rules instance. This class never reassigns it; initRules fills it from
    /// JSON, so a rules object passed in is not kept by reference.
    /// </summary>
    protected BSEventMgtScoringRules_workout                __rules = new BSEventMgtScoringRules_workout();
    /// <summary>
    /// Derived from __rules by buildStageItems. Its count is the stage total for non-AMRAP workouts
    /// and the bound for stage lookups.
    /// </summary>
    protected List<BSEventMgtWorkoutStageItem>              __stageItems = new List<BSEventMgtWorkoutStageItem>();

    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtHeatMgrScoring_workout(BSEventMgtHeat _heat, BSEventMgtScoringRules _rules) : base(_heat, _rules) {
    }

    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtHeatMgrScoring_workout(BSEventMgtHeat _heat, JSONObject _json) : base(_heat, _json) {

    }

    //----------------------------------------------------------------------------------------------------------
    public override bool isWorkout() {
        return true;
    }


    //----------------------------------------------------------------------------------------------------------
    protected override void initFromRules(BSEventMgtScoringRules _rules) {
        BSEventMgtScoringRules_workout rules = _rules as BSEventMgtScoringRules_workout;

        if (rules != null) {
            // Goes through the rules' JSON export so the state lands in this scorer's own rules
            // object. A rules object of another kind is ignored.
            initRules(rules.exportRulesToJSON());
        }
    }


    //----------------------------------------------------------------------------------------------------------
    protected override void initFromCopy(BSEventMgtHeatMgrScoring _copy) {
        // Takes only the rules of the other scorer, read from its exported rules JSON.
        initFromJSON(_copy.exportRulesToJSON());
    }

    //----------------------------------------------------------------------------------------------------------
    public override void initFromJSON(JSONObject _json) {
        initRules(_json);
    }

    //----------------------------------------------------------------------------------------------------------
    protected void initRules(JSONObject _json) {
        __rules.initFromJSON(_json);

        // Stage items must be rebuilt after every rules load; otherwise getStageAtIndex and
        // allRunsDone would keep using the earlier stage list.
        buildStageItems();
    }

    //----------------------------------------------------------------------------------------------------------
    protected void buildStageItems() {
        __stageItems = __rules.buildStageItems();
    }


    //----------------------------------------------------------------------------------------------------------
    public void overrideRules() {
        // Pushes the current stage count and maximum rounds onto each participant that has workout
        // scoring. Null slots and other scoring kinds are skipped.
        List<BSEventMgtHeatParticipant> participants = getParticipants(false);
        for (int i = 0; i < participants.Count; i++) {
            if (participants[i] != null && !participants[i].isWorkoutEmpty()) {
                participants[i].getWorkout().setRules(__rules.getNbStages(),__rules.getNbRoundsMax());
            }
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtWorkoutStageItem getStageAtIndex(int _index) {

        // Out-of-range indexes, including any index into an empty stage list, return null instead
        // of throwing.
        if (_index < 0 || _index>= __stageItems.Count) {
            return null;
        }

        return __stageItems[_index];
    }


    //----------------------------------------------------------------------------------------------------------
    public bool isStageIndexLast(int _index) {
        // With three stages only index 2 is last; with no stages the comparison is against -1.
        return (_index == __stageItems.Count - 1);
    }


    //----------------------------------------------------------------------------------------------------------
    public override JSONObject exportToJSON(JSONObject _json) {
        _json = base.exportToJSON(_json);
        // Rule fields are written into the same object after the base fields.
        _json = __rules.exportToJSON(_json);

        return _json;
    }

    //----------------------------------------------------------------------------------------------------------
    public override int getDuration() {
        return __rules.getHeatDuration();
    }

    //----------------------------------------------------------------------------------------------------------
    public int getPenaltyTime() {
        return __rules.getPenaltyTime();
    }


    //----------------------------------------------------------------------------------------------------------
    public int getNbStagesTodo() {

        // We need to know how many stages may occur
        if (__rules.isAMRAP()) {
            // AMRAP workouts have no fixed stage count, so the count is the furthest stage any
            // participant has reached. For example, current indexes 2, 5 and 3 give 5, and no
            // workout participants give 0.
            int maxStageIndex = 0;
            List<BSEventMgtHeatParticipant> participants = getParticipants(true);

            for (int i = 0; i < participants.Count; i++) {
                if (!participants[i].isWorkoutEmpty()) {
                    int stageIndex = participants[i].getWorkout().getCurrentIndex();
                    if (stageIndex > maxStageIndex) {
                        maxStageIndex = stageIndex;
                    }
                }                
            }
            return maxStageIndex;
        }


        // Else, easy! All stages are known in advance
        return __stageItems.Count;
    }

    //----------------------------------------------------------------------------------------------------------
    public override bool allRunsDone() {

        int nbStages = __stageItems.Count;

        List<BSEventMgtHeatParticipant> participants = getParticipants(false);

        int nbDone = 0;
        for (int i = 0; i < participants.Count; i++) {
            if ( participants[i]!=null && !participants[i].isUserEmpty() && !participants[i].isWorkoutEmpty()) {
                // An eliminated participant counts as done at whatever stage it stopped.
                if (participants[i].getWorkout().isEliminated()) {
                    nbDone++;
                }
                else {
                    // An active participant whose current index is still below the stage count
                    // ends the check with false at once.
                    int index = participants[i].getWorkout().getCurrentIndex();
                    if (index < nbStages)
                        return false;

                    // Finished participants add their index, so nbDone stays 0 only when no
                    // eligible participant exists, or when there are no stages and every index is
                    // 0.
                    nbDone += index;
                    
                }                
            }
        }


        // Example with three stages: one eliminated rider and one rider at index 3 give nbDone 4
        // and true, while a heat with no active workout participants gives 0 and false.
        if (nbDone == 0) {
            return false;
        }
        return true;
    }


    //----------------------------------------------------------------------------------------------------------
    public override void start(DateTime _date) {}

    //----------------------------------------------------------------------------------------------------------
    public override void pause(DateTime _date) { }

    //----------------------------------------------------------------------------------------------------------
    public override void resume(DateTime _date) { }

    //----------------------------------------------------------------------------------------------------------
    public override void over(DateTime _date) { }

    //----------------------------------------------------------------------------------------------------------
    public override void setTime(float _secs, DateTime _dateUpdate) {}

    //----------------------------------------------------------------------------------------------------------
    public override void reset() { }

    //----------------------------------------------------------------------------------------------------------
    public override void finish(bool _isForcedRanks) { }

    //----------------------------------------------------------------------------------------------------------
    public override List<BSEventMgtHeatParticipant> getResult(int _rankToAdvance, int _rankToBestRound) {

        List<BSEventMgtHeatParticipant> result = getParticipantsCopy();
        // The arguments are swapped, so the order is descending by CompareTo_workout. The
        // participant that compares greater comes first, which on a tie puts the lower heat index
        // first.
        SortEmptyLast(result, (_a, _b) => _b.CompareTo_workout(_a));

        // Real users get ranks counting up from 1 in sorted order, and empty slots count down from
        // the list size, including any null slots. For example, five entries with three real users
        // and two empty slots get 1, 2, 3 and then 5, 4.
        int rankEmpty = result.Count;
        int rankReal = 1;
        for (int i = 0; i < result.Count; i++) {
            if (result[i] != null) {
                if (result[i].isUserEmpty()) {
                    result[i].setRank(rankEmpty);
                    rankEmpty--;
                } else {
                    // setRank is ignored for forced ranks, so those entries keep their forced
                    // value while the counter still advances.
                    result[i].setRank(rankReal);
                    rankReal++;
                }
            }
        }

        return result;
    }


    //----------------------------------------------------------------------------------------------------------
    protected BSEventMgtHeatParticipant_workout getParticipantWorkout(int _riderIndex) {
        BSEventMgtHeatParticipant participant = getParticipant(_riderIndex);

        // Missing, user-less or non-workout participants return null, so every workout_ action
        // does nothing for them.
        if (participant == null) {
            return null;
        }

        if (participant.isUserEmpty()) {
            return null;
        }

        if (participant.isWorkoutEmpty()) {
            return null;
        }

        return participant.getWorkout();
    }

    //----------------------------------------------------------------------------------------------------------
    public void workout_next(int _riderIndex, int _stageIndex, float _time, int _nbReps) {

        BSEventMgtHeatParticipant_workout participant = getParticipantWorkout(_riderIndex);

        if (participant != null) {
            // Records the reps and time reached at the given stage, then refreshes the result.
            participant.addCheckpoint(_stageIndex,_nbReps,_time);
            refreshResult();
        }
    }


    //----------------------------------------------------------------------------------------------------------
    public void workout_previous(int _riderIndex) {

        BSEventMgtHeatParticipant_workout participant = getParticipantWorkout(_riderIndex);

        if (participant != null) {
            participant.previousCheckpoint();
            refreshResult();
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public void workout_addTimePenalty(int _riderIndex, int _value) {

        BSEventMgtHeatParticipant_workout participant = getParticipantWorkout(_riderIndex);

        if (participant != null) {
            participant.addTimePenalty(_value);
            refreshResult();
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public void workout_delTimePenalty(int _riderIndex, int _value) {

        BSEventMgtHeatParticipant_workout participant = getParticipantWorkout(_riderIndex);

        if (participant != null) {
            participant.delTimePenalty(_value);
            refreshResult();
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public void workout_eliminate(int _riderIndex) {

        BSEventMgtHeatParticipant_workout participant = getParticipantWorkout(_riderIndex);

        if (participant != null) {
            // Elimination and restore only flip the flag. allRunsDone counts an eliminated
            // participant as done whatever its stage.
            participant.setEliminated(true);
            refreshResult();
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public void workout_restore(int _riderIndex) {

        BSEventMgtHeatParticipant_workout participant = getParticipantWorkout(_riderIndex);

        if (participant != null) {
            participant.setEliminated(false);
            refreshResult();
        }
    }


    //----------------------------------------------------------------------------------------------------------
    public void workout_finish(int _riderIndex, int _nbReps, float _time, float _timeTieBreaker) {

        BSEventMgtHeatParticipant_workout participant = getParticipantWorkout(_riderIndex);

        if (participant != null) {
            // Stores the final reps, time and tie-break time on the workout record; ordering is
            // left to CompareTo_workout in getResult.
            participant.setFinal(_nbReps,_time,_timeTieBreaker);
            refreshResult();
        }
    }


    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtScoringRules_workout getRules() { return __rules; }
}
