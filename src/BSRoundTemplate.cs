/*
 * Keeps one shared, lazily built catalogue of preset round setups and uses it both to build a
 * template dropdown and to seed new round actions. Each template pairs a scoring type and an id
 * with a dictionary of string settings and a list of field codes that a form may still change.
 * GetTemplates fills the static TemplateList through InitTemplates on first access, and
 * CreateFieldDescriptor and FindTemplate both read that same list. A dropdown choice is turned
 * back into a template with FindTemplate and passed to CreateFromTemplate. CreateFromTemplate
 * hands the template's values to setValues on a new round action only when the scoring types
 * agree, then applies an optional judge count.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

/// <summary>
/// Instances come only from the static CreateTemplate_ factories and then stay in TemplateList for
/// the rest of the process, so each lookup of a given id returns the same object rather than a
/// fresh one. No member changes a template after construction, but the collections it holds are
/// exposed by reference.
/// </summary>
public class BSRoundTemplate {

    // list of all existing templates
    protected static List<BSRoundTemplate> TemplateList;
    
    // instance attributes
    protected BSEventMgtScoringRules.ScoringType __type;
    /// <summary>
    /// __type, declared just above, and __id together identify a template. FindTemplate matches on
    /// the id alone, while CreateFieldDescriptor and CreateFromTemplate also compare the scoring
    /// type. Ids are plain text such as surf_generic and must not be none, because
    /// CreateFieldDescriptor adds that key itself.
    /// </summary>
    protected string __id = "";
    /// <summary>
    /// Maps setting codes to string values. Flags, counts and enum-like constants are all stored as
    /// text, for example "0", "1", "20" or the ToString result of a rules constant. The initializer
    /// is discarded by the constructor, which replaces it with the caller's dictionary.
    /// </summary>
    protected Dictionary<string, string> __values = new Dictionary<string, string>();

    /// <summary>
    /// Codes a form may still change once this template is chosen. The list is compared by exact,
    /// case-sensitive string match and is independent of __values: several templates list codes
    /// such as scoring_timing_laps that have no entry in their values, and canEditField never
    /// consults the values.
    /// </summary>
    protected List<string> __fieldsToEdit = new List<string>();


    // ================================================================== INIT


    public BSRoundTemplate(string _id,
                           BSEventMgtScoringRules.ScoringType _type,
                           Dictionary<string, string> _values,
                           List<string> _toEdit) {

        // All four arguments are stored as given, with no validation and no copying, so the
        // template shares its dictionary and list with the factory that built them. A null _toEdit
        // would make canEditField throw, and a null _values would be handed on unchanged by
        // getValues.
        __id = _id;
        __type = _type;
        __values = _values;
        __fieldsToEdit = _toEdit;
    }

    // ============================================================== ATTRIBUTES


    public string getId() {
        return __id;
    }

    public BSEventMgtScoringRules.ScoringType getType() {
        return __type;
    }

    /// <summary>
    /// Returns the stored dictionary itself. Since templates are shared for the whole process, any
    /// change made through this reference alters the preset for every later FindTemplate or
    /// CreateFromTemplate call that uses the same template.
    /// </summary>
    public Dictionary<string, string> getValues() {
        return __values;
    }

    public bool canEditField(string _code) {
        // List.Contains scans the whole list with ordinal equality. For surf_generic,
        // canEditField("round_name") is true and canEditField("Round_Name") or
        // canEditField("reseed") is false; a null code also returns false because no list holds a
        // null entry.
        return __fieldsToEdit.Contains(_code);
    }

    // =============================================================== CREATION

    public static BSEventMgtAction_round CreateFromTemplate(string _eventId,
                                                            BSEventMgtScoringRules.ScoringType _scoringType,
                                                            int _nbJudges  = -1,
                                                            BSRoundTemplate _template = null) {
        // Creates a fresh round action of the requested scoring type, then lays the template's
        // values and the judge count over it in that order. With both optional arguments left at
        // their defaults (-1 and null) the action keeps exactly what CreateFromType gave it.
        BSEventMgtAction_round __action;
        // The as cast yields null instead of throwing when CreateFromType returns something that
        // is not a BSEventMgtAction_round.
        __action = BSEventMgtAction.CreateFromType(_eventId, "EventMgtActionRound", _scoringType) as BSEventMgtAction_round;
        // A template of another scoring type is skipped without any error. Passing racing_race
        // while asking for judging gives a plain judging round. Choosing none in the dropdown also
        // ends here with no template, because FindTemplate("none") returns null.
        if(_template != null
           && _template.getType() == _scoringType) {
            __action.setValues(_template.getValues());
        }

        // The judge count runs after setValues, so an explicit count is the last value set, even
        // over a template such as judge_feature_onejudge that stores 1. Only positive counts on
        // judging rounds are used: _nbJudges 5 on a judging round calls setNbJudges(5), while 0,
        // the default -1 or any timing round skip this step.
        if(_scoringType == BSEventMgtScoringRules.ScoringType.judging
           && _nbJudges > 0) {
            __action.getRules_judging().setNbJudges(_nbJudges);
        }

        return __action;
    }

    /// <summary>
    /// Builds the template picker for one scoring type. Each template of that type gives one choice
    /// keyed by its id and labelled by the text key "common_form_template_" plus the id; a last
    /// none choice lets the user decline a template. _default is forwarded unchanged to
    /// CreateDropdown.
    /// </summary>
    public static BSDataFieldDescriptor CreateFieldDescriptor(BSEventMgtScoringRules.ScoringType _type, string _default = "") {
        List<BSRoundTemplate> __templates;
        Dictionary<string, string> __choices;
        __templates = GetTemplates();

        __choices = new Dictionary<string, string>();

        // Templates are visited in InitTemplates order. Judging yields eight choices (the four
        // surf and four judge presets), timing four (racing_race, racing_race_heats,
        // racing_qualifying, racing_bestlap), bvaldador one; a type with no templates leaves only
        // none. So timing gives five entries in all, for example key racing_qualifying with label
        // common_form_template_racing_qualifying.
        for(int i = 0; i < __templates.Count; i++) {
            if(__templates[i].getType() == _type) {
                // Dictionary.Add throws ArgumentException on a repeated key, so ids must stay
                // unique among templates of the same scoring type, or building this dropdown fails
                // for that type.
                __choices.Add(__templates[i].getId(), "common_form_template_" + __templates[i].getId());
            }
        }

        // none is added after the loop. A matching template whose id was none would make this Add
        // throw, so that id stays reserved for the empty choice that FindTemplate turns into null.
        __choices.Add("none", "common_form_template_none");

        // The dropdown's field code is template, and its stored value is either a template id or
        // none, both of which FindTemplate accepts.
        return BSDataFieldDescriptor.CreateDropdown("template",
                                                    "common_form_template_choose",
                                                    __choices,
                                                    false,
                                                    _default,
                                                    true,
                                                    BSFormField.Type.ListTitleDescription,
                                                    true);
    }

    public static BSRoundTemplate FindTemplate(string _id) {
        List<BSRoundTemplate> __templates;

        // Linear search over the shared list, returning the first template whose id equals _id
        // under ordinal comparison. Template type is not checked, so the caller must compare it,
        // as CreateFromTemplate does.
        __templates = GetTemplates();

        for(int i = 0; i < __templates.Count; i++) {
            if(__templates[i].getId() == _id) {
                return __templates[i];
            }
        }

        // Unknown ids, a null _id and none all end here, since no factory builds a template with
        // the id none. This null is the no-template signal that CreateFromTemplate accepts.
        return null;
    }

    // =========================================================== TEMPLATE LIST INIT

    protected static List<BSRoundTemplate> GetTemplates() {
        // The list is built on first access and reused after that, so each template object is
        // created once per process and the same instances are returned to every caller.
        if(TemplateList == null) {
            InitTemplates();
        }

        return TemplateList;
    }

    protected static void InitTemplates() {
        // A fresh list is assigned before it is filled. GetTemplates calls this only while
        // TemplateList is null, so through that path the templates are built once.
        TemplateList = new List<BSRoundTemplate>();

        // Insertion order is the order in which CreateFieldDescriptor offers choices and
        // FindTemplate searches: thirteen templates in all, four surf, four judge, four racing and
        // one bvaldador.
        TemplateList.Add(CreateTemplate_surf_generic());
        TemplateList.Add(CreateTemplate_surf_4xMen20Min());
        TemplateList.Add(CreateTemplate_surf_session());
        TemplateList.Add(CreateTemplate_surf_team());
        

        TemplateList.Add(CreateTemplate_judge_tbt());
        TemplateList.Add(CreateTemplate_judge_tbtCategories());
        TemplateList.Add(CreateTemplate_judge_tbtSessionCategories());
        TemplateList.Add(CreateTemplate_judge_feature_onejudge());

        TemplateList.Add(CreateTemplate_racing_race());
        TemplateList.Add(CreateTemplate_racing_raceMultipleHeats());
        // racing_qualifying is added before racing_bestlap, so it comes first among the timing
        // choices even though its factory is defined after racing_bestlap.
        TemplateList.Add(CreateTemplate_racing_qualifying());
        TemplateList.Add(CreateTemplate_racing_bestlap());


        // bvaldador is the only scoring type here with a single template, so its dropdown holds
        // just this entry and none.
        TemplateList.Add(CreateTemplate_bvaldador_multipleGames());
    }

    // ========================================================= TEMPLATE LIST ITEMS

    // ------------------------------------------------------------------------------ surfing
    protected static BSRoundTemplate CreateTemplate_surf_generic() {
        // Baseline judging preset whose values the other judging presets mostly repeat. Sessions
        // off, one heat of four riders, heat_duration 20, no lines, interference penalty and
        // priority on, up to 20 runs with 2 counted, three judges and an overall range of 10.
        string __id = "surf_generic";
        // The scoring type goes through an int here and is cast back in the constructor call; the
        // round trip leaves the value unchanged. Every factory below uses the same pattern.
        int __type = (int)BSEventMgtScoringRules.ScoringType.judging;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        // Each factory builds its own dictionary and list, so no two templates share value
        // storage. Each key may appear only once per dictionary, because Add throws
        // ArgumentException on a duplicate and InitTemplates would then fail.
        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        // Flags and counts are written either as literals or with ToString on an int; 0.ToString()
        // and "0" give the same text, so both styles store identical values.
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        __values.Add("session_active"                   , 0.ToString());
        __values.Add("session_nb"                       , "0");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 0.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "20");
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_NONE).ToString());
        __values.Add("scoring_judging_lines_nb"         , "1");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 1.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority", 1.ToString());
        __values.Add("scoring_judging_run_max"          , "20");
        __values.Add("scoring_judging_run_tocount"      , "2");
        // Rule constants are stored as their ToString text, so code reading these values back must
        // parse that same text.
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");

        // Only these five codes pass canEditField for this preset: both names, heat count, riders
        // per heat and heat duration. Every other value stays as set above wherever editing is
        // gated by canEditField.
        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");
        __toEdit.Add("nb_heats");
        __toEdit.Add("nb_riders_per_heat");
        __toEdit.Add("heat_duration");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }

    protected static BSRoundTemplate CreateTemplate_surf_4xMen20Min() {
        // Its values match surf_generic entry for entry; only the editable list differs.
        string __id = "surf_4xmen20min";
        int __type = (int)BSEventMgtScoringRules.ScoringType.judging;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        __values.Add("session_active"                   , 0.ToString());
        __values.Add("session_nb"                       , "0");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 0.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "20");
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_NONE).ToString());
        __values.Add("scoring_judging_lines_nb"         , "1");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 1.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority"     , 1.ToString());
        __values.Add("scoring_judging_run_max"          , "20");
        __values.Add("scoring_judging_run_tocount"      , "2");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");

        // Just three codes: both names and the heat count. Because nb_riders_per_heat and
        // heat_duration are missing, the four riders and the duration of 20 set above stay fixed
        // for this preset.
        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");
        __toEdit.Add("nb_heats");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }

    protected static BSRoundTemplate CreateTemplate_surf_session() {
        // Same values as surf_generic except for the two session entries, which switch sessions
        // on.
        string __id = "surf_session";
        int __type = (int)BSEventMgtScoringRules.ScoringType.judging;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        // session_active 1 with session_nb 1 starts the round with one session; the other session
        // settings keep the generic empty or zero text until edited.
        __values.Add("session_active"                   , 1.ToString());
        __values.Add("session_nb"                       , "1");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 0.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "20");
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_NONE).ToString());
        __values.Add("scoring_judging_lines_nb"         , "1");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 1.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority"     , 1.ToString());
        __values.Add("scoring_judging_run_max"          , "20");
        __values.Add("scoring_judging_run_tocount"      , "2");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");

        // Eleven editable codes: the generic fields plus session count, calculation, parameter and
        // double-high, and both reseed flags. session_active is not among them, so sessions stay
        // switched on while their details can be tuned.
        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");
        __toEdit.Add("session_nb");
        __toEdit.Add("session_calc");
        __toEdit.Add("session_param");
        __toEdit.Add("session_doublehigh");
        __toEdit.Add("nb_heats");
        __toEdit.Add("nb_riders_per_heat");
        __toEdit.Add("reseed");
        __toEdit.Add("reseed_use_trial_rank");
        __toEdit.Add("heat_duration");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }

    // ------------------------------------------------------------------------------ judging
    protected static BSRoundTemplate CreateTemplate_judge_tbt() {
        // Judging preset that turns on turn-by-turn scoring and, unlike the surf presets, switches
        // interference penalty and priority off.
        string __id = "judge_tbt";
        int __type = (int)BSEventMgtScoringRules.ScoringType.judging;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        __values.Add("session_active"                   , 0.ToString());
        __values.Add("session_nb"                       , "0");
        __values.Add("session_separate_rules"           , 0.ToString());
        // session_calc holds "0" here and in judge_tbt_category, where the other presets store an
        // empty string; code that tests this value for emptiness will tell these two presets apart
        // from the rest.
        __values.Add("session_calc"                     , "0");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        // Turn-by-turn is on while scoring_judging_turnbyturn_order starts empty; the order code
        // is in the editable list below, so a form can fill it in.
        __values.Add("scoring_judging_turnbyturn"       , 1.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "20");
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_NONE).ToString());
        __values.Add("scoring_judging_lines_nb"         , "1");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        // Interference penalty and priority are both 0 here, as in every other preset except the
        // three surf presets with no lines and surf_team, which set both to 1.
        __values.Add("scoring_judging_penalty_use_inter", 0.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority"     , 0.ToString());
        __values.Add("scoring_judging_run_max"          , "20");
        __values.Add("scoring_judging_run_tocount"      , "2");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");

        // Ten editable codes: the generic fields plus turn order, run maximum, runs counted, judge
        // count and overall range. Lines and sessions stay as set above.
        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");
        __toEdit.Add("nb_heats");
        __toEdit.Add("nb_riders_per_heat");
        __toEdit.Add("heat_duration");
        __toEdit.Add("scoring_judging_turnbyturn_order");
        __toEdit.Add("scoring_judging_run_max");
        __toEdit.Add("scoring_judging_run_tocount");
        __toEdit.Add("scoring_judging_nb_judges");
        __toEdit.Add("scoring_judging_overall_range");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }

    protected static BSRoundTemplate CreateTemplate_judge_tbtCategories() {
        // Turn-by-turn preset with category lines: lines type categories, two lines and run_max
        // lowered to 2.
        string __id = "judge_tbt_category";
        int __type = (int)BSEventMgtScoringRules.ScoringType.judging;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        __values.Add("session_active"                   , 0.ToString());
        __values.Add("session_nb"                       , "0");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "0");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 1.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "20");
        // Category lines are used here and in judge_tbt_sessioncategory, each starting with
        // scoring_judging_lines_nb 2 and empty names, calculation and order, all of which are
        // editable below.
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_CATEGORIES).ToString());
        __values.Add("scoring_judging_lines_nb"         , "2");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 0.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority"     , 0.ToString());
        // run_max equals run_tocount here, both 2, while most presets allow 20 runs and count 2.
        __values.Add("scoring_judging_run_max"          , "2");
        __values.Add("scoring_judging_run_tocount"      , "2");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");

        // Sixteen editable codes: the generic fields, both reseed flags, turn order, all four line
        // settings, run limits, judge count and overall range.
        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");
        __toEdit.Add("nb_heats");
        __toEdit.Add("nb_riders_per_heat");
        __toEdit.Add("heat_duration");
        __toEdit.Add("reseed");
        __toEdit.Add("reseed_use_trial_rank");
        __toEdit.Add("scoring_judging_turnbyturn_order");
        __toEdit.Add("scoring_judging_lines_nb");
        __toEdit.Add("scoring_judging_lines_names");
        __toEdit.Add("scoring_judging_lines_calculation");
        __toEdit.Add("scoring_judging_lines_order");
        __toEdit.Add("scoring_judging_run_max");
        __toEdit.Add("scoring_judging_run_tocount");
        __toEdit.Add("scoring_judging_nb_judges");
        __toEdit.Add("scoring_judging_overall_range");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }

    protected static BSRoundTemplate CreateTemplate_judge_tbtSessionCategories() {
        // Combines the active session of surf_session with the category lines of
        // judge_tbt_category. Unlike judge_tbt_category, run_max stays at 20 and session_calc is
        // empty.
        string __id = "judge_tbt_sessioncategory";
        int __type = (int)BSEventMgtScoringRules.ScoringType.judging;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        // Same session start as surf_session: active with session_nb 1.
        __values.Add("session_active"                   , 1.ToString());
        __values.Add("session_nb"                       , "1");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 1.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "20");
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_CATEGORIES).ToString());
        __values.Add("scoring_judging_lines_nb"         , "2");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 0.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority"     , 0.ToString());
        __values.Add("scoring_judging_run_max"          , "20");
        __values.Add("scoring_judging_run_tocount"      , "2");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");

        // Seventeen editable codes mixing session, line and run settings. Reseed and overall range
        // are not included here, although judge_tbt_category allows both.
        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");
        __toEdit.Add("session_nb");
        __toEdit.Add("session_calc");
        __toEdit.Add("session_param");
        __toEdit.Add("session_doublehigh");
        __toEdit.Add("nb_heats");
        __toEdit.Add("nb_riders_per_heat");
        __toEdit.Add("scoring_judging_turnbyturn_order");
        __toEdit.Add("heat_duration");
        __toEdit.Add("scoring_judging_lines_nb");
        __toEdit.Add("scoring_judging_lines_names");
        __toEdit.Add("scoring_judging_lines_calculation");
        __toEdit.Add("scoring_judging_lines_order");
        __toEdit.Add("scoring_judging_run_max");
        __toEdit.Add("scoring_judging_run_tocount");
        __toEdit.Add("scoring_judging_nb_judges");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }

    protected static BSRoundTemplate CreateTemplate_judge_feature_onejudge() {
        // Single-judge feature preset: one judge, one counted ride, overall judging type and no
        // heat clock.
        string __id = "judge_feature_onejudge";
        // Timed heats and turn-by-turn are both off here; run limits are editable, but
        // heat_duration is not, so it stays at 0.
        int __type = (int)BSEventMgtScoringRules.ScoringType.judging;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        __values.Add("session_active"                   , 0.ToString());
        __values.Add("session_nb"                       , "0");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 0.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "0"); // No duration in this template
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_NONE).ToString());
        __values.Add("scoring_judging_lines_nb"         , "1");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 1.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        // Priority is off while interference penalty stays on, a pairing no other preset uses.
        __values.Add("scoring_judging_use_priority"     , 0.ToString());
        // run_max and run_tocount are both 1, the lowest run limits of any preset.
        __values.Add("scoring_judging_run_max"          , "1");
        __values.Add("scoring_judging_run_tocount"      , "1");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        // With one judge, the judge total equals that judge's score. For example, a score of
        // 8.5 gives a total of 8.5.
        __values.Add("scoring_judging_nb_judges"        , "1");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");

        // Nine editable codes, including run limits and trick fields.
        // scoring_judging_tricks_input_enabled has no entry in this preset's values, which
        // canEditField does not check.
        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");
        __toEdit.Add("nb_heats");
        __toEdit.Add("nb_riders_per_heat");
        __toEdit.Add("scoring_judging_run_max");
        __toEdit.Add("scoring_judging_run_tocount");
        __toEdit.Add("scoring_judging_tricks_pts");
        __toEdit.Add("scoring_judging_tricks_input_enabled");
        __toEdit.Add("scoring_judging_tricks_input");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }


    // ------------------------------------------------------------------------------ racing

    protected static BSRoundTemplate CreateTemplate_racing_race() {
        // First timing preset. It still carries the full set of judging keys with the same
        // defaults, except lines_nb 0 and interference penalty and priority off, and it adds
        // scoring_timing_type.
        string __id = "racing_race";
        int __type = (int)BSEventMgtScoringRules.ScoringType.timing;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        __values.Add("session_active"                   , 0.ToString());
        __values.Add("session_nb"                       , "0");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 0.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "20");
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_NONE).ToString());
        __values.Add("scoring_judging_lines_nb"         , "0");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 0.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority"     , 0.ToString());
        __values.Add("scoring_judging_run_max"          , "20");
        __values.Add("scoring_judging_run_tocount"      , "2");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");
        // The stored text is the ToString of Type.total; racing_race and racing_race_heats use it,
        // while racing_bestlap, racing_qualifying and bvaldador_multiplegames use Type.best.
        __values.Add("scoring_timing_type"              , BSEventMgtScoringRules_timing.Type.total.ToString());

        // Five editable codes. nb_heats is not among them, so the round keeps its single heat;
        // scoring_timing_laps and scoring_timing_dnf are editable even though no value is set for
        // them above.
        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");

        __toEdit.Add("nb_riders_per_heat");
        __toEdit.Add("scoring_timing_laps");
        __toEdit.Add("scoring_timing_dnf");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }


    protected static BSRoundTemplate CreateTemplate_racing_raceMultipleHeats() {
        // Values are identical to racing_race; the only difference is that nb_heats joins the
        // editable codes.
        string __id = "racing_race_heats";
        int __type = (int)BSEventMgtScoringRules.ScoringType.timing;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        __values.Add("session_active"                   , 0.ToString());
        __values.Add("session_nb"                       , "0");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 0.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "20");
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_NONE).ToString());
        __values.Add("scoring_judging_lines_nb"         , "0");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 0.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority"     , 0.ToString());
        __values.Add("scoring_judging_run_max"          , "20");
        __values.Add("scoring_judging_run_tocount"      , "2");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");
        __values.Add("scoring_timing_type"              , BSEventMgtScoringRules_timing.Type.total.ToString());

        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");
        // Adding nb_heats is what lets a form split this race over several heats; the starting
        // count is still 1.
        __toEdit.Add("nb_heats");
        __toEdit.Add("nb_riders_per_heat");
        __toEdit.Add("scoring_timing_laps");
        __toEdit.Add("scoring_timing_dnf");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }

    protected static BSRoundTemplate CreateTemplate_racing_bestlap() {
        // Same values as racing_race apart from scoring_timing_type, which is taken from
        // Type.best; the editable codes match racing_race.
        string __id = "racing_bestlap";
        int __type = (int)BSEventMgtScoringRules.ScoringType.timing;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        __values.Add("session_active"                   , 0.ToString());
        __values.Add("session_nb"                       , "0");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 0.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "20");
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_NONE).ToString());
        __values.Add("scoring_judging_lines_nb"         , "0");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 0.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority"     , 0.ToString());
        __values.Add("scoring_judging_run_max"          , "20");
        __values.Add("scoring_judging_run_tocount"      , "2");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");
        // Switching only this entry to Type.best is what sets this preset apart from racing_race.
        __values.Add("scoring_timing_type"              , BSEventMgtScoringRules_timing.Type.best.ToString());

        __toEdit = new List<string>();

        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");

        __toEdit.Add("nb_riders_per_heat");
        __toEdit.Add("scoring_timing_laps");
        __toEdit.Add("scoring_timing_dnf");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }    

    protected static BSRoundTemplate CreateTemplate_racing_qualifying() {
        // Best-time preset that also turns on seeding_out_pts, adds seeding_out_pts_compareall and
        // fixes scoring_timing_dnf at 1.
        string __id = "racing_qualifying";
        int __type = (int)BSEventMgtScoringRules.ScoringType.timing;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        __values.Add("session_active"                   , 0.ToString());
        __values.Add("session_nb"                       , "0");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 1.ToString());
        // seeding_out_pts_compareall appears in no other template, so reading it without a key
        // check fails for every preset except this one.
        __values.Add("seeding_out_pts_compareall"       , 1.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 0.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "20");
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_NONE).ToString());
        __values.Add("scoring_judging_lines_nb"         , "0");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 0.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority"     , 0.ToString());
        __values.Add("scoring_judging_run_max"          , "20");
        __values.Add("scoring_judging_run_tocount"      , "2");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");
        __values.Add("scoring_timing_type"              , BSEventMgtScoringRules_timing.Type.best.ToString());
        // Here dnf has a value but is not editable, while racing_race, racing_race_heats and
        // racing_bestlap list it as editable without giving it a value.
        __values.Add("scoring_timing_dnf"               , "1");

        // Five editable codes: both names, heat count, riders per heat and scoring_timing_laps.
        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");

        __toEdit.Add("nb_heats");

        __toEdit.Add("nb_riders_per_heat");
        __toEdit.Add("scoring_timing_laps");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }
    // ------------------------------------------------------------------------------ surfing (Team)

    protected static BSRoundTemplate CreateTemplate_surf_team() {
        // Judging preset for roster lines. It repeats the surf_generic values, with penalty and
        // priority on, apart from lines type roster and an extra scoring_judging_whammy_activate
        // key.
        string __id = "surf_team";
        int __type = (int)BSEventMgtScoringRules.ScoringType.judging;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        __values.Add("session_active"                   , 0.ToString());
        __values.Add("session_nb"                       , "0");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        __values.Add("nb_riders_per_heat"               , "4");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 0.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        __values.Add("heat_duration"                    , "20");
        // Roster lines appear only in this template; lines_nb starts at 1 and can be edited below.
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_ROSTER).ToString());
        __values.Add("scoring_judging_lines_nb"         , "1");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        // Only this template defines scoring_judging_whammy_activate, and both it and
        // scoring_judging_whammy are editable below.
        __values.Add("scoring_judging_whammy_activate"  , 0.ToString());
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 1.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority"     , 1.ToString());
        __values.Add("scoring_judging_run_max"          , "20");
        __values.Add("scoring_judging_run_tocount"      , "2");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");

        // Fifteen editable codes: the generic fields, then line count, calculation and order,
        // whammy settings, deduction penalty settings, run limits and judge count. Line names and
        // overall range stay fixed.
        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");
        __toEdit.Add("nb_heats");
        __toEdit.Add("nb_riders_per_heat");
        __toEdit.Add("heat_duration");

        __toEdit.Add("scoring_judging_lines_nb");
        __toEdit.Add("scoring_judging_lines_calculation");
        __toEdit.Add("scoring_judging_lines_order");
        __toEdit.Add("scoring_judging_whammy_activate");
        __toEdit.Add("scoring_judging_whammy");
        __toEdit.Add("scoring_judging_penalty_use_deduc");
        __toEdit.Add("scoring_judging_penalty_deduc_list");
        __toEdit.Add("scoring_judging_run_max");
        __toEdit.Add("scoring_judging_run_tocount");
        __toEdit.Add("scoring_judging_nb_judges");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }

    // ------------------------------------------------------------------------------ ball sports

    protected static BSRoundTemplate CreateTemplate_bvaldador_multipleGames() {
        // Only preset of the bvaldador scoring type. It keeps the full judging key set at the
        // common defaults, with lines_nb 0 and penalty and priority off, and adds
        // scoring_timing_type from Type.best.
        string __id = "bvaldador_multiplegames";
        int __type = (int)BSEventMgtScoringRules.ScoringType.bvaldador;
        Dictionary<string, string> __values;
        List<string> __toEdit;

        __values = new Dictionary<string, string>();

        // Round configuration
        __values.Add("internal_name"                    , "");
        __values.Add("round_name"                       , "");
        __values.Add("sub_event"                        , "main");
        __values.Add("session_active"                   , 0.ToString());
        __values.Add("session_nb"                       , "0");
        __values.Add("session_separate_rules"           , 0.ToString());
        __values.Add("session_calc"                     , "");
        __values.Add("session_param"                    , "");
        __values.Add("session_doublehigh"               , 0.ToString());
        __values.Add("nb_heats"                         , "1");
        // Two riders per heat here, against four in every other preset.
        __values.Add("nb_riders_per_heat"               , "2");
        __values.Add("reseed"                           , 0.ToString());
        __values.Add("reseed_use_trial_rank"            , 0.ToString());
        __values.Add("seeding_out_pts"                  , 0.ToString());
        __values.Add("scoring_judging_turnbyturn"       , 0.ToString());
        __values.Add("scoring_judging_turnbyturn_order" , "");
        // heat_duration is 0, as in judge_feature_onejudge, and it cannot be edited here.
        __values.Add("heat_duration"                    , "0");
        __values.Add("scoring_judging_lines_type"       , (BSEventMgtScoringRules_judging.LINES_TYPE_NONE).ToString());
        __values.Add("scoring_judging_lines_nb"         , "0");
        __values.Add("scoring_judging_lines_names"      , "");
        __values.Add("scoring_judging_lines_calculation", "");
        __values.Add("scoring_judging_lines_order"      , "");
        __values.Add("scoring_judging_whammy"           , 0.ToString());
        __values.Add("scoring_judging_penalty_use_inter", 0.ToString());
        __values.Add("scoring_judging_penalty_use_deduc", 0.ToString());
        __values.Add("scoring_judging_penalty_deduc_list", "");
        __values.Add("scoring_judging_use_priority"     , 0.ToString());
        __values.Add("scoring_judging_run_max"          , "20");
        __values.Add("scoring_judging_run_tocount"      , "2");
        __values.Add("scoring_judging_total_calculation", (BSEventMgtScoringRules_judging.TOTAL_CALCULATION_SUM).ToString());
        __values.Add("scoring_judging_type"             , (BSEventMgtScoringRules_judging.TYPE_OVERALL).ToString());
        __values.Add("scoring_judging_nb_judges"        , "3");
        __values.Add("scoring_judging_judge_total_calc" , (BSEventMgtScoringRules_judging.JUDGE_TOTAL_CALC_AUTO).ToString());
        __values.Add("scoring_judging_overall_range"    , "10");
        __values.Add("scoring_judging_time_penalty"     , "");
        __values.Add("scoring_judging_time_penalty_max" , "");
        __values.Add("scoring_judging_tricks_pts"       , "");
        __values.Add("scoring_judging_tricks_calc"      , "");
        __values.Add("scoring_judging_tricks_number"    , "");
        __values.Add("scoring_judging_tricks_divider"   , "");
        __values.Add("scoring_judging_tricks_range"     , "");
        __values.Add("scoring_judging_tricks_input"     , "0");
        __values.Add("scoring_judging_crowd_enabled"    , "0");
        __values.Add("scoring_judging_crowd_range"      , "");
        __values.Add("scoring_judging_crowd_dt"         , "");
        __values.Add("scoring_judging_crowd_key"        , "");
        __values.Add("scoring_timing_type"              , BSEventMgtScoringRules_timing.Type.best.ToString());

        // Three editable codes: both names and the heat count, so riders per heat stays at 2.
        __toEdit = new List<string>();
        __toEdit.Add("internal_name");
        __toEdit.Add("round_name");
        __toEdit.Add("nb_heats");

        return new BSRoundTemplate(__id, (BSEventMgtScoringRules.ScoringType)__type, __values, __toEdit);
    }
}
