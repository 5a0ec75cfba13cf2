/*
 * Wraps a BSRaceModel and is where other code changes race data. Each mutator forwards to the
 * model and, when the model reports a change, queues an OnChange event tagged with one of the
 * EVENT_TYPE_* codes, sometimes with a participant id. This base class has no timing source, so
 * start and stop do nothing and it reports itself offline; subclasses override these to attach a
 * reader. JSON import and export, merge and copy all go through the model. importResults replays
 * parsed CSV lap rows into the model, starting the race and raising the finish flag as needed.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

/**
 * BSRaceModelCtrl : Controller for a race.
 */
public class BSRaceModelCtrl : BSObject
{
    public const string OBJECT_TYPE = "RaceModelCtrl";

    /// <summary>
    /// Listeners receive these codes as the int argument of OnChange. Several mutators share
    /// EVENT_TYPE_STATUS or EVENT_TYPE_RANKING, so a code tells which kind of data changed, not
    /// which call made it.
    /// </summary>
    public const int EVENT_TYPE_STATUS       = 0;
    public const int EVENT_TYPE_RACE_INFO    = 1;
    public const int EVENT_TYPE_CLASS        = 2;
    public const int EVENT_TYPE_RACER        = 3;
    public const int EVENT_TYPE_RESET        = 4;
    public const int EVENT_TYPE_FINISH       = 5;
    public const int EVENT_TYPE_CONNECTION   = 6;
    public const int EVENT_TYPE_RANKING      = 7;

    public enum TimingControllerType {
        none,
        network,
        file
    }

    /// <summary>
    /// StringToTimingSystem accepts exactly these member names as text.
    /// </summary>
    public enum TimingSystem {
        mylaps_orbits,
        mylaps_trackside_v12,
        motosponder,
        westhold,
        tagheuer_elite_v3
    }

    /// <summary>
    /// Raised through ISEventProcessor.QueueEvent rather than invoked directly. It carries an event
    /// code and an id that is empty except for racer events.
    /// </summary>
    public event Action<int, string> OnChange;

    protected BSRaceModel __model = new BSRaceModel();

    public BSRaceModelCtrl() {}

    public virtual TimingControllerType getTimingType() {return TimingControllerType.none;}
    /// <summary>
    /// Both helpers depend on the virtual getTimingType, which subclasses override.
    /// </summary>
    public bool timingTypeIsNetwork() {return getTimingType() == TimingControllerType.network;}
    public bool timingTypeIsFile() {return getTimingType() == TimingControllerType.file;}

    
    public override void initFromJSON(JSONObject _json) {
        // BSObject reads its own fields first, then the same JSON fills the model.
        base.initFromJSON(_json);

        // model
        __model.initFromJSON(_json);
    }

    public override JSONObject exportToJSON() {
        // Exports the model alone, without calling the base exportToJSON.
        return __model.exportToJSON();
    }

    //---------------------------------------------------------
    // Merge / Copy
    //---------------------------------------------------------
    public void merge(BSRaceModelCtrl _other) {
        // Merge and copy work on the model directly, so neither raises OnChange.
        __model.merge(_other.getRaceModel());
    }
    public void copyFrom(BSRaceModelCtrl _other) {
        // Copies through an export and import JSON round trip of the other controller's model.
        __model.initFromJSON(_other.getRaceModel().exportToJSON());
    }

    //---------------------------------------------------------
    // Data
    //---------------------------------------------------------
    public BSRaceModel getRaceModel() {
        // Returns the live model, so changes made on it directly raise no OnChange.
        return __model;
    }

    //---------------------------------------------------------
    // Object type
    //---------------------------------------------------------
    public override string getObjectType() {
        return OBJECT_TYPE;
    }

    //---------------------------------------------------------
    // Server start / stop
    //---------------------------------------------------------
    public virtual void start() {

    }

    /// <summary>
    /// start and stop do nothing here; BSRaceModelCtrl_reader overrides them to open and close its
    /// timing reader.
    /// </summary>
    public virtual void stop() {
    }

    //---------------------------------------------------------
    // Connection status
    //---------------------------------------------------------
    public virtual bool isOnline() {
        // Without a reader, the base controller always reports offline and never connecting.
        return false;
    }

    public virtual bool isOffline() {
        return true;
    }
       
    public virtual bool isConnecting() {
        return false;
    }

    public virtual bool isDisconnecting() {
        return false;
    }

