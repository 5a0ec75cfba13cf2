/*
 * Judging-mode scoring for one heat. It keeps its own judging rules object and passes rule values
 * through to callers. Each per-rider action looks up the rider's judging participant, forwards the
 * call, then calls refreshResult: judge scores, trick lists, run times, deductions, interferences,
 * crowd judging and whammies. Aggregation methods walk getParticipants(false), skip null,
 * user-empty or judging-empty slots, and build run lists, run-by-rider matrices, dictionaries or
 * '|' and ',' separated strings whose order follows that participant list. getResult ranks a
 * sorted copy and fills "need" values, and finish closes pending work and flags riders with no
 * runs as no-shows.
 */
using System.Collections.Generic;
using UnityEngine;

using System;

public class BSEventMgtHeatMgrScoring_judging : BSEventMgtHeatMgrScoring
{
    /// <summary>
    /// Result codes of tryToAddInterference; addInterference only adds when the check returns the
    /// success value.
    /// </summary>
    public const string INTERFERENCE_ERROR_SUCCESS = "success";
    public const string INTERFERENCE_ERROR_NO_PARTICIPANT = "error_noparticipant";
    public const string INTERFERENCE_ERROR_SAME_PARTICIPANT = "error_sameparticipant";
    public const string INTERFERENCE_ERROR_NO_PARTICIPANT_OTHER = "error_noparticipantother";
    public const string INTERFERENCE_ERROR_EXISTS = "error_exists";


    /// <summary>
    /// A separate rules instance created with the object; initFromRules fills it from a JSON export
    /// of the given rules instead of keeping a reference to that object.
    /// </summary>
    protected BSEventMgtScoringRules_judging __rules = new BSEventMgtScoringRules_judging();


	public BSEventMgtHeatMgrScoring_judging(BSEventMgtHeat _heat, BSEventMgtScoringRules _rules) : base(_heat, _rules)
	{}

	public BSEventMgtHeatMgrScoring_judging(BSEventMgtHeat _heat, JSONObject _json) : base(_heat, _json)
	{}

    public override bool isJudging()
    {
        return true;
    }

	protected override void	initFromRules(BSEventMgtScoringRules _rules)
	{
		// When _rules is not the judging rules type the cast gives null and __rules keeps whatever
		// it already holds.
		BSEventMgtScoringRules_judging rules_judging = _rules as BSEventMgtScoringRules_judging;
		if (rules_judging != null)
		{
			__rules.initFromJSON(rules_judging.exportRulesToJSON());
		}
	}
	protected override void	initFromCopy(BSEventMgtHeatMgrScoring _copy)
	{
		// The other manager's exportRulesToJSON output is loaded through initFromJSON, so the
		// rules are rebuilt from exported data rather than shared.
		this.initFromJSON(_copy.exportRulesToJSON());
	}

	public override void			initFromJSON(JSONObject _json)
	{
        // Only __rules reads the JSON here; no base.initFromJSON call is made.
        __rules.initFromJSON(_json);
    }
	public override JSONObject		exportToJSON(JSONObject _json)
	{
		// Base fields go in first, then the rules' own export, then the derived rule values under
		// fixed keys, all into the same JSON object that is returned.
		_json = base.exportToJSON(_json);

        _json = __rules.exportToJSON	(_json);
		_json.AddField("nb_runs_to_count"	, this.getNbRunsToCount		());
        _json.AddField("nb_runs_max"		, this.getNbRunsMax			());
        _json.AddField("duration"			, this.getDuration			());
        _json.AddField("nb_judges"			, this.getNbJudges			());

        return (_json);
	}
    public override int getDuration()
    {
        return __rules.getHeatDuration();
    }
    public override void setDuration(float _duration)
    {
        // The float is rounded to whole seconds with Mathf.RoundToInt, which rounds halves to
        // even: 12.5 becomes 12 and 13.5 becomes 14.
        __rules.setHeatDuration(Mathf.RoundToInt(_duration));
    }

