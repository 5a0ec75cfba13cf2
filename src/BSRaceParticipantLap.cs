/*
 * Represents one timing entry for a participant: a finish-line lap when the split number is 0,
 * otherwise an intermediate split inside lap __index. New entries are built from the previous one:
 * the lap constructor for a finish-line passage, CreateLapSplit for a split and CreateFromJSON for
 * restored data. Each computes its lap number and running total from that previous entry. setRank
 * later stores the rank, gap and difference at this point, and how each changed since the previous
 * entry. CompareTo orders entries by time for best-lap selection.
 */
using System.Globalization;
using UnityEngine;

public class BSRaceParticipantLap
{
    protected int   __index = -1;           // -1 not set (start line is 0)
    protected int   __splitIndex = 0;       // 0 = finish line
    protected float __time = -1f;
    protected float __totalTime = -1f;      // Will calculate when adding to race participant
    protected float __speed = -1f;

    /// <summary>
    /// 1 marks the participant's fastest lap, read by isBest; the participant sets it to 0 on other
    /// timed finish-line laps.
    /// </summary>
    protected int   __indexBest             = -1;

    /// <summary>
    /// Position at this entry, set by setRank; -1 until then.
    /// </summary>
    protected int   __rankAtLap             = -1;
    protected float __gap                   = 0f;
    protected float __difference            = 0f;
    protected int   __deltaRank             = 0;
    protected float __deltaGap              = 0f;
    protected float __deltaDifference       = 0f;
    
    //-------------------------------------
    // INIT
    //-------------------------------------
    public BSRaceParticipantLap(int _index, int _splitIndex = 0)
    {
        __index         = _index;
        __splitIndex    = _splitIndex;
    }

    //-----------------------------------------
    public BSRaceParticipantLap(BSRaceParticipantLap _previous, float _time, float _trackLength = -1f)
    {
        // The field initializer leaves the split number at 0, so this constructor always creates a
        // finish-line entry. After a split the lap number stays, since that split belonged to the
        // lap now finished; after a finish line it increases. For example, lap 3 split 2 gives lap
        // 3, and lap 3 gives lap 4.
        __index = 1;    // First lap (or next one)
        if (_previous != null)
        {
            // Keep same lap index if last data type was split, otherwise increment lap index
            if (_previous.isSplit())
            {
                __index = _previous.getLapNumber();
            }
            else
            {
                __index = _previous.getLapNumber() + 1;
            }
        }

        setTime(_time);
        refreshSpeed(_trackLength);
        // The running total chains from the previous entry; see calculateTotalTimeFromPrevious.
        calculateTotalTimeFromPrevious(_previous);
    }

    //-----------------------------------------
    public static BSRaceParticipantLap CreateFromJSON(JSONObject _json)
    {
        // The -1 index marks it as unset; initFromJSON overwrites it at once.
        var lap = new BSRaceParticipantLap(-1);
        lap.initFromJSON(_json);
        return lap;
    }

    //-----------------------------------------
    public static BSRaceParticipantLap CreateLapSplit(BSRaceParticipantLap _previous, float _time)
    {
        int index = 1;
        int index_split = 1;    // First lap (or next one)
        // After a finish line, the split opens the next lap at split 1; after a split, it stays in
        // the same lap with the next split number. Examples: lap 3 gives lap 4 split 1; lap 4
        // split 1 gives lap 4 split 2; no previous entry gives lap 1 split 1.
        if (_previous != null)
        {
            // Keep same lap index if last data type was split, otherwise increment lap index
            if (_previous.isFinishLine())
            {
                index = _previous.getLapNumber() + 1;
                index_split = 1;
            }
            else
            {
                index = _previous.getLapNumber();
                index_split = _previous.getSplitNumber() + 1;
            }
        }
        var lap = new BSRaceParticipantLap(index, index_split);

        // No speed is computed for splits.
        lap.setTime(_time);
        lap.calculateTotalTimeFromPrevious(_previous);

        return lap;
    }

