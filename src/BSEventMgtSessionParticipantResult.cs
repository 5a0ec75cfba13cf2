/*
 * Holds one participant's results over a round and turns them into totals, ranks and gaps.
 * addResult appends one of three things: points from the ptsPerRank table, a heat's run scores
 * (while adding up interferences and deductions), or a timing value. getResults builds a sorted
 * and adjusted copy of the results, and getTotal sums its first counted entries. CompareTo,
 * getPointsDifference and calculateNeed compare participants through those totals. reverseSort
 * decides whether lower values are better. State round-trips through initFromJSON and
 * exportToJSON.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSEventMgtSessionParticipantResult : BSObject
{

    public const string OBJECT_TYPE = "EventMgtSessionParticipantResult";
    public const string DATA_TOTAL = "total";
    public const string DATA_RESULT_PREFIX = "result_";
    public const string DATA_RESULT_PREFIX_RANK = "session_";
    public const string DATA_NEED_1 = "need_1";
    public const string DATA_NEED_2 = "need_2";

	/// <summary>
	/// The participant is exported nested under "participant" and supplies the name, the user and
	/// the final seed tie-break in CompareTo.
	/// </summary>
	protected BSOrganizationEventParticipant __user;

    /// <summary>
    /// Raw values in the order they were added. getResults only reads them and returns a new list;
    /// doubleHighestScore is the one shown method that changes an entry in place.
    /// </summary>
    protected List<float> __results = new List<float>();

    /// <summary>
    /// How many of the best sorted values getTotal sums. The default is 2 unless the constructor or
    /// the JSON sets another value.
    /// </summary>
    protected int __nbRunsToCount = 2;
    /// <summary>
    /// Number of lines the results are split into. initFromJSON clamps it to at least 1.
    /// </summary>
    protected int __nbLines = 1;

    // One of the CALC_TYPE_ codes of BSEventMgtAction_round.
    protected int __calc;

    /// <summary>
    /// Points per heat rank, with index 0 for rank 1. Rank calculations read it, and reverseSort
    /// uses it to detect tables that grow with rank.
    /// </summary>
    protected int [] __ptsPerRank;

    /// <summary>
    /// The line index for each entry of __results. When it is null or empty, every line collects
    /// all results in getResults.
    /// </summary>
    protected int [] __categoryIndex;

    protected int __rank = 0;

    protected int __advance = -1; // See Sport.RankedInRound.

    // Inteferences and deductions
    protected int __nbInterPriority;
    protected int __nbInterNormal;
    protected int __totalDeductions;

    // Useful for ride-off by time. 
    protected float __need1;
    protected float __need2;
    /// <summary>
    /// __needIsDifference forces need values to display as differences. __isTiming makes lower
    /// values better and rounds totals to four decimals instead of two.
    /// </summary>
    protected bool __needIsDifference;
    protected bool __isTiming;

    public BSEventMgtSessionParticipantResult()
    {
    }
    /// <summary>
    /// The participant's id becomes the object id, and _nbScoresToCount is stored as
    /// __nbRunsToCount.
    /// </summary>
    public BSEventMgtSessionParticipantResult(BSOrganizationEventParticipant _participant, int _calc, int _nbScoresToCount, int [] _ptsPerRank, int _nbLines, int [] _categoryIndex, bool _isTiming = false) : base(_participant.getId())
    {
        __user = _participant;
        __calc = _calc;
        __nbRunsToCount = _nbScoresToCount;
        __ptsPerRank = _ptsPerRank;
        __nbLines = _nbLines;
        __categoryIndex = _categoryIndex;
        __isTiming = _isTiming;
    }
    public BSEventMgtSessionParticipantResult(JSONObject _json) : base(_json)
    {
    }

    public override void initFromJSON(JSONObject _json)
    {

        base.initFromJSON(_json);

        // Missing keys fall back to the score calc, 2 counted runs and 1 line.
        __calc = ISAWS.GetValueFromJSONToInt(_json, "calc", BSEventMgtAction_round.CALC_TYPE_SCORE);
        __nbRunsToCount = ISAWS.GetValueFromJSONToInt(_json, "nb_scores_to_count", 2);
        __nbLines = ISAWS.GetValueFromJSONToInt(_json, "nb_lines", 1);

        if (__nbLines < 1) {
            __nbLines = 1;
        }

        string categoryIndexStr = ISAWS.GetValueFromJSON(_json, "category_index", "");
        // category_index uses commas while results and pts_per_rank use '|'. exportToJSON writes
        // the same separators, so reading and writing must change together.
        __categoryIndex = ISString.SplitToInt(categoryIndexStr, ',');

        __rank = ISAWS.GetValueFromJSONToInt(_json, "rank", 0);
        __advance = ISAWS.GetValueFromJSONToInt(_json, "advance", -1);

        __nbInterNormal = ISAWS.GetValueFromJSONToInt(_json, "nb_inter_normal", 0);
        __nbInterPriority = ISAWS.GetValueFromJSONToInt(_json, "nb_inter_priority", 0);
        __totalDeductions = ISAWS.GetValueFromJSONToInt(_json, "total_deductions", 0);

        // NOTE: If __results is not in the data, the table will reset completely.

        string resultsStr = ISAWS.GetValueFromJSON(_json, "results", "");
        __results = ISString.DeserializeListToFloat(resultsStr, '|');

        string ptsPerRankStr = ISAWS.GetValueFromJSON(_json, "pts_per_rank", "");
        __ptsPerRank = ISString.SplitToInt(ptsPerRankStr, '|');

        __need1 = ISAWS.GetValueFromJSONToFloat(_json, DATA_NEED_1, 0f);
        __need2 = ISAWS.GetValueFromJSONToFloat(_json, DATA_NEED_2, 0f);

        __needIsDifference = (ISAWS.GetValueFromJSONToInt(_json, "need_is_diff", 0) == 1);
        __isTiming = (ISAWS.GetValueFromJSONToInt(_json, "is_timing", 0) == 1);

        // The participant is rebuilt only when its nested JSON is present; otherwise __user is
        // left as it was.
        if (_json.HasField("participant"))
        {
            JSONObject userJson = _json.GetField("participant");
            __user = new BSOrganizationEventParticipant(userJson);
        }
    }
    public override JSONObject exportToJSON()
    {
        JSONObject json = base.exportToJSON();

        json.AddField("calc", __calc);

        json.AddField("nb_scores_to_count", __nbRunsToCount);
        json.AddField("nb_lines", __nbLines);

        json.AddField("category_index", ISString.Serialize(__categoryIndex, ','));

        json.AddField("rank", __rank);
        json.AddField("advance", __advance);

        json.AddField("nb_inter_normal", __nbInterNormal);
        json.AddField("nb_inter_priority", __nbInterPriority);
        json.AddField("total_deductions", __totalDeductions);

        json.AddField("results", ISString.Serialize(__results, '|'));

        json.AddField("pts_per_rank", ISString.Serialize(__ptsPerRank, '|'));

        // Need values are written as strings and read back with GetValueFromJSONToFloat.
        json.AddField(DATA_NEED_1, __need1.ToString());
        json.AddField(DATA_NEED_2, __need2.ToString());

        json.AddField("need_is_diff", (__needIsDifference ? "1" : "0"));

        json.AddField("is_timing", (__isTiming ? "1" : "0"));

        if (__user != null)
        {
            json.AddField("participant", __user.exportToJSON());
        }

        return json;
    }
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

    public int getNbResults()
    {
        return __results.Count;
    }

    // _advance : See Sport.RankedInRound.
    public void setRank(int _rank, int _advance = -1)
    {
        __rank = _rank;
        __advance = _advance;
    }
    public int getRank()
    {
        return __rank;
    }

    public int getCalc()
    {
        return __calc;
    }

    public void setNeed(float _need1, float _need2)
    {
        __need1 = _need1;
        __need2 = _need2;
    }
    public bool needIsDifference()
    {
        if (__needIsDifference)
        {
            return true;
        }

        // We only support difference with multiple columns.
        return (__nbLines > 1);
    }
    public void setNeedIsDifference(bool _isDiff)
    {
        __needIsDifference = _isDiff;
    }
    public float getNeed1()
    {
        return __need1;
    }
    public float getNeed2()
    {
        return __need2;
    }
    public int getAdvanceStatus() {
        return __advance;
    }
    public int getNbScoresToCount()
    {
        return __nbRunsToCount;
    }


    /**
     * 
     * PARTICIPANT RESULTS 
     * 
     */
    public void addResult(int _sessionIndex, int _points) {
        // The integer points are appended as a float at the end of the list.
        __results.Add(_points);
    }
    public void addResult(int _sessionIndex, BSEventMgtHeatParticipant _heatParticipant, int _count = -1) {


        // For rank calc, rank 1 reads __ptsPerRank[0]. A rank past the end of the table, such as
        // rank 5 with a 4-entry table, adds 0 points. Only this branch runs for rank calc.
        if (__calc == BSEventMgtAction_round.CALC_TYPE_RANK) {
            int indexRank = _heatParticipant.getRank() - 1;
            float rankPts = 0f;

            if (indexRank < __ptsPerRank.Length) {
                rankPts = __ptsPerRank[indexRank];
            }
            __results.Add(rankPts);
            return;
        }


        // For a judged heat, every completed run score is appended, then zeros pad the count up to
        // _count. For example, 2 runs done with _count 3 appends s0, s1, 0. Interference and
        // deduction counts add up over every heat added.
        if (!_heatParticipant.isJudgingEmpty()) {

            int nbScores = _heatParticipant.getJudging().getNbRunsDone();

            for (int i = 0; i < nbScores; i++) {
                float scoreValue = _heatParticipant.getJudging().getScoreAt(i);
                __results.Add(scoreValue);
            }
            if (_count > 0) {
                for (int i = nbScores; i < _count; i++) {
                    __results.Add(0);
                }
            }

            // Now we might have inteferences in judging. Those are store for the last session participant result in scoring model.
            __nbInterNormal += _heatParticipant.getJudging().getNbInterferencesNormal();
            __nbInterPriority += _heatParticipant.getJudging().getNbInterferencesPriority();

            __totalDeductions += _heatParticipant.getJudging().getDeductionTotal();

            return;
        }

        // For a timing heat, a zero or negative time becomes a large constant. Timing sorts
        // ascending, so that value lands last. When both judging and timing are empty, nothing is
        // appended.
        if (!_heatParticipant.isTimingEmpty()) {
            float timeInMS = _heatParticipant.getTiming().getTime();
            if (timeInMS <= 0f) {
                timeInMS = 99999999f;
            }
            __results.Add(timeInMS);
            return;
        }
    }
    /// <summary>
    /// An index past the end gives 0, which formatScore shows as "--". When _forceSort is false,
    /// the values stay in raw order only for rank-based calc; every other calc is still sorted and
    /// adjusted by getResults.
    /// </summary>
    public float getResultAt(int _index, bool _forceSort = false)
    {
        List<float> results = getResults(_forceSort);
        float resultFloat = 0;
        if (_index < results.Count)
        {
            resultFloat = results[_index];         
        }
        return resultFloat;
    }

    /// <summary>
    /// Sorting is always forced, so index 0 is the best value after interferences and deductions,
    /// in reverseSort's order.
    /// </summary>
    public float getBest(int _index)
    {
        // We might get best result or best rank. 
        return getResultAt(_index, true);
    }

    protected bool categoryIndexIsValid()
    {
        if (__categoryIndex == null)
        {
            return false;
        }

        if (__categoryIndex.Length == 0)
        {
            return false;
        }

        return true;
    }

    protected bool calcIsRankedBased()
    {
        if (__calc == BSEventMgtAction_round.CALC_TYPE_RANK)
        {
            return true;
        }
        if (__calc == BSEventMgtAction_round.CALC_TYPE_ROUND_RANK)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Returns a new list the same size as __results. For each line, it collects that line's
    /// values, sorts them best first and writes them back at positions line, line+nbLines,
    /// line+2*nbLines and so on. For example, 2 lines with sorted A=[9,7] and B=[8,5] give
    /// [9,8,7,5]. Interferences and deductions are then applied to the copy only.
    /// </summary>
    protected List<float> getResults(bool _forceSort = true)
    {
        // Named : getResults. We don't want to highlight results are not used in total.

        // _forceSort : can be set to false when we don't want re-sorts and calculation issues because it's the same set.
        List<float> resultsModified = ISUtils.CreateList(__results.Count, 0f);

        // Rank-based calc without forced sorting returns raw insertion order with no sort, no
        // interferences and no deductions.
        if (calcIsRankedBased() && !_forceSort)
        {
            for (int i = 0; i < __results.Count; i++)
            {
                resultsModified[i] = __results[i];
            }
        }
        else
        {
            for (int indexLine = 0; indexLine < __nbLines; indexLine++)
            {
                List<float> sessionResults = new List<float>();
                for (int indexRun = 0; indexRun < __results.Count; indexRun++)
                {
                    bool run = true;
                    if (categoryIndexIsValid() && __categoryIndex[indexRun] != indexLine)
                    {
                        run = false;
                    }
                    if (run)
                    {
                        sessionResults.Add(__results[indexRun]);
                    }
                }

                // reverseSort true sorts ascending, so the lowest time or lowest rank points come
                // first; otherwise the highest value comes first.
                if (reverseSort())
                {
                    sessionResults.Sort(
                    delegate (float a, float b) {
                        return (a.CompareTo(b));
                    });

                }
                else
                {
                    sessionResults.Sort(
                    delegate (float a, float b) {
                        return (b.CompareTo(a));
                    });
                }


                // Positions past the end are skipped. This drops values when a line holds more
                // than its share, for example 3 results over 2 lines with no valid category index.
                for (int indexRun = 0; indexRun < sessionResults.Count; indexRun++)
                {
                    int _indexSession = indexRun * __nbLines;
                    _indexSession += indexLine;
                    if (_indexSession < resultsModified.Count)
                    {
                        resultsModified[_indexSession] = sessionResults[indexRun];
                    }
                }
            }



            // The walk starts at the last counted slot and moves toward the best. Priority
            // interferences zero slots first, then normal ones halve the following slots. For
            // example, 2 counted runs and one normal interference turn [9,7] into [9,3.5].
            if (__nbInterNormal > 0 || __nbInterPriority > 0)
            {
                // replace last items by 0 and/or a division by 2.
                int indexRun = (__nbRunsToCount - 1);
                for (int i = 0; i < __nbInterPriority; i++)
                {
                    // Interferences beyond the first run are ignored, as are runs past the end
                    // of the list.
                    if (indexRun >= 0 && indexRun < resultsModified.Count)
                    {
                        resultsModified[indexRun] = 0f;
                        indexRun--;
                    }
                }
                for (int i = 0; i < __nbInterNormal; i++)
                {
                    if (indexRun >= 0 && indexRun < resultsModified.Count)
                    {
                        resultsModified[indexRun] = (resultsModified[indexRun] / 2f);
                        indexRun--;
                    }
                }
            }

           
            // Deductions are taken from index 0 onward. Each value absorbs what it can, is floored
            // at 0 and passes the rest on. For example, [5,3] minus 6 gives [0,2].
            float totalDeductionsLeft = __totalDeductions;
            if (totalDeductionsLeft > 0f) {
     
                for (int i = 0; i < resultsModified.Count; i++) {

                    resultsModified[i] -= totalDeductionsLeft;

                    if (resultsModified[i] < 0) {
                        totalDeductionsLeft = -resultsModified[i];
                        resultsModified[i] = 0;
                    } else {
                        totalDeductionsLeft = 0;
                        break;
                    }
                }

                // For the races totally cancelled..
                if (totalDeductionsLeft > 0f && resultsModified.Count > 0) {
                    // When deductions exceed every value, the remainder is stored as a negative
                    // first value. For example, [2] minus 5 gives [-3], so the total goes below
                    // zero.
                    resultsModified[0] = -totalDeductionsLeft;
                }
            }
        }
        return resultsModified;
    }
    /// <summary>
    /// Turns an absolute run count into the delta that getTotal expects. For example, asking for 3
    /// runs when 2 are counted passes a delta of 1. A value of -1 for either argument uses this
    /// object's own count or calc.
    /// </summary>
    public float getTotalPoints(int _nbRunsToCount = -1, int _totalCalculation = -1)
    {
        // Used in ride off dialog. Extra interference has to be added.
        // In ride-off dialog, we want the total with one extra run. If some of those have interferences it must be added.
        if (_nbRunsToCount == -1)
        {
            _nbRunsToCount = __nbRunsToCount;           
        }

        // total points calculation is different for call ranking ( ++ - low show ) or judges (sum, average )
        if (_totalCalculation == -1)
        {
            _totalCalculation = __calc;           
        }


        int _runsToCountDelta = (_nbRunsToCount - __nbRunsToCount);

        return getTotal(_runsToCountDelta, _totalCalculation);            
    }
    /// <summary>
    /// Sums the first (__nbRunsToCount + delta) values of the sorted, adjusted list. Indices past
    /// the end add nothing, and a negative count returns 0. The average divides by the requested
    /// count rather than by the values present, so a single value of 8 with a count of 2 gives 4.
    /// </summary>
    public float getTotal(int _runsToCountDelta = 0, int _totalCalculation = -1)
    {
        // total points calculation is different for call ranking ( ++ - low show ) or judges (sum, average )
        if (_totalCalculation == -1)
        {
            _totalCalculation = __calc;
        }

        // Forced sorting means the sum always uses best-first, adjusted values, even for
        // rank-based calc.
        List<float> rankModified = getResults(true);
        int nbRunsToCount = __nbRunsToCount;
        nbRunsToCount += _runsToCountDelta;
        if (nbRunsToCount < 0)
        {
            return 0f;
        }

        float points = 0;
        for (int indexRun = 0; indexRun < nbRunsToCount; indexRun++)
        {
            if (indexRun < rankModified.Count)
            {
                points += rankModified[indexRun];
            }    
        }
        if (_totalCalculation == BSEventMgtAction_round.CALC_TYPE_SCORE_AVG && nbRunsToCount > 1 )
        {
            points /= nbRunsToCount;
        }

        // Timing totals keep four decimals, for example 12.34567 becomes 12.3457. Other totals
        // keep two.
        if (__isTiming)
        {
            points = Mathf.Round(points * 10000f) / 10000f;
        }
        else
        {
            points = Mathf.Round(points * 100f) / 100f;
        }
        

        return points;
    }

    /**
    * Get Participant basics functions
    **/
    public BSOrganizationEventParticipant getParticipant()
    {
        return __user;
    }
    public string getName()
    {
        if (__user != null)
        {
            return __user.getName();
        }
        return "n/a";
    }
    public BSUser getUser()
    {
        if (__user != null)
        {
            return __user.getUser();
        }
        return null;
    }





    /// <summary>
    /// An empty string or "total" gives the total. The need keys give the stored need, forced to 0
    /// for rank 1 so it shows "--". Any other key is parsed as an index, so "result_2" reads
    /// getResultAt(2).
    /// </summary>
    public string getScoreStr(string _dataType = "")
    {
        float score = 0;
        bool isDiff = false;
        if (_dataType == DATA_TOTAL || ISString.IsEmpty(_dataType))
        {            
            score = getTotal(0, -1);
        }
        else if (_dataType == DATA_NEED_1 || _dataType == DATA_NEED_2)
        {           
            score = (_dataType == DATA_NEED_1 ? __need1 : __need2);
            if (__rank == 1) {
                score = 0;
            }
            isDiff = needIsDifference();
        }
        else
        {
            int scoreIndex = ExtractDataTypeIndex(_dataType);
            score = getResultAt(scoreIndex);
        }
        return formatScore(score, isDiff);
    }

    public static bool IsDataTypeScore(string _dataType)
    {
        // _dataType must be non-null here, because StartsWith is called on it directly.
        if (_dataType.StartsWith(DATA_RESULT_PREFIX))
        {
            return true;
        }
        if (_dataType.StartsWith(DATA_RESULT_PREFIX_RANK))
        {
            return true;
        }
        return false;
    }
    public static int ExtractDataTypeIndex(string _dataType)
    {
        // Both prefixes are removed wherever they appear, so "session_3" leaves "3" for
        // ISString.ParseInt.
        _dataType = _dataType.Replace(DATA_RESULT_PREFIX, "");
        _dataType = _dataType.Replace(DATA_RESULT_PREFIX_RANK, "");
        return ISString.ParseInt(_dataType, 0, false);
    }

    
    public bool isScoreInterference(string _dataType)
    {
        bool isInterference = false;
        if (IsDataTypeScore(_dataType))
        {
            int index = ExtractDataTypeIndex(_dataType);
            isInterference = isScoreInterferenceAtIndex(index);
        }
        return isInterference;
    }

    /// <summary>
    /// The interfered runs are the last counted ones. With 3 counted runs and 1 interference, only
    /// index 2 returns true. Indices at or past the counted range never do.
    /// </summary>
    public bool isScoreInterferenceAtIndex(int _index) {
        if (_index >= __nbRunsToCount) {
            return false;
        }
        int totalInterferences = (__nbInterNormal + __nbInterPriority);
        if (totalInterferences == 0) {
            return false;
        }
        int runInterferenceIndex = (__nbRunsToCount - totalInterferences);
        return (_index >= runInterferenceIndex);
    }

    public string formatScore(float _score, bool _isDifference = false) {

        // Zero always shows as "--". Score and average calcs go through race-time or app score
        // formatting, and every other calc prints the raw number.
        if (_score == 0) {
            return "--";
        }
	    if (__calc == BSEventMgtAction_round.CALC_TYPE_SCORE_AVG || __calc == BSEventMgtAction_round.CALC_TYPE_SCORE) {
            if (__isTiming) {
		        return BSRaceModel.OutputTime(_score, _isDifference, false, true);
	        } 
		    return BSAppConfig.FormatScore(_score, _isDifference);
	    }
	    return _score.ToString();
    }
    /**
     * Method required to sort list with  List.Sort.  
     * See BSObject.Equals / BSObject.GreaterThan.   
     * https://msdn.microsoft.com/en-us/library/w56d4y5z(v=vs.110).aspx
    **/
    public int CompareTo(BSEventMgtSessionParticipantResult _bItem)
    {
        if (_bItem == null)
        {
            return 1;
        }
        
        if (this == _bItem)
        {
            return 0;
        }


         // PTS can be the same when generating seeding (because points have not been attributed yet and when 2 groups are involved)
        // TEST CASE, clear the score, calculate seeding , do the ranking again. The identical results will be in the same places.
        // To bypass this when the score is the same, we need to compare seeding. 
        float pnts = getTotal(0, -1);
        float pntsCompared = _bItem.getTotal(0, -1);
        if (pnts == pntsCompared) {

            int indexPtsDif = 0;
            while (pnts == pntsCompared) {
                if (pnts == 0) {
                    break;
                }
                indexPtsDif -= 1;
                pnts = getTotal(indexPtsDif, -1);
                pntsCompared = _bItem.getTotal(indexPtsDif, -1);
            }
            if (pnts == pntsCompared) {

                indexPtsDif = 1;
                float prevPntsRange = pnts; // should be the same
                pnts = getTotal(indexPtsDif, -1);
                pntsCompared = _bItem.getTotal(indexPtsDif, -1);
                while (pnts == pntsCompared) {
                    if (pnts == prevPntsRange) {
                        break;
                    }
                    indexPtsDif += 1;
                    prevPntsRange = pnts;
                    pnts = getTotal(indexPtsDif, -1);
                    pntsCompared = _bItem.getTotal(indexPtsDif, -1);
                }
                if (pnts == pntsCompared) {
                    pnts = getNbResults();
                    pntsCompared = _bItem.getNbResults();
                }
            }        
        }

        if (pnts != pntsCompared)
        {
            if (reverseSort())
            {
                return pntsCompared.CompareTo(pnts);
            }

            return pnts.CompareTo(pntsCompared);
        }

        // If we still can't put them in order, we use the seed.
        return -__user.SeedCompareTo(_bItem.getParticipant(), false);   
    }

    /// <summary>
    /// Lower is better when a rank-based table grows with rank, or for timing. For example, {1,2,3}
    /// returns true and {10,6,3} returns false. A table shorter than 2 entries falls through to the
    /// timing check.
    /// </summary>
    protected bool reverseSort() {
      
        if (calcIsRankedBased() && __ptsPerRank != null && __ptsPerRank.Length >= 2) {
            return ( __ptsPerRank[0] < __ptsPerRank[__ptsPerRank.Length-1]);
        }

        if (__isTiming) {
            return true;
        }

        return false;
    }


    public int getNbInterferencesPriority() {
        return __nbInterPriority;
    }
    public int getNbInterferencesNormal() {
        return __nbInterNormal;
    }


    /// <summary>
    /// Works out what this participant needs on one more run to pass _rider. It takes the rider's
    /// total plus 0.01 and subtracts the best runs this participant has already banked. For
    /// example, a rider total of 15 with a best run of 8 and 2 counted runs needs 7.01. With
    /// several lines, or when _returnDiff is set, it returns the plain gap between totals instead.
    /// </summary>
    public float calculateNeed(BSEventMgtSessionParticipantResult _rider, float _scoreMax, bool _returnDiff = false) {
        if (_rider == null) {
            return 0;
        }
 
        float need = _rider.getTotalPoints(-1, 0) + 0.01f;
        if (__nbLines > 1 || _returnDiff)
        {
            float current = getTotalPoints(-1, 0); 
            return (need - current);
        }

        int nbInterPriority = getNbInterferencesPriority();
        int nbInterNormal = getNbInterferencesNormal();
        // The number of banked runs is the counted runs minus one slot for the new run, minus the
        // slots zeroed by priority interferences. For example, 2 counted runs with no priority
        // interference gives 1.
        int nbRunsToDrop = (__nbRunsToCount - 1) - nbInterPriority;

        // First we estimate worksout if interference are not counted.
        for (int indexRun = 0; indexRun < nbRunsToDrop; indexRun++)
        {
            need -= getBest(indexRun);
        }

        // If one interference has to be counted, we check if resulting score is higher or lower than one of the counted best results. (and we replace the result).
        if (nbInterNormal >= 1) {
            need *= 2;

            bool interferenceMatter = false;

            int indexInterNormalStart = nbRunsToDrop - nbInterNormal;
            int indexInterNormalEnd = nbRunsToDrop;
            if (indexInterNormalStart < 0)
            {
                indexInterNormalStart = 0;
            }

            for (int i = indexInterNormalStart; i < indexInterNormalEnd; i++) {
                if (need > getBest(i))
                {
                    interferenceMatter = true;
                    break;
                }
            }
            if (interferenceMatter)
            {
                // Now we have to use interferences.
                need = _rider.getTotalPoints(-1, 0) + 0.01f;
                for (int indexRun = 0; indexRun < nbRunsToDrop; indexRun++)
                {
                    if (indexRun >= indexInterNormalStart)
                    {
                        need -= (getBest(indexRun) / 2);
                    } else {
                        need -= getBest(indexRun);
                    }                   
                }
            }    
        }

        // There's a max per N. In case there's no need, we put an int slightly over the winner.
        if (need > _scoreMax) {
            need = _rider.getTotalPoints(-1, 0) + 0.01f;
        }

        // The result is rounded to two decimals, the same as non-timing totals.
        need = Mathf.Round(need * 100f) / 100f;
        return need;
    }


    /// <summary>
    /// Compares the two totals at the current counted runs. On a tie, it retries with one fewer run
    /// each time down to 1. If still tied, it adds runs until this participant's total stops
    /// changing. The difference is rounded to two decimals.
    /// </summary>
    public float getPointsDifference(BSEventMgtSessionParticipantResult _bItem, int _totalCalculationMethod = -1) {

        // points different is different since the user might not have the same amount of result. 
        int _runsToCountDif = __nbRunsToCount;

        float points = getTotalPoints(_runsToCountDif, _totalCalculationMethod);
        float pointsRef = _bItem.getTotalPoints(_runsToCountDif, _totalCalculationMethod);
        float diff = points - pointsRef;
        if (diff == 0) {
            // Now we test if there's a difference by using one score less
            _runsToCountDif--;
            for (; _runsToCountDif > 0 && diff == 0; _runsToCountDif--) {
                points = getTotalPoints(_runsToCountDif, _totalCalculationMethod);
                pointsRef = _bItem.getTotalPoints(_runsToCountDif, _totalCalculationMethod);
                diff = points - pointsRef;
            }
            // We test now if there's a difference by using one score mor
            if (diff == 0) {
                _runsToCountDif = __nbRunsToCount;

                float prevPoints = 0;
                do {
                    _runsToCountDif++;
                    prevPoints = points;
                    points = getTotalPoints(_runsToCountDif, _totalCalculationMethod);
                    pointsRef = _bItem.getTotalPoints(_runsToCountDif, _totalCalculationMethod);
                    diff = points - pointsRef;
                } while (diff == 0 && prevPoints != points);
            }
        }

        diff = Mathf.Round(diff * 100f) / 100f;

        return diff;
    }


    /// <summary>
    /// Doubles the largest raw value in place, taking the first one on ties. Nothing changes when
    /// every value is 0 or negative, because the search starts from 0.
    /// </summary>
    public void doubleHighestScore()
    {
        float highestScore = 0f;
        int highestScoreIndex = -1;

        for (int indexRun = 0; indexRun < __results.Count; indexRun++)
        {
            if (__results[indexRun] > highestScore)
            {
                highestScore = __results[indexRun];
                highestScoreIndex = indexRun;
            }
        }

        if (highestScoreIndex >= 0)
        {
            __results[highestScoreIndex] = __results[highestScoreIndex] * 2f;
        }
    }
}
