/*
 * Scoring rules for the bvaldador type, which keeps no settings of its own: importing reads only
 * what the base class reads, and setValues and getValues pass straight through to the base. On
 * export it writes the scoring_type tag and then a fixed list of judging, timing and workout keys,
 * each holding a zero or empty value.
 */
using UnityEngine;
using System.Collections.Generic;
using System;
using UnityEngine.UI;

public class BSEventMgtScoringRules_bvaldador : BSEventMgtScoringRules
{


    public BSEventMgtScoringRules_bvaldador() : base()
    {
    }


    /// <summary>
    /// This value drives isBvaldador and the scoring_type tag, and CreateFromType maps it back to
    /// this class.
    /// </summary>
    public override BSEventMgtScoringRules.ScoringType getType()
    {
        return BSEventMgtScoringRules.ScoringType.bvaldador;
    }


    /// <summary>
    /// Reads no extra keys, so the placeholder values written by exportToJSON are ignored when the
    /// JSON is read back.
    /// </summary>
    public override void initFromJSON(JSONObject _json)
    {
        base.initFromJSON(_json);
    }



    public override JSONObject exportToJSON(JSONObject _json)
    {
        // Base runs first so scoring_type is added to the same object before the placeholder keys.
        _json = base.exportToJSON(_json);
        _json.AddField("round_heat_duration", 0);
        _json.AddField("scoring_judging_nb_judges", 0);
        _json.AddField("scoring_judging_judge_total_calc", 0);
        _json.AddField("scoring_judging_run_tocount", 0);
        _json.AddField("scoring_judging_run_max", 0);
        _json.AddField("scoring_judging_total_calculation", 0);
        // Some keys get the number 0 and others the string "0"; each key keeps the form written
        // here.
        _json.AddField("scoring_judging_turnbyturn", "0");
        // Formatting a float zero yields "0".
        _json.AddField("scoring_judging_spread", 0.0f.ToString());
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
        // Takes the name of the timing rules' total type, so renaming that enum member changes
        // this output.
        _json.AddField("scoring_timing_type", BSEventMgtScoringRules_timing.Type.total.ToString());
        _json.AddField("scoring_workout_stages", "");
        _json.AddField("scoring_workout_stage_duration", "0");
        _json.AddField("scoring_workout_nb_rounds_max", "0");
        _json.AddField("scoring_workout_penalty_time", "0");
        return _json;
    }


    public override void setValues(Dictionary<string, string> _values)
    {
        base.setValues(_values);
    }

    public override Dictionary<string, string> getValues(Dictionary<string, string> _values)
    {
        // Returns the base result unchanged, which is the caller's own dictionary.
        _values = base.getValues(_values);

        return _values;
    }
}
