/*
 * Edits an existing division template that arrives whole in the params. The template's own
 * organization id decides which age classes are fetched. Once they arrive, the form opens with
 * them and their universal ids are kept. applyChanges uses those ids to rewrite id_division from
 * the chosen age class before sending the edit under the template's id.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Firebase.Analytics;

public class BSOrgTplDivisionEditController : BSAdminAppScreenPageFormCtrl
{

	public const string PARAM_TEMPLATE = "template";

	protected Dictionary<string, string> __classesUniversalAgeClass = new Dictionary<string, string>();

	protected string __idOrg = "";

	//****************************************************//
	// CONSTRUCTOR & UPDATE
	//****************************************************//
	public BSOrgTplDivisionEditController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	//****************************************************//
	// INIT
	//****************************************************//
	public override string getScreenCode()
	{
		return "page_org_tpl_division_edit";
	}

	//****************************************************//
	// PARAMS METHODS
	//****************************************************//
	protected void initFromParams(Dictionary<string, object> _params)
	{
		BSOrganizationTplDivision tryTemplate = _params.ContainsKey(PARAM_TEMPLATE) ? _params[PARAM_TEMPLATE] as BSOrganizationTplDivision : null;

		updateParams(tryTemplate);
	}

	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_TEMPLATE, __item);
	}

	protected void updateParams(BSOrganizationTplDivision _template)
	{
		__item = _template;
		// The organization comes from the template, not from the UI selection as on the add
		// screen.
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

		getApp().org_getAgeClassesToDictionary(__idOrg,
		(Dictionary<string, string> _classes, Dictionary<string, string> _universalIds) => {

			// With no age classes the callback never runs and the form is not initialized; the
			// popup sends the user to create an age class.
			if (_classes.Count == 0)
			{
				getUICtrl().popupInformation("org_tpl_division_add_popup_noageclass_title", "org_tpl_division_add_popup_noageclass_content", () => {
					getUICtrl().showPage_org_ageClass_add(__idOrg, false);
				});
			}
			else
			{
				__classesUniversalAgeClass = _universalIds;

				moreParams.Add("org_age_classes", _classes);
				ISEventProcessor.QueueEvent<Dictionary<string, object>>(_callback, moreParams);
			}
		});
	}

	//****************************************************//
	// FORM METHODS
	//****************************************************//
	protected override void applyChanges(Dictionary<string, string> _values)
	{
		// An absent or unknown age class maps to an empty universal id. If the map holds class "a"
		// to "u1", choosing "a" writes "u1" into id_division.
		string idOrgClass = _values.ContainsKey("id_org_ageclass") ? _values["id_org_ageclass"] : "";
		string idUniversalClass = __classesUniversalAgeClass.ContainsKey(idOrgClass) ? __classesUniversalAgeClass[idOrgClass] : "";

		// id_division is always set: it is added when the form lacks it and overwritten otherwise.
		if (!_values.ContainsKey("id_division"))
		{
			_values.Add("id_division", idUniversalClass);
		}
		else
		{
			_values["id_division"] = idUniversalClass;
		}

		getApp().org_editTplDivision(__item.getId(), _values,
		(int _error) => {
			if (_error == 0)
			{
				// Only error 0 returns to the previous screen; otherwise a popup reports the
				// failure and the form remains.
				gotoPreviousScreen();
			}
			else
			{
				getUICtrl().popupInformation("org_tpl_division_add_popup_error_title", "org_tpl_division_add_popup_error_content");
			}
		});
	}
}
