/*
 * Lists the rounds of the selected event division and sends each clicked round to its results or
 * heats page. Opening reads event and division from the UI controller, adds a settings button and
 * a division switch to the top bar, and then lets checkIfEmptyThenLoad decide whether to load. The
 * settings menu offers heat-draw editing, the participant list and, where the UI can print,
 * printing. The chosen key is acted on in the popup callback.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSEventRoundsController : BSAdminAppScreenEventPageController 
{
    /// <summary>
    /// Keys of the settings menu options; the popup callback compares the returned key with these.
    /// </summary>
    public const string ACTION_EDIT = "edit";
    public const string ACTION_PARTICIPANTS = "participants";
    public const string ACTION_PRINT = "print";

    /// <summary>
    /// Event id; __id holds the division id, so the round request and printing use both.
    /// </summary>
    protected string __idEvent;

	/// <summary>
	/// Initializes a new instance of the <see cref="BSEventRoundsController"/> class.
	/// </summary>
	public BSEventRoundsController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	/// <summary>
	/// Gets the screen code.
	/// </summary>
	/// <returns>The screen code.</returns>
	public override string getScreenCode()
	{
		return "page_event_rounds";
	}

	//
	// UI MANAGEMENT
	//
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		// Both ids are read from the UI controller's current selection on every open, reloads
		// included.
		__idEvent = getUICtrl().getSelectedEvent();
        __id = getUICtrl().getSelectedEventDivision();

		initHeaders("");
        getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.SettingsRight, openMenuSettings, "right");
		getUICtrl().showTopBarTitleBtn(onTopBarChangeDivision);
        getView().open();
				
		__app.onScreenOpened(getScreenCode(), __id);
		
        checkIfEmptyThenLoad(_fromReload);
    }

	protected override void reloadContentRaw(bool _manualReload = false)
	{
        // The manual-reload flag is passed through to the round request unchanged.
        getApp().round_getListForEventDivision(__idEvent, __id, _manualReload, reloadContent_back, true);
	}

    protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
    {
        BSEventMgtAction_round roundItem = _item as BSEventMgtAction_round;
        // Clicks on anything other than a round are ignored.
        if (roundItem == null) return;

        // Rounds with sessions open the results page; every other round opens the heats page.
        if (roundItem.isRoundWithSessions())
        {
            getUICtrl().showPage_event_roundResults(roundItem);
        }
        else
        {
            getUICtrl().showPage_event_heats(roundItem);
        }
    }

    //
    // CALLBACKS
    //
    public void openMenuSettings()
    {
        Dictionary<string, string> options = new Dictionary<string, string>();
        options.Add(ACTION_EDIT, ISLocalization.Localize("event_rounds_menu_action_edit"));
        options.Add(ACTION_PARTICIPANTS, ISLocalization.Localize("event_rounds_menu_action_participants"));
        // The print option is added only when printing is available, so ACTION_PRINT can only come
        // back in that case.
        if(getUICtrl().canPrint())
        {
            options.Add(ACTION_PRINT, ISLocalization.Localize("event_rounds_menu_action_print"));
        }

        getUICtrl().popupInputDropDown("event_rounds_menu_selection_title", "event_rounds_menu_selection_field", options, "", (ok, action) =>
        {
            // A cancelled popup, or a key matching none of the three, does nothing.
            if (ok)
            {
                if (action == ACTION_EDIT)
                {
                    openEditHeatDraw();
                }
                else if(action == ACTION_PARTICIPANTS)
                {
                    openParticipants();
                }
                else if(action == ACTION_PRINT)
                {
                    print();
                }
            }
        });
    }

    protected void print()
	{
        // The callback only logs the outcome, giving both ids on failure.
        getUICtrl().print_heatDraw(__idEvent, __id, (printOk) =>
		{
			if(printOk)
			{
					Debug.Log("Print of heat draw is good");
			}
			else
			{
					Debug.LogError("Error while printing heat draw for event=" + __idEvent + " and division=" + __id);
			}
		});
	}

    protected void openParticipants()
    {
        getUICtrl().showPage_division_participantList(__id, true);
    }

    protected void openEditHeatDraw()
    {
        BSEventDivision div = getApp().getDivision(__id);
        // Nothing opens when getDivision finds no division for __id.
        if (div == null) return;

        // The heat-draw editor receives the division's preferred scoring type and judge count.
        getUICtrl().showPage_heatDraw_list(__id, div.getPreferredScoringType(), div.getNbJudges(), false);
    }
}