    /// <summary>
    /// Collapses the four status checks into three values: disconnecting is reported as offline.
    /// Online is checked before connecting.
    /// </summary>
    public BSReader.ConnectionStatus getConnectionStatus() {
        if (isOnline()) {
            return BSReader.ConnectionStatus.online;
        } else if (isConnecting()) {
            return BSReader.ConnectionStatus.connecting;
        }
        return BSReader.ConnectionStatus.offline;
    }

    //---------------------------------------------------------
    // Data Controls
    //---------------------------------------------------------
    public void connectionChanged() {
        // Always queues an event, since there is no model value to compare against.
        callOnChange(true, EVENT_TYPE_CONNECTION);
    }

    /// <summary>
    /// Each mutator from here on follows the same pattern. It forwards to the model, queues
    /// OnChange with the matching code only if the model reports a change, and returns that flag.
    /// </summary>
    public bool setStatus(int _lapsToGo, float _timeToGo, float _timeElapsed, string _flag) {
        bool hasChanged = __model.setStatus(_lapsToGo, _timeToGo, _timeElapsed, _flag);
        callOnChange(hasChanged, EVENT_TYPE_STATUS);
        return hasChanged;
    }

    public bool setTime(float _secs, DateTime _date = default(DateTime)) {
        bool hasChanged = __model.setTime(_secs, _date);
        callOnChange(hasChanged, EVENT_TYPE_STATUS);
        return hasChanged;
    }

    public bool finishRace() {
        // The model returns a count, and any positive value counts as a change.
        bool hasChanged = __model.finishRace() > 0;
        callOnChange(hasChanged, EVENT_TYPE_FINISH);
        return hasChanged;
    }

    public bool setName(string _name) {
        bool hasChanged = __model.setName(_name);
        callOnChange(hasChanged, EVENT_TYPE_RACE_INFO);
        return hasChanged;
    }

    public bool setTrackName(string _name) {
        bool hasChanged = __model.setTrackName(_name);
        callOnChange(hasChanged, EVENT_TYPE_RACE_INFO);
        return hasChanged;
    }

    public bool setTrackLength(float _length) {
        bool hasChanged = __model.setTrackLength(_length);
        callOnChange(hasChanged, EVENT_TYPE_RACE_INFO);
        return hasChanged;
    }

    public bool setType_race(int _lapsToDo = 1, int _dnfThreshold = 1) {
        bool hasChanged = __model.setType_race(_lapsToDo, _dnfThreshold);
        callOnChange(hasChanged, EVENT_TYPE_RACE_INFO);
        return hasChanged;
    }

    public bool setType_qualification() {
        bool hasChanged = __model.setType_qualification();
        callOnChange(hasChanged, EVENT_TYPE_RACE_INFO);
        return hasChanged;
    }

    public bool setType_practice() {
        bool hasChanged = __model.setType_practice();
        callOnChange(hasChanged, EVENT_TYPE_RACE_INFO);
        return hasChanged;
    }

    public bool addClass(string _id, string _name) {
        bool hasChanged = __model.addClass(_id, _name);
        callOnChange(hasChanged, EVENT_TYPE_CLASS);
        return hasChanged;
    }

    public bool addParticipant(string _id, string _name, string _class, string _country = "", string _transponder="") {
        bool hasChanged = __model.addParticipant(_id, _name, _class, _country, _transponder);
        // Racer events carry the participant id so listeners can update a single entry.
        callOnChange(hasChanged, EVENT_TYPE_RACER, _id);
        return hasChanged;
    }

    public bool setParticipantMoreInfo(string _participantId, string _info) {
        bool hasChanged = __model.setParticipantMoreInfo(_participantId, _info);
        callOnChange(hasChanged, EVENT_TYPE_RACER, _participantId);
        return hasChanged;
    }

    public bool addLap(string _participantId, float _time) {
        bool hasChanged = __model.addLap(_participantId, _time);
        // Laps, splits, totals, best laps and racer status changes are all reported as ranking
        // events without an id.
        callOnChange(hasChanged, EVENT_TYPE_RANKING);
        return hasChanged;
    }

    public bool addLapSplit(string _participantId, float _time) {
        bool hasChanged = __model.addLapSplit(_participantId, _time);
        callOnChange(hasChanged, EVENT_TYPE_RANKING);
        return hasChanged;
    }

    public bool refreshParticipantTotalTime(string _participantId, int _nbLaps, float _totalTime) {
        bool hasChanged = __model.refreshParticipantTotalTime(_participantId, _nbLaps, _totalTime);
        callOnChange(hasChanged, EVENT_TYPE_RANKING);
        return hasChanged;
    }

