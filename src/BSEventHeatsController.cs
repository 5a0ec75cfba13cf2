/*
 * Lists the heats of the selected round and offers a settings menu for it. Opening logs an error
 * and stops if no round is selected. Otherwise it keeps the round name as the title and the round
 * id in __id, adds a right-side settings button, opens the view and reloads the heats for that
 * round under the selected event and division. Clicking a heat opens its scores page.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSEventHeatsController : BSAdminAppScreenPageListCtrl
{
	protected string __shortName;

	public BSEventHeatsController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}
	public override string getScreenCode() { return "page_event_heats"; }
	public override string getTopbarTitle() { return __shortName; }

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		// get selected round info
		BSEventMgtAction_round selectedRound = getUICtrl().getSelectedRoundObject();
		if (selectedRound == null)
		{
			Debug.LogError("[BSEventHeatsController] Current round is null!!");
			return;
		}

		__shortName = selectedRound.getRoundName();
		// reloadContentRaw fetches the heat list by __id, so it is set before reloadContent runs.
		__id = selectedRound.getId();

		initHeaders();
		getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.SettingsRight, openMenuSettings, "right");
		getView().open();
		__app.onScreenOpened(getScreenCode(), __id);
		
		reloadContent();
	}

	protected override void reloadContentRaw(bool _manualReload = false)
	{
		getApp().heat_getListForRound(getUICtrl().getSelectedEvent(), 
										getUICtrl().getSelectedEventDivision(), 
										__id,
										_manualReload, reloadContent_back);
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		getUICtrl().showPage_event_heatScores(_item as BSEventMgtHeat, _saveHistory);
	}

	/// <summary>
	/// Offers edit and participants always, and print only when the UI controller allows printing.
	/// </summary>
	public void openMenuSettings()
	{
		Dictionary<string, string> values = new Dictionary<string, string>();

		values.Add("edit", ISLocalization.Localize("event_rounds_menu_action_edit"));
		values.Add("participants", ISLocalization.Localize("event_rounds_menu_action_participants"));
        if (getUICtrl().canPrint())
        {
            values.Add("print", ISLocalization.Localize("event_rounds_menu_action_print"));
        }

		// A cancelled popup (_ok false) does nothing; the action strings match the keys added
		// above.
		getUICtrl().popupInputDropDown("event_rounds_menu_selection_title", "event_rounds_menu_selection_field", values, "", (bool _ok, string _action) =>
    	{
			if (_ok)
			{
				if (_action == "edit")
					openEditHeatDraw();
				else if (_action == "participants")
					openParticipants();
                else if (_action == "print")
                    print();
         	}
		});
	}

    protected void print()
    {   
        // The callback only logs whether printing the heat draw for the selected event and
        // division succeeded.
        getUICtrl().print_heatDraw(getUICtrl().getSelectedEvent(), getUICtrl().getSelectedEventDivision(), (bool _printOk) =>
        {
            if (_printOk)
                Debug.Log("Print of heat draw is good");
            else
                Debug.LogError("Error while printing heat draw for event=" + getUICtrl().getSelectedEvent() + " and division="+getUICtrl().getSelectedEventDivision());
        }, 
        1);
    }
    
	protected void openParticipants()
	{
		string divisionId = getUICtrl().getSelectedEventDivision();
		getUICtrl().showPage_division_participantList(divisionId, true);
	}

	protected void openEditHeatDraw()
    {
		string divisionId = getUICtrl().getSelectedEventDivision();
		BSEventDivision divisionInfo = getApp().getDivision(divisionId);
		// Returns silently when the selected division cannot be found.
		if (divisionInfo == null)
			return;

		// start heat draw with only 1st round
		getUICtrl().showPage_heatDraw_list(divisionId, divisionInfo.getPreferredScoringType(), divisionInfo.getNbJudges(), 
		/*logoutIfCancel*/false);
	}
}
