/*
 * Holds the settings of a timed race scoring rule: a lap count, a DNF threshold and whether
 * results are ranked by total time or by best time. Settings come in from a JSON object through
 * initFromJSON and go out through exportToJSON. They also move through a flat string dictionary
 * via setValues and getValues. Each of these calls the base class first, then handles the three
 * scoring_timing_* keys. getRaceSort turns the stored type into the BSRaceModel sort order used
 * for ranking.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSEventMgtScoringRules_timing : BSEventMgtScoringRules
{
	/// <summary>
	/// Stored as its name ("total" or "best") in both JSON and the dictionary, and read back by
	/// StringToType.
	/// </summary>
	public enum Type
	{
		total,
		best
	}

	protected BSEventMgtScoringRules_timing.Type __type;

	/// <summary>
	/// The defaults of 1 stay in place until initFromJSON or setValues overwrites them.
	/// </summary>
	protected int __nbLaps = 1;

	protected int __dnfThreshold = 1;

	public BSEventMgtScoringRules_timing()
	{
	}

	public override BSEventMgtScoringRules.ScoringType getType()
	{
		return BSEventMgtScoringRules.ScoringType.timing;
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		// Missing keys fall back to 1 here, while setValues passes 0 as the ParseInt fallback, so
		// the two input paths differ on bad input.
		this.__nbLaps = ISAWS.GetValueFromJSONToInt(_json, "scoring_timing_laps", 1);
		this.__dnfThreshold = ISAWS.GetValueFromJSONToInt(_json, "scoring_timing_dnf", 1);
		// A missing or unrecognised type ends up as total through the catch in StringToType.
		this.__type = BSEventMgtScoringRules_timing.StringToType(ISAWS.GetValueFromJSON(_json, "scoring_timing_type", ""));
	}

	public override JSONObject exportToJSON(JSONObject _json)
	{
		_json = base.exportToJSON(_json);
		// Judging and workout keys are written with zero or empty values because this rule has
		// none of them; only the three scoring_timing_* keys carry this rule's own data.
		_json.AddField("round_heat_duration", 0);
		_json.AddField("scoring_judging_nb_judges", 0);
		_json.AddField("scoring_judging_judge_total_calc", 0);
		_json.AddField("scoring_judging_run_tocount", 0);
		_json.AddField("scoring_judging_run_max", 0);
		_json.AddField("scoring_judging_total_calculation", 0);
		_json.AddField("scoring_judging_turnbyturn", "0");
		_json.AddField("scoring_judging_spread", (0f).ToString());
		_json.AddField("scoring_judging_type", 0);
		_json.AddField("scoring_judging_overall_range", 0);
		_json.AddField("scoring_judging_time_penalty", 0);
		_json.AddField("scoring_judging_time_penalty_max", 0);
		_json.AddField("scoring_judging_tricks_pts", "");
		_json.AddField("scoring_judging_tricks_calc", 0);
		_json.AddField("scoring_judging_tricks_number", 0);
		_json.AddField("scoring_judging_tricks_divider", 0);
		_json.AddField("scoring_judging_tricks_range", 0);
		_json.AddField("scoring_judging_tricks_input", 0);
		_json.AddField("scoring_judging_crowd_enabled", "0");
		_json.AddField("scoring_judging_crowd_range", 0);
		_json.AddField("scoring_judging_crowd_dt", 0);
		_json.AddField("scoring_judging_crowd_key", "");
		_json.AddField("scoring_judging_turnbyturn_order", "0");
		_json.AddField("scoring_judging_lines_type", "0");
		_json.AddField("scoring_judging_lines_nb", "0");
		_json.AddField("scoring_judging_lines_names", "");
		_json.AddField("scoring_judging_lines_calculation", "0");
		_json.AddField("scoring_judging_lines_order", "0");
		_json.AddField("scoring_judging_whammy", "0");
		_json.AddField("scoring_judging_penalty_use_inter", "0");
		_json.AddField("scoring_judging_penalty_use_deduc", "0");
		_json.AddField("scoring_judging_penalty_deduc_list", "");
		_json.AddField("scoring_judging_use_priority", "0");
		_json.AddField("scoring_timing_laps", this.__nbLaps.ToString());
		_json.AddField("scoring_timing_dnf", this.__dnfThreshold.ToString());
		// Writes the enum name, which StringToType parses back on the next initFromJSON.
		_json.AddField("scoring_timing_type", this.__type.ToString());
		_json.AddField("scoring_workout_stages", "");
		_json.AddField("scoring_workout_stage_duration", "0");
		_json.AddField("scoring_workout_nb_rounds_max", "0");
		_json.AddField("scoring_workout_penalty_time", "0");
		return _json;
	}

	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);
		// A key absent from the dictionary leaves the current value untouched, so a partial
		// dictionary updates only what it contains.
		if (_values.ContainsKey("scoring_timing_laps"))
		{
			this.__nbLaps = ISString.ParseInt(_values["scoring_timing_laps"], 0, false);
		}
		if (_values.ContainsKey("scoring_timing_dnf"))
		{
			this.__dnfThreshold = ISString.ParseInt(_values["scoring_timing_dnf"], 0, false);
		}
		if (_values.ContainsKey("scoring_timing_type"))
		{
			this.__type = BSEventMgtScoringRules_timing.StringToType(_values["scoring_timing_type"]);
		}
	}

	/// <summary>
	/// Uses Dictionary.Add, so an ArgumentException is thrown if the base class or the caller has
	/// already put any of these keys in the dictionary.
	/// </summary>
	public override Dictionary<string, string> getValues(Dictionary<string, string> _values)
	{
		_values = base.getValues(_values);
		_values.Add("scoring_timing_laps", this.__nbLaps.ToString());
		_values.Add("scoring_timing_dnf", this.__dnfThreshold.ToString());
		_values.Add("scoring_timing_type", this.__type.ToString());
		return _values;
	}

	public int getNbLaps()
	{
		return this.__nbLaps;
	}

	public int getDNFThreshold()
	{
		return this.__dnfThreshold;
	}

	public BSEventMgtScoringRules_timing.Type getRaceType()
	{
		return this.__type;
	}

	/// <summary>
	/// best maps to fastest; total, and any other value, maps to total.
	/// </summary>
	public BSRaceModel.Sort getRaceSort()
	{
		if (this.__type == BSEventMgtScoringRules_timing.Type.best)
		{
			return BSRaceModel.Sort.fastest;
		}
		return BSRaceModel.Sort.total;
	}

	public static BSEventMgtScoringRules_timing.Type StringToType(string _value)
	{
		try
		{
			// Enum.Parse is case-sensitive and also accepts numeric strings, so "1" gives best,
			// while "Best", null or text that does not match throws and is caught.
			return (BSEventMgtScoringRules_timing.Type)Enum.Parse(typeof(BSEventMgtScoringRules_timing.Type), _value);
		}
		catch
		{
			return BSEventMgtScoringRules_timing.Type.total;
		}
	}
}
