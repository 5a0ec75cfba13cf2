/*
 * Drives the form that adds an age class to an organization. Opening resolves the organization id
 * from the screen params or from the UI's current selection, stores it as the selected
 * organization and in the history params, then binds the form to a new BSOrganizationDivision for
 * that id. Submitting sends that item's age class id and name to the app, and goes back a screen
 * only when the error code is 0.
 */
using UnityEngine;

using System.Collections.Generic;

/// <summary>
/// Gestion de la page
/// </summary>
public class BSOrgAgeClassAddController : BSAdminAppScreenPageFormCtrl
{
	public const string PARAM_ID_ORGANIZATION = "id_organization";

	protected string __idOrg = "";

	public BSOrgAgeClassAddController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}
	
	public override string getScreenCode() 
	{
		return "page_org_ageclass_add";
	}
	
	protected void initFromParams(Dictionary<string, object> _params)
	{
		// A value stored under the key that is not a string becomes null through the as cast.
		string orgId = _params.ContainsKey(PARAM_ID_ORGANIZATION) ? _params[PARAM_ID_ORGANIZATION] as string : getUICtrl().getSelectedOrganization();

		updateParams(orgId);
	}
	
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_ORGANIZATION, __idOrg);
	}
	
	protected void updateParams(string _orgId)
	{
		__idOrg = _orgId;

		getUICtrl().setSelectedOrganization(__idOrg);
		
		updateHistoryParams();
	}
	
	
	
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		
		initHeaders("");
		
		getView().showScreen();
		
		__item = new BSOrganizationDivision(__idOrg);
		getView().initForObject(__item, true);
		
		__app.onScreenOpened(getScreenCode(), "");
	}

	protected override void applyChanges(Dictionary<string, string> _values)
	{
		BSOrganizationDivision item = __item as BSOrganizationDivision;

		getApp().org_addAgeClass(__idOrg, item.getAgeClassId(), item.getName(), (int _error) => {
			if(_error == 0)
			{
				gotoPreviousScreen();
			}
			else
			{
				getUICtrl().popupInformation("org_ageclass_add_popup_error_title", "org_ageclass_add_popup_error_content");
			}
		});
	}

}
