/*
 * Drives an admin screen that steps through an event's divisions one at a time so prize money and
 * tour points can be set per participant. Opening reads the event id and division index from the
 * screen params, writes them back to the UI, then fetches the event. Once the division and its
 * object names are loaded, it fetches that division's participants and drops those with an empty
 * user. Picking a participant enables the edit menu with its values for the chosen tour division,
 * and edits are applied to that participant. Next moves to the following division, or opens the
 * event summary after the last one.
 */
using System.Collections.Generic;

public class BSEventReviewController : BSAdminAppScreenPageListCtrl
{
	//--------------------------------------------------	
	// Constants
	//--------------------------------------------------
	public const string PARAM_ID = "id";
	public const string PARAM_INDEX = "index";

	//--------------------------------------------------	
	// Variables
	//--------------------------------------------------
	protected int __divisionIndex;
	protected int __nbDivisions;
	protected BSOrganizationEventParticipant __selectedItem;
	protected string __selectedTourDivisionId = "";
	
	//--------------------------------------------------	
	// Init
	//--------------------------------------------------
	public BSEventReviewController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}
	public override string getScreenCode() { return "page_event_review"; }
	protected BSEventReviewView getView() { return __view as BSEventReviewView; }

	protected void initFromParams(Dictionary<string, object> _params)
	{
		// The id is read with an as cast, so a non-string value gives null rather than throwing.
		// Without the key, the UI's currently selected event is used.
		string id = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : getUICtrl().getSelectedEvent();
		// The index is unboxed with a direct cast, so a stored value must be a boxed int or the
		// cast throws. Without the key, the first division is shown.
		int index = _params.ContainsKey(PARAM_INDEX) ? (int)_params[PARAM_INDEX] : 0;
		updateParams(id, index);
	}

	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_INDEX, __divisionIndex);
	}

	/// <summary>
	/// Every division change goes through here, so the UI's selected event and the current screen
	/// params always match the fields being shown.
	/// </summary>
	protected void updateParams(string _id, int _divisionIndex)
	{
		__id = _id;
		__divisionIndex = _divisionIndex;
		getUICtrl().setSelectedEvent(__id);
		updateHistoryParams();
	}

	//--------------------------------------------------
	// Reload
	//--------------------------------------------------
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);

		initHeaders();
		
		getView().open();
		
		__app.onScreenOpened(getScreenCode());

		reloadContent();
	}

	protected override void reloadContentRaw(bool _manualReload = false)
	{
		// Clearing the selection and hiding the menu before the fetch keeps values from a previous
		// list from being edited while new data loads.
		__selectedItem = null;
		getView().activateMenu(false, 0, 0);
		getApp().event_getInfo(__id, true, false, afterReloadEvent);
	}

	protected void afterReloadEvent(BSEvent _event)
	{
		// The callback can arrive after the view is gone. If so, or if the event or division is
		// missing, nothing further loads.
		if( !isViewInit() ) return;
		if( _event == null ) return;

		BSEventDivision division = _event.getDivisionAt(__divisionIndex);
		if( division == null ) return;

		// bar title
		__nbDivisions = _event.getNbDivisions();
		// Example: index 0 of 3 divisions gives "1/3 - " followed by the division name.
		string barTitle = (__divisionIndex + 1).ToString()+"/"+__nbDivisions.ToString() + " - "+division.getDivisionName();
		getUICtrl().setTopBarTitle(barTitle);

		// The participant request is started only inside this callback, after the division's
		// referenced object names have been fetched.
		getApp().getObjectNames(division.getObjectNamesNeeded(), () => {
			// have to reload with stage details
			startLoading();
			List<string> tours = division.getTourDivisions();
			// The first tour division becomes the default, or an empty string when the division
			// has none.
			__selectedTourDivisionId = tours.Count > 0 ? tours[0] : "";
            getView().initToursOptions(tours, __selectedTourDivisionId);
			getApp().participant_getListForEvent(__id, division.getId(), true, false, reloadContent_back);
		});
	}

	protected override List<T> processItems<T>(List<T> _items)
	{
		// remove system_names
		List<BSOrganizationEventParticipant> itemsNoSystem = new List<BSOrganizationEventParticipant>();
		for (int i = 0; i < _items.Count; i++)
		{
			BSOrganizationEventParticipant p = _items[i] as BSOrganizationEventParticipant;
			// Items that are not participants cast to null and are skipped along with empty-user
			// participants.
			if( p != null && !p.isUserEmpty() ) itemsNoSystem.Add(p);
		}

		// The cast succeeds only when T is BSOrganizationEventParticipant; for any other T the
		// result is null.
		return itemsNoSystem as List<T>;
	}

	protected override void afterReload<T>(List<T> _items)
	{
		getView().setSelected(__selectedItem, true);
	}

	//--------------------------------------------------
	// Events
	//--------------------------------------------------
	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		__selectedItem = _item as BSOrganizationEventParticipant;

		// Tour points are read for the currently chosen tour division, so one participant can show
		// different points per tour option.
		getView().activateMenu(true, __selectedItem.getPrizeMoney(), __selectedItem.getTourPoints(__selectedTourDivisionId));
		getView().setSelected(__selectedItem, true);
    }

    public void onSelectedTourOptionChanged(string _idTourDivision)
    {
        __selectedTourDivisionId = _idTourDivision;
        // Re-reads the selected participant's values so the menu reflects the newly chosen tour
        // division.
        if (__selectedItem != null) getView().activateMenu(true, __selectedItem.getPrizeMoney(), __selectedItem.getTourPoints(__selectedTourDivisionId));
    }

    public void onBtnEdit(int _prizeMoney, int _tourPoints)
	{
		if( __selectedItem == null ) return;

		__selectedItem.setPrizeMoney(_prizeMoney);
        // Points are stored against whichever tour division is selected at the moment of editing.
        __selectedItem.setTourPoints(__selectedTourDivisionId,_tourPoints);

		getView().refreshItem(__selectedItem);
	}

	public void onBtnNext()
	{
		// end of div / event done
		if( __divisionIndex < __nbDivisions - 1 )
		{
			// __nbDivisions comes from afterReloadEvent. With 3 divisions, indices 0 and 1
			// advance, and index 2 opens the summary instead.
			updateParams(__id, __divisionIndex + 1);
			reloadContent();
		}
		else
		{
			getUICtrl().showPage_event_summary(true, __id);
		}
	}
}
