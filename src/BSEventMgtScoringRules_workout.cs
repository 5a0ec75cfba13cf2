/*
 * Holds the scoring settings of a workout: heat duration, per-stage duration, maximum rounds,
 * penalty time and a list of stages parsed from a JSON string. The workout kind (EMOM, AMRAP, for
 * time or cap) is not stored. getWorkoutType derives it from which of these numbers are non-zero.
 * setValues works the other way: it clears the numbers and keeps only those that fit the kind it
 * is given. Stages are kept both as the raw string and as parsed objects, and setStages updates
 * the two together. buildStageItems flattens rounds and stages into one item list. JSON export
 * escapes quotes in the stage string, and initFromJSON reverses that escaping.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSEventMgtScoringRules_workout : BSEventMgtScoringRules
{
	public const string WORKOUT_TYPE_FOR_TIME = "fortime";

	public const string WORKOUT_TYPE_EMOM = "emom";

	public const string WORKOUT_TYPE_AMRAP = "amrap";

	public const string WORKOUT_TYPE_CAP = "cap";

	public const string DATA_REPS = "reps";

	public const string DATA_TIME = "time";

	public const string DATA_STAGE = "stage";

	public const string DATA_TIE_BREAKER = "tie_breaker";

	public const string DATA_PENALTY_TIME = "penalty_time";

	/// <summary>
	/// Filled by the static constructor with the five DATA_* keys, in the order reps, time, stage,
	/// tie_breaker, penalty_time.
	/// </summary>
	public static List<string> DATA_TYPES;

	/// <summary>
	/// Above 0 makes the workout EMOM in getWorkoutType, whatever the other fields hold.
	/// </summary>
	protected int __stageDuration;

	protected int __heatDuration;

	/// <summary>
	/// 0 is read as AMRAP by getWorkoutType and as 100 rounds by buildStageItems.
	/// </summary>
	protected int __nbRoundsMax;

	protected int __penaltyTimeValue;

	/// <summary>
	/// Raw stage JSON; kept in step with __stages only when it is written through setStages.
	/// </summary>
	protected string __stagesStr = "";

	protected List<BSEventMgtWorkoutStage> __stages = new List<BSEventMgtWorkoutStage>();

	static BSEventMgtScoringRules_workout()
	{
		List<string> strs = new List<string>();
		strs.Add(BSEventMgtScoringRules_workout.DATA_REPS);
		strs.Add(BSEventMgtScoringRules_workout.DATA_TIME);
		strs.Add(BSEventMgtScoringRules_workout.DATA_STAGE);
		strs.Add(BSEventMgtScoringRules_workout.DATA_TIE_BREAKER);
		strs.Add(BSEventMgtScoringRules_workout.DATA_PENALTY_TIME);
		BSEventMgtScoringRules_workout.DATA_TYPES = strs;
	}

	public BSEventMgtScoringRules_workout()
	{
	}

	/// <summary>
	/// Expands each round into its stages. A plain stage gives one item with -1, -1. A composed
	/// stage repeats all its exercises getCount() times, tagging each with the stage index j and
	/// the repetition k. Example: 2 rounds, with stage A plain and stage B composed of exercises x
	/// and y and a count of 2, yields A,x,y,x,y per round, so 10 items in total.
	/// </summary>
	public List<BSEventMgtWorkoutStageItem> buildStageItems()
	{
		List<BSEventMgtWorkoutStageItem> bSEventMgtWorkoutStageItems = new List<BSEventMgtWorkoutStageItem>();
		int count = this.__nbRoundsMax;
		if (count == 0)
		{
			count = 100;
		}
		for (int i = 0; i < count; i++)
		{
			// With a single round, items get round index -1 instead of 0.
			int num = (count == 1 ? -1 : i);
			for (int j = 0; j < this.__stages.Count; j++)
			{
				if (!this.__stages[j].isComposed())
				{
					BSEventMgtWorkoutStageItem bSEventMgtWorkoutStageItem = new BSEventMgtWorkoutStageItem(num, this.__stages[j], -1, -1);
					bSEventMgtWorkoutStageItems.Add(bSEventMgtWorkoutStageItem);
				}
				else
				{
					// Relies on isComposed() returning true only for
					// BSEventMgtWorkoutStage_composed instances; otherwise the `as` cast yields
					// null.
					List<BSEventMgtWorkoutStage_exercice> exercices = (this.__stages[j] as BSEventMgtWorkoutStage_composed).getExercices();
					int count1 = (this.__stages[j] as BSEventMgtWorkoutStage_composed).getCount();
					for (int k = 0; k < count1; k++)
					{
						for (int l = 0; l < exercices.Count; l++)
						{
							BSEventMgtWorkoutStageItem bSEventMgtWorkoutStageItem1 = new BSEventMgtWorkoutStageItem(num, exercices[l], j, k);
							bSEventMgtWorkoutStageItems.Add(bSEventMgtWorkoutStageItem1);
						}
					}
				}
			}
		}
		return bSEventMgtWorkoutStageItems;
	}

	/// <summary>
	/// Serialises the stages in list order into one JSON array string, which initStages can parse
	/// back.
	/// </summary>
	protected string exportStagesToJSONStr()
	{
		JSONObject jSONObject = new JSONObject(JSONObject.Type.ARRAY);
		for (int i = 0; i < this.__stages.Count; i++)
		{
			jSONObject.Add(this.__stages[i].exportToJSON());
		}
		return jSONObject.ToString();
	}

	public override JSONObject exportToJSON(JSONObject _json)
	{
		_json = base.exportToJSON(_json);
		// Heat duration goes out under round_heat_duration, the same key initFromJSON reads,
		// whereas the dictionary uses heat_duration.
		_json.AddField("round_heat_duration", this.__heatDuration);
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
		_json.AddField("scoring_timing_laps", 0);
		_json.AddField("scoring_timing_dnf", 0);
		_json.AddField("scoring_timing_type", BSEventMgtScoringRules_timing.Type.total.ToString());
		// Inner quotes are escaped as \" so the stage array is stored as a string field;
		// initFromJSON undoes exactly this replacement before parsing.
		_json.AddField("scoring_workout_stages", this.exportStagesToJSONStr().Replace("\"", "\\\""));
		_json.AddField("scoring_workout_stage_duration", this.__stageDuration.ToString());
		_json.AddField("scoring_workout_nb_rounds_max", this.__nbRoundsMax.ToString());
		_json.AddField("scoring_workout_penalty_time", this.__penaltyTimeValue.ToString());
		return _json;
	}

	public List<BSEventMgtWorkoutStage> getStages()
	{
		return this.__stages;
	}

	public override int getHeatDuration()
	{
		return this.__heatDuration;
	}

	/// <summary>
	/// For EMOM the estimate is the expanded stage count times the stage duration. For example, 12
	/// expanded stages at 60 gives 720. Every other kind returns the stored heat duration.
	/// </summary>
	public override int getHeatDurationEstimated()
	{
		if (this.isEMOM())
		{
			return this.getNbStages(false) * this.__stageDuration;
		}
		return this.__heatDuration;
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		this.__heatDuration = ISAWS.GetValueFromJSONToInt(_json, "round_heat_duration", 0);
		string str = ISAWS.GetValueFromJSON(_json, "scoring_workout_stages", "").Replace("\\\"", "\"");
		// Stage parsing reads only the string, so it does not matter that the duration and round
		// fields below are set after it.
		this.setStages(str);
		this.__stageDuration = ISAWS.GetValueFromJSONToInt(_json, "scoring_workout_stage_duration", 0);
		this.__nbRoundsMax = ISAWS.GetValueFromJSONToInt(_json, "scoring_workout_nb_rounds_max", 0);
		this.__penaltyTimeValue = ISAWS.GetValueFromJSONToInt(_json, "scoring_workout_penalty_time", 0);
	}

	protected void initStages()
	{
		// Cleared first, so an empty, unparsable or non-array string leaves no stages.
		this.__stages.Clear();
		if (!ISString.IsEmpty(this.__stagesStr))
		{
			JSONObject jSONObject = JSONObject.Create(this.__stagesStr, -2, false, false);
			if (jSONObject != null && !jSONObject.IsNull && jSONObject.IsArray)
			{
				List<JSONObject> jSONObjects = jSONObject.list;
				if (jSONObjects != null)
				{
					// Advances only for stages that CreateFromJSON actually built. If the first
					// entry yields null, the next one still gets index 0, so indices stay
					// contiguous.
					int count = 0;
					for (int i = 0; i < jSONObjects.Count; i++)
					{
						BSEventMgtWorkoutStage bSEventMgtWorkoutStage = BSEventMgtWorkoutStage.CreateFromJSON(count, jSONObjects[i]);
						if (bSEventMgtWorkoutStage != null)
						{
							this.__stages.Add(bSEventMgtWorkoutStage);
							count++;
						}
					}
				}
			}
		}
	}

	/// <summary>
	/// These four checks compare against getWorkoutType, so exactly one of them is true at any
	/// time.
	/// </summary>
	public bool isAMRAP()
	{
		return this.getWorkoutType() == "amrap";
	}

	public bool isCap()
	{
		return this.getWorkoutType() == "cap";
	}

	public bool isEMOM()
	{
		return this.getWorkoutType() == "emom";
	}

	public bool isForTime()
	{
		return this.getWorkoutType() == "fortime";
	}

	public int getNbRoundsMax()
	{
		return this.__nbRoundsMax;
	}

	/// <summary>
	/// With _real true this counts the top-level stages; with false it sums getNbStagesTotal over
	/// them, which getHeatDurationEstimated uses.
	/// </summary>
	public int getNbStages(bool _real = false)
	{
		if (_real)
		{
			return this.__stages.Count;
		}
		int num = 0;
		for (int i = 0; i < this.__stages.Count; i++)
		{
			num = num + this.__stages[i].getNbStagesTotal();
		}
		return num;
	}

	public int getPenaltyTime()
	{
		return this.__penaltyTimeValue;
	}

	public int getStageDuration()
	{
		return this.__stageDuration;
	}

	public override BSEventMgtScoringRules.ScoringType getType()
	{
		return BSEventMgtScoringRules.ScoringType.workout;
	}

	/// <summary>
	/// Checked in order of precedence. For example, stage 0, rounds 5, heat 0 gives fortime; stage
	/// 0, rounds 5, heat 600 gives cap; stage 0 and rounds 0 give amrap whatever the heat.
	/// </summary>
	public string getWorkoutType()
	{
		if (this.__stageDuration > 0)
		{
			return "emom";
		}
		if (this.__nbRoundsMax == 0)
		{
			return "amrap";
		}
		if (this.__heatDuration == 0)
		{
			return "fortime";
		}
		return "cap";
	}

	public override Dictionary<string, string> getValues(Dictionary<string, string> _values)
	{
		_values = base.getValues(_values);
		// workout_type and workout_has_penalty_time are derived values here and serve as the
		// control keys that setValues reads back.
		_values.Add("workout_type", this.getWorkoutType());
		_values.Add("workout_has_penalty_time", (this.hasPenaltyTime() ? "1" : "0"));
		_values.Add("heat_duration", this.__heatDuration.ToString());
		// The raw, unescaped stage string, unlike exportToJSON.
		_values.Add("scoring_workout_stages", this.__stagesStr);
		_values.Add("scoring_workout_stage_duration", this.__stageDuration.ToString());
		_values.Add("scoring_workout_nb_rounds_max", this.__nbRoundsMax.ToString());
		_values.Add("scoring_workout_penalty_time", this.__penaltyTimeValue.ToString());
		return _values;
	}

	public bool hasPenaltyTime()
	{
		return this.__penaltyTimeValue > 0;
	}

	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);
		string item = "";
		if (_values.ContainsKey("workout_type"))
		{
			item = _values["workout_type"];
		}
		// With no workout type, only the base fields have been applied when this returns; none of
		// the workout fields change.
		if (ISString.IsEmpty(item))
		{
			Debug.LogError("Error: workout type is unknown!!!");
			return;
		}
		// Reset so that fields not taken for the given kind stay 0, which is what getWorkoutType
		// needs to derive the same kind again. For example, amrap never reads rounds, so they stay
		// 0.
		this.__heatDuration = 0;
		this.__nbRoundsMax = 0;
		this.__stageDuration = 0;
		if (_values.ContainsKey("scoring_workout_stage_duration") && item == "emom")
		{
			this.__stageDuration = ISString.ParseInt(_values["scoring_workout_stage_duration"], 0, false);
		}
		if (_values.ContainsKey("heat_duration") && (item == "amrap" || item == "cap"))
		{
			this.__heatDuration = ISString.ParseInt(_values["heat_duration"], 0, false);
		}
		if (_values.ContainsKey("scoring_workout_nb_rounds_max") && item != "amrap")
		{
			this.__nbRoundsMax = ISString.ParseInt(_values["scoring_workout_nb_rounds_max"], 0, false);
		}
		// Stages are replaced only when the key is present; otherwise the current stages are kept.
		if (_values.ContainsKey("scoring_workout_stages"))
		{
			this.setStages(_values["scoring_workout_stages"]);
		}
		// Penalty time is kept only when the flag parses to exactly 1 and a value is supplied;
		// hasPenaltyTime then tests whether that value is above 0.
		this.__penaltyTimeValue = 0;
		if (_values.ContainsKey("workout_has_penalty_time") && ISString.ParseInt(_values["workout_has_penalty_time"], 0, false) == 1 && _values.ContainsKey("scoring_workout_penalty_time"))
		{
			this.__penaltyTimeValue = ISString.ParseInt(_values["scoring_workout_penalty_time"], 0, false);
		}
	}

	/// <summary>
	/// Stores the raw string and re-parses it straight away, so __stagesStr and __stages match
	/// after each call.
	/// </summary>
	protected void setStages(string _stages)
	{
		this.__stagesStr = _stages;
		this.initStages();
	}
}