    //-----------------------------------------
    public void initFromJSON(JSONObject _json)
    {
        __index         = ISAWS.GetValueFromJSONToInt(_json, "index", -1);
        __splitIndex    = ISAWS.GetValueFromJSONToInt(_json, "split_index", 0);

        __time          = ISAWS.GetValueFromJSONToFloat(_json, "time", -1f);
        __totalTime     = ISAWS.GetValueFromJSONToFloat(_json, "total_time", -1f);
        __speed         = ISAWS.GetValueFromJSONToFloat(_json, "speed", -1f);

        __indexBest     = ISAWS.GetValueFromJSONToInt(_json, "index_best", -1);

        __rankAtLap     = ISAWS.GetValueFromJSONToInt(_json, "rank_at_lap", -1);
        __gap           = ISAWS.GetValueFromJSONToFloat(_json, "gap", 0f);
        __difference    = ISAWS.GetValueFromJSONToFloat(_json, "difference", 0f);
        __deltaRank     = ISAWS.GetValueFromJSONToInt(_json, "delta_rank", 0);
        __deltaGap      = ISAWS.GetValueFromJSONToFloat(_json, "delta_gap", 0f);
        __deltaDifference = ISAWS.GetValueFromJSONToFloat(_json, "delta_diff", 0f);
    }

    //-----------------------------------------
    public JSONObject exportToJSON()
    {
        JSONObject json = new JSONObject();
        json.AddField("index", __index);
        json.AddField("split_index", __splitIndex);

        // Floats are written as strings using ToString with the invariant culture.
        json.AddField("time", __time.ToString(CultureInfo.InvariantCulture));
        json.AddField("total_time", __totalTime.ToString(CultureInfo.InvariantCulture));
        json.AddField("speed", __speed.ToString(CultureInfo.InvariantCulture));

        json.AddField("index_best", __indexBest);
        
        json.AddField("rank_at_lap", __rankAtLap);
        json.AddField("gap", __gap.ToString(CultureInfo.InvariantCulture));
        json.AddField("difference", __difference.ToString(CultureInfo.InvariantCulture));
        json.AddField("delta_rank", __deltaRank);
        json.AddField("delta_gap", __deltaGap.ToString(CultureInfo.InvariantCulture));
        json.AddField("delta_diff", __deltaDifference.ToString(CultureInfo.InvariantCulture));
        return json;
    }

    //-------------------------------------
    // LOGIC
    //-------------------------------------
    public void setTime(float _time)
    {
        __time = _time;
        // A new time invalidates the running total until calculateTotalTimeFromPrevious runs
        // again.
        __totalTime = -1;
    }
    
    //-----------------------------------------
    public void refreshSpeed(float _trackLength)
    {
        __speed = BSRaceModel.CalculateSpeed(__time, _trackLength, 1);
    }

    //-----------------------------------------
    public void calculateTotalTimeFromPrevious(BSRaceParticipantLap _previous)
    {
        // No previous
        if (_previous == null)
        {
            // Times count from the lap start, so after a split only the difference is added. If
            // lap 3 ends at total 300, split 1 at 40 gives 340, split 2 at 70 gives 340 + 70 - 40
            // = 370, and finishing lap 4 at 100 gives 370 + 100 - 70 = 400. With no previous
            // entry, the total is the time itself.
            __totalTime = __time;
            return;
        }

        // Invalide previous
        if (!_previous.isValid())
        {
            // A total of 0 fails isValid, so every later entry chained from this one also gets 0;
            // an untimed placeholder lap breaks the chain in this way.
            __totalTime = 0f;
            return;
        }

        // OK
        if (_previous.isSplit())
        {
            // Substract previous split as it was added before
            __totalTime = _previous.getTotalTime() + __time - _previous.getTime();
        }
        else
        {
            // Time already same lap, just add new time
            __totalTime = _previous.getTotalTime() + __time;
        }
    }

    //-------------------------------------
    public bool isValid()
    {
        // Both the time and the running total must be positive; placeholders (-1) and entries
        // after a broken chain (total 0) fail.
        return __time > 0f && __totalTime > 0f;
    }

    //-------------------------------------
    public static bool LapIsValid(BSRaceParticipantLap _lap)
    {
        if (_lap == null)
            return false;

        return _lap.isValid();
    }
    
    //-----------------------------------------
    public void setRank(BSRaceParticipantLap _previous, int _rank, float _time, float _timeAhead = -1f, float _timeFirst = -1f)
    {
        // Set rank
        __rankAtLap = _rank;

        // Get delta rank
        updateDeltaRank(_previous);

        // Calculate gap
        updateGap(_previous, _time, _timeAhead);

        // Calculate diff
        updateDifference(_previous, _time, _timeFirst);
    }

