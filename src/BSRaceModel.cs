using System;
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

/**
 * BSRaceModel : data of one race (classes, racers and their laps, flag and clock) and its ranking.
 * A race ranks on total time over its number of laps, a qualification or a practice on the fastest lap.
 */
public class BSRaceModel : BSObject
{
    public const string OBJECT_TYPE = "RaceModel";

    public enum Sort
    {
        none,       // the race type decides: total for a race, fastest for a qualification or practice
        total,
        fastest,
        id,
        name
    }

    protected const int TYPE_RACE          = 0;
    protected const int TYPE_QUALIFICATION = 1;
    protected const int TYPE_PRACTICE      = 2;

    protected const int STATE_NONE         = 0;
    protected const int STATE_RUNNING      = 1;
    protected const int STATE_PAUSED       = 2;
    protected const int STATE_FLAG_FINISH  = 3;    // checkered flag: each racer's next crossing is his last
    protected const int STATE_FINISHED     = 4;    // race over, results are final

    protected const string FLAG_GREEN      = "green";
    protected const string FLAG_FINISH     = "finish";
    protected const string FLAG_OVER       = "over";

    // Raised when the race changes, so a listener (BSRaceFeedBuilder) can turn them into feed events.
    public event Action                         OnStart;
    public event Action                         OnPause;
    public event Action                         OnResume;
    public event Action                         OnFinish;           // checkered flag
    public event Action                         OnOver;             // race over
    public event Action<float>                  OnRefreshElapsed;   // elapsed seconds
    public event Action<string>                 OnFlagChanged;
    public event Action<string, float, int, bool> OnLap;            // id, lap time, lap number, is best
    public event Action<string, float, int>     OnLapSplit;         // id, split time, lap number
    public event Action<string, float, int>     OnForceTotal;       // id, total time, nb laps
    public event Action<string, float, int>     OnForceBest;        // id, best time, lap number
    public event Action<string, int>            OnForceStatus;      // id, rank status

    protected string    __name = "";
    protected string    __trackName = "";
    protected float     __trackLength = -1f;

    protected int       __type = TYPE_RACE;
    protected int       __nbLapsToDo = 0;       // 0 = no lap limit
    protected int       __dnfThreshold = 0;     // laps a racer must complete to be classified

    protected int       __state = STATE_NONE;
    protected string    __flag = "";
    protected int       __lapsToGo = -1;
    protected float     __timeToGo = -1f;       // seconds at __dateToGo
    protected DateTime  __dateToGo;
    protected float     __timeElapsed = 0f;     // seconds at __dateRef
    protected DateTime  __dateRef;

    protected Dictionary<string, string>    __classes = new Dictionary<string, string>();
    protected List<BSRaceParticipant>       __participants = new List<BSRaceParticipant>();
    /// <summary>
    /// Laps done by each racer when the checkered flag was shown.
    /// </summary>
    protected Dictionary<string, int>       __lapsAtFlag = new Dictionary<string, int>();

    //-----------------------------------------
    // INIT
    //-----------------------------------------
    public BSRaceModel() : base()
    {
    }