    public int getNbRunsToCount()
    {
        return __rules.getNbRunsToCount(-1);
    }
    public int getNbLines()
    {
        return __rules.getNbLines();
    }
    public int[] getCategoryIndexForAllRuns()
    {
        return __rules.getCategoryIndexForAllRuns();
    }
    public int getTotalCalculationMethod()
    {
        return __rules.getTotalCalculationMethod();
    }
    public int getLinesCalculation()
    {
        return __rules.getLinesCalculation();
    }
    public int getNbRunsMax()
    {
        return __rules.getNbRunsMax();
    }
    public string getCategoryNamesToString()
    {
        return __rules.getCategoryNamesToString();
    }
    public int getCategoryIndexForRun(int _runIndex)
    {
        return __rules.getCategoryIndexForRun(_runIndex);
    }
    public string getRunCategoryName(int _categoryIndex)
    {
        return __rules.getRunCategoryName(_categoryIndex);
    }
    public bool hasRunLabelFromCategories()
    {
        // True only with more than one line and the sum calculation; for example 2 lines in SUM
        // mode gives true, 1 line or another calculation gives false.
        return this.getNbLines() > 1 && __rules.getLinesCalculation() == BSEventMgtScoringRules_judging.LINES_CALCULATION_SUM;
    }
    public string getRunLabel(int _index)
    {
        // In SUM mode the run index is used directly as a category index to find a name; in every
        // other case, or when that name is empty, the 1-based number is used, so index 2 with no
        // category name gives "3".
        string       label = "";

        if (__rules.getLinesCalculation() == BSEventMgtScoringRules_judging.LINES_CALCULATION_SUM)
            label = this.getRunCategoryName(_index);

        if (ISString.IsEmpty(label))
            label = (_index + 1).ToString();

        return (label);
    }
    public string getCategoryNameAndIndexForRun(int _runIndex)
    {
        return __rules.getCategoryNameAndIndexForRun(_runIndex);
    }
    public int getNbJudges()
    {
        return __rules.getNbJudges();
    }
    public int getJudgeTotalCalc()
    {
        return __rules.getJudgeTotalCalc();
    }
    public BSEventMgtScoringRules_judging getRules()
    {
        return __rules;
    }
    public int getJudgingType()
    {
        return __rules.getScoringType();
    }
    public int getOverallRange()
    {
        return __rules.getOverallRange();
    }
    public int getTrickPoints(string _id)
    {
        return __rules.getTrickPoints(_id);
    }
    /// <summary>
    /// The clock hooks have empty bodies, so starting, pausing or resetting a judging heat changes
    /// nothing in this manager.
    /// </summary>
    public override void            start           (DateTime _date)                        {}
    public override void            pause           (DateTime _date)                        {}
    public override void            resume          (DateTime _date)                        {}
    public override void            over            (DateTime _date)                        {}
  
    public override void            setTime         (float _secs, DateTime _dateUpdate)     {}
    public override void            reset           ()                                      {}
	
    /// <summary>
    /// Gathers every run of the active riders into one flat list, tags each run with its
    /// participant so callers can tell whose run it is, and sorts the list by score, highest first.
    /// </summary>
    public List<BSEventMgtHeatRun>	getAllRunsSorted()
    {
        List<BSEventMgtHeatRun>	all = new List<BSEventMgtHeatRun>();

        List<BSEventMgtHeatParticipant> participants = getParticipants(false);

        for (int i = 0; i < participants.Count; i++) {
            // Skipped riders get an empty list, so the AddRange below adds nothing for them.
            List<BSEventMgtHeatRun> runs = new List<BSEventMgtHeatRun>();
            if (participants[i] != null && !participants[i].isUserEmpty() && !participants[i].isJudgingEmpty()) {
                // Called with both flags true, the same two flags getAllRuns passes on as
                // _onlyValidated and _notNull.
                runs = participants[i].getJudging().getRuns(true, true);
                for (int j = 0; j < runs.Count; j++) {
                    runs[j].setParticipant(participants[i]);
                }
            }
            all.AddRange(runs);
        }
        // b is compared to a to get descending order; List.Sort is not stable, so runs with equal
        // scores can come out in any order.
        all.Sort((BSEventMgtHeatRun a, BSEventMgtHeatRun b) => { return b.getScore(true, true, true).CompareTo(a.getScore(true, true, true)); });
        return (all);
    }

    /// <summary>
    /// Builds a matrix indexed [run][participant position]. Rows are created on demand and each row
    /// has one slot per entry of getParticipants(false), skipped slots included. Example: rider 0
    /// with 2 runs and rider 1 with 3 runs gives 3 rows, and row 2 is [null, rider 1's third run].
    /// </summary>
    public List<List<BSEventMgtHeatRun>> getAllRuns(bool _onlyValidated = false, bool _notNull = false)
    {
        List<List<BSEventMgtHeatRun>> all = new List<List<BSEventMgtHeatRun>>();

        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);

