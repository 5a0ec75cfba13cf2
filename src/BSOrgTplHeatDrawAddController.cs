/*
 * Creates a heat draw template for an organization, either blank or copied from an existing one.
 * The organization id comes from the params or from the UI's selected organization, and is stored
 * back as the selection and in history. The form needs no extra data, so it opens as soon as the
 * item is prepared. Submitting sends the form values to the server unchanged.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Firebase.Analytics;

public class BSOrgTplHeatDrawAddController : BSAdminAppScreenPageFormCtrl
{

	public const string PARAM_ID_ORGANIZATION = "id_organization";
	public const string PARAM_ITEM_COPY = "item_copy";

	protected string __idOrg = "";

	//****************************************************//
	// CONSTRUCTOR & UPDATE
	//****************************************************//
	public BSOrgTplHeatDrawAddController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	//****************************************************//
	// INIT
	//****************************************************//
	public override string getScreenCode()
	{
		return "page_org_tpl_heatdraw_add";
	}

	//****************************************************//
	// PARAMS METHODS
	//****************************************************//
	protected void initFromParams(Dictionary<string, object> _params)
	{
		string tryIdOrganization = _params.ContainsKey(PARAM_ID_ORGANIZATION) ? _params[PARAM_ID_ORGANIZATION] as string : getUICtrl().getSelectedOrganization();
		BSOrganizationTplHeatDraw tryItemCopy = _params.ContainsKey(PARAM_ITEM_COPY) ? _params[PARAM_ITEM_COPY] as BSOrganizationTplHeatDraw : null;

		updateParams(tryIdOrganization, tryItemCopy);
	}

	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_ORGANIZATION, __idOrg);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ITEM_COPY, __item);
	}

	protected void updateParams(string _orgId, BSOrganizationTplHeatDraw _toCopy = null)
	{
		__idOrg = _orgId;
		__item = _toCopy;

		// Keeps the UI's selected organization in step with this screen.
		getUICtrl().setSelectedOrganization(__idOrg);

		updateHistoryParams();
	}

	//****************************************************//
	// NAVIGATION CALLBACKS
	//****************************************************//
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		initHeaders("");

		getView().showScreen();
		__app.onScreenOpened(getScreenCode(), "");

		loadItem();
	}

	protected void loadItem()
	{
		loadAdditionalData((Dictionary<string, object> _moreData) => {

			if (__item == null)
			{
				// A copied template is reassigned to the current organization before the form
				// shows it.
				__item = new BSOrganizationTplHeatDraw(__idOrg);
			}
			else
			{
				(__item as BSOrganizationTplHeatDraw).setIdOrganization(__idOrg);
			}

			getView().initForObject(__item, true, _moreData);
		});
	}

	protected void loadAdditionalData(Action<Dictionary<string, object>> _callback)
	{
		Dictionary<string, object> moreParams = new Dictionary<string, object>();
		// The callback runs at once with an empty dictionary, not through ISEventProcessor as on
		// the division screens, so loadItem completes synchronously.
		_callback(moreParams);
	}

	//****************************************************//
	// FORM METHODS
	//****************************************************//
	protected override void applyChanges(Dictionary<string, string> _values)
	{
		getApp().org_addTplHeatDraw(_values,
		(int _error) => {
			if (_error == 0)
			{
				// Only a zero error leaves the form; otherwise a popup reports the failure.
				gotoPreviousScreen();
			}
			else
			{
				getUICtrl().popupInformation("org_tpl_heatdraw_add_popup_error_title", "org_tpl_heatdraw_add_popup_error_content");
			}
		});
	}
}