    //-----------------------------------------
    public override void initFromJSON(JSONObject _json)
    {
        if (_json == null)
            return;

        base.initFromJSON(_json);

        __name          = ISAWS.GetValueFromJSON(_json, "name", "");
        __trackName     = ISAWS.GetValueFromJSON(_json, "track_name", "");
        __trackLength   = ISAWS.GetValueFromJSONToFloat(_json, "track_length", -1f);
        __type          = ISAWS.GetValueFromJSONToInt(_json, "type", TYPE_RACE);
        __nbLapsToDo    = ISAWS.GetValueFromJSONToInt(_json, "nb_laps_to_do", 0);
        __dnfThreshold  = ISAWS.GetValueFromJSONToInt(_json, "dnf_threshold", 0);
        __state         = ISAWS.GetValueFromJSONToInt(_json, "state", STATE_NONE);
        __flag          = ISAWS.GetValueFromJSON(_json, "flag", "");
        __lapsToGo      = ISAWS.GetValueFromJSONToInt(_json, "laps_to_go", -1);
        __timeToGo      = ISAWS.GetValueFromJSONToFloat(_json, "time_to_go", -1f);
        __dateToGo      = TicksToDate(ISAWS.GetValueFromJSON(_json, "date_to_go", "0"));
        __timeElapsed   = ISAWS.GetValueFromJSONToFloat(_json, "time_elapsed", 0f);
        __dateRef       = TicksToDate(ISAWS.GetValueFromJSON(_json, "date_ref", "0"));

        __classes.Clear();
        foreach (KeyValuePair<string, string> pair in ISString.DeserializeDictionary(ISAWS.GetValueFromJSON(_json, "classes", "")))
        {
            if (!string.IsNullOrEmpty(pair.Key))
                __classes[pair.Key] = pair.Value;
        }

        __lapsAtFlag.Clear();
        foreach (KeyValuePair<string, string> pair in ISString.DeserializeDictionary(ISAWS.GetValueFromJSON(_json, "laps_at_flag", "")))
        {
            if (!string.IsNullOrEmpty(pair.Key))
                __lapsAtFlag[pair.Key] = ISString.ParseInt(pair.Value, 0);
        }

        __participants.Clear();
        if (_json.HasField("participants"))
        {
            List<JSONObject> list = _json.GetField("participants").list;
            for (int i = 0; list != null && i < list.Count; i++)
            {
                __participants.Add(new BSRaceParticipant(list[i]));
            }
        }
    }

    //-----------------------------------------
    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();
        json.AddField("name", __name);
        json.AddField("track_name", __trackName);
        json.AddField("track_length", __trackLength.ToString(CultureInfo.InvariantCulture));
        json.AddField("type", __type);
        json.AddField("nb_laps_to_do", __nbLapsToDo);
        json.AddField("dnf_threshold", __dnfThreshold);
        json.AddField("state", __state);
        json.AddField("flag", __flag);
        json.AddField("laps_to_go", __lapsToGo);
        json.AddField("time_to_go", __timeToGo.ToString(CultureInfo.InvariantCulture));
        json.AddField("date_to_go", __dateToGo.Ticks.ToString());
        json.AddField("time_elapsed", __timeElapsed.ToString(CultureInfo.InvariantCulture));
        json.AddField("date_ref", __dateRef.Ticks.ToString());
        json.AddField("classes", ISString.Serialize(__classes, ']', '['));
        json.AddField("laps_at_flag", ISString.Serialize(__lapsAtFlag, ']', '['));

