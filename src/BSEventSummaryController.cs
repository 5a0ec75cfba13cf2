/*
 * Shows a per-division summary of one event and, when allowed, lets the user validate it. Opening
 * resolves the event id and validation flag, marks that event as selected and records both in
 * screen history, then reloads. The reload fetches event info first, then every division's data,
 * and only after both are the summaries and the optional validate button added. Validating exports
 * the results and imports them back, returning to the event admin page on success.
 */
using System.Collections.Generic;

public class BSEventSummaryController : BSAdminAppScreenPageContentCtrl
{
	public const string PARAM_ID = "id";
	public const string PARAM_CAN_VALIDATE = "can_validate";
	
	protected bool __canValidate;
	
	public BSEventSummaryController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
		
	}
	
	protected BSEventSummaryView getView()
	{
		return __view as BSEventSummaryView;
	}
	
	public override string getScreenCode()
	{
		return "page_event_summary";
	}
	
	protected void initFromParams(Dictionary<string,object> _params)
	{
		// Without an id param the currently selected event is used, and updateParams then sets it
		// as selected again.
		string id = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : getUICtrl().getSelectedEvent();
		// Defaults to false, so the validate button appears only when a caller passes true.
		bool canValidate = _params.ContainsKey(PARAM_CAN_VALIDATE) ? (bool)_params[PARAM_CAN_VALIDATE] : false;
			
		updateParams(id, canValidate);
	}
	
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_CAN_VALIDATE, __canValidate);
	}

	protected void updateParams(string _id, bool _canValidate)
	{
		__id = _id;
		__canValidate = _canValidate;
		getUICtrl().setSelectedEvent(__id);
		updateHistoryParams();
	}
	
	protected override void openRaw(Dictionary<string,object> _params=null, bool _fromReload=false)
	{
		initFromParams(_params);
		
		initHeaders("");

		//create
		getView().showScreen();
		
		//update the tracker
		__app.onScreenOpened(getScreenCode(), "");
		
		//load
		reloadContent();
	}
	
	protected override void reloadContentRaw(bool _manualReload = false)
	{
		getApp().event_getInfo(__id, true, false, reloadContent_back);
	}

	protected void reloadContent_back(BSEvent _event)
	{
		getApp().loadAllDivisionsData(__id, false, false, (int _error) => {
		
			// reloadDone runs before the checks, so the reload ends even when the view is gone,
			// the event is null or loading failed; those cases simply add nothing.
			reloadDone();
			
			if(!isViewInit()) return;
			if(_event == null) return;
			if(_error != 0) return;
			
			List<BSEventDivision> list = _event.getDivisions();
			for(int i=0; i<list.Count; i++)
			{
				string currDivId = list[i].getId();
				BSEventMgrModel currModel = getApp().division_getModelRaw(currDivId);
				// Divisions whose model is not loaded are skipped.
				if(currModel != null)
				{
					getView().addDivisionSummary(currModel);
				}
			}

			if(__canValidate)
			{
				getView().addSeparatorButton("event_summary_validation_description", "event_summary_validation_btn", onBtnValidate, true, true, null, true, "list_separator_button");
			}

		});
	}
	
	public void onBtnValidate()
	{
		getUICtrl().popupQuestion(
			"event_summary_popup_confirm_title",
			"event_summary_popup_confirm_content",
			(bool _ok) => {

				if(_ok)
				{
					JSONObject data = getApp().event_exportResults();
				
					getApp().event_importResults(data, (int _error) => {
						// A nonzero error shows a popup and leaves the user on this screen.
						if(_error != 0)
						{
							getUICtrl().popupInformation(
								"event_summary_popup_error_title",
								"event_summary_popup_error_content");
							
							return;
						}
					
						//back to the event page
						getUICtrl().showPage_event_admin(true, __id);
					});
				}

			}	
		);
	}
}
