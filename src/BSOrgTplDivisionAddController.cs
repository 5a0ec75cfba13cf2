/*
 * Creates a division template for an organization, either blank or prefilled from a copied
 * template. The organization id and the optional copy come from the params, with the UI's selected
 * organization as fallback, and are written back to both the selection and the history. Before the
 * form appears, the organization's age classes are fetched. They feed the form's choice list and a
 * map from organization age class to universal id. On submit, that map turns the chosen age class
 * into id_division before the values are sent to the server.
 */
using System;
using UnityEngine;
using System.Collections.Generic;
using Firebase.Analytics;

public class BSOrgTplDivisionAddController : BSAdminAppScreenPageFormCtrl
{

	public const string PARAM_ID_ORGANIZATION = "id_organization";
	public const string PARAM_ITEM_COPY = "item_copy";

	/// <summary>
	/// Maps an organization age class id to its universal id; it is replaced on each age-class
	/// fetch and read in applyChanges.
	/// </summary>
	protected Dictionary<string, string> __classesUniversalAgeClass = new Dictionary<string, string>();

	protected string __idOrg = "";

	//****************************************************//
	// CONSTRUCTOR & UPDATE
	//****************************************************//
	public BSOrgTplDivisionAddController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	//****************************************************//
	// INIT
	//****************************************************//
	public override string getScreenCode()
	{
		return "page_org_tpl_division_add";
	}

	//****************************************************//
	// PARAMS METHODS
	//****************************************************//
	protected void initFromParams(Dictionary<string, object> _params)
	{
		string tryIdOrganization = _params.ContainsKey(PARAM_ID_ORGANIZATION) ? _params[PARAM_ID_ORGANIZATION] as string : getUICtrl().getSelectedOrganization();
		BSOrganizationTplDivision tryItemCopy = _params.ContainsKey(PARAM_ITEM_COPY) ? _params[PARAM_ITEM_COPY] as BSOrganizationTplDivision : null;

		updateParams(tryIdOrganization, tryItemCopy);
	}

	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_ORGANIZATION, __idOrg);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ITEM_COPY, __item);
	}

	protected void updateParams(string _orgId, BSOrganizationTplDivision _toCopy = null)
	{
		__idOrg = _orgId;
		__item = _toCopy;

		// Also stores the organization as the UI's selected one, so later screens that fall back
		// to getSelectedOrganization get the same id.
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

			// A copied template gets the current organization id set on it, so the copy is created
			// under this screen's organization.
			if (__item == null)
			{
				__item = new BSOrganizationTplDivision(__idOrg);
			}
			else
			{
				(__item as BSOrganizationTplDivision).setIdOrganization(__idOrg);
			}

			// Passes true on this add screen, where the edit screen passes false.
			getView().initForObject(__item, true, _moreData);
		});
	}

	protected void loadAdditionalData(Action<Dictionary<string, object>> _callback)
	{
		Dictionary<string, object> moreParams = new Dictionary<string, object>();

		getApp().org_getAgeClassesToDictionary(__idOrg,
		(Dictionary<string, string> _classes, Dictionary<string, string> _universalIds) => {

			// With no age classes the callback is never called, so the form is not initialized;
			// the popup leads to the age-class creation screen instead.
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
				// The form data is handed over through ISEventProcessor.QueueEvent rather than by
				// a direct call.
				ISEventProcessor.QueueEvent<Dictionary<string, object>>(_callback, moreParams);
			}
		});
	}

	//****************************************************//
	// FORM METHODS
	//****************************************************//
	protected override void applyChanges(Dictionary<string, string> _values)
	{
		// An absent or unknown age class gives an empty division id, which overwrites any submitted
		// value.
		string idOrgClass = _values.ContainsKey("id_org_ageclass") ? _values["id_org_ageclass"] : "";
		_values["id_division"] = __classesUniversalAgeClass.ContainsKey(idOrgClass) ? __classesUniversalAgeClass[idOrgClass] : "";

		getApp().org_addTplDivision(_values,
		(int _error) => {
			if (_error == 0)
			{
				// Only a zero error leaves the screen; otherwise a popup reports the failure and
				// the user stays on the form.
				gotoPreviousScreen();
			}
			else
			{
				getUICtrl().popupInformation("org_tpl_division_add_popup_error_title", "org_tpl_division_add_popup_error_content");
			}
		});
	}
}
