/*
 * Holds the settings of a judged scoring format for an event round: judge count, runs counted,
 * scoring type (overall, tricks or criteria), lines or categories, crowd judging, whammies and
 * penalties. Settings come in from a JSON object through initFromJSON or from a string dictionary
 * through setValues. They go back out through exportToJSON and getValues under matching keys,
 * except that the heat duration key is "round_heat_duration" in JSON and "heat_duration" in the
 * dictionary. The getters derive values such as the maximum score, the number of scores to count
 * for a line calculation and the category of each run. The run-to-category table is built lazily
 * into __categoryIndex, and both loaders reset it to null so it is rebuilt from the new settings.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Judged scoring rules; getType reports ScoringType.judging and every loader or exporter calls the
/// base class first, so base settings are handled before these fields.
/// </summary>
public class BSEventMgtScoringRules_judging : BSEventMgtScoringRules
{
	/// <summary>
	/// Stored in __totalCalculation and only handed out by getTotalCalculationMethod; nothing in
	/// this class combines totals with it.
	/// </summary>
	public const int TOTAL_CALCULATION_SUM = 0;
	public const int TOTAL_CALCULATION_AVG = 1;

	/// <summary>
	/// Values of __type. They select how getScoreMax builds the maximum, TYPE_TRICKS makes
	/// getNbJudges return 0, and TYPE_CRITERIA overrides the tricks calc, number and divider
	/// getters.
	/// </summary>
	public const int TYPE_OVERALL = 0;
	public const int TYPE_OVERALL_TIME = 1;
	public const int TYPE_TRICKS = 2;
	public const int TYPE_TRICKS_OVERALL = 3;
	public const int TYPE_TRICKS_OVERALL_PTS = 4;
	public const int TYPE_CRITERIA = 5;

	/// <summary>
	/// Values of __tricksCalc; getTricksCalc returns TRICKS_CALC_SUM whatever is stored when the
	/// type is TYPE_CRITERIA.
	/// </summary>
	public const int TRICKS_CALC_SUM = 0;
	public const int TRICKS_CALC_BEST = 1;

	/// <summary>
	/// Values of __turnByTurnOrder, which this class only stores and serializes.
	/// </summary>
	public const int TURNBYTURN_ORDER_RUN_ALL_RIDERS = 0;
	public const int TURNBYTURN_ORDER_RIDER_ALL_RUNS = 1;

	/// <summary>
	/// Values of __linesType. LINES_TYPE_NONE forces a single line in both loaders, and
	/// LINES_TYPE_ROSTER makes setValues generate the line names instead of reading them.
	/// </summary>
	public const int LINES_TYPE_NONE = 0;
	public const int LINES_TYPE_CATEGORIES = 1;
	public const int LINES_TYPE_ROSTER = 2;

	/// <summary>
	/// Values of __linesCalculation, read by GetNbScoresToCountFromLinesCalculation and
	/// GetNbLinesToCountFromLinesCalculation.
	/// </summary>
	public const int LINES_CALCULATION_MERGE = 0;
	public const int LINES_CALCULATION_SUM = 1;
	public const int LINES_CALCULATION_BEST = 2;

	/// <summary>
	/// Values of __linesOrder, which pick the layout of the run-to-category table in
	/// getCategoryIndexForAllRuns.
	/// </summary>
	public const int LINES_ORDER_SEQUENCE = 0;
	public const int LINES_ORDER_ALTERNATE = 1;

    /// <summary>
    /// Values of __judgeTotalCalc, only stored and returned by getJudgeTotalCalc here.
    /// </summary>
    public const int JUDGE_TOTAL_CALC_AUTO = 0;
    public const int JUDGE_TOTAL_CALC_AVG = 1;
    public const int JUDGE_TOTAL_CALC_SUM = 2;
    public const int JUDGE_TOTAL_CALC_DROP_SUM = 3;

    protected int __judgeTotalCalc = 0;

    protected int        __totalCalculation = TOTAL_CALCULATION_SUM;
    /// <summary>
    /// Forced to 0 by setValues whenever turn-by-turn is on; initFromJSON falls back to 15 rather
    /// than this initializer when the key is absent.
    /// </summary>
    protected int		__heatDuration = 0;// seconds
	protected bool		__isTurnByTurn = false;
	protected int		__turnByTurnOrder = TURNBYTURN_ORDER_RUN_ALL_RIDERS;
	protected int		__linesType = LINES_TYPE_NONE;
	protected int		__linesCalculation = LINES_CALCULATION_MERGE;
	protected int		__linesOrder = LINES_ORDER_SEQUENCE;
	/// <summary>
	/// Lazily built cache of the line index of every run slot; null means it must be rebuilt on
	/// next use.
	/// </summary>
	protected int[]		__categoryIndex = null;

	protected int		__type = TYPE_OVERALL;
	protected int		__timePenalty = 0; // 0 means no time penalty, 1 means 1 point per second below target time;
	protected int		__timePenaltyMax = 0;
	protected int		__tricksCalc = TRICKS_CALC_SUM; //0 for sum of all tricks, 1 for nb of best tricks
	protected int		__tricksCalcNumber = 0; //If __tricksCalc is TRICKS_CALC_BEST then it's the max number of tricks taken into account for the score
	/// <summary>
	/// getTricksRange exposes it and getScoreMax adds it once per counted trick for
	/// TYPE_TRICKS_OVERALL_PTS.
	/// </summary>
	protected int		__tricksRange    = 0;	// 0 mean no range
	/// <summary>
	/// useCriteriaFixedInput treats any value above 0 as enabled.
	/// </summary>
	protected int		__tricksInput = 0; // 0 means no fixed input

	protected int		__nbWhammies = 0;// 0 means no whammies

	protected bool						__penaltyUseInterference = false;
	protected bool						__penaltyUseDeductions = false;
	/// <summary>
	/// Deduction name to points, parsed and serialized with ']' and '[' as separators; setValues
	/// clears it unless deductions are enabled.
	/// </summary>
	protected Dictionary<string, int>	__penaltyDeductions = new Dictionary<string, int>();

	protected bool		__usePriorities = false;

	protected int       __nbJudges = 3;
	protected int		__nbRunsToCount	= 2;
	/// <summary>
	/// Per line: getNbRunsMax multiplies it by __linesNb to size the whole run table.
	/// </summary>
	protected int		__nbRunsMax		= 20;

	protected int		__linesNb = 1;
	/// <summary>
	/// Indexed by line index, so getRunCategoryName(j) names the line that
	/// getCategoryIndexForAllRuns assigns as j.
	/// </summary>
	protected List<string> __linesNames = new List<string>();

	protected int       __overallRange = 10;
	protected Dictionary<string, int> __tricksPts = new Dictionary<string, int>(); // criteria if __type is TYPE_CRITERIA else tricks
	/// <summary>
	/// getScoreMax divides by it only when above 0; TYPE_CRITERIA makes getTricksDivider report 1
	/// instead.
	/// </summary>
	protected int		__tricksDivider = 1;

	protected bool		__crowdEnabled = false;
	protected int		__crowdRange = 100;
	protected int		__crowdDT = 120;// seconds
	protected string	__crowdKey = "stact"; //random combination of 5 letters from the alphabet so that team can enter crowd scores offline

	public BSEventMgtScoringRules_judging() : base()
	{

	}

	public override BSEventMgtScoringRules.ScoringType getType()
	{
		return ScoringType.judging;
	}

	//--------------------------------------------------- INIT/EXPORT
	public override void initFromJSON(JSONObject _json)
	{
		// Every key below falls back to the default given as the last argument when absent, so a
		// sparse JSON still yields a full configuration.
		base.initFromJSON(_json);

		__nbJudges = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_nb_judges", 3);
        __judgeTotalCalc = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_judge_total_calc", JUDGE_TOTAL_CALC_AUTO);

        __nbRunsToCount = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_run_tocount", 2);
		__nbRunsMax = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_run_max", 20);

		__totalCalculation = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_total_calculation", TOTAL_CALCULATION_SUM);
		// The fallback here is 15, not the field initializer 0, so a JSON without this key gives a
		// 15-second heat.
		__heatDuration = ISAWS.GetValueFromJSONToInt(_json, "round_heat_duration", 15);
		// Flags are stored as integers, and any value other than exactly 1 reads as false.
		__isTurnByTurn = (ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_turnbyturn", 0) == 1);

		__type = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_type", TYPE_OVERALL);

		__overallRange = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_overall_range", 10);

		__timePenalty = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_time_penalty", 0);
		__timePenaltyMax = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_time_penalty_max", 0);
		string strTricksPts = ISAWS.GetValueFromJSON(_json, "scoring_judging_tricks_pts", "");
		// Uses the same separators exportToJSON and getValues write with, so the dictionary
		// survives a round trip.
		__tricksPts =  ISString.DeserializeDictionaryToInt(strTricksPts, ']', '[');

		__tricksCalc = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_tricks_calc", TRICKS_CALC_SUM);
		__tricksCalcNumber = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_tricks_number", 0);
		__tricksDivider = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_tricks_divider", 1);
		__tricksRange = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_tricks_range", 0);
		__tricksInput = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_tricks_input", 0);

		__crowdEnabled = (ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_crowd_enabled", 0) == 1);
		__crowdRange = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_crowd_range", 100);
		__crowdDT = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_crowd_dt", 120);
		__crowdKey = ISAWS.GetValueFromJSON(_json, "scoring_judging_crowd_key", "stact");

		__turnByTurnOrder = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_turnbyturn_order", TURNBYTURN_ORDER_RUN_ALL_RIDERS);

		__linesType = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_lines_type", LINES_TYPE_NONE);

		__linesNb = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_lines_nb", 1);

		// Collapses to one line when the count is below 1 or lines are off, e.g. lines_nb 4 with
		// LINES_TYPE_NONE gives 1.
		if (__linesNb < 1 || __linesType == LINES_TYPE_NONE)
		{
			__linesNb = 1;
		}

		string strLinesNames = ISAWS.GetValueFromJSON(_json, "scoring_judging_lines_names", "");
		// Names are read whatever the lines type; unlike setValues, roster names are not generated
		// here.
		__linesNames = ISString.DeserializeList(strLinesNames, ',');
		__linesCalculation = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_lines_calculation", LINES_CALCULATION_MERGE);
		__linesOrder = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_lines_order", LINES_ORDER_SEQUENCE);

		__nbWhammies = ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_whammy", 0);

		__penaltyUseInterference = (ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_penalty_use_inter", 0) == 1);
		__penaltyUseDeductions = (ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_penalty_use_deduc", 0) == 1);
		string strPenDeducs = ISAWS.GetValueFromJSON(_json, "scoring_judging_penalty_deduc_list", "");
		__penaltyDeductions = ISString.DeserializeDictionaryToInt(strPenDeducs, ']', '[');

		__usePriorities = (ISAWS.GetValueFromJSONToInt(_json, "scoring_judging_use_priority", 0) == 1);

		// Line count, runs max and order may all have changed, so the cached run table is dropped
		// and rebuilt on next use.
		__categoryIndex = null;
	}

	public override JSONObject exportToJSON(JSONObject _json)
    {
		_json = base.exportToJSON(_json);

		_json.AddField("round_heat_duration", __heatDuration);

		_json.AddField("scoring_judging_nb_judges", __nbJudges);
        _json.AddField("scoring_judging_judge_total_calc", __judgeTotalCalc);

        _json.AddField("scoring_judging_run_tocount", __nbRunsToCount);
		_json.AddField("scoring_judging_run_max", __nbRunsMax);

		_json.AddField("scoring_judging_total_calculation", __totalCalculation);
		// Flags are written as the strings "1" or "0", not as integers.
		_json.AddField("scoring_judging_turnbyturn", (__isTurnByTurn?"1":"0"));
		// Always written as the string form of 0; no field of this class backs this key.
		_json.AddField("scoring_judging_spread", (0f).ToString());

		_json.AddField("scoring_judging_type", __type);

		_json.AddField("scoring_judging_overall_range", __overallRange);
		_json.AddField("scoring_judging_time_penalty", __timePenalty);
		_json.AddField("scoring_judging_time_penalty_max", __timePenaltyMax);

		_json.AddField("scoring_judging_tricks_pts", ISString.Serialize(__tricksPts, ']', '['));

		_json.AddField("scoring_judging_tricks_calc", __tricksCalc);
		_json.AddField("scoring_judging_tricks_number", __tricksCalcNumber);
		_json.AddField("scoring_judging_tricks_divider", __tricksDivider);
		_json.AddField("scoring_judging_tricks_range", __tricksRange);
		_json.AddField("scoring_judging_tricks_input", __tricksInput);

		_json.AddField("scoring_judging_crowd_enabled", (__crowdEnabled?"1":"0"));
		_json.AddField("scoring_judging_crowd_range", __crowdRange);
		_json.AddField("scoring_judging_crowd_dt", __crowdDT);
		_json.AddField("scoring_judging_crowd_key", __crowdKey);

		_json.AddField("scoring_judging_turnbyturn_order", __turnByTurnOrder);

		_json.AddField("scoring_judging_lines_type", __linesType);
		_json.AddField("scoring_judging_lines_nb", __linesNb);
		_json.AddField("scoring_judging_lines_names", ISString.Serialize(__linesNames, ",", false));
		_json.AddField("scoring_judging_lines_calculation", __linesCalculation);
		_json.AddField("scoring_judging_lines_order", __linesOrder);

		_json.AddField("scoring_judging_whammy", __nbWhammies);

		_json.AddField("scoring_judging_penalty_use_inter", (__penaltyUseInterference ? "1" : "0"));
		_json.AddField("scoring_judging_penalty_use_deduc", (__penaltyUseDeductions ? "1" : "0"));
		_json.AddField("scoring_judging_penalty_deduc_list", ISString.Serialize(__penaltyDeductions, ']', '['));


		_json.AddField("scoring_judging_use_priority", (__usePriorities ? "1" : "0"));

		// Keys of the timing and workout scoring types get fixed values here; none of them comes
		// from this object's state.
		_json.AddField("scoring_timing_laps", 0);
		_json.AddField("scoring_timing_dnf", 0);
		_json.AddField("scoring_timing_type", BSEventMgtScoringRules_timing.Type.total.ToString());
		_json.AddField("scoring_workout_stages", "");
		_json.AddField("scoring_workout_stage_duration", "0");
		_json.AddField("scoring_workout_nb_rounds_max", "0");
		_json.AddField("scoring_workout_penalty_time", "0");

		return _json;
	}

	/// <summary>
	/// Same comma-joined form as the "scoring_judging_lines_names" key.
	/// </summary>
	public override string getCategoryNamesToString()
	{
		return ISString.Serialize(__linesNames, ",", false);
	}

	//--------------------------------------------------- SET/GET PARAMS
	public override void setValues(Dictionary<string, string> _values)
	{
		// Most fields change only when their key is present, but tricks input, lines, whammies,
		// interference and deductions are reset first, so omitting those keys clears them.
		base.setValues(_values);

		if(_values.ContainsKey("scoring_judging_turnbyturn"))
		{
			__isTurnByTurn = (ISString.ParseInt(_values["scoring_judging_turnbyturn"]) == 1);
		}
		if(_values.ContainsKey("heat_duration"))
		{
			__heatDuration = ISString.ParseInt(_values["heat_duration"]);
		}
		// Turn-by-turn wins over any duration: with the flag on, a supplied heat_duration of 600
		// still ends as 0.
		if(__isTurnByTurn)
		{
			__heatDuration = 0;
		}

		if(_values.ContainsKey("scoring_judging_nb_judges"))
		{
			__nbJudges = ISString.ParseInt(_values["scoring_judging_nb_judges"]);
		}

        if (_values.ContainsKey("scoring_judging_judge_total_calc"))
        {
            __judgeTotalCalc = ISString.ParseInt(_values["scoring_judging_judge_total_calc"]);
        }

        if (_values.ContainsKey("scoring_judging_run_max"))
        {
            __nbRunsMax = ISString.ParseInt(_values["scoring_judging_run_max"]);
        }
        if(_values.ContainsKey("scoring_judging_run_tocount"))
		{
			__nbRunsToCount = ISString.ParseInt(_values["scoring_judging_run_tocount"]);
		}

		if (_values.ContainsKey("scoring_judging_total_calculation"))
		{
			__totalCalculation = ISString.ParseInt(_values["scoring_judging_total_calculation"]);
		}

		// Runs only after both counts are parsed, so either key can lower the other, e.g. tocount
		// 5 with max 3 becomes 3; initFromJSON does no such clamp.
		if(__nbRunsToCount > __nbRunsMax)
		{
			__nbRunsToCount = __nbRunsMax;
		}

		if(_values.ContainsKey("scoring_judging_type"))
		{
			__type = ISString.ParseInt(_values["scoring_judging_type"]);
		}
		if(_values.ContainsKey("scoring_judging_overall_range"))
		{
			__overallRange = ISString.ParseInt(_values["scoring_judging_overall_range"]);
		}
		if(_values.ContainsKey("scoring_judging_time_penalty"))
		{
			__timePenalty = ISString.ParseInt(_values["scoring_judging_time_penalty"]);
		}
		if(_values.ContainsKey("scoring_judging_time_penalty_max"))
		{
			__timePenaltyMax = ISString.ParseInt(_values["scoring_judging_time_penalty_max"]);
		}
		if(_values.ContainsKey("scoring_judging_tricks_pts"))
		{
			__tricksPts =  ISString.DeserializeDictionaryToInt(_values["scoring_judging_tricks_pts"], ']', '[');
		}

		if(_values.ContainsKey("scoring_judging_tricks_calc"))
		{
			__tricksCalc = ISString.ParseInt(_values["scoring_judging_tricks_calc"]);
		}
		if(_values.ContainsKey("scoring_judging_tricks_number"))
		{
			__tricksCalcNumber = ISString.ParseInt(_values["scoring_judging_tricks_number"]);
		}
		if(_values.ContainsKey("scoring_judging_tricks_divider"))
		{
			__tricksDivider = ISString.ParseInt(_values["scoring_judging_tricks_divider"]);
		}
		if(_values.ContainsKey("scoring_judging_tricks_range"))
		{
			__tricksRange = ISString.ParseInt(_values["scoring_judging_tricks_range"]);
		}

		// A fixed input needs the enabled flag set to 1; without it __tricksInput stays 0 even if
		// a value is given, which matches getValues deriving the flag from __tricksInput > 0.
		bool hasFixedInput = false;
		if (_values.ContainsKey("scoring_judging_tricks_input_enabled"))
		{
			hasFixedInput = (ISString.ParseInt(_values["scoring_judging_tricks_input_enabled"]) == 1);
		}
		__tricksInput = 0;
		if (hasFixedInput)
		{
			if(_values.ContainsKey("scoring_judging_tricks_input"))
			{
				__tricksInput = ISString.ParseInt(_values["scoring_judging_tricks_input"]);
			}
		}

		if(_values.ContainsKey("scoring_judging_crowd_enabled"))
		{
			__crowdEnabled = (ISString.ParseInt(_values["scoring_judging_crowd_enabled"]) == 1);
		}
		if(_values.ContainsKey("scoring_judging_crowd_range"))
		{
			__crowdRange = ISString.ParseInt(_values["scoring_judging_crowd_range"]);
		}
		if(_values.ContainsKey("scoring_judging_crowd_dt"))
		{
			__crowdDT = ISString.ParseInt(_values["scoring_judging_crowd_dt"]);
		}
		if(_values.ContainsKey("scoring_judging_crowd_key"))
		{
			__crowdKey = _values["scoring_judging_crowd_key"];
		}

		if(_values.ContainsKey("scoring_judging_turnbyturn_order"))
		{
			__turnByTurnOrder = ISString.ParseInt(_values["scoring_judging_turnbyturn_order"]);
		}

		if (_values.ContainsKey("scoring_judging_lines_type"))
		{
			__linesType = ISString.ParseInt(_values["scoring_judging_lines_type"]);
		}

		// Lines settings return to single-line defaults on every call, so with LINES_TYPE_NONE the
		// count stays 1 and the names list stays empty.
		__linesNb = 1;
		__linesNames.Clear();
		__linesCalculation = LINES_CALCULATION_MERGE;
		__linesOrder = LINES_ORDER_SEQUENCE;
		if (__linesType != LINES_TYPE_NONE)
		{
			if (_values.ContainsKey("scoring_judging_lines_nb"))
			{
				// Unlike initFromJSON, this count is not raised to at least 1.
				__linesNb = ISString.ParseInt(_values["scoring_judging_lines_nb"]);
			}

			if (__linesType == LINES_TYPE_ROSTER)
			{
				// One generated name per line, e.g. 2 lines give "Rider #1 Run " and "Rider #2 Run
				// "; any supplied names key is ignored for rosters.
				for (int i = 1; i <= __linesNb; i++)
				{
					__linesNames.Add("Rider #" + i.ToString() + " Run ");
				}
			}
			else if (_values.ContainsKey("scoring_judging_lines_names"))
			{
				__linesNames = ISString.DeserializeList(_values["scoring_judging_lines_names"], ',');
			}

			if (_values.ContainsKey("scoring_judging_lines_calculation"))
			{
				__linesCalculation = ISString.ParseInt(_values["scoring_judging_lines_calculation"]);
			}

			if (_values.ContainsKey("scoring_judging_lines_order"))
			{
				__linesOrder = ISString.ParseInt(_values["scoring_judging_lines_order"]);
			}
		}


		// Whammies count only when the activate flag is 1 and a count is supplied; getValues
		// writes the flag from __nbWhammies > 0 to match.
		__nbWhammies = 0;
		if (_values.ContainsKey("scoring_judging_whammy_activate"))
		{
			if(ISString.ParseInt(_values["scoring_judging_whammy_activate"]) == 1)
			{
				if(_values.ContainsKey("scoring_judging_whammy"))
				{
					__nbWhammies = ISString.ParseInt(_values["scoring_judging_whammy"]);
				}
			}
		}

		if (_values.ContainsKey("scoring_judging_use_priority"))
		{
			__usePriorities = (ISString.ParseInt(_values["scoring_judging_use_priority"]) == 1);
		}

		// Interference penalties can only be on while priorities are on; the priority key above is
		// therefore read first.
		__penaltyUseInterference = false;
		if (__usePriorities && _values.ContainsKey("scoring_judging_penalty_use_inter"))
		{
			__penaltyUseInterference = (ISString.ParseInt(_values["scoring_judging_penalty_use_inter"]) == 1);
		}

		if (_values.ContainsKey("scoring_judging_penalty_use_deduc"))
		{
			__penaltyUseDeductions = (ISString.ParseInt(_values["scoring_judging_penalty_use_deduc"]) == 1);
		}
		// Clear empties the existing dictionary object, including one a caller got earlier from
		// getPenaltyDeductions.
		__penaltyDeductions.Clear();
		if (__penaltyUseDeductions && _values.ContainsKey("scoring_judging_penalty_deduc_list"))
		{
			__penaltyDeductions = ISString.DeserializeDictionaryToInt(_values["scoring_judging_penalty_deduc_list"], ']', '[');
		}

		// Lines settings may have changed, so the cached run table is dropped.
		__categoryIndex = null;
	}

	public override Dictionary<string, string> getValues(Dictionary<string, string> _values)
	{
		// Dictionary.Add throws if a key is already present, so the passed dictionary must not
		// already hold any of these keys, including ones the base class added.
		_values = base.getValues(_values);

		_values.Add("heat_duration", __heatDuration.ToString());
		_values.Add("scoring_judging_nb_judges", __nbJudges.ToString());
        _values.Add("scoring_judging_judge_total_calc", __judgeTotalCalc.ToString());

        _values.Add("scoring_judging_run_tocount", __nbRunsToCount.ToString());
		_values.Add("scoring_judging_run_max", __nbRunsMax.ToString());

		_values.Add("scoring_judging_total_calculation", __totalCalculation.ToString());
		_values.Add("scoring_judging_turnbyturn", (__isTurnByTurn?"1":"0"));

		_values.Add("scoring_judging_type", __type.ToString());

		_values.Add("scoring_judging_overall_range", __overallRange.ToString());
		_values.Add("scoring_judging_time_penalty", __timePenalty.ToString());
		_values.Add("scoring_judging_time_penalty_max", __timePenaltyMax.ToString());

		_values.Add("scoring_judging_tricks_pts", ISString.Serialize(__tricksPts, ']', '['));

		_values.Add("scoring_judging_tricks_calc", __tricksCalc.ToString());
		_values.Add("scoring_judging_tricks_number", __tricksCalcNumber.ToString());
		_values.Add("scoring_judging_tricks_divider", __tricksDivider.ToString());
		_values.Add("scoring_judging_tricks_range", __tricksRange.ToString());
		// Derived from the stored value so that setValues, which needs this flag, restores the
		// same __tricksInput.
		_values.Add("scoring_judging_tricks_input_enabled", (__tricksInput > 0 ? "1" : "0"));
		_values.Add("scoring_judging_tricks_input", __tricksInput.ToString());

		_values.Add("scoring_judging_crowd_enabled", (__crowdEnabled?"1":"0"));
		_values.Add("scoring_judging_crowd_range", __crowdRange.ToString());
		_values.Add("scoring_judging_crowd_dt", __crowdDT.ToString());
		_values.Add("scoring_judging_crowd_key", __crowdKey);

		_values.Add("scoring_judging_turnbyturn_order", __turnByTurnOrder.ToString());

		_values.Add("scoring_judging_lines_type", __linesType.ToString());
		_values.Add("scoring_judging_lines_nb", __linesNb.ToString());
		_values.Add("scoring_judging_lines_names", ISString.Serialize(__linesNames, ",", false));
		_values.Add("scoring_judging_lines_calculation", __linesCalculation.ToString());
		_values.Add("scoring_judging_lines_order", __linesOrder.ToString());

		_values.Add("scoring_judging_whammy_activate", (__nbWhammies > 0? "1" : "0"));
		_values.Add("scoring_judging_whammy", __nbWhammies.ToString());

		_values.Add("scoring_judging_penalty_use_inter", (__penaltyUseInterference ? "1" : "0"));
		_values.Add("scoring_judging_penalty_use_deduc", (__penaltyUseDeductions ? "1" : "0"));
		_values.Add("scoring_judging_penalty_deduc_list", ISString.Serialize(__penaltyDeductions, ']', '['));

		_values.Add("scoring_judging_use_priority", (__usePriorities ? "1" : "0"));

		return _values;
	}

    public bool    isTurnByTurn()
    {
        return __isTurnByTurn;
    }

    public override int getHeatDuration()
    {
        return __heatDuration;
    }

    public override int getHeatDurationEstimated()
    {

        return __heatDuration;
    }

    public override void setHeatDuration(int _duration)
    {
        __heatDuration = _duration;
    }

    public int getNbJudges()
    {
		// Trick-only scoring reports no judges whatever __nbJudges holds.
		if (__type == TYPE_TRICKS)
		{
			return 0;
		}

        return __nbJudges;
    }

    public int getJudgeTotalCalc()
    {
        return __judgeTotalCalc;
    }

    /// <summary>
    /// -1 means use the configured count; the result is then adjusted for multiple lines.
    /// </summary>
    public int getNbRunsToCount(int _nbRunsToCount = -1)
    {
		if (_nbRunsToCount == -1)
		{
			_nbRunsToCount = __nbRunsToCount;
		}
        return GetNbScoresToCountFromLinesCalculation(__linesCalculation, __linesNb, _nbRunsToCount);
    }

    /// <summary>
    /// Examples with 2 runs per line and 3 lines: LINES_CALCULATION_SUM gives 6,
    /// LINES_CALCULATION_BEST gives 1, merge or any other value gives 2; with a single line the
    /// default 2 is returned.
    /// </summary>
    public static int GetNbScoresToCountFromLinesCalculation(int _calculation, int _nbLines, int _nbRunsToCountDefault)
    {
		if (_nbLines > 1)
		{
			if (_calculation == LINES_CALCULATION_BEST)
			{
				return 1;
			}
			else if (_calculation == LINES_CALCULATION_SUM)
			{
				return _nbLines * _nbRunsToCountDefault;
			}
		}
		return _nbRunsToCountDefault;
	}

	/// <summary>
	/// Merge and best both collapse to 1 line; sum or any other value counts every line, e.g. 3
	/// lines with LINES_CALCULATION_SUM give 3.
	/// </summary>
	public static int GetNbLinesToCountFromLinesCalculation(int _calculation, int _nbLines)
	{
		if (_nbLines > 1)
		{
			if (_calculation == LINES_CALCULATION_BEST)
			{
				return 1;
			}
			else if (_calculation == LINES_CALCULATION_MERGE)
			{
				return 1;
			}
			else
			{
				return _nbLines;
			}
		}
		return 1;
	}

	public int getLinesType()
	{
		return __linesType;
	}

	public int getLinesCalculation()
	{
		return __linesCalculation;
	}

	public int getNbLines()
	{
		return __linesNb;
	}

	/// <summary>
	/// Total run slots over all lines, e.g. 3 lines of 20 runs give 60; this sizes the category
	/// table.
	/// </summary>
	public int getNbRunsMax()
	{
		return __linesNb * __nbRunsMax;
	}

	/// <summary>
	/// Indices outside the table fall back to category 0.
	/// </summary>
	public int getCategoryIndexForRun(int _runIndex)
	{
		int[] categoryIndex = getCategoryIndexForAllRuns();
		if (_runIndex >= 0 && _runIndex < categoryIndex.Length)
		{
			return categoryIndex[_runIndex];
		}
		return 0;
	}

	/// <summary>
	/// Out-of-range indices and a null list both give an empty string, which
	/// getCategoryNameAndIndexForRun treats as unnamed.
	/// </summary>
	public string getRunCategoryName(int _categoryIndex)
	{
		if (__linesNames == null)
		{
			return "";
		}

		if (_categoryIndex >= 0 && _categoryIndex < __linesNames.Count)
		{
			return __linesNames[_categoryIndex];
		}

		return "";

	}

	public string getCategoryNameAndIndexForRun(int _runIndex)
	{
		int categoryIndex = getCategoryIndexForRun(_runIndex);

		string name = getRunCategoryName(categoryIndex);
		if (!ISString.IsEmpty(name))
		{
			int categoryIndexRun = convertRunIndexToCategoryRunIndex(_runIndex, categoryIndex);

			name += (" " +(categoryIndexRun + 1));
		}
		else
		{
			name = (_runIndex+1).ToString();
		}

		return name.Trim();
	}

	public int convertRunIndexToCategoryRunIndex(int _runIndex, int _categoryIndex)
	{
		int[] categoryIndex = getCategoryIndexForAllRuns();

		int indexRun = 0;
		for (int i = 0; i < _runIndex; i++)
		{
			if (i >= 0 && i < categoryIndex.Length && categoryIndex[i] == _categoryIndex)
			{
				indexRun++;
			}
		}

		return indexRun;
	}

    /// <summary>
    /// Built once per configuration and reused until a loader sets __categoryIndex to null; with 2
    /// lines and 2 runs each, sequence order gives 0,0,1,1 and alternate order gives 0,1,0,1.
    /// </summary>
    public int[] getCategoryIndexForAllRuns()
	{
		if (__categoryIndex == null)
		{
			int nbRunsMaxMax = getNbRunsMax();
			__categoryIndex = new int[nbRunsMaxMax];
			if (__linesOrder == LINES_ORDER_SEQUENCE)//IE Category 1, Run 1 => 2, Category 2 R2=>4 : 1,1,2,2
			{
				int index = 0;
				for (int j = 0; j < __linesNb; j++)
				{
					for (int i = 0; i < __nbRunsMax; i++)
					{
						__categoryIndex[index] = j;
						index++;
					}
				}
			}
			else//IE Category 1, Run 1 => 2, Category 2 R2=>4 : 1,2,1,2
			{
				int index = 0;
				for (int i = 0; i < __nbRunsMax; i++)
				{
					for (int j = 0; j < __linesNb; j++)
					{
						__categoryIndex[index] = j;
						index++;
					}
				}
			}
		}
		return __categoryIndex;
	}

	public int getTotalCalculationMethod()
	{
		return __totalCalculation;
	}

    public void setNbJudges(int _nbJudges)
    {
        __nbJudges = _nbJudges;
    }

    public int	getScoringType()
	{
		return __type;
	}

	/// <summary>
	/// Unknown ids score 0 rather than throwing.
	/// </summary>
	public int	getTrickPoints(string _id)
	{
		if(__tricksPts.ContainsKey(_id))
		{
			return __tricksPts[_id];
		}
		
		return 0;
	}

	public Dictionary<string, int> getAllTrickPoints()
	{
		// Returns the live dictionary, so changes by the caller alter these rules.
		return __tricksPts;
	}

	/// <summary>
	/// Criteria are always summed, whatever __tricksCalc holds.
	/// </summary>
	public int	getTricksCalc()
	{
		if (__type == TYPE_CRITERIA)
		{
			return TRICKS_CALC_SUM;
		}

		return __tricksCalc;
	}

	/// <summary>
	/// For criteria every entry counts, so the number is the criteria count.
	/// </summary>
	public int	getTricksCalcNumber()
	{
		if (__type == TYPE_CRITERIA)
		{
			return __tricksPts.Count;
		}

		return __tricksCalcNumber;
	}

	public int	getTricksRange()
	{
		return __tricksRange;
	}

	public bool useCriteriaFixedInput()
	{
		return (__tricksInput > 0);
	}

	public int getCriteriaFixedInput()
	{
		return __tricksInput;
	}

	public int	getOverallRange()
	{
		return __overallRange;
	}

	public int	getTricksDivider()
	{
		if (__type == TYPE_CRITERIA)
		{
			return 1;
		}
		return __tricksDivider;
	}

	public float 		getTimePenalty()
	{
		return __timePenalty;
	}

	public float getTimePenaltyMax()
	{
		return __timePenaltyMax;
	}

	/// <summary>
	/// Overall types give the overall range, criteria give the sum of criterion points, and the
	/// tricks types give best trick points times the trick count plus optional extras, then
	/// divided.
	/// </summary>
	public float getScoreMax()
	{
		float scoreMax = 0;

		if(__type == TYPE_OVERALL || __type == TYPE_OVERALL_TIME)
		{
			scoreMax = __overallRange;
		}
		else if (__type == TYPE_CRITERIA)
		{
			foreach (KeyValuePair<string, int> pair in __tricksPts)
			{
				scoreMax += pair.Value;
			}
		}
		else
		{
			// Example: best trick 5 and 3 counted tricks give 15; TYPE_TRICKS_OVERALL_PTS with
			// range 2 adds 6 to reach 21, the overall range 10 brings it to 31, and divider 2
			// gives 15.5.
			scoreMax = (float)getHighestTrickScore() * (float)__tricksCalcNumber;
			if (__type == TYPE_TRICKS_OVERALL_PTS)
			{
				scoreMax += (float)__tricksRange*(float)__tricksCalcNumber;
			}

			if(__type == TYPE_TRICKS_OVERALL || __type == TYPE_TRICKS_OVERALL_PTS)
			{
				scoreMax += __overallRange;
			}
			if(__tricksDivider > 0)
			{
				scoreMax /= __tricksDivider;
			}
		}

		return scoreMax;
	}

	/// <summary>
	/// Returns 0 when no trick is set or none is worth more than 0.
	/// </summary>
	public int getHighestTrickScore()
	{
		int result = 0;
		foreach(KeyValuePair<string, int> pair in __tricksPts)
		{
			if(pair.Value > result)			
			{
				result = pair.Value;
			}
		}
		return result;
	}

	public bool isCrowdJudgingEnabled() 
	{
		return __crowdEnabled;
	}
	
	public int crowdJudgingDT()
	{
		return __crowdDT;
	}

	public int crowdJudgingRange()
	{
		return __crowdRange;
	}

	public string crowdJudgingKey()
	{
		return __crowdKey;
	}

    public bool isScoringCriteriaBased()
    {
		return (__type == TYPE_CRITERIA);
	}

	/// <summary>
	/// Whammies are on exactly when their count is above 0.
	/// </summary>
	public bool isWhammyEnabled()
	{
		return (__nbWhammies > 0);
	}

	public int getNbWhammies()
	{
		return __nbWhammies;
	}

	public bool hasPenaltyInterferences()
	{
		return __penaltyUseInterference;
	}

	public bool hasPenaltyDeductions()
	{
		return __penaltyUseDeductions;
	}

	/// <summary>
	/// Returns the live dictionary; setValues later clears this same object.
	/// </summary>
	public Dictionary<string, int> getPenaltyDeductions()
	{
		return __penaltyDeductions;
	}

	public bool usePriorities()
	{
		return __usePriorities;
	}
}
