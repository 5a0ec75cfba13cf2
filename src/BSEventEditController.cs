/*
 * Shows an edit form for either an event or a tour, chosen by the "tour" screen parameter. Opening
 * reads the tour flag and page name, writes them back to the current screen's params, shows the
 * screen, then fetches the selected tour or event into __item. Extra form data is gathered next
 * (membership options, for events only) and handed through a queued callback to initForm, which
 * fills the view and stops loading. Saving sends the edited values and the tour flag to
 * admin_editEvent, then opens the tour or event admin page on success or shows an error popup.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSEventEditController : BSAdminAppScreenPageFormCtrl
{
	public const string PARAM_TOUR = "tour";
	public const string PARAM_PAGE = "page";

	/// <summary>
	/// Selects tour over event for the title, the loading path, the extra data and the page opened
	/// after saving.
	/// </summary>
	protected bool __tour = false;
	protected string __page = "";

	//------ Init

	public BSEventEditController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}
	public override string getScreenCode() { return "page_event_edit"; }
	public override string getTopbarTitle()
	{
		if (!__tour)
			return "event_edit_topbar_title";
		else
			return "event_edit_topbar_title_tour";
	}

	protected void initFromParams(Dictionary<string, object> _params)
	{
		// Missing keys fall back to false and an empty page, so the selected event is edited.
		bool tour = _params.ContainsKey(PARAM_TOUR) ? (bool)_params[PARAM_TOUR] : false;
		string page = _params.ContainsKey(PARAM_PAGE) ? (_params[PARAM_PAGE] as string) : "";
		updateParams(tour, page);
	}

	/// <summary>
	/// Keeps the current screen's stored params in step with the values in use.
	/// </summary>
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_TOUR, __tour);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_PAGE, __page);
	}

	protected void updateParams(bool _tour, string _page)
	{
		__tour = _tour;
		__page = _page;
		updateHistoryParams();
	}


	//------ Open/Reload

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		// loadItem branches on __tour, so parameters must be read before loading starts.
		initFromParams(_params);
		initHeaders();
		getView().showScreen();
		__app.onScreenOpened(getScreenCode());
		loadItem();
	}

	protected void loadItem()
	{
		if (__tour)
		{
			string tourId = getUICtrl().getSelectedTourId();
			getApp().tour_getInfo(tourId, (BSTour _item) =>
			{
				__item = _item;
				loadAdditionalData(initForm);
			},
			false // manualReload
			);
		}
		else
		{
			string eventId = getUICtrl().getSelectedEvent();
			getApp().event_getInfo(eventId, 
            true, // _withDivisions
            false, // p_manualReload
			(BSEvent _event) =>
			{
				__item = _event;
				loadAdditionalData(initForm);
			}/*callback*/, "");
		}
	}

    protected void loadAdditionalData(System.Action<Dictionary<string, object>> _callback)
    {
		Dictionary<string, object> moreParams = new Dictionary<string, object>();
		if (__tour)
		{
			ISEventProcessor.QueueEvent(_callback, moreParams);
		}
		else
		{
			string orgaId = getApp().getRootIdOrganization();
			// Test events ask for competitor types with "test", all others with "active".
			string eventType = (__item as BSEvent).getIsTest() ? "test" : "active";
			// Note: _memberships are (key, value) = (membership id, user-view membership label)
			getApp().registration_membershipGetCompetitorTypes(orgaId, (Dictionary<string, string> _memberships) =>
			{
				Dictionary<string, string> optionsMembership = new Dictionary<string, string>();
				// With no memberships the options stay empty and no "**no**" entry is added; with
				// two memberships there are three options, "**no**" added first.
				if (_memberships.Count > 0)
				{
					optionsMembership.Add("**no**", ISLocalization.Localize("common_form_reg_required_memberships_option_no" ));
					foreach (KeyValuePair<string, string> kvp in _memberships)
					{
						optionsMembership.Add(kvp.Key, kvp.Value);
					}
				}

				moreParams.Add("event_reg_memberships", optionsMembership);
				ISEventProcessor.QueueEvent(_callback, moreParams);
			}, 
			eventType);
		}
    }

	protected void initForm(Dictionary<string, object> _moreData)
	{
		getView().initForObject(__item, false, "", false, __page, _moreData);
		getUICtrl().stopLoading();
	}

	protected override void applyChanges(Dictionary<string, string> _values)
	{
		getApp().admin_editEvent(__item.getId(), _values, (int _error) =>
		{
			// Only an error code of 0 counts as success.
			if (_error == 0)
			{
				if (__tour)
					getUICtrl().showPage_tour_admin(true, "", true);
				else
					getUICtrl().showPage_event_admin(true, "", true);
			}
			else
				getUICtrl().popupInformation("event_edit_popup_error_title", "event_edit_popup_error_content");

		}, __tour);
	}
}