    public bool refreshParticipantBestLap(string _participantId, int _lapNumber, float _time) {
        bool hasChanged = __model.refreshParticipantBestLap(_participantId, _lapNumber, _time);
        callOnChange(hasChanged, EVENT_TYPE_RANKING);
        return hasChanged;
    }

    public bool changeRacerStatus(string _id, int _status) {
        bool hasChanged = __model.changeRacerStatus(_id, _status);
        callOnChange(hasChanged, EVENT_TYPE_RANKING);
        return hasChanged;
    }

    /// <summary>
    /// reset and the race-control calls below always queue an event and return true, whatever the
    /// model did.
    /// </summary>
    public virtual bool reset() {
        __model.reset();
        callOnChange(true, EVENT_TYPE_RESET);
        return true;
    }

    public bool startRace(DateTime _time = default(DateTime)) {
        __model.start(_time);
        callOnChange(true, EVENT_TYPE_STATUS);
        return true;
    }

    public bool pauseRace(DateTime _time = default(DateTime)) {
        __model.pause(_time);
        callOnChange(true, EVENT_TYPE_STATUS);
        return true;
    }

    public bool resumeRace(DateTime _time = default(DateTime)) {
        __model.resume(_time);
        callOnChange(true, EVENT_TYPE_STATUS);
        return true;
    }

    public bool flagFinish(DateTime _time = default(DateTime)) {
        __model.flagFinish(_time);
        callOnChange(true, EVENT_TYPE_STATUS);
        return true;
    }

    public bool setFlag(string _flag) {
        __model.setFlag(_flag);
        callOnChange(true, EVENT_TYPE_STATUS);
        return true;
    }

    public void setParticipantsReadyForLaps(bool _ready) {
        // Changes readiness on the model without raising any event.
        __model.setParticipantsReadyForLaps(_ready);
    }

    /// <summary>
    /// Drops the event when nobody is subscribed or nothing changed.
    /// </summary>
    protected void callOnChange(bool _hasChanged, int _eventType, string _id="") {
        if (OnChange != null) {
            if (_hasChanged == true) {
                ISEventProcessor.QueueEvent(OnChange, _eventType, _id);
            }
        }
    }

    //---------------------------------------------------------
    // GETTERS
    //---------------------------------------------------------
    public BSRaceParticipant findParticipant(string _id, bool _addIfDontExist = true) {
        return __model.findParticipant(_id, _addIfDontExist);
    }

    public List<BSRaceParticipant> getParticipants() {
        return __model.getParticipants();
    }

    public List<BSRaceParticipant> getRanking(string _class, BSRaceModel.Sort _sort = BSRaceModel.Sort.none) {
        return __model.getRanking(_class, _sort);
    }

    public Dictionary<string, string> getClasses() {
        return __model.getClasses();
    }

    public string getName() {
        return __model.getName();
    }

    public string getTrackName() {
        return __model.getTrackName();
    }

    public float getTrackLength() {
        return __model.getTrackLength();
    }

    public string getFlag() {
        return __model.getFlag();
    }

    public int getNbLapsToDo() {
        return __model.getNbLapsToDo();
    }

    public int getCurrentLap() {
        return __model.getCurrentLap();
    }

    public float getTimeToGo() {
        return __model.getTimeToGo();
    }

    public float getTimeElapsed() {
        return __model.getTimeElapsed();
    }

    public bool canFinish() {
        return __model.canFinish();
    }

    public bool isActive() {
        return __model.isActive();
    }

    public void getTimeStats(ref float _bestTime, ref string _bestTimeName, ref float _totalTime, ref int _nbLaps) {
        // The results come back through the ref arguments, filled by the model.
        __model.getTimeStats(ref _bestTime, ref _bestTimeName, ref _totalTime, ref _nbLaps);
    }

