/*
 * Holds one race participant: identity fields, current rank and an ordered list of timing entries,
 * each either a finish-line lap (split 0) or an intermediate split. Live timing appends entries
 * through addLap and addLapSplit, which build each entry from the last one so that lap numbers and
 * running totals chain. Summary data goes through refreshTotalTime and refreshBestLap, which pad
 * the list with untimed placeholder laps when counts fall short. Three pieces of state must stay
 * in step: __laps; __lastLap, which every method here that changes __laps sets to the final entry;
 * and __bestLapIndex, a position in __laps recomputed by refreshBestLapIndex. State round-trips
 * through JSON, which merge also uses, and CompareTo orders participants for standings.
 */
using System.Collections.Generic;
using System.Globalization;
using UnityEngine;

//-----------------------------------------------------------------------
public class BSRaceParticipant : BSObject
{
    public const string OBJECT_TYPE = "RaceParticipant";

    //-----------------------------------------

    public const string DATA_TOTAL          = "total_time";
    public const string DATA_BEST           = "best_lap";
    public const string DATA_BEST_NUM       = "best_lap_num";
    public const string DATA_LAST           = "last_lap";
    public const string DATA_LAST_SPLIT     = "last_split";
    public const string DATA_GAP            = "gap";
    public const string DATA_DIFFERENCE     = "difference";
    public const string DATA_LAP            = "lap";
    /// <summary>
    /// Score keys that getScoreStr understands; DATA_TOTAL, like any unknown key, falls through to
    /// the total-time branch.
    /// </summary>
    public static List<string> DATA_TYPES = new List<string>()
    {
        DATA_TOTAL,
        DATA_GAP,
        DATA_DIFFERENCE,
        DATA_BEST,
        DATA_BEST_NUM,
        DATA_LAST,
        DATA_LAST_SPLIT,
        DATA_LAP,
    };

    //-----------------------------------------

    public const int RANK_STATUS_NOT_AVAILABLE  = -1;
    /// <summary>
    /// Negative ranks are statuses, not positions. When two ranks differ and one is below -1,
    /// CompareTo sorts the larger value first, giving the order: ranked or not available, then DNF,
    /// DIS, DNS.
    /// </summary>
    public const int RANK_STATUS_DNF            = -2;
    public const int RANK_STATUS_DIS            = -3;
    public const int RANK_STATUS_DNS            = -4;

    protected string    __classId;
    protected string    __name;
    protected string    __country;
    protected string    __transponder;
    protected string    __moreInfo;

    protected bool      __isReadyForLaps;

    protected int       __currentRank = RANK_STATUS_NOT_AVAILABLE;    
    
    protected List<BSRaceParticipantLap> __laps = new List<BSRaceParticipantLap>();
    protected BSRaceParticipantLap       __lastLap;
    /// <summary>
    /// Position in __laps (splits included) of the fastest timed finish-line lap, or -1. It indexes
    /// __laps directly, so it must be recomputed whenever entries are inserted or removed.
    /// </summary>
    protected int       __bestLapIndex = -1;

    protected float     __totalTime = 0f;

    /// <summary>
    /// True until setInfo first runs; while it is true, setInfo accepts the name, class, country
    /// and transponder.
    /// </summary>
    protected bool      __waitingForInfo = true;

    //-----------------------------------------
    // INIT
    //-----------------------------------------
    public BSRaceParticipant(string _id)
        : base(_id)
    {
    }

