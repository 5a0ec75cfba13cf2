/*
 * Lists the divisions of one event. Opening takes the event id from the params or the UI selection
 * and records it in the UI and the screen history, then loads the divisions. After loading, the
 * add button appears unless the event is over, an empty list opens the multi-add screen directly,
 * and the first division becomes the selected division and sport. Clicking a division opens its
 * edit screen.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSEventDivisionsController : BSAdminAppScreenPageListCtrl
{
	public const string PARAM_ID_EVENT = "id_event";

	//----------------------------------------------------------------------
	public BSEventDivisionsController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	//----------------------------------------------------------------------
	protected BSEventDivisionsView getView()
	{
		return __view as BSEventDivisionsView;
	}

	//----------------------------------------------------------------------	
	public override string getScreenCode()
	{
		return ("page_event_divisions");
	}

	//----------------------------------------------------------------------
	public override string getTopbarTitle()
	{
		// The title is the current event's name, or the base title when that name is empty.
		string ret = getApp().getCurrentEventName();
		if (ISString.IsEmpty(ret))
		{
			ret = base.getTopbarTitle();
		}
		return ret;
	}

	//----------------------------------------------------------------------
	protected void initFromParams(Dictionary<string, object> _params)
	{
		string eventId = _params.ContainsKey(PARAM_ID_EVENT) ? (_params[PARAM_ID_EVENT] as string) : getUICtrl().getSelectedEvent();
		updateParams(eventId);
	}

	//----------------------------------------------------------------------
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_EVENT, __id);
	}

	//----------------------------------------------------------------------
	protected void updateParams(string _eventId)
	{
		__id = _eventId;
		getUICtrl().setSelectedEvent(__id);
		updateHistoryParams();
	}

	//----------------------------------------------------------------------
	protected override BSMenuController.Menu getMenuTop()
	{
		// Single-game events get no top menu.
		if (getApp().event_isSingleGame())
		{
			return BSMenuController.Menu.None;
		}
		return base.getMenuTop();
	}

	//----------------------------------------------------------------------
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		initHeaders("");
		getView().showScreen();
		__app.onScreenOpened(getScreenCode(), __id);
		reloadContent(_fromReload);
	}

	//----------------------------------------------------------------------	
	protected override void reloadContentRaw(bool _manualReload = false)
	{
		// The manual reload flag is passed through, and results go to the shared list callback.
		getApp().event_getDivisions(__id, true, _manualReload, reloadContent_back<BSEventDivision>);
	}

	//----------------------------------------------------------------------
	protected override void afterReload<T>(List<T> _items)
	{
		// Top add button only if the event is not over
		BSEvent evt = getApp().getCurrentEvent();
		// With no current event or an event that is over, no add button is shown and no automatic
		// jump happens.
		if (evt != null && evt.getRealStatus() != BSOrganizationEvent.Status.over)
		{
			getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.Add, onBtnAdd, "right");
			if (_items.Count == 0)
			{
				// An empty division list opens the multi-add screen immediately.
				onBtnAdd();
			}
		}

		// Selection
		if (_items.Count > 0)
		{
			// The first division drives the UI's selected sport and division; an empty list clears
			// the selected division instead.
			BSEventDivision evtDiv = _items[0] as BSEventDivision;
			getUICtrl().setSelectedSport(evtDiv.getSport());
			getUICtrl().setSelectedDivision(evtDiv.getId(), false);
		}
		else
		{
			getUICtrl().setSelectedDivision("", true);
		}
	}

	//----------------------------------------------------------------------
	public void onBtnAdd()
	{
		getUICtrl().showPage_division_addMulti(true);
	}

	//----------------------------------------------------------------------
	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		// Only event divisions open the edit screen; other item types are ignored.
		if (_item.getObjectType() == "EventDivision")
		{
			getUICtrl().showPage_division_edit(_item.getId());
		}
	}

}