    //---------------------------------------------------------
    // Importer
    //---------------------------------------------------------
    public int importResults(List<List<string>> _csvData) {
        // Works in two passes. The first keeps valid rows and counts full laps per racer to find
        // maxLaps, the highest count. The second replays every kept row into the model. A row
        // needs an id and, in column 1, either "DNF" or a time for ParseTime. An optional column 2
        // gives a split number, where 0 means a full lap. Returns -1 if no row was usable,
        // otherwise 0.
        int maxLaps = 0;
        List<string> ids = new List<string>();
        List<float> times = new List<float>();
        List<int> splits = new List<int>();
        Dictionary<string, int> nbLapsDone = new Dictionary<string, int>();

        // Parse the CSV
        for (int i = 0; i < _csvData.Count; i++) {
            List<string> tokens = _csvData[i];
            if (tokens.Count >= 2) {
                string id = tokens[0];
                float time = 0;
                int split = 0;

                // Check is DNF
                if (tokens[1] == "DNF") {
                    // -1 marks a DNF row, and any split column on such a row is ignored.
                    time = -1f;
                } else {
                    time = BSRaceModel.ParseTime(tokens[1]);

                    // Add split ?
                    if (tokens.Count >= 3) {
                        split = ISString.ParseInt(tokens[2], 0);
                    }
                }

                // Validate ok
                if (ISString.IsEmpty(id) == false && time != 0) {
                    // Rows with an empty id or a time of 0 were skipped by the check above and
                    // never reach these lists.
                    ids.Add(id);
                    times.Add(time);
                    splits.Add(split);

                    // Add the participant to the dictionary
                    if (nbLapsDone.ContainsKey(id) == false) {
                        nbLapsDone.Add(id, 0);
                    }

                    // Not DNF and not split > increment the lap done
                    if (time > 0 && split == 0) {
                        // Only full laps raise the count. DNF and split rows register the id but
                        // add no lap.
                        nbLapsDone[id] += 1;

                        // Check it we have a new max
                        if (nbLapsDone[id] > maxLaps) {
                            maxLaps = nbLapsDone[id];
                        }
                    }
                }
            }
        }

        // ERROR!
        if (ids.Count == 0) {
            // Nothing valid means nothing is sent to the model, not even a race start.
            return -1;
        }

        // We have no race ?
        if (__model.isRunning() == false) {
            Debug.Log("Import results: START RACE");
            // Results are replayed like live timing, so a race must be running before laps are
            // added.
            startRace();
        }

        // Then reset the dictionary and send results
        nbLapsDone.Clear();
        // Counts restart so the second pass can tell when a racer first reaches maxLaps. Example:
        // full-lap rows A, A, B, A, B give maxLaps 3 for A. The flag is raised on the fourth row,
        // just before A's third lap is added, and B's second lap on row five is still added.
        bool hasDetectedLastLap = false;
        for (int i = 0; i < times.Count; i++) {
            string id = ids[i];
            float time = times[i];
            int split = splits[i];

            // DNF > set status
            if (time == -1) {
                Debug.LogError("Racer #" + id + " is DNF!");
                // DNF rows pass status -2 to changeRacerStatus and add no lap.
                changeRacerStatus(id, -2);
            }
            else {
                // Detect last lap
                if (split == 0) {
                    // Not a split > add a new lap
                    if (nbLapsDone.ContainsKey(id) == false) {
                        nbLapsDone.Add(id, 0);
                    }

                    // Increment
                    nbLapsDone[id] += 1;

                    // New maxlap?
                    if (hasDetectedLastLap == false && nbLapsDone[id] == maxLaps) {
                        Debug.Log("Import results: CHECKERED FLAG");
                        // Raised once, before the lap that reaches maxLaps is added, so that lap
                        // is recorded after the finish flag.
                        flagFinish();
                        hasDetectedLastLap = true;
                    }
                }
                
                // Send the results
                if (split == 0) {
                    Debug.Log("Import results: lap " + nbLapsDone[id] + " > #" + id + " - " + BSRaceModel.OutputTime(time, false, false, true));
                    addLap(id, time);
                }
                else {
                    Debug.Log("Import results: split " + split + " > #" + id + " - " + BSRaceModel.OutputTime(time, false, false, true));
                    // Split rows are sent as splits and do not count as laps.
                    addLapSplit(id, time);
                }
            }
        }
        return 0;
    }

    //---------------------------------------------------------
    // STATIC METHODS
    //---------------------------------------------------------
    public static TimingSystem StringToTimingSystem(string _value) {
        try {
            // Enum.Parse without the ignore-case flag needs an exact member name. Anything else,
            // including null, throws and falls back to the first member.
            return (TimingSystem) Enum.Parse(typeof(TimingSystem), _value);
        }
        catch {
            return TimingSystem.mylaps_orbits;
        }
    }

    public static TimingControllerType GetControllerTypeFromTimingSystem(TimingSystem _system) {
        // Only the system that TimingSystemIsTracksideV12 tests for maps to file; every other
        // value maps to network.
        if (_system == TimingSystem.mylaps_trackside_v12) {
            return TimingControllerType.file;
        }
        return TimingControllerType.network;
    }

    public static bool TimingSystemIsTracksideV12 (TimingSystem _value) {
        return (_value == TimingSystem.mylaps_trackside_v12);
    }
}
