/*
 * Defines the seeding step of an event's action chain, whose rider count comes from its output
 * range. Export writes that count plus a full set of round fields at empty, zero or first-option
 * values, then appends default judging rules. The edit form adds six output dropdowns listing the
 * event's other actions. The raw output range travels through getValues and setValues under the
 * key "output".
 */
using System;
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;
using Mirror;

public class BSEventMgtAction_seeding : BSEventMgtAction
{
	public const string OBJECT_TYPE = "EventMgtActionSeeding";

	public BSEventMgtAction_seeding() { }
	public BSEventMgtAction_seeding(string _eventId, string _internalName = "") : base(_eventId, _internalName) { }
	public BSEventMgtAction_seeding(JSONObject _json) : base(_json) { }

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON (_json);
	}

	public override JSONObject exportToJSON()
	{
		JSONObject ret = base.exportToJSON ();

		// The rider count is computed at export time from __resultOutput, so it reflects the
		// current output range rather than any stored count.
		ret.AddField("seeding_nb_riders", getNbPlayersFromSources());

		ret.AddField ("round_name", "");
		ret.AddField ("round_nb_heats", 0);
		ret.AddField ("round_nb_riders_per_heat", 0);
		ret.AddField ("round_sub_event", 1);

		ret.AddField ("round_reseed", "0");
		ret.AddField ("round_reseed_use_trial_rank", "0");
		// Seeding type and order are written as the names of the top_last and start_top enum
		// members.
		ret.AddField ("round_seeding_type", BSEventMgtAction_round.SeedingType.top_last.ToString());
		ret.AddField ("round_seeding_order", BSEventMgtAction_round.SeedingOrder.start_top.ToString());
		ret.AddField ("round_seeding_custom", "");
		ret.AddField ("round_seeding_swap", "0");

		ret.AddField ("round_seedingout_pts", "0");
		ret.AddField ("round_seedingout_pts_compareall", "0");

		ret.AddField ("round_session_nb", "0");
		ret.AddField ("round_session_separate_rules", "0");
		ret.AddField ("round_session_parent", "");
		ret.AddField ("round_session_index", "0");
		ret.AddField ("round_session_calc", "0");
		ret.AddField ("round_session_calc_param", "");
		ret.AddField ("round_session_calc_doublehigh", "0");
		ret.AddField ("round_session_reseed_ranking", "");

		ret.AddField ("result_prizemoney", "");
		ret.AddField ("result_tourpoints", "");

		ret.AddField ("round_schedule_order", "");
		ret.AddField ("round_schedule_area", 1);
		ret.AddField ("round_schedule_alternating", "");

		// Add judging rules
		ret = (new BSEventMgtScoringRules_judging ()).exportToJSON (ret);

		return ret;
	}

	public override int getRealCreationStatus()
	{
		if (__creationStatus == 1) {		// this action is considered DONE
			return 2;			// since seeding action is always done manually
								// then, there is no waiting-to-be-created status, etc.
		}

		// Any status other than 1 is returned unchanged.
		return __creationStatus;
	}

	/// <summary>
	/// Delegates to the shared static helper that counts riders in an output range string;
	/// getNbPlayers reuses it, so export and callers see the same count.
	/// </summary>
	protected int getNbPlayersFromSources()
	{
		return BSEventMgtAction.GetNbPlayersFromRoundOutputRange (__resultOutput);
	}

	// override
	public override int getNbPlayers()
	{
		return getNbPlayersFromSources ();
	}

	public override string getObjectType() {
		return OBJECT_TYPE;
	}

	/// <summary>
	/// Passes false for _isNew to the base whatever the argument is. The six fields output_0 to
	/// output_5 share their title, placeholder and options, which BSHeatDrawMgr builds from this
	/// event id and this action's id.
	/// </summary>
	public override 	List<BSDataFieldDescriptor>		getFields(bool _isNew = false, string _page = "")
	{
		List<BSDataFieldDescriptor> formFields = base.getFields (false, _page);

		// form leaderboard
		Dictionary<string, string> dicDatasources = BSHeatDrawMgr.Instance.getActionsForEventAsOptions (__eventId, __id, false);
		formFields.Add (BSDataFieldDescriptor.CreateTextAndDropdown ("output_0", "common_form_seeding_output_title", 
			"common_form_seeding_output_todo", dicDatasources, BSFormField.Type.Int, 
			InputField.ContentType.IntegerNumber, false, "", true));
		formFields.Add (BSDataFieldDescriptor.CreateTextAndDropdown ("output_1", "common_form_seeding_output_title", 
			"common_form_seeding_output_todo", dicDatasources, BSFormField.Type.Int, 
			InputField.ContentType.IntegerNumber, false, "", true));
		formFields.Add (BSDataFieldDescriptor.CreateTextAndDropdown ("output_2", "common_form_seeding_output_title", 
			"common_form_seeding_output_todo", dicDatasources, BSFormField.Type.Int, 
			InputField.ContentType.IntegerNumber, false, "", true));
		formFields.Add (BSDataFieldDescriptor.CreateTextAndDropdown ("output_3", "common_form_seeding_output_title", 
			"common_form_seeding_output_todo", dicDatasources, BSFormField.Type.Int, 
			InputField.ContentType.IntegerNumber, false, "", true));
		formFields.Add (BSDataFieldDescriptor.CreateTextAndDropdown ("output_4", "common_form_seeding_output_title", 
			"common_form_seeding_output_todo", dicDatasources, BSFormField.Type.Int, 
			InputField.ContentType.IntegerNumber, false, "", true));
		formFields.Add (BSDataFieldDescriptor.CreateTextAndDropdown ("output_5", "common_form_seeding_output_title", 
			"common_form_seeding_output_todo", dicDatasources, BSFormField.Type.Int, 
			InputField.ContentType.IntegerNumber, false, "", true));

		return formFields;
	}

	/// <summary>
	/// Adds the output range under "output"; Dictionary.Add throws if the base has already supplied
	/// that key.
	/// </summary>
	public override Dictionary<string,string>	getValues()
	{
		Dictionary<string, string> values = base.getValues ();

		values.Add ("output", __resultOutput);

		return values;
	}

	/// <summary>
	/// The output range is only replaced when the key is present, so a partial set of values leaves
	/// it untouched.
	/// </summary>
	public override void setValues(Dictionary<string,string> _values)
	{
		base.setValues(_values);

		if (_values.ContainsKey ("output"))
		{
			__resultOutput = _values ["output"];
		}
	}
}