        for (int i = 0; i < participants.Count; i++)
        {
            List<BSEventMgtHeatRun> runs = new List<BSEventMgtHeatRun>();
            if (participants[i] != null && !participants[i].isUserEmpty() && !participants[i].isJudgingEmpty())
            {
                runs = participants[i].getJudging().getRuns(_onlyValidated, _notNull);
            }

            for (int k = 0; k < runs.Count; k++)
            {
                // k grows by one and rows are only appended here, so k equal to all.Count is the
                // only way a needed row can be missing.
                if (k == all.Count)
                {
                    List<BSEventMgtHeatRun> row = new List<BSEventMgtHeatRun>();
                    for (int j = 0; j < participants.Count; j++)
                    {
                        row.Add(null);
                    }
                    all.Add(row);
                }

                // The column is the rider's position in the participant list, so columns stay
                // aligned with getParticipants(false) and skipped riders' cells stay null.
                all[k][i] = runs[k];
            }
        }
        return (all);
    }

    /// <summary>
    /// Only confirmed interferences in slot 0 are kept, keyed by participant position and run;
    /// Dictionary.Add throws if one rider has two such interferences on the same run.
    /// </summary>
    public Dictionary<string, BSEventMgtHeatInterference> getAllInterferences()
    {
        Dictionary<string, BSEventMgtHeatInterference> all = new Dictionary<string, BSEventMgtHeatInterference>();

        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);

        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].isUserEmpty() && !participants[i].isJudgingEmpty())
            {
                List<BSEventMgtHeatInterference> interferences = participants[i].getJudging().getInterferences();
                for (int k = 0; k < interferences.Count; k++)
                {
                    if (interferences[k].isConfirmed() && interferences[k].getSlot(false) == 0)
                    {
                        // Example: the rider at position 2 with an interference on run 1 gives the
                        // key "2_1".
                        string key = i.ToString() + "_" + interferences[k].getRun(false).ToString();
                        all.Add(key, interferences[k]);
                    }
                }
            }
        }
        return (all);
    }

    public void addJudgeScoreToRun(int _riderIndex, int _runIndex, int _judgeIndex, float _score)
    {
        // Every per-rider action follows this pattern: when getParticipant_scoring returns null
        // nothing happens and no refresh is made; otherwise the call is forwarded and
        // refreshResult recomputes results.
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.addJudgeScoreToRun(_runIndex, _judgeIndex, _score);
            this.refreshResult();
        }
    }
    public void addJudgeTrickOverallToRun(int _riderIndex, int _runIndex, int _judgeIndex, int _score)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.addJudgeTrickOverallToRun(_runIndex, _judgeIndex, _score);
            this.refreshResult();
        }
    }
    public void addJudgeTrickScoresToRun(int _riderIndex, int _runIndex, int _judgeIndex, string _scores)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            // For criteria-based scoring the run is set up with the full trick-points table from
            // the rules before the judge's trick scores are stored into it.
            if (this.__rules.isScoringCriteriaBased())
            {
                BSEventMgtHeatRun run = participant.getRunAt(_runIndex, true);
                Dictionary<string, int> allPoints = this.__rules.getAllTrickPoints();
                run.initCriterias(allPoints);
            }

            participant.addJudgeTrickScoresToRun(_runIndex, _judgeIndex, _scores);
            this.refreshResult();
        }
    }
    public void setRunTime(int _riderIndex, int _runIndex, float _time)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.setRunTime(_runIndex, _time);
            this.refreshResult();
        }
    }
    /// <summary>
    /// Takes '|' separated floats and gives them out in order to the active riders only, the same
    /// order getPenalties and calculatePenalties produce. For participants [A, null, B] and
    /// "0|2.5", A gets 0 and B gets 2.5. Extra values are ignored, riders beyond the last value
    /// keep their penalty, and no refreshResult is made.
    /// </summary>
    public void setRunPenalties(int _runIndex, string _penalties)
    {
        List<float> penalties = ISString.DeserializeListToFloat(_penalties, '|');

        List<BSEventMgtHeatParticipant> all = this.getParticipants(false);
        int pen = 0;
        for (int i = 0; i < all.Count; i++)
        {
            // Stops once the values run out, so a short string leaves later riders unchanged.
            if (pen >= penalties.Count)
                break;

            if (all[i] != null && !all[i].isUserEmpty() && !all[i].isJudgingEmpty())
            {
                all[i].getJudging().getRunAt(_runIndex, true).setPenalty(penalties[pen]);
                pen++;
            }
        }
    }

    public void setRunFinalScore(int _riderIndex, int _runIndex, float _score, string _judgesScores)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.setRunFinalScore(_runIndex, _score, _judgesScores);
            this.refreshResult();
        }
    }

    public void setRunAsInterference(int _riderIndex, int _runIndex, float _interference)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            // The rider index is passed on to the participant along with the run index and value.
            participant.setRunAsInterference(_riderIndex, _runIndex, _interference);
            this.refreshResult();
        }
    }
    public void addDeduction(int _riderIndex, int _index, string _name, int _value)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            // The rider index goes to the participant as well; _index is the deduction's index and
            // _name and _value describe it.
            participant.addDeduction(_riderIndex, _index, _name, _value);
            this.refreshResult();
        }
    }
    public void deleteDeduction(int _riderIndex, int _index)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.deleteDeduction(_index);
            this.refreshResult();
        }
    }

    public void cancelRun(int _riderIndex, int _runIndex, bool _reset = false)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.cancelRun(_runIndex, _reset);
            this.refreshResult();
        }
    }
    public void reopenRun(int _riderIndex, int _runIndex)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.reopenRun(_runIndex);
            this.refreshResult();
        }
    }
    public void startRun(int _riderIndex, int _runIndex, DateTime _time, string _p1 = "", string _p2 = "")
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.startRun(_runIndex, _time, _p1, _p2);
            this.refreshResult();
        }
    }
    public void stopRun(int _riderIndex, int _runIndex, DateTime _time, string _p1 = "", string _p2 = "")
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.stopRun(_runIndex, _time, _p1, _p2);
            this.refreshResult();
        }
    }
    public void addTrickDone(int _riderIndex, int _runIndex, DateTime _time, string _trick, int _pts = 0)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.addTrickDone(_runIndex, _time, _trick, _pts);
            this.refreshResult();
        }
    }
    public void editTrickDone(int _riderIndex, int _runIndex, int _trickIndex, string _trick, int _pts = 0)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.editTrickDone(_runIndex, _trickIndex, _trick, _pts);
            this.refreshResult();
        }
    }
    public void removeTrickDone(int _riderIndex, int _runIndex, int _trickIndex)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.removeTrickDone(_runIndex, _trickIndex);
            this.refreshResult();
        }
    }
    public void whammyAdd(int _riderIndex, int _runIndex)
    {
        // With whammies turned off in the rules this returns before any lookup or refresh.
        if (isWhammyEnabled() == false)
            return;

        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            // The rules' whammy count is passed so the participant can apply the configured limit.
            participant.whammyAdd(_runIndex, this.getNbWhammies(), true);
            this.refreshResult();
        }
    }
    public void whammyDel(int _riderIndex, int _runIndex)
    {
        if (isWhammyEnabled() == false)
            return;

        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.whammyDel(_runIndex, true);
            this.refreshResult();
        }
    }

    /// <summary>
    /// True only when every active rider has done at least getNbRunsMax runs and at least one run
    /// exists in total. Example with a maximum of 2: riders with 2 and 1 runs give false; riders
    /// with 2 and 2 give true.
    /// </summary>
    public override bool	allRunsDone()
	{
		List<BSEventMgtHeatParticipant>	participants = this.getParticipants(false);
        int                             nb = 0;
		for (int i = 0; i < participants.Count; i++)
		{
            if (participants[i] != null && !participants[i].isUserEmpty() && !participants[i].isJudgingEmpty())
            {
                int runsDone = participants[i].getJudging().getNbRunsDone();
                if (runsDone < this.getNbRunsMax())
                    return (false);
                nb += runsDone;
            }
        }

        // With no active riders, or when no runs were counted, the heat is not treated as done.
        if (nb == 0)
            return (false);

		return (true);
	}
    /// <summary>
    /// True when any active rider either has a run waiting for a score or has not yet reached the
    /// maximum number of runs.
    /// </summary>
    public override bool canEnterScore()
    {
        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);
        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].isUserEmpty() && !participants[i].isJudgingEmpty())
            {
                int index = 0;
                int lines = 0;
                // index and lines are filled by reference; index is then compared with the run
                // maximum below.
                BSEventMgtHeatRun run = participants[i].getJudging().getFirstRunWithScoreToEnter(ref index, ref lines);
                if (run != null)
                    return (true);

                if (index < this.getNbRunsMax())
                    return (true);
            }
        }

        return (false);
    }

    /// <summary>
    /// Waiting runs per rider, keyed by getIndexInHeat rather than list position; only
    /// judging-empty riders are skipped here, not user-empty ones.
    /// </summary>
    public Dictionary<int, List<BSEventMgtHeatRun>> getWaitingRuns()
    {
        Dictionary<int, List<BSEventMgtHeatRun>> all = new Dictionary<int, List<BSEventMgtHeatRun>>();

        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);

        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].isJudgingEmpty())
            {
                // Riders with no waiting runs get no entry, so an absent key means nothing is
                // waiting for that rider.
                List<BSEventMgtHeatRun> runs = participants[i].getJudging().getWaitingRuns(true, false);
                if (runs.Count > 0)
                    all.Add(participants[i].getIndexInHeat(), runs);
            }
        }
        return (all);
    }
    /// <summary>
    /// Sums the waiting runs from getWaitingRuns(false, true) over all riders with judging data;
    /// like getWaitingRuns it does not skip user-empty riders.
    /// </summary>
    public int getNbWaitingRunsWithMissingJudges()
    {
        int nb = 0;
        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);
        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].isJudgingEmpty())
            {
                List<BSEventMgtHeatRun> runs = participants[i].getJudging().getWaitingRuns(false, true);
                nb += runs.Count;
            }
        }
        return (nb);
    }
    /// <summary>
    /// Writes one comma-separated value per participant slot, with 0 for null or judging-empty
    /// slots, so position i maps back to participant i in importPriorities. Example: priorities 1,
    /// none, 2 give "1,0,2".
    /// </summary>
    public string exportPriorities()
    {
        string s = "";
        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);
        for (int i = 0; i < participants.Count; i++)
        {
            if (i > 0) s += ",";

            int         priority = 0;
            if (participants[i] != null && !participants[i].isJudgingEmpty())
                priority = participants[i].getJudging().getPriority();
            s += priority.ToString();
        }
        return (s);
    }
    /// <summary>
    /// Applies values by position; values past the participant count are ignored and null or
    /// judging-empty slots are skipped. _dtHeat is passed through unchanged and defaults to -1.
    /// </summary>
    public void importPriorities(string _import, float _dtHeat = -1)
    {
        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);
        int[] values = ISString.SplitToInt(_import, ',');
        for (int i = 0; i < values.Length; i++)
        {
            if (i < participants.Count)
            {
                if (participants[i] != null && !participants[i].isJudgingEmpty())
                    participants[i].getJudging().setPriority(values[i], _dtHeat);
            }
        }
    }
    public void setRashguardColors(string[] _colors)
    {
        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);
        // The loop runs to getNbParticipants but each step is also bounded by the list size and
        // the colour array length, so a short array leaves the remaining riders' colours
        // unchanged.
        for (int i = 0; i < this.getNbParticipants(); i++)
        {
            if (i < participants.Count && i < _colors.Length && participants[i] != null && !participants[i].isJudgingEmpty())
            {
                participants[i].getJudging().setJerseyColor(_colors[i]);
            }
        }
    }
    /// <summary>
    /// The array always has getNbParticipants entries, with an empty string where there is no rider
    /// or no judging data.
    /// </summary>
    public string[] getRashguardColors()
    {
        int nb = this.getNbParticipants();
        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);
        string[] colors = new string[nb];

        for (int i = 0; i < nb; i++)
        {
            string      col = "";
            if (i < participants.Count && participants[i] != null && !participants[i].isJudgingEmpty())
                col = participants[i].getJudging().getJerseyColor();
            colors[i] = col;
        }

        return (colors);
    }
    public bool isUsingColors()
    {
        // Only the first participant's colour is checked; an empty or missing colour there means
        // colours are treated as unused.
        return (!string.IsNullOrEmpty(this.getRashguardColorAt(0)));
    }
    public string getRashguardColorAt(int _index)
    {
        BSEventMgtHeatParticipant_judging participant = getParticipant_scoring(_index);
        if (participant != null)
        {
            return participant.getJerseyColor();
        }
        return ("");
    }

    public List<BSEventMgtHeatInterference> getInterferences()
    {
        List<BSEventMgtHeatInterference> interferences = new List<BSEventMgtHeatInterference>();

        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);
        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].isUserEmpty() && !participants[i].isJudgingEmpty())
            {
                interferences.AddRange(participants[i].getJudging().getInterferences());
            }
        }
        return (interferences);
    }
    /// <summary>
    /// One chart style per participant slot, black by default, otherwise mapped from the rider's
    /// jersey colour by BSStatsAnalyzer.StyleFromColor.
    /// </summary>
    public BSStatUIChartMaterialConfiguration.Style[] getStylesFromRashguard()
    {
        int nb = getNbParticipants();
        BSStatUIChartMaterialConfiguration.Style[] styles = new BSStatUIChartMaterialConfiguration.Style[nb];

        List<BSEventMgtHeatParticipant>     riders = getParticipants(false);

        for (int i = 0; i < nb; i++)
        {
            BSStatUIChartMaterialConfiguration.Style        style   = BSStatUIChartMaterialConfiguration.Style.black;
            if (i < riders.Count && riders[i] != null && !riders[i].isJudgingEmpty())
            {
                style = BSStatsAnalyzer.StyleFromColor(riders[i].getJudging().getJerseyColor());
            }
            styles[i] = style;
        }
        return (styles);
    }

    /// <summary>
    /// Runs the checks in order and returns the first error code: the rider must exist with user
    /// and judging data, must differ from the other rider, and the other rider, when given (index 0
    /// or more), must exist with a user. The result is "exists" when the rider already has an
    /// interference at this wave and slot, and success otherwise; nothing is changed.
    /// </summary>
    public string tryToAddInterference(int _riderIndex, int _waveIndex, int _slot = 0, bool _isPriority = false, int _otherRider = -1, int _otherWave = -1, int _otherSlot = 0)
    {
        BSEventMgtHeatParticipant participant = this.getParticipant(_riderIndex);
        if (participant == null)
            return (INTERFERENCE_ERROR_NO_PARTICIPANT);
        if (participant.isUserEmpty())
            return (INTERFERENCE_ERROR_NO_PARTICIPANT);
        if (participant.isJudgingEmpty())
            return (INTERFERENCE_ERROR_NO_PARTICIPANT);
        // This check comes before the other rider is looked up, so passing the same index twice
        // reports the same-participant error.
        if (_riderIndex == _otherRider)
            return (INTERFERENCE_ERROR_SAME_PARTICIPANT);

        if (_otherRider >= 0)
        {
            BSEventMgtHeatParticipant participantOther = this.getParticipant(_otherRider);
            if (participantOther == null)
                return (INTERFERENCE_ERROR_NO_PARTICIPANT_OTHER);
            if (participantOther.isUserEmpty())
                return (INTERFERENCE_ERROR_NO_PARTICIPANT_OTHER);
        }

        BSEventMgtHeatInterference interference = participant.getJudging().findInterference(_waveIndex, _slot);
        if (interference != null)
            return (INTERFERENCE_ERROR_EXISTS);

        return (INTERFERENCE_ERROR_SUCCESS);
    }
    /// <summary>
    /// Re-runs the check and adds the interference only on success; errors are dropped and no
    /// refreshResult is made, so callers that need the reason must call tryToAddInterference
    /// themselves.
    /// </summary>
    public void addInterference(int _riderIndex, int _waveIndex, int _slot = 0, bool _isPriority = false, int _otherRider = -1, int _otherWave = -1, int _otherSlot = 0)
    {
        string err = tryToAddInterference(_riderIndex, _waveIndex, _slot, _isPriority, _otherRider, _otherWave, _otherSlot);
        if (err == INTERFERENCE_ERROR_SUCCESS)
        {
            BSEventMgtHeatParticipant participant = this.getParticipant(_riderIndex);
            if (participant != null)
            {
                participant.getJudging().addInterference(_riderIndex, _waveIndex, _slot, _isPriority, _otherRider, _otherWave, _otherSlot);
            }
        }
    }
    /// <summary>
    /// Records one judge's confirmation on an existing interference; it does nothing when none is
    /// found and makes no refreshResult.
    /// </summary>
    public void setInterference(int _riderIndex, int _waveIndex, int _slot, int _judgeIndex, bool _confirm)
    {
        BSEventMgtHeatInterference      interference = this.findInterference(_riderIndex, _waveIndex, _slot);
        if (interference != null)
        {
            interference.setJudgeConfirmation(_judgeIndex, _confirm);
        }
    }
    /// <summary>
    /// The final score and judges' string are stored only for a rider with user and judging data,
    /// and results are then refreshed.
    /// </summary>
    public void setInterferenceFinal(int _riderIndex, int _waveIndex, int _slot, int _score, string _judges)
    {
        BSEventMgtHeatParticipant participant = this.getParticipant(_riderIndex);
        if (participant == null)
            return;
        if (participant.isUserEmpty())
            return;
        if (participant.isJudgingEmpty())
            return;

        participant.getJudging().setInterferenceFinal(_waveIndex, _slot, _score, _judges);
        refreshResult();
    }
    /// <summary>
    /// The same guards as setInterferenceFinal, followed by a refresh after the interference is
    /// reopened.
    /// </summary>
    public void reopenInterference(int _riderIndex, int _waveIndex, int _slot)
    {
        BSEventMgtHeatParticipant participant = this.getParticipant(_riderIndex);
        if (participant == null)
            return;
        if (participant.isUserEmpty())
            return;
        if (participant.isJudgingEmpty())
            return;

        participant.getJudging().reopenInterference(_waveIndex, _slot);
        refreshResult();
    }
    /// <summary>
    /// The same guards, then the interference at this wave and slot is deleted and results are
    /// refreshed.
    /// </summary>
    public void deleteInterference(int _riderIndex, int _waveIndex, int _slot)
    {
        BSEventMgtHeatParticipant participant = this.getParticipant(_riderIndex);
        if (participant == null)
            return;
        if (participant.isUserEmpty())
            return;
        if (participant.isJudgingEmpty())
            return;

        participant.getJudging().deleteInterference(_waveIndex, _slot, true);
        refreshResult();
    }
    /// <summary>
    /// Returns null for a missing, user-empty or judging-empty rider, so callers cannot tell that
    /// case apart from an interference that does not exist.
    /// </summary>
    public BSEventMgtHeatInterference findInterference(int _riderIndex, int _waveIndex, int _slot)
    {
        BSEventMgtHeatParticipant participant = this.getParticipant(_riderIndex);
        if (participant == null)
            return (null);
        if (participant.isUserEmpty())
            return (null);
        if (participant.isJudgingEmpty())
            return (null);

        return participant.getJudging().findInterference(_waveIndex, _slot);
    }
    /// <summary>
    /// A value of 0 or less leaves the judge count in the rules as it is, but every rider with
    /// judging data still gets the full current rule set through setRules.
    /// </summary>
    public void overrideNbJudges(int _nbJudges)
    {
        // The rules are updated first so that getNbJudges in the loop already returns the new
        // count.
        if (_nbJudges > 0)
            this.__rules.setNbJudges(_nbJudges);

        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);
        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].isJudgingEmpty())
            {
                participants[i].getJudging().setRules(this.getNbJudges(), this.getNbRunsToCount(), this.getTotalCalculationMethod(), this.getNbLines(), this.getCategoryIndexForAllRuns(), this.usePriorities(), this.getLinesCalculation(), this.getJudgeTotalCalc());
            }
        }
    }

    /// <summary>
    /// For every participant with judging data, waiting runs and interferences are cancelled and
    /// priority is reset to 0. Unless ranks are forced, a rider with no run done is marked as a
    /// no-show and an error is logged.
    /// </summary>
    public override void            finish          (bool _isForcedRanks)
    {
        List<BSEventMgtHeatParticipant>                 allparts        = this.getParticipants(false);
        for (int i = 0; i < allparts.Count; i++)
        {
            if (allparts[i] != null)
            {
                BSEventMgtHeatParticipant_judging       judging         = allparts[i].getJudging();
                if (judging != null)
                {
                    judging.cancelAllWaitingRuns();
                    judging.cancelAllWaitingInterferences();
                    judging.setPriority(0, 0);

                    if (!_isForcedRanks)
                    {
                        if (judging.getNbRunsDone() == 0)
                        {
                            allparts[i].setIsNoShow(true);
                            Debug.LogError("Participant " + allparts[i].getUserId() + " is no show!!");
                        }
                    }
                }
            }
        }
    }
    /// <summary>
    /// Ranks a sorted copy of the participants: null entries go last, ranks are i + 1, and each
    /// ranked rider gets need (to the leader, or for the leader the gap to second) and need2 (to
    /// the advancing position). The participant list itself is not reordered.
    /// </summary>
    public override List<BSEventMgtHeatParticipant> getResult(int _rankToAdvance, int _rankToBestRound)
    {
        List<BSEventMgtHeatParticipant>             result      = this.getParticipantsCopy();

        // The comparison is reversed to get descending order. Null entries go last.
        SortEmptyLast(result, (a, b) => b.CompareTo_scoring(a));

        int                                         adv         = _rankToAdvance;
        // A negative advance rank falls back to the best-round rank, then to 0. For example (-1,
        // 3) gives 3 and (-1, -1) gives 0, which turns off need2.
        if (adv < 0) adv = (_rankToBestRound >= 0) ? _rankToBestRound : 0;

        BSEventMgtHeatParticipant_judging           firstScoring    = null;
        for (int i = 0; i < result.Count; i++)
        {
            if (result[i] != null)
            {
                BSEventMgtHeatParticipant_judging       scoring     = result[i].getJudging();

                if (scoring != null)
                {
                    float                               need        = 0;
                    float                               need2       = 0;

                    if (i == 0)
                    {
                        firstScoring = scoring;
                        if (result.Count > 1 && result[1] != null && !result[1].isJudgingEmpty())
                        {
                            // The leader's need is the points gap to second place, asked with -1;
                            // it stays 0 when there is no second rider with judging data.
                            need = firstScoring.getPointsDifference(result[1].getJudging(), -1);
                        }
                    }
                    else
                    {
                        need = scoring.calculateNeed(firstScoring, getScoreMax());

                        // need2 is set only for riders ranked below the 0-based position adv; with
                        // adv 2 and five riders, positions 3 and 4 are measured against result[2],
                        // the third-placed rider.
                        if (i > adv && adv > 0 && result[adv] != null)
                        {
                            BSEventMgtHeatParticipant_judging       advancingScoring = result[adv].getJudging();
                            need2 = scoring.calculateNeed(advancingScoring, getScoreMax());
                        }
                    }

                    scoring.setNeed(need, need2);
                    result[i].setRank(i + 1);
                }
            }
        }

        return (result);
    }
    public float    getScoreMax()
    {
        return (__rules.getScoreMax());
    }
    /// <summary>
    /// One entry per active rider, in the order setRunPenalties reads: the run's penalty if one is
    /// set, otherwise -1. Entries are joined with '|'.
    /// </summary>
    public string   getPenalties(int _runIndex)
    {
        List<float> lst = new List<float>();

        List<BSEventMgtHeatParticipant> parts = this.getParticipants(false);

        for (int i = 0; i < parts.Count; i++)
        {
            if (parts[i] != null && !parts[i].isUserEmpty() && !parts[i].isJudgingEmpty())
            {
                float   timePenalty             = -1;
                BSEventMgtHeatRun run = parts[i].getJudging().getRunAt(_runIndex, false);
                if (run != null && run.isPenaltySet())
                    timePenalty = run.getPenalty();
                lst.Add(timePenalty);
            }
        }
        return ISString.Serialize(lst, '|');
    }
    /// <summary>
    /// Time penalties for one run. The fastest time among active riders costs nothing and each
    /// other rider pays (time - best) × penalty per second, capped when the maximum is above 0.
    /// Example: times 50 and 53 s, 2 per second, maximum 5 give 0 and 5, since 6 is capped.
    /// </summary>
    public string   calculatePenalties(int _runIndex)
    {
        List<BSEventMgtHeatParticipant> parts = this.getParticipants(false);

        List<float> runTimes = new List<float>();
        bool        runTimeMissing = false;

        // -1 marks that no time has been seen yet, so the first run's time becomes the starting
        // best.
        float       bestRunTime = -1;

        for (int i = 0; i < parts.Count; i++)
        {
            if (parts[i] != null && !parts[i].isUserEmpty() && !parts[i].isJudgingEmpty())
            {
                float runTime = 0;
                BSEventMgtHeatRun run   = parts[i].getJudging().getRunAt(_runIndex, false);
                if (run == null)
                    runTimeMissing = true;
                else
                {
                    runTime = run.getRunTime(true);
                    if (bestRunTime == -1 || runTime < bestRunTime)
                        bestRunTime = runTime;
                }

                runTimes.Add(runTime);
            }
        }

        List<float>   penalties = new List<float>();
        // If any active rider has no such run, every entry is -1 instead of a penalty, so missing
        // and unset penalties read the same way in getPenalties.
        if (runTimeMissing)
        {
            for (int i = 0; i < runTimes.Count; i++)
            {
                penalties.Add(-1);
            }
        }
        else
        {
            float     penaltyPerSec = __rules.getTimePenalty();
            float     penaltyMax    = __rules.getTimePenaltyMax();

            for (int i = 0; i < runTimes.Count; i++)
            {
                float     penalty  = (runTimes[i] - bestRunTime) * penaltyPerSec;
                if (penaltyMax > 0 && penalty > penaltyMax)
                    penalty = penaltyMax;

                penalties.Add(penalty);
            }
        }

        return ISString.Serialize(penalties, '|');
    }
    public bool isOverallAndTime()
    {
        return (this.getJudgingType() == BSEventMgtScoringRules_judging.TYPE_OVERALL_TIME);
    }

    /// <summary>
    /// Starts crowd judging for one run at the given time; _dt is passed on with it, and results
    /// are refreshed after.
    /// </summary>
    public void startCrowdJudging(int _riderIndex, int _runIndex, DateTime _time, int _dt)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.startCrowdJudging(_runIndex, _time, _dt);
            this.refreshResult();
        }
    }

    public void stopCrowdJudging(int _riderIndex, int _runIndex, float _score, int _size)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.stopCrowdJudging(_runIndex, _score, _size);
            this.refreshResult();
        }
    }
    public void closingCrowdJudging(int _riderIndex, int _runIndex)
    {
        BSEventMgtHeatParticipant_judging participant = this.getParticipant_scoring(_riderIndex);
        if (participant != null)
        {
            participant.closingCrowdJudging(_runIndex);
            this.refreshResult();
        }
    }

    /// <summary>
    /// Collects the expired crowd-judging runs of the active riders and tags each with its
    /// participant before adding it.
    /// </summary>
    public List<BSEventMgtHeatRun> getExpiredCrowdJudgingRuns()
    {
        List<BSEventMgtHeatRun> runs                = new List<BSEventMgtHeatRun>();

        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);
        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].isUserEmpty() && !participants[i].isJudgingEmpty())
            {
                List<BSEventMgtHeatRun>    prun = participants[i].getJudging().getExpiredCrowdJudgingRuns();
                for (int j = 0; j < prun.Count; j++)
                {
                    prun[j].setParticipant(participants[i]);
                }
                runs.AddRange(prun);
            }
        }
        return (runs);
    }
    /// <summary>
    /// Collects the waiting crowd-judging runs in the same way, each tagged with its participant.
    /// </summary>
    public List<BSEventMgtHeatRun> getWaitingCrowdJudgingRuns()
    {
        List<BSEventMgtHeatRun>     runs                = new List<BSEventMgtHeatRun>();

        List<BSEventMgtHeatParticipant> participants    = this.getParticipants(false);
        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].isUserEmpty() && !participants[i].isJudgingEmpty())
            {
                List<BSEventMgtHeatRun> prun = participants[i].getJudging().getWaitingCrowdJudgingRuns();
                for (int j = 0; j < prun.Count; j++)
                {
                    prun[j].setParticipant(participants[i]);
                }
                runs.AddRange(prun);
            }
        }
        return (runs);
    }
    public bool isCrowdJudgingEnabled()
    {
        return (this.__rules.isCrowdJudgingEnabled());
    }
    public string getGrowdJudgingKey()
    {
        return (this.__rules.crowdJudgingKey());
    }

    /// <summary>
    /// Creates a run with the rules' judge count and total calculation when none is given, then
    /// loads the full trick-points table into it. The returned run is the one passed in, or the new
    /// one.
    /// </summary>
    public BSEventMgtHeatRun initCriteriaBasedRun(int _index, BSEventMgtHeatRun _run)
    {
        if (_run == null)
            _run = new BSEventMgtHeatRun(_index, this.getNbJudges(), this.getJudgeTotalCalc());

        Dictionary<string, int> allPoints = this.__rules.getAllTrickPoints();
        _run.initCriterias(allPoints);

        return (_run);
    }
    public bool isWhammyEnabled()
    {
        return (this.__rules.isWhammyEnabled());
    }
    public int getNbWhammies()
    {
        return (this.__rules.getNbWhammies());
    }
    public bool hasPenaltyInterferences()
    {
        return (this.__rules.hasPenaltyInterferences());
    }
    public bool hasPenaltyDeductions()
    {
        return (this.__rules.hasPenaltyDeductions());
    }
    /// <summary>
    /// True when either deductions or interferences carry penalties under the rules.
    /// </summary>
    public bool hasPenalty()
    {
        return (hasPenaltyDeductions() || hasPenaltyInterferences());
    }
    public Dictionary<string, int> getPenaltyDeductions()
    {
        return (this.__rules.getPenaltyDeductions());
    }
    public bool                     usePriorities()
    {
        return (this.__rules.usePriorities());
    }
    /// <summary>
    /// Collects the deductions of every active rider into one flat list, in participant order.
    /// </summary>
    public List<BSEventMgtHeatDeduction> getDeductions()
    {
        List<BSEventMgtHeatDeduction>    all = new List<BSEventMgtHeatDeduction>();

        List<BSEventMgtHeatParticipant> participants = this.getParticipants(false);
        for (int i = 0; i < participants.Count; i++)
        {
            if (participants[i] != null && !participants[i].isUserEmpty() && !participants[i].isJudgingEmpty())
            {
                all.AddRange(participants[i].getJudging().getDeductions());
            }
        }
        return (all);
    }
    public int                      getTricksCalcNumber()
    {
        return (this.__rules.getTricksCalcNumber());
    }
}
