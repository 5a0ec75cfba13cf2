/*
 * Runs a timed heat by feeding its participants into a race model and turning that model's ranking
 * back into heat ranks. Settings (lap count, DNF threshold, race type) come from scoring rules,
 * from another timing scorer or from JSON, and are written back under the same keys. start has to
 * run before laps are recorded. It resets the model, chooses qualification or race mode, registers
 * the participants under one division class and starts the clock. Each lap, split or forced value
 * is keyed by the rider's third-party id and is followed by refreshResult so heat results track
 * the model.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

//----------------------------------------------------------------------------------------------------------
public class BSEventMgtHeatMgrScoring_timing : BSEventMgtHeatMgrScoring
//----------------------------------------------------------------------------------------------------------
{
    /// <summary>
    /// Race type from the rules. The value best selects qualification mode and fastest-lap ranking;
    /// every other value gives a lap race ranked on total time.
    /// </summary>
    protected BSEventMgtScoringRules_timing.Type    __raceType;
    /// <summary>
    /// Created with the scorer and not reassigned in this class, so its methods use it without a
    /// null check. initFromCopy merges into it rather than swapping it.
    /// </summary>
    protected BSRaceModelCtrl                       __raceModel = new BSRaceModelCtrl();
    /// <summary>
    /// Both this and the DNF threshold default to 1. They keep that value when initFromRules
    /// receives rules that are not timing rules.
    /// </summary>
    protected int                                   __nbLaps = 1;
    protected int                                   __dnfThreshold = 1;
                                                   

    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtHeatMgrScoring_timing(BSEventMgtHeat _heat,BSEventMgtScoringRules _rules) : base(_heat,_rules) {

    }

    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtHeatMgrScoring_timing(BSEventMgtHeat _heat, JSONObject _json) : base(_heat, _json) {

    }

    //----------------------------------------------------------------------------------------------------------
    public BSRaceModelCtrl getCtrl() {
        return __raceModel;
    }


    //----------------------------------------------------------------------------------------------------------
    public override bool isTiming() {
        return true;
    }


    //----------------------------------------------------------------------------------------------------------
    protected override void initFromRules(BSEventMgtScoringRules _rules) {
        // A rules object of another kind fails the as cast, leaving laps, threshold and race type
        // untouched.
        BSEventMgtScoringRules_timing rules = _rules as BSEventMgtScoringRules_timing;

        if (rules != null) {
            __nbLaps = rules.getNbLaps();
            __dnfThreshold = rules.getDNFThreshold();
            __raceType = rules.getRaceType();
        }
    }


    //----------------------------------------------------------------------------------------------------------
    protected override void initFromCopy(BSEventMgtHeatMgrScoring _copy) {
        BSEventMgtHeatMgrScoring_timing copy = _copy as BSEventMgtHeatMgrScoring_timing;

        if (copy != null) {
            __nbLaps = copy.getNbLaps();
            __dnfThreshold = copy.getDNFThreshold();
            __raceType = copy.getRaceType();

            // Merges the copy's race model into the existing model instead of taking over the
            // copy's reference.
            __raceModel.merge(copy.getRaceModel());
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public override void initFromJSON(JSONObject _json) {
        // A missing nb_laps or dnf_threshold falls back to 1, matching the field defaults. These
        // keys mirror the ones written by exportToJSON.
        __nbLaps = ISAWS.GetValueFromJSONToInt(_json,"nb_laps",1);
        __dnfThreshold = ISAWS.GetValueFromJSONToInt(_json, "dnf_threshold", 1);
        // race_type is stored as the enum name (see exportToJSON) and parsed back through
        // StringToType.
        __raceType = BSEventMgtScoringRules_timing.StringToType(ISAWS.GetValueFromJSON(_json,"race_type",""));

        __raceModel.initFromJSON(_json.GetField("race_model"));
    }


    //----------------------------------------------------------------------------------------------------------
    public override JSONObject exportToJSON(JSONObject _json) {        
        // Base fields go in first, then the timing fields are added to the same object, so one
        // JSON holds both and initFromJSON can read it back.
        _json = base.exportToJSON(_json);

        _json.AddField("nb_laps",__nbLaps);
        _json.AddField("dnf_threshold", __dnfThreshold);
        _json.AddField("race_type",__raceType.ToString());
        _json.AddField("race_model",__raceModel.exportToJSON());

        return _json;
    }


    //----------------------------------------------------------------------------------------------------------
    public BSRaceModelCtrl getRaceModel() {
        return __raceModel;
    }


    //----------------------------------------------------------------------------------------------------------
    public int getNbLaps() {
        return __nbLaps;
    }


    //----------------------------------------------------------------------------------------------------------
    public int getCurrentLap() {
        return __raceModel.getCurrentLap();
    }


    //----------------------------------------------------------------------------------------------------------
    public int getDNFThreshold() {
        return __dnfThreshold;
    }

    //----------------------------------------------------------------------------------------------------------
    public BSEventMgtScoringRules_timing.Type getRaceType() {
        return __raceType;
    }


    //----------------------------------------------------------------------------------------------------------
    public string getFlag() {
        return __raceModel.getFlag();
    }

    //----------------------------------------------------------------------------------------------------------
    public BSRaceModel.Sort getRaceSort() {
        // Example: a best-type heat (qualification) ranks riders by their fastest lap, while any
        // other race type ranks them by total time.
        if (__raceType == BSEventMgtScoringRules_timing.Type.best) {
            return BSRaceModel.Sort.fastest;
        }
        //else
        return BSRaceModel.Sort.total;
    }



    //----------------------------------------------------------------------------------------------------------
    public override void reset() {
        __raceModel.reset();        
    }
    

    //----------------------------------------------------------------------------------------------------------
    public override void start(DateTime _date) {
        Debug.LogError("START TIMING!!!");

        // The reset comes first so laps and participants from an earlier start do not carry over
        // into the new race.
        __raceModel.reset();

        // The mode must be set before participants are added and before startRace. Only race mode
        // receives the lap count and DNF threshold.
        if (__raceType == BSEventMgtScoringRules_timing.Type.best) {
            __raceModel.setType_qualification();
        }
        else {
            __raceModel.setType_race(__nbLaps,__dnfThreshold);
        }

        initParticipantsToModel();

        __raceModel.startRace(_date);        
    }

    //----------------------------------------------------------------------------------------------------------
    protected void initParticipantsToModel() {

        // All participants go into a single class whose id and label are both the division id.
        // getResult later asks for the ranking of that same class.
        string divisionId = getDivisionId();
        __raceModel.addClass(divisionId,getDivisionId());

        List<BSEventMgtHeatParticipant> participants = getParticipants(true);

        Debug.LogError("Init race with " + participants.Count + " participants");
        for (int i = 0;i< participants.Count;i++) {
            if (participants[i] != null) {
                // Names are taken in full form without the (#id) suffix. The third-party id
                // becomes the racer id that addLap and the other per-rider methods look up later.
                __raceModel.addParticipant(participants[i].getParticipant3rdPartyId(),participants[i].getName(false,false),divisionId,participants[i].getCountryCode());
            } else {
                // A null slot is logged and skipped, so the model can hold fewer racers than the
                // participant list.
                Debug.LogError("Participant " + i + " is null!!");
            }
        }
    }


    //----------------------------------------------------------------------------------------------------------
    public override void setTime(float _secs, DateTime _dateUpdate) {
        __raceModel.setTime(_secs, _dateUpdate);
    }

    //----------------------------------------------------------------------------------------------------------
    public override void pause(DateTime _date) {
        __raceModel.pauseRace(_date);
    }


    //----------------------------------------------------------------------------------------------------------
    public override void resume(DateTime _date) {
        __raceModel.resumeRace(_date);
    }
    

    //----------------------------------------------------------------------------------------------------------
    public override void over(DateTime _date) {
        __raceModel.flagFinish(_date);
    }
    

    //----------------------------------------------------------------------------------------------------------
    public override void finish(bool _isForcedRanks) {
        __raceModel.finishRace();
    }



    //----------------------------------------------------------------------------------------------------------
    public void changeFlag(string _flag) {
        __raceModel.setFlag(_flag);
    }
    

    //----------------------------------------------------------------------------------------------------------
    public void addLap(int _riderIndex, int _runIndex, float _time, bool _isBest) {

        // The rider index is turned into the third-party id used when the racer was registered.
        // With an empty id there is nothing to look up, so the lap is only logged and dropped.
        string raceId = get3rdIdFromParticipant(_riderIndex);
        if (!string.IsNullOrEmpty(raceId)) {
            __raceModel.addLap(raceId, _time);
            // Results are refreshed after every change so heat ranks follow the model straight
            // away. The other per-rider methods below do the same.
            refreshResult();
        } else {
            Debug.LogError("ERROR: can't find id for participant at index = " + _riderIndex.ToString());
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public void addLapSplit(int _riderIndex, int _runIndex, float _time) {

        string raceId = get3rdIdFromParticipant(_riderIndex);
        if (!string.IsNullOrEmpty(raceId)) {
            __raceModel.addLapSplit(raceId, _time);
            refreshResult();
        } else {
            Debug.LogError("ERROR: can't find id for participant at index = " + _riderIndex.ToString());
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public void forceTotal(int _riderIndex, float _time, int _nbLaps) {

        string raceId = get3rdIdFromParticipant(_riderIndex);
        if (!string.IsNullOrEmpty(raceId)) {
            // Overrides the rider's total time and lap count in the model. For example,
            // forceTotal(2, 305.5f, 3) gives rider 2 three laps in 305.5.
            __raceModel.refreshParticipantTotalTime(raceId, _nbLaps, _time);
            refreshResult();
        } else {
            Debug.LogError("ERROR: can't find id for participant at index = " + _riderIndex.ToString());
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public void forceBest(int _riderIndex, float _time, int _lap) {

        string raceId = get3rdIdFromParticipant(_riderIndex);
        if (!string.IsNullOrEmpty(raceId)) {
            // Same pattern for the best lap: the given lap number and time replace what the model
            // holds for that rider.
            __raceModel.refreshParticipantBestLap(raceId, _lap, _time);
            refreshResult();
        } else {
            Debug.LogError("ERROR: can't find id for participant at index = " + _riderIndex.ToString());
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public void forceStatus(int _riderIndex, int _status) {

        string raceId = get3rdIdFromParticipant(_riderIndex);
        if (!string.IsNullOrEmpty(raceId)) {
            // The status value is passed through unchanged; its meaning is defined by the race
            // model.
            __raceModel.changeRacerStatus(raceId,_status);
            refreshResult();
        } else {
            Debug.LogError("ERROR: can't find id for participant at index = " + _riderIndex.ToString());
        }
    }

    //----------------------------------------------------------------------------------------------------------
    public override List<BSEventMgtHeatParticipant> getResult(int _rankToAdvance, int _rankToBestRound) {

        // The sort must match the race type so that the ranking, the time copied into each timing
        // record and the later comparison all use the same measure.
        BSRaceModel.Sort sort = getRaceSort();        
        List<BSRaceParticipant> results = __raceModel.getRanking(getDivisionId(),sort);
        List<BSEventMgtHeatParticipant> participants = getParticipantsCopy();

        // Matches each model result to a participant by third-party id. A result with no matching
        // participant, or a match without timing scoring, leaves no timing info behind.
        for (int i = 0; i < results.Count; i++) {
            string id = results[i].getId();
            for (int j = 0; j < participants.Count; j++) {
                if (id == participants[j].getParticipant3rdPartyId()) {
                    BSEventMgtHeatParticipant_timing timing = participants[j].getTiming();
                    if (timing != null) {
                        // Copies the model's rank, the time for this sort and the lap count into
                        // the participant's timing record, which CompareTo_timing then reads.
                        timing.setInfo(results[i].getRank(), results[i].getTimeForRanking(sort), results[i].getNbLaps(true));
                        break;
                    }
                }
            }
        }

        // Uses CompareTo_timing: riders with no user go last, forced ranks come before timing, and
        // ties are broken by heat index. Null entries sort last.
        SortEmptyLast(participants, (_a, _b) => _a.CompareTo_timing(_b, sort));

        // Final ranks are sorted positions, not the model's ranks: three timed riders get 1, 2 and
        // 3 in sorted order. setRank leaves forced ranks untouched, and slots without timing
        // scoring get no rank here.
        for (int i = 0; i < participants.Count; i++) {
            if (participants[i] != null && participants[i].getTiming() != null) {
                participants[i].setRank(i + 1);
            }
        }


        return participants;
    }


    //----------------------------------------------------------------------------------------------------------
    public BSRaceParticipant findRaceParticipant(string _3rdPartyId) {
        return __raceModel.findParticipant(_3rdPartyId);
    }



    //------------------------------------------------------------------------------------------------------
    public List<BSRaceParticipantLap> getParticipantsLapsAt(int _lapNumber,List<BSEventMgtHeatParticipant> _participants, ref bool _lapsOk) {

        // Starts false and turns true as soon as one participant has the requested lap.
        _lapsOk = false;

        List<BSRaceParticipantLap> laps = new List<BSRaceParticipantLap>();


        // The returned list is parallel to _participants, so entry i belongs to participant i. An
        // entry is null when the racer is not found in the model or has no such lap, and a null
        // slot is looked up with an empty id.
        for (int i = 0; i < _participants.Count; i++) {

            string _3rdPartyId = (_participants[i] == null) ? "" : _participants[i].getParticipant3rdPartyId();
            BSRaceParticipant participant = findRaceParticipant(_3rdPartyId);

            BSRaceParticipantLap lap = null;
            if (participant != null) {
                lap = participant.findLap(_lapNumber);
            }
            laps.Add(lap);

            if (lap != null) {
                _lapsOk = true;
            }
        }

        return laps;
    }


    //----------------------------------------------------------------------------------------------------------
    public void getTimeStats(ref float _bestTime,ref string _bestTimeName, ref float _totalTime,ref int _nbLaps) {
        // Fills the caller's four variables from the race model's statistics.
        __raceModel.getTimeStats(ref _bestTime,ref _bestTimeName, ref _totalTime,ref _nbLaps);
    }
}