    //-------------------------------------
    protected void updateDeltaRank(BSRaceParticipantLap _previous)
    {
        // A positive value means places gained: rank 5 before and 3 now gives +2. No valid
        // previous entry, or a previous rank of -1, gives 0.
        int previousRank = LapIsValid(_previous) ? _previous.getRank() : -1;
        if (previousRank == -1)
        {
            __deltaRank = 0;
            return;
        }
        __deltaRank = previousRank - __rankAtLap;
    }
    
    //-------------------------------------
    protected void updateGap(BSRaceParticipantLap _previous, float _time, float _timeAhead)
    {
        // A value of -1 means no time ahead was given, which clears the gap and its change. For
        // example, time 100 with 97.5 ahead gives a gap of 2.5, and a previous gap of 3 makes the
        // change -0.5.
        if (_timeAhead != -1f)
        {
            float newGap = _time - _timeAhead;
            float previousGap = LapIsValid(_previous) ? _previous.getGap() : 0f;

            __deltaGap = newGap - previousGap;
            __gap = newGap;
        }
        else
        {
            __gap = 0f;
            __deltaGap = 0f;
        }
    }

    //-------------------------------------
    protected void updateDifference(BSRaceParticipantLap _previous, float _time, float _timeFirst)
    {
        // Works like the gap, but measured against the leader's time instead of the time just
        // ahead.
        if (_timeFirst != -1f)
        {
            float newDiff = _time - _timeFirst;
            float previousDiff = LapIsValid(_previous) ? _previous.getDifference() : 0f;

            __deltaDifference = newDiff - previousDiff;
            __difference = newDiff;
        }
        else
        {
            __difference = 0f;
            __deltaDifference = 0f;
        }
    }
    
    //-------------------------------------
    // GETTERS
    //-------------------------------------
    public float getTotalTime() { return __totalTime; }

    public float getTime() { return __time; }

    public int getLapNumber() { return __index; }
    public int getSplitNumber() { return __splitIndex; }

    public string getLapStr()
    {
        if (__splitIndex > 0)
        {
            // A split is shown against the last completed lap: lap 4 split 2 displays as "3 S2",
            // while finish-line lap 4 displays as "4".
            return (__index - 1).ToString() + " S" + __splitIndex.ToString();
        }
        return __index.ToString();
    }

    public bool isSplit() { return __splitIndex > 0; }
    public bool isFinishLine() { return __splitIndex == 0; }

    public int getRank() { return __rankAtLap; }
    public float getGap() { return __gap; }
    public float getDifference() { return __difference; }

    //-------------------------------------
    // SETTERS
    //-------------------------------------
    public void updateIsBest(int _indexBest)
    {
        __indexBest = _indexBest;
    }

    public bool isBest() { return __indexBest == 1; }

    public int getDeltaRank() { return __deltaRank; }
    public float getDeltaGap() { return __deltaGap; }
    public float getDeltaDifference() { return __deltaDifference; }

    //-------------------------------------
    // SORT
    //-------------------------------------
    public int CompareTo(BSRaceParticipantLap _bItem)
    {
        // A null comparand counts as smaller.
        if (_bItem == null)
            return 1;

        // Time
        float timeA, timeB;
        timeA = getTime();
        timeB = _bItem.getTime();

        // Timed entries sort by ascending time, and any untimed entry sorts before every timed
        // one, so best-lap selection must skip untimed entries itself.
        if (timeA > 0f && timeB > 0f)
            return timeA.CompareTo(timeB);      // Smaller time is #1

        if (timeA > 0f)
            return 1;

        if (timeB > 0f)
            return -1;

        // No time, compare lap index
        int indexA, indexB;
        indexA = getLapNumber();
        indexB = _bItem.getLapNumber();

        // Two untimed entries are ordered by lap number, then by split number, both ascending.
        if (indexA == indexB)
            return getSplitNumber().CompareTo(_bItem.getSplitNumber());     // Smaller number is #1

        return indexA.CompareTo(indexB);        // Smaller number is #1
    }
}
