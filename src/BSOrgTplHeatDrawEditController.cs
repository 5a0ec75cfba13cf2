/*
 * Edits an existing heat draw template that arrives whole in the params. Its organization id is
 * taken from the template itself, and no extra form data is loaded. Submitting sends the values
 * under the template's id and returns to the previous screen only when the server reports no
 * error.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Firebase.Analytics;

public class BSOrgTplHeatDrawEditController : BSAdminAppScreenPageFormCtrl
{

	public const string PARAM_TEMPLATE = "template";

	protected string __idOrg = "";

	//****************************************************//
	// CONSTRUCTOR & UPDATE
	//****************************************************//
	public BSOrgTplHeatDrawEditController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	//****************************************************//
	// INIT
	//****************************************************//
	public override string getScreenCode()
	{
		return "page_org_tpl_heatdraw_edit";
	}

	//****************************************************//
	// PARAMS METHODS
	//****************************************************//
	protected void initFromParams(Dictionary<string, object> _params)
	{
		BSOrganizationTplHeatDraw tryTemplate = _params.ContainsKey(PARAM_TEMPLATE) ? _params[PARAM_TEMPLATE] as BSOrganizationTplHeatDraw : null;

		updateParams(tryTemplate);
	}

	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_TEMPLATE, __item);
	}

	protected void updateParams(BSOrganizationTplHeatDraw _template)
	{
		__item = _template;
		// The organization comes from the template rather than from the UI's selected
		// organization.
		__idOrg = _template.getIdOrganization();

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
			// Passes false here, where the add screen passes true.
			getView().initForObject(__item, false, _moreData);
		});
	}

	protected void loadAdditionalData(Action<Dictionary<string, object>> _callback)
	{
		Dictionary<string, object> moreParams = new Dictionary<string, object>();
		// Runs the callback straight away with an empty dictionary, since this form needs no extra
		// lists.
		_callback(moreParams);
	}

	//****************************************************//
	// FORM METHODS
	//****************************************************//
	protected override void applyChanges(Dictionary<string, string> _values)
	{
		getApp().org_editTplHeatDraw(__item.getId(), _values,
		(int _error) => {
			if (_error == 0)
			{
				gotoPreviousScreen();
			}
			else
			{
				// A failure shows the same popup keys as the division template screens.
				getUICtrl().popupInformation("org_tpl_division_add_popup_error_title", "org_tpl_division_add_popup_error_content");
			}
		});
	}
}