    //-----------------------------------------
    public BSRaceParticipant(JSONObject _json)
        : base(_json)
    { 
    }
    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);

        // A missing key defaults to 1, so a participant read from JSON without this field still
        // accepts setInfo.
        __waitingForInfo    = ISAWS.GetValueFromJSONToInt(_json, "waiting_for_info", 1) == 1;
        __classId           = ISAWS.GetValueFromJSON(_json, "class_id", "");
        __name              = ISAWS.GetValueFromJSON(_json, "name", "");
        __country           = ISAWS.GetValueFromJSON(_json, "country", "");
        __transponder       = ISAWS.GetValueFromJSON(_json, "transponder", "");
        __moreInfo          = ISAWS.GetValueFromJSON(_json, "more_info", "");

        __currentRank       = ISAWS.GetValueFromJSONToInt(_json, "current_rank", RANK_STATUS_NOT_AVAILABLE);

        __isReadyForLaps    = ISAWS.GetValueFromJSONToInt(_json, "is_ready_for_laps", 0) == 1;
        // The best index and each lap's best flag are taken as stored, not recomputed from the lap
        // times.
        __bestLapIndex      = ISAWS.GetValueFromJSONToInt(_json, "best_lap_index", -1);
        __totalTime         = ISAWS.GetValueFromJSONToFloat(_json, BSRaceParticipant.DATA_TOTAL, 0f);

        __laps.Clear();
        if (_json.HasField("laps"))
        {
            List<JSONObject> jsonLaps = _json.GetField("laps").list;
            for (int i = 0; i < jsonLaps.Count; i++)
            {
                __laps.Add(BSRaceParticipantLap.CreateFromJSON(jsonLaps[i]));
            }
        }
        // Keeps the rule that __lastLap is the final entry, or null when the list is empty.
        __lastLap = __laps.Count == 0 ? null : __laps[__laps.Count - 1];
    }

    //-----------------------------------------
    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();
        json.AddField("waiting_for_info", __waitingForInfo ? 1 : 0);
        json.AddField("class_id", __classId);
        json.AddField("name", __name);
        json.AddField("country", __country);
        json.AddField("transponder", __transponder);
        json.AddField("more_info", __moreInfo);
        json.AddField("current_rank", __currentRank);
        json.AddField("is_ready_for_laps", __isReadyForLaps ? 1 : 0);
        json.AddField("best_lap_index", __bestLapIndex);
        // Written as an invariant-culture string, so the decimal separator is a dot whatever the
        // device locale.
        json.AddField(BSRaceParticipant.DATA_TOTAL, __totalTime.ToString(CultureInfo.InvariantCulture));

        JSONObject jsonLaps = new JSONObject(JSONObject.Type.ARRAY);
        for (int l = 0; l < __laps.Count; l++)
        {
            JSONObject jsonLap = __laps[l].exportToJSON();
            jsonLaps.Add(jsonLap);
        }
        json.AddField("laps", jsonLaps);
        return json;
    }

    //-----------------------------------------
    public void merge(BSRaceParticipant _other)
    {
        if (_other == null)
            return;

        if (_other == this)
            return;

        // Copies the other participant by exporting it and reading that JSON back. Every field
        // this class reads in initFromJSON, laps included, is overwritten.
        JSONObject json = _other.exportToJSON();
        initFromJSON(json);
    }

    /// <summary>
    /// An overload, not an override of object.Equals. Two participants match when id and class id
    /// are equal, whatever their laps or rank.
    /// </summary>
    public bool Equals(BSRaceParticipant _participant)
    {
        if (this == _participant)
            return true;

        if (__id != _participant.getId())
            return false;

        if (__classId != _participant.getClassId())
            return false;

        return true;
    }

    //-----------------------------------------
    // OBJECT
    //-----------------------------------------
    public override string getObjectType()
    {
        return BSRaceParticipant.OBJECT_TYPE;
    }

    public bool setInfo(string _name, string _class, string _country = "", string _transponder = "")
    {
        bool hasChange = false;

        // Only the first call after creation, or after loading waiting_for_info as 1, takes
        // effect; later calls return false and change nothing.
        if (__waitingForInfo)
        {
            __classId = _class;
            __name = _name;
            __country = _country;
            __transponder = _transponder;
            __waitingForInfo = false;
        
            hasChange = true;
        }

        return hasChange;
    }
    
    public bool setMoreInfo(string _info)
    {
        // Returns true only when the text actually differs from the stored one.
        if (__moreInfo != _info)
        {
            __moreInfo = _info;

            return true;
        }
        return false;
    }

    //-----------------------------------------
    // LAP MANAGEMENT
    //-----------------------------------------
    public BSRaceParticipantLap getLastLap(int _indexFromEnd = 0)
    {
        // Counts every entry, splits included. With entries [lap 1, lap 2 split 1, lap 2], an
        // index of 1 returns the split. Out-of-range values, negative ones included, return null.
        if (_indexFromEnd == 0)
            return __lastLap;

        int findIndex = __laps.Count - 1 - _indexFromEnd;
        if (findIndex >= 0 && findIndex < __laps.Count)
        {
            return __laps[findIndex];
        }

        return null;
    }

    //-----------------------------------------
    public void refreshLapSpeed(float _trackLength)
    {
        // Only finish-line entries get a speed; splits keep whatever speed they had.
        for (int i = 0; i < __laps.Count; i++)
        {
            if (__laps[i].isFinishLine())
            {
                __laps[i].refreshSpeed(_trackLength);
            }
        }
    }
    
    //-----------------------------------------
    public void setReadyForLaps(bool _ready)
    {
        __isReadyForLaps = _ready;
    }

    //-----------------------------------------
    public bool isReadyForLaps()
    {
        return __isReadyForLaps;
    }

    //-----------------------------------------
    // IMPORT OPERATIONS
    //-----------------------------------------
    public bool refreshTotalTime(int _nbLaps, float _totalTime)
    {
        // Compares finish-line laps only, so pending splits do not make a matching summary look
        // changed.
        if (getNbLaps(true) == _nbLaps && _totalTime == getTotalTime())
            return false;

        int missingLapsCount = _nbLaps - getNbLaps(true);
        // Holding more finish-line laps than reported discards every entry, splits and best index
        // included, and rebuilds the count from zero as placeholders. For example, with 5 laps
        // held and 3 reported, the list is reset and then three untimed laps numbered 1 to 3 are
        // added.
        if (missingLapsCount < 0)
        {
            // We have more laps
            Debug.LogError("REFRESH TOTAL TIME: We have too many laps, we resetting it!");
            resetLaps();
            missingLapsCount = _nbLaps - getNbLaps(true);
        }

        // For example, with 2 laps held and 4 reported, laps 3 and 4 are added with no time. The
        // lap count then matches, but only the total carries timing.
        if (missingLapsCount > 0)
        {
            // We have missing laps
            addMissingLaps(missingLapsCount);
            Debug.LogError("REFRESH TOTAL TIME: We're adding " + missingLapsCount + " laps");
        }

        // Set total
        __totalTime = _totalTime;

        return true;
    }
    public bool refreshBestLap(int _lapNumber, float _time)
    {
        if (_lapNumber < 1)
            return false;

        // Nothing to do when the current best is already this lap with this time.
        if (__bestLapIndex >= 0 && __laps[__bestLapIndex].getLapNumber() == _lapNumber && __laps[__bestLapIndex].getTime() == _time)
            return false;

        // Check if lap exits (if not, create it)
        int missingLapsCount = _lapNumber - getNbLaps(true);
        // Pads with placeholder laps so that findLap can find lap _lapNumber. For example, a best
        // lap of 7 with 4 laps held adds laps 5, 6 and 7.
        if (missingLapsCount > 0)
        {
            // We have missing laps
            addMissingLaps(missingLapsCount);
            Debug.LogError("REFRESH BEST LAP: We're adding " + missingLapsCount + " laps");
        }

        // Set lap time
        BSRaceParticipantLap lap = findLap(_lapNumber);
        if (lap != null)
        {
            // setTime also sets this lap's running total to -1, so isValid reports the lap as
            // invalid afterwards.
            lap.setTime(_time);
        }

        // Refresh best index
        refreshBestLapIndex();

        return true;
    }

    //-----------------------------------------
    public BSRaceParticipantLap findLap(int _lapNumber)
    {
        // Returns the first finish-line entry with that lap number; splits share lap numbers and
        // are skipped.
        for (int l = 0; l < __laps.Count; l++)
        {
            if (__laps[l].isFinishLine() && __laps[l].getLapNumber() == _lapNumber)
            {
                return __laps[l];
            }
        }
        return null;
    }

    //-----------------------------------------
    public BSRaceParticipantLap findLastLap()
    {
        // Walks backwards so that trailing splits are skipped and the latest finished lap is
        // returned.
        for (int l = __laps.Count - 1; l >= 0; l--)
        {
            if (__laps[l].isFinishLine())
            {
                return __laps[l];
            }
        }
        return null;
    }

    //-----------------------------------------
    public bool isLastLapFinishLine()
    {
        if (__lastLap == null)
            return false;

        return __lastLap.isFinishLine();
    }

    //-----------------------------------------
    public int getLastSplitNumber()
    {
        if (__lastLap == null)
            return 0;

        return __lastLap.getSplitNumber();
    }

    //-----------------------------------------
    public bool isAtSameLocation(BSRaceParticipant _other)
    {
        // Same place means the same count of finished laps and the same last split number, where 0
        // means the last entry is a finish line.
        if (_other != null
            && getNbLaps(true) == _other.getNbLaps(true)
            && getLastSplitNumber() == _other.getLastSplitNumber())
            return true;

        return false;
    }

    //-----------------------------------------
    protected void addMissingLaps(int _nb)
    {
        // Numbering continues after the finish-line count, not the entry count. With laps 1 and 2
        // held and _nb of 3, laps 3, 4 and 5 are added, each with split 0 and no time.
        int index = getNbLaps(true) + 1;
        for (int l = 0; l < _nb; l++)
        {
            var lap = new BSRaceParticipantLap(index, 0);
            addLap(lap);
            index++;
        }
    }

    //-----------------------------------------
    protected void addLap(BSRaceParticipantLap _lap)
    {
        __laps.Add(_lap);
        __lastLap = _lap;

        // The best lap only changes when a finish-line entry arrives; untimed placeholders are
        // skipped by the recompute.
        if (_lap.isFinishLine())
        {
            refreshBestLapIndex();
        }
    }

    //-----------------------------------------
    protected void resetLaps()
    {
        __laps.Clear();
        __lastLap = null;
        __bestLapIndex = -1;
        __totalTime = 0f;
    }

    //-----------------------------------------
    // IMPORT
    //-----------------------------------------
    public bool addLap(float _time, float _trackLength = -1f)
    {
        // A zero or negative time is rejected and no entry is added.
        if (_time <= 0f)
            return false;

        // Create lap
        var lap = new BSRaceParticipantLap(getLastLap(), _time, _trackLength);
        // The new entry takes its lap number and running total from the current last entry, so the
        // participant total simply follows the newest entry.
        addLap(lap);

        // Refresh total time
        __totalTime = lap.getTotalTime();

        // Returns whether this lap became the fastest, as flagged by refreshBestLapIndex during
        // addLap.
        return lap.isBest();
    }

    //-----------------------------------------
    public BSRaceParticipantLap addLapSplit(float _time)
    {
        if (_time <= 0f)
            return null;

        // Create lap
        var lap = BSRaceParticipantLap.CreateLapSplit(getLastLap(), _time);
        // A split is not a finish line, so addLap leaves the best lap unchanged, but the running
        // total still advances.
        addLap(lap);

        // Refresh total time
        __totalTime = lap.getTotalTime();

        return lap;
    }

    //-----------------------------------------
    protected void refreshBestLapIndex()
    {
        var allLaps = getLaps(true);
        // Sorting with the lap CompareTo puts untimed entries first, then timed ones by ascending
        // time.
        allLaps.Sort(delegate(BSRaceParticipantLap a, BSRaceParticipantLap b)
        {
            return a.CompareTo(b);
        });

        float bestLapValue = -1f;
        int bestLapIndex = -1;
        for (int l = 0; l < allLaps.Count; l++)
        {
            if (allLaps[l].isFinishLine())
            {
                float lapValue = allLaps[l].getTime();
                if (lapValue > 0f)
                {
                    // Among timed finish-line laps the smallest time wins, and a tie keeps the
                    // earlier one in sorted order. Each timed finish-line lap has its best flag
                    // cleared on the way, and only the winner gets it back.
                    if (bestLapValue == -1f || lapValue < bestLapValue)
                    {
                        bestLapValue = lapValue;
                        bestLapIndex = l;
                    }
                    allLaps[l].updateIsBest(0);
                }
            }
        }
        if (bestLapIndex >= 0)
            allLaps[bestLapIndex].updateIsBest(1);

        // Maps the winner back to its position in __laps, which is what the getters index with.
        __bestLapIndex = (bestLapIndex >= 0) ? __laps.IndexOf(allLaps[bestLapIndex]) : -1;
    }

    //-----------------------------------------
    public List<BSRaceParticipantLap> getLaps(bool _copy = false)
    {
        // Without a copy the caller gets the live list; changing it bypasses the upkeep of
        // __lastLap and __bestLapIndex.
        if (!_copy)
            return __laps;

        // Copy
        return ISUtils.CopyList<BSRaceParticipantLap>(__laps);
    }

    //-----------------------------------------
    public void setRankAtLastLap(int _rank, float _time, float _timeAhead = -1f, float _timeFirst = -1f)
    {
        var lastLap = getLastLap();
        if (lastLap != null)
        {
            // The entry before the last may be a split; setRank compares rank, gap and difference
            // against it.
            var previous = getLastLap(1);
            lastLap.setRank(previous, _rank, _time, _timeAhead, _timeFirst);
        }
        // The current rank is updated even when there are no entries.
        __currentRank = _rank;
    }

    //-----------------------------------------
    public void setRank(int _rank)
    {
        __currentRank = _rank;
    }

    //-----------------------------------------
    public bool isLapValid()
    {
        if (__lastLap == null)
            return false;

        if (!__lastLap.isValid())
            return false;

        // Validity needs a last entry with positive time and running total, plus a known rank.
        if (__currentRank == RANK_STATUS_NOT_AVAILABLE)
            return false;

        return true;
    }
    //-----------------------------------------
    // GETTERS
    //-----------------------------------------
    public int getRank()
    {
        return __currentRank;
    }

    //-----------------------------------------
    public int getDeltaRank()
    {
        if (__lastLap != null)
        {
            return __lastLap.getDeltaRank();
        }
        return 0;
    }

    //-----------------------------------------
    public float getDeltaGap()
    {
        if (__lastLap != null)
        {
            return __lastLap.getDeltaGap();
        }
        return 0f;
    }

    //-----------------------------------------
    public float getDeltaDifference()
    {
        if (__lastLap != null)
        {
            return __lastLap.getDeltaDifference();
        }
        return 0f;
    }

    //-----------------------------------------
    public float getGap()
    {
        if (__lastLap != null)
        {
            return __lastLap.getGap();
        }
        return 0f;
    }

    //-----------------------------------------
    public float getDifference()
    {
        if (__lastLap != null)
        {
            return __lastLap.getDifference();
        }
        return 0f;
    }

    //-----------------------------------------
    public int getNbLaps(bool _realLap = true)
    {
        // false counts every entry, true counts finish lines only; for example, [lap 1, lap 2
        // split 1] gives 2 and 1.
        if (!_realLap)
            return __laps.Count;
        
        int count = 0;
        for (int l = 0; l < __laps.Count; l++)
        {
            if (__laps[l].isFinishLine())
            {
                count++;
            }
        }
        return count;
    }
    
    //-----------------------------------------
    public string getScoreStr(string _type)
    {
        string score = "";
        if (_type == DATA_BEST)
        {
            score = getFastestLapStr();
        }
        else if (_type == DATA_BEST_NUM)
        {
            score = getFastestLapNumber().ToString();
        }
        else if (_type == DATA_LAP)
        {
            score = getCurrentLapStr();
        }
        else if (_type == DATA_LAST)
        {
            score = getLastLapTimeStr().ToString();
        }
        else if (_type == DATA_LAST_SPLIT)
        {
            score = getLastSplitTimeStr().ToString();
        }
        else if (_type == DATA_GAP)
        {
            // The leader, or anyone whose timing is not valid, gets an empty gap.
            if (isLapValid() && getRank() > 1)
                score = getGapStr();
        }
        else if (_type == DATA_DIFFERENCE)
        {
            if (isLapValid() && getRank() > 1)
                score = getDifferenceStr();
        }
        else
        {
            score = getTotalTimeStr();
        }
        return score;
    }

    //-----------------------------------------
    public string getClassId() { return __classId; }
    /// <summary>
    /// Appends the id: name "Kart" with id "12" gives "Kart (#12)". CompareTo's name sort uses this
    /// string.
    /// </summary>
    public string getName() { return __name + " (#" + __id + ")"; }
    public string getCountry() { return __country; }
    public string getMoreInfo() { return __moreInfo; }

    public string getTotalTimeStr() { return BSRaceModel.OutputTime(getTotalTime(), false, false, true); }
    public float getTotalTime() { return __totalTime; }

    public string getFastestLapStr() { return BSRaceModel.OutputTime(getFastestLap(), false, false, true); }
    public float getFastestLap() {
        if (__bestLapIndex != -1)
        {
            return __laps[__bestLapIndex].getTime();
        }
        return 0f;
    }

    public string getCurrentLapStr()
    {
        if (__lastLap != null)
        {
            return __lastLap.getLapStr();
        }
        // With no entries the display shows lap 1.
        return "1";
    }

    /// <summary>
    /// Time of the latest finish-line lap, ignoring any trailing split; getLastSplitTime instead
    /// returns the last entry's time, whatever kind it is.
    /// </summary>
    public float getLastLapTime()
    {
        BSRaceParticipantLap lap = findLastLap();
        if (lap != null)
        {
            return lap.getTime();
        }
        return 0f;
    }

    public string getLastLapTimeStr()
    {
        return BSRaceModel.OutputTime(getLastLapTime(), false, false, true);
    }

    public float getLastSplitTime()
    {
        if (__lastLap != null)
        {
            return __lastLap.getTime();
        }
        return 0f;
    }

    public string getLastSplitTimeStr()
    {
        return BSRaceModel.OutputTime(getLastSplitTime(), false, false, true);
    }

    public string getGapStr() { return BSRaceModel.OutputTime(getGap(), true, false, true); }
    public string getDifferenceStr() { return BSRaceModel.OutputTime(getDifference(), true, false, true); }

    public float getTimeForRanking(BSRaceModel.Sort _sort)
    {
        if (_sort == BSRaceModel.Sort.fastest)
        {
            return getFastestLap();
        }
        return getTotalTime();
    }

    public int getFastestLapNumber()
    {
        if (__bestLapIndex >= 0)
        {
            return __laps[__bestLapIndex].getLapNumber();
        }
        return 0;
    }

    public List<string> getLapsStr()
    {
        List<string> lapsStr = new List<string>();
        for (var i = 0; i < __laps.Count; i++)
        {
            if (__laps[i].isFinishLine())
            {
                string lapStr = BSRaceModel.OutputTime(__laps[i].getTime(), false, false, true);
                // __bestLapIndex is a position in __laps, so it is compared with i, not with the
                // count of finish lines listed so far.
                if (__bestLapIndex == i)
                    lapStr = "[" + lapStr + "]";
                lapsStr.Add(lapStr);
            }
        }
        return lapsStr;
    }

    //-----------------------------------------
    public override string ToString()
    {
        return "[" + __id + "] " + getName() + " (" + __country + ", class=" + __classId + ", transponder=" + __transponder + ")";
    }

    //-----------------------------------------
    public int CompareTo(BSRaceParticipant _bItem, BSRaceModel.Sort _sort)
    {
        // A null comparand counts as smaller, so a non-null participant sorts after it.
        if (_bItem == null)
            return 1;
        
        if (_sort == BSRaceModel.Sort.id)
            return getId().CompareTo(_bItem.getId());

        if (_sort == BSRaceModel.Sort.name)
            return getName().CompareTo(_bItem.getName());

        int rankA = getRank();
        int rankB = _bItem.getRank();
        // Rank values decide the order only when they differ and at least one is a DNF, DIS or DNS
        // status. Ranked and not-available participants, or two with the same rank, are ordered by
        // timing instead.
        if ((rankA >= RANK_STATUS_NOT_AVAILABLE && rankB >= RANK_STATUS_NOT_AVAILABLE) || (rankA == rankB))
        {
            float timeA, timeB;
            if (_sort == BSRaceModel.Sort.fastest)
            {
                timeA = getFastestLap();
                timeB = _bItem.getFastestLap();

                // In the fastest sort, equal best times fall back to id, and a participant without
                // a best lap (0) goes after one with a time.
                if (timeA == timeB)
                    return getId().CompareTo(_bItem.getId());
                if (timeB == 0f)
                    return -1;
                if (timeA == 0f)
                    return 1;
                return timeA.CompareTo(timeB);
            }

            // Counts every entry, splits included, so a participant who has passed a split is
            // ahead of one with the same finished laps. More entries go first, then lower total
            // time, then id.
            int lapsA = getNbLaps(false);
            int lapsB = _bItem.getNbLaps(false);
            if (lapsA == lapsB)
            {
                timeA = getTotalTime();
                timeB = _bItem.getTotalTime();

                if (timeA == timeB)
                    return getId().CompareTo(_bItem.getId());
                return timeA.CompareTo(timeB);
            }
            return lapsB.CompareTo(lapsA);
        }
        // The larger rank value goes first; for example, DNF (-2) sorts before DNS (-4).
        return rankB.CompareTo(rankA);
    }
}