        JSONObject jsonParticipants = new JSONObject(JSONObject.Type.ARRAY);
        for (int i = 0; i < __participants.Count; i++)
        {
            jsonParticipants.Add(__participants[i].exportToJSON());
        }
        json.AddField("participants", jsonParticipants);
        return json;
    }

    /// <summary>
    /// Takes the race data of the other model. Racers of the other model replace ours with the same
    /// id; racers only known here are kept.
    /// </summary>
    public void merge(BSRaceModel _other)
    {
        if (_other == null || _other == this)
            return;

        List<BSRaceParticipant> mine = new List<BSRaceParticipant>(__participants);
        initFromJSON(_other.exportToJSON());
        for (int i = 0; i < mine.Count; i++)
        {
            if (findParticipant(mine[i].getId(), false) == null)
                __participants.Add(mine[i]);
        }
    }

    //-----------------------------------------
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

    /// <summary>
    /// Clears the whole race: type, classes, racers, flag and clock.
    /// </summary>
    public void reset()
    {
        __name = "";
        __trackName = "";
        __trackLength = -1f;
        __type = TYPE_RACE;
        __nbLapsToDo = 0;
        __dnfThreshold = 0;
        __state = STATE_NONE;
        __flag = "";
        __lapsToGo = -1;
        __timeToGo = -1f;
        __dateToGo = new DateTime();
        __timeElapsed = 0f;
        __dateRef = new DateTime();
        __classes.Clear();
        __participants.Clear();
        __lapsAtFlag.Clear();
    }

    //-----------------------------------------
    // RACE INFO
    //-----------------------------------------
    public bool setName(string _name)
    {
        if (__name == _name)
            return false;
        __name = _name;
        return true;
    }

    public bool setTrackName(string _name)
    {
        if (__trackName == _name)
            return false;
        __trackName = _name;
        return true;
    }

    public bool setTrackLength(float _length)
    {
        if (__trackLength == _length)
            return false;
        __trackLength = _length;
        for (int i = 0; i < __participants.Count; i++)
        {
            __participants[i].refreshLapSpeed(__trackLength);
        }
        return true;
    }

    /// <summary>
    /// A race of _lapsToDo laps (0 = no limit); a racer with fewer than _dnfThreshold laps when the
    /// race is over is DNF.
    /// </summary>
    public bool setType_race(int _lapsToDo, int _dnfThreshold)
    {
        return setType(TYPE_RACE, _lapsToDo, _dnfThreshold);
    }

    public bool setType_qualification()
    {
        return setType(TYPE_QUALIFICATION, 0, 0);
    }

    public bool setType_practice()
    {
        return setType(TYPE_PRACTICE, 0, 0);
    }

    protected bool setType(int _type, int _lapsToDo, int _dnfThreshold)
    {
        if (__type == _type && __nbLapsToDo == _lapsToDo && __dnfThreshold == _dnfThreshold)
            return false;
        __type = _type;
        __nbLapsToDo = _lapsToDo;
        __dnfThreshold = _dnfThreshold;
        return true;
    }

    public bool addClass(string _id, string _name)
    {
        if (__classes.ContainsKey(_id) && __classes[_id] == _name)
            return false;
        __classes[_id] = _name;
        return true;
    }

    //-----------------------------------------
    // RACERS
    //-----------------------------------------
    /// <summary>
    /// An empty id is never a racer.
    /// </summary>
    public BSRaceParticipant findParticipant(string _id, bool _addIfDontExist = true)
    {
        if (string.IsNullOrEmpty(_id))
            return null;

        for (int i = 0; i < __participants.Count; i++)
        {
            if (__participants[i].getId() == _id)
                return __participants[i];
        }

        if (!_addIfDontExist)
            return null;

        BSRaceParticipant participant = new BSRaceParticipant(_id);
        __participants.Add(participant);
        return participant;
    }

    public bool addParticipant(string _id, string _name, string _class, string _country = "", string _transponder = "")
    {
        BSRaceParticipant participant = findParticipant(_id, true);
        if (participant == null)
            return false;
        return participant.setInfo(_name, _class, _country, _transponder);
    }

    public bool setParticipantMoreInfo(string _participantId, string _info)
    {
        BSRaceParticipant participant = findParticipant(_participantId, true);
        if (participant == null)
            return false;
        return participant.setMoreInfo(_info);
    }

    public void setParticipantsReadyForLaps(bool _ready)
    {
        for (int i = 0; i < __participants.Count; i++)
        {
            __participants[i].setReadyForLaps(_ready);
        }
    }

    /// <summary>
    /// A lap counts unless the race is over, the racer already did the laps of the race, or he
    /// already crossed the line since the checkered flag.
    /// </summary>
    protected bool canAddLap(BSRaceParticipant _participant)
    {
        if (__state == STATE_FINISHED)
            return false;

        int nbLaps = _participant.getNbLaps(true);
        if (__type == TYPE_RACE && __nbLapsToDo > 0 && nbLaps >= __nbLapsToDo)
            return false;

        if (__state == STATE_FLAG_FINISH)
        {
            int lapsAtFlag = __lapsAtFlag.ContainsKey(_participant.getId()) ? __lapsAtFlag[_participant.getId()] : 0;
            if (nbLaps > lapsAtFlag)
                return false;
        }
        return true;
    }

    public bool addLap(string _participantId, float _time)
    {
        if (_time <= 0f)
            return false;
        BSRaceParticipant participant = findParticipant(_participantId, true);
        if (participant == null || !canAddLap(participant))
            return false;

        bool isBest = participant.addLap(_time, __trackLength);
        refreshRankAtLastLap(participant);

        if (OnLap != null)
            OnLap(_participantId, _time, participant.getNbLaps(true), isBest);
        return true;
    }

    public bool addLapSplit(string _participantId, float _time)
    {
        if (_time <= 0f)
            return false;
        BSRaceParticipant participant = findParticipant(_participantId, true);
        if (participant == null || !canAddLap(participant))
            return false;

        BSRaceParticipantLap lap = participant.addLapSplit(_time);
        if (lap == null)
            return false;
        refreshRankAtLastLap(participant);

        if (OnLapSplit != null)
            OnLapSplit(_participantId, _time, lap.getLapNumber());
        return true;
    }

    public bool refreshParticipantTotalTime(string _participantId, int _nbLaps, float _totalTime)
    {
        BSRaceParticipant participant = findParticipant(_participantId, true);
        if (participant == null || !participant.refreshTotalTime(_nbLaps, _totalTime))
            return false;
        refreshRankAtLastLap(participant);

        if (OnForceTotal != null)
            OnForceTotal(_participantId, _totalTime, _nbLaps);
        return true;
    }

    public bool refreshParticipantBestLap(string _participantId, int _lapNumber, float _time)
    {
        BSRaceParticipant participant = findParticipant(_participantId, true);
        if (participant == null || !participant.refreshBestLap(_lapNumber, _time))
            return false;
        refreshRankAtLastLap(participant);

        if (OnForceBest != null)
            OnForceBest(_participantId, _time, _lapNumber);
        return true;
    }

    /// <summary>
    /// A status below -1 (DNF, DIS, DNS) stays until it is changed again; -1 or a rank puts the racer
    /// back in the ranking.
    /// </summary>
    public bool changeRacerStatus(string _id, int _status)
    {
        BSRaceParticipant participant = findParticipant(_id, true);
        if (participant == null || participant.getRank() == _status)
            return false;

        participant.setRank(_status < BSRaceParticipant.RANK_STATUS_NOT_AVAILABLE ? _status : BSRaceParticipant.RANK_STATUS_NOT_AVAILABLE);
        getRanking(participant.getClassId(), Sort.none);

        if (OnForceStatus != null)
            OnForceStatus(_id, _status);
        return true;
    }

    //-----------------------------------------
    // RACE STATUS
    //-----------------------------------------
    public void start(DateTime _time = default(DateTime))
    {
        __state = STATE_RUNNING;
        __flag = FLAG_GREEN;
        __timeElapsed = 0f;
        __dateRef = DateOrNow(_time);
        __lapsAtFlag.Clear();

        if (OnStart != null)
            OnStart();
    }

    public void pause(DateTime _time = default(DateTime))
    {
        if (__state != STATE_RUNNING)
            return;
        DateTime date = DateOrNow(_time);
        __timeElapsed = getTimeElapsed(date);
        __dateRef = date;
        __state = STATE_PAUSED;

        if (OnPause != null)
            OnPause();
    }

    public void resume(DateTime _time = default(DateTime))
    {
        if (__state != STATE_PAUSED)
            return;
        __dateRef = DateOrNow(_time);
        __state = STATE_RUNNING;

        if (OnResume != null)
            OnResume();
    }

    /// <summary>
    /// Checkered flag: the laps each racer has done now are kept, so his next crossing is his last.
    /// </summary>
    public void flagFinish(DateTime _time = default(DateTime))
    {
        if (__state == STATE_FLAG_FINISH || __state == STATE_FINISHED)
            return;

        DateTime date = DateOrNow(_time);
        if (__state == STATE_RUNNING)
        {
            __timeElapsed = getTimeElapsed(date);
            __dateRef = date;
        }
        __lapsAtFlag.Clear();
        for (int i = 0; i < __participants.Count; i++)
        {
            __lapsAtFlag[__participants[i].getId()] = __participants[i].getNbLaps(true);
        }
        __state = STATE_FLAG_FINISH;
        __flag = FLAG_FINISH;

        if (OnFinish != null)
            OnFinish();
    }

    /// <summary>
    /// Ends the race. In a race, a racer still classified with fewer laps than the DNF threshold
    /// becomes DNF. Returns the number of changes (0 when the race was already over).
    /// </summary>
    public int finishRace()
    {
        if (__state == STATE_FINISHED)
            return 0;

        int nbChanges = 1;
        if (__type == TYPE_RACE && __dnfThreshold > 0)
        {
            for (int i = 0; i < __participants.Count; i++)
            {
                BSRaceParticipant participant = __participants[i];
                if (participant.getRank() >= BSRaceParticipant.RANK_STATUS_NOT_AVAILABLE && participant.getNbLaps(true) < __dnfThreshold)
                {
                    participant.setRank(BSRaceParticipant.RANK_STATUS_DNF);
                    nbChanges++;
                }
            }
        }

        if (__state == STATE_RUNNING)
        {
            DateTime now = DateTime.UtcNow;
            __timeElapsed = getTimeElapsed(now);
            __dateRef = now;
        }
        __state = STATE_FINISHED;

        List<string> classes = new List<string>();
        for (int i = 0; i < __participants.Count; i++)
        {
            if (!classes.Contains(__participants[i].getClassId()))
                classes.Add(__participants[i].getClassId());
        }
        for (int i = 0; i < classes.Count; i++)
        {
            getRanking(classes[i], Sort.none);
        }

        if (OnOver != null)
            OnOver();
        return nbChanges;
    }

    public void setFlag(string _flag)
    {
        if (__flag == _flag)
            return;
        __flag = _flag;

        if (OnFlagChanged != null)
            OnFlagChanged(_flag);
    }

    /// <summary>
    /// Race status from the timing system. A green flag starts a race not started yet, "finish" shows
    /// the checkered flag and "over" ends the race; other flags are only shown. The elapsed time is
    /// passed on (OnRefreshElapsed) only when it drifts from the race clock by more than a second.
    /// Negative times are not given.
    /// </summary>
    public bool setStatus(int _lapsToGo, float _timeToGo, float _timeElapsed, string _flag)
    {
        bool hasChanged = false;
        DateTime now = DateTime.UtcNow;
        string flag = (_flag == null) ? "" : _flag.ToLower();

        if (flag == FLAG_GREEN && __state == STATE_NONE)
        {
            start(now);
            hasChanged = true;
        }

        if (_lapsToGo != __lapsToGo)
        {
            __lapsToGo = _lapsToGo;
            hasChanged = true;
        }

        if (_timeToGo >= 0f && _timeToGo != getTimeToGo())
        {
            __timeToGo = _timeToGo;
            __dateToGo = now;
            hasChanged = true;
        }

        if (_timeElapsed >= 0f)
        {
            float drift = Mathf.Abs(getTimeElapsed(now) - _timeElapsed);
            __timeElapsed = _timeElapsed;
            __dateRef = now;
            if (drift > 1f)
            {
                hasChanged = true;
                if (OnRefreshElapsed != null)
                    OnRefreshElapsed(_timeElapsed);
            }
        }

        if (flag == FLAG_FINISH)
        {
            if (__state != STATE_FLAG_FINISH && __state != STATE_FINISHED)
            {
                flagFinish(now);
                hasChanged = true;
            }
        }
        else if (flag == FLAG_OVER)
        {
            if (finishRace() > 0)
                hasChanged = true;
        }
        else if (flag != "" && flag != __flag)
        {
            setFlag(flag);
            hasChanged = true;
        }

        return hasChanged;
    }

    /// <summary>
    /// Sets the elapsed time of the race clock at _date (now by default).
    /// </summary>
    public bool setTime(float _secs, DateTime _date = default(DateTime))
    {
        DateTime date = DateOrNow(_date);
        bool hasChanged = (getTimeElapsed(date) != _secs);
        __timeElapsed = _secs;
        __dateRef = date;
        return hasChanged;
    }

    //-----------------------------------------
    // RANKING
    //-----------------------------------------
    protected Sort getDefaultSort()
    {
        return (__type == TYPE_RACE) ? Sort.total : Sort.fastest;
    }

    /// <summary>
    /// Racers of the class (all racers for an empty class), best first, with their rank set: more
    /// laps then less total time for a race (Sort.total), fastest lap for a qualification
    /// (Sort.fastest). A racer without a time is not ranked (-1); DNF, DIS and DNS keep their status
    /// and come last. Sort.id and Sort.name only change the order of the list.
    /// </summary>
    public List<BSRaceParticipant> getRanking(string _class, Sort _sort = Sort.none)
    {
        Sort rankSort = (_sort == Sort.total || _sort == Sort.fastest) ? _sort : getDefaultSort();

        List<BSRaceParticipant> list = new List<BSRaceParticipant>();
        for (int i = 0; i < __participants.Count; i++)
        {
            if (string.IsNullOrEmpty(_class) || __participants[i].getClassId() == _class)
                list.Add(__participants[i]);
        }

        list.Sort(delegate (BSRaceParticipant a, BSRaceParticipant b) { return (a == b) ? 0 : a.CompareTo(b, rankSort); });

        int rank = 1;
        for (int i = 0; i < list.Count; i++)
        {
            if (list[i].getRank() < BSRaceParticipant.RANK_STATUS_NOT_AVAILABLE)
                continue;

            bool hasTime = (rankSort == Sort.fastest)
                ? list[i].getFastestLap() > 0f
                : (list[i].getNbLaps(false) > 0 && list[i].getTotalTime() > 0f);
            list[i].setRank(hasTime ? rank++ : BSRaceParticipant.RANK_STATUS_NOT_AVAILABLE);
        }

        if (_sort == Sort.id || _sort == Sort.name)
            list.Sort(delegate (BSRaceParticipant a, BSRaceParticipant b) { return (a == b) ? 0 : a.CompareTo(b, _sort); });

        return list;
    }

    /// <summary>
    /// Ranks the racer's class again and stores the rank, gap (to the racer ahead) and difference
    /// (to the leader) on his last lap.
    /// </summary>
    protected void refreshRankAtLastLap(BSRaceParticipant _participant)
    {
        Sort sort = getDefaultSort();
        List<BSRaceParticipant> ranking = getRanking(_participant.getClassId(), sort);
        int rank = _participant.getRank();
        if (rank < 1)
            return;

        int index = ranking.IndexOf(_participant);
        float time = _participant.getTimeForRanking(sort);
        float timeAhead = (index > 0) ? ranking[index - 1].getTimeForRanking(sort) : -1f;
        float timeFirst = (index > 0) ? ranking[0].getTimeForRanking(sort) : -1f;
        _participant.setRankAtLastLap(rank, time, timeAhead, timeFirst);
    }

    /// <summary>
    /// Lap statistics over every racer: best lap and its racer, sum of lap times and number of laps.
    /// </summary>
    public void getTimeStats(ref float _bestTime, ref string _bestTimeName, ref float _totalTime, ref int _nbLaps)
    {
        _bestTime = 0f;
        _bestTimeName = "";
        _totalTime = 0f;
        _nbLaps = 0;
        for (int i = 0; i < __participants.Count; i++)
        {
            List<BSRaceParticipantLap> laps = __participants[i].getLaps();
            for (int l = 0; l < laps.Count; l++)
            {
                float time = laps[l].getTime();
                if (laps[l].isFinishLine() && time > 0f)
                {
                    _nbLaps++;
                    _totalTime += time;
                    if (_bestTime == 0f || time < _bestTime)
                    {
                        _bestTime = time;
                        _bestTimeName = __participants[i].getName();
                    }
                }
            }
        }
    }

    //-----------------------------------------
    // GETTERS
    //-----------------------------------------
    public List<BSRaceParticipant> getParticipants() { return __participants; }
    public Dictionary<string, string> getClasses() { return __classes; }
    public string getName() { return __name; }
    public string getTrackName() { return __trackName; }
    public float getTrackLength() { return __trackLength; }
    public string getFlag() { return __flag; }
    public int getNbLapsToDo() { return __nbLapsToDo; }

    public bool isActive() { return __state != STATE_NONE; }
    public bool isRunning() { return __state == STATE_RUNNING || __state == STATE_PAUSED || __state == STATE_FLAG_FINISH; }
    public bool canFinish() { return isRunning(); }

    /// <summary>
    /// The lap the leader is on (0 before the race); it stops at the number of laps to do.
    /// </summary>
    public int getCurrentLap()
    {
        int maxLaps = 0;
        for (int i = 0; i < __participants.Count; i++)
        {
            maxLaps = Math.Max(maxLaps, __participants[i].getNbLaps(true));
        }
        if (__state == STATE_NONE && maxLaps == 0)
            return 0;

        int lap = maxLaps + 1;
        if (__nbLapsToDo > 0 && lap > __nbLapsToDo)
            lap = __nbLapsToDo;
        return lap;
    }

    public float getTimeElapsed()
    {
        return getTimeElapsed(DateTime.UtcNow);
    }

    protected float getTimeElapsed(DateTime _now)
    {
        if ((__state == STATE_RUNNING || __state == STATE_FLAG_FINISH) && __dateRef != new DateTime())
        {
            return __timeElapsed + Mathf.Max(0f, (float)(_now - __dateRef).TotalSeconds);
        }
        return __timeElapsed;
    }

    public float getTimeToGo()
    {
        if (__timeToGo < 0f)
            return __timeToGo;
        if (__state == STATE_RUNNING && __dateToGo != new DateTime())
        {
            return Mathf.Max(0f, __timeToGo - (float)(DateTime.UtcNow - __dateToGo).TotalSeconds);
        }
        return __timeToGo;
    }

    //-----------------------------------------
    // STATIC
    //-----------------------------------------
    /// <summary>
    /// Seconds as "m:ss" ("h:mm:ss" from an hour, or always with _showHours), with ".fff" when
    /// _showMilliseconds. A difference always shows its sign (+0:01.200); a negative time shows "-".
    /// </summary>
    public static string OutputTime(float _time, bool _isDifference = false, bool _showHours = false, bool _showMilliseconds = false)
    {
        string sign = "";
        double time = _time;
        if (time < 0)
        {
            sign = "-";
            time = -time;
        }
        else if (_isDifference)
        {
            sign = "+";
        }

        long ms = _showMilliseconds ? (long)Math.Round(time * 1000.0) : (long)Math.Floor(time) * 1000;
        long hours = ms / 3600000;
        long minutes = (ms / 60000) % 60;
        long seconds = (ms / 1000) % 60;

        string str = (hours > 0 || _showHours) ? hours + ":" + minutes.ToString("00") : minutes.ToString();
        str += ":" + seconds.ToString("00");
        if (_showMilliseconds)
            str += "." + (ms % 1000).ToString("000");
        return sign + str;
    }

    /// <summary>
    /// Reads "ss.fff", "m:ss.fff" or "h:mm:ss.fff" (a ',' is read as the decimal point) into seconds.
    /// Empty or unreadable text gives 0.
    /// </summary>
    public static float ParseTime(string _str)
    {
        if (string.IsNullOrEmpty(_str))
            return 0f;

        string str = _str.Trim();
        double sign = 1;
        if (str.StartsWith("-"))
        {
            sign = -1;
            str = str.Substring(1);
        }
        else if (str.StartsWith("+"))
        {
            str = str.Substring(1);
        }

        double total = 0;
        string[] parts = str.Split(':');
        for (int i = 0; i < parts.Length; i++)
        {
            double value;
            if (!double.TryParse(parts[i].Trim().Replace(',', '.'), NumberStyles.Float, CultureInfo.InvariantCulture, out value))
                return 0f;
            total = total * 60 + value;
        }
        return (float)(sign * total);
    }

    public static string RankToStr(int _rank)
    {
        if (_rank > 0) return _rank.ToString();
        if (_rank == BSRaceParticipant.RANK_STATUS_DNF) return "DNF";
        if (_rank == BSRaceParticipant.RANK_STATUS_DIS) return "DSQ";
        if (_rank == BSRaceParticipant.RANK_STATUS_DNS) return "DNS";
        return "--";
    }

    /// <summary>
    /// Speed in track-length units per hour (km/h for a length in km); -1 when it can't be known.
    /// </summary>
    public static float CalculateSpeed(float _time, float _trackLength, int _nbLaps)
    {
        if (_time <= 0f || _trackLength <= 0f)
            return -1f;
        return _trackLength * _nbLaps / _time * 3600f;
    }

    protected static DateTime DateOrNow(DateTime _date)
    {
        return (_date == default(DateTime)) ? DateTime.UtcNow : _date.ToUniversalTime();
    }

    protected static DateTime TicksToDate(string _ticks)
    {
        long ticks;
        if (long.TryParse(_ticks, out ticks) && ticks > 0)
            return new DateTime(ticks, DateTimeKind.Utc);
        return new DateTime();
    }
}
