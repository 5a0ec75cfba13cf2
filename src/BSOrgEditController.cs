/*
 * Shows an editable form for one organization. The id defaults to the UI's selected organization,
 * and the form page defaults to getDefaultPage, which subclasses may override; both are stored
 * back into the history params. Opening sets up the top bar, fetches the organization and fills
 * the form in the callback. applyChanges sends the edited values and updates the local object and
 * the active organization only when the reply is error 0.
 */
using UnityEngine;
using System.Collections.Generic;


public class BSOrgEditController : BSAdminAppScreenPageFormCtrl {

	public const string PARAM_ID = "id";
	public const string PARAM_PAGE = "page";

	protected string __id	= "";
	protected string __page	= "";

	public BSOrgEditController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{}

	public override string getScreenCode()
	{
		return "page_org_edit";
	}

	virtual protected string getDefaultPage()
	{
		return "form_page_org_info";
	}
		
	protected void initFromParams(Dictionary<string, object> _params)
	{
		// Missing keys fall back to the organization selected in the UI and to the default form
		// page.
		string id = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : getUICtrl().getSelectedOrganization();
		string page = _params.ContainsKey(PARAM_PAGE) ? _params[PARAM_PAGE] as string : getDefaultPage();
		updateParams(id, page);
	}

	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_PAGE, __page);
	}

	protected void updateParams(string _id, string _page)
	{
		__id	= _id;
		__page	= _page;
		updateHistoryParams();
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);

		initHeaders("");
		getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.SettingsRight, getUICtrl().openOrgSettings, "right");
		// The payment menu item is visible only when the current organization uses registration.
		getUICtrl().showTopBarMenuItem("page_org_edit_payment", getApp().currentOrganizationUseRegistration());

		// The title becomes a switch button only when the admin has more than one organization.
		if (getApp().getNbAdminOrgs() > 1)
			getUICtrl().showTopBarTitleBtn(onChangeOrg);

		getView().showScreen();
		__app.onScreenOpened(getScreenCode(), "");

		// The form is filled and loading stops only inside this callback, after the organization
		// arrives.
		getApp().organization_getInfo(__id, false,
			(BSOrganization _org) =>
				{
					__item = _org;

					getUICtrl().setTopBarTitle(_org.getName(), false);
					getView().initForObject(__item, __page, false);

					getUICtrl().stopLoading();

				}, false
		);
	}

	public void onChangeOrg()
	{
		getUICtrl().showPage_org_list(true);
	}
		
	override protected void applyChanges(Dictionary <string, string> _values)
	{
		getApp().admin_editOrganizer (__item.getId (), _values,
			(int _error) =>
				{
					if (_error != 0)
					{
						getUICtrl().popupInformation("org_edit_popup_error_title", "org_edit_popup_error_content");
						return;
					}

					// On success the sent values are applied to the local object, which then
					// becomes the active organization, so the local copy matches what was saved.
					__item.setValues(_values);
					getApp().setActiveOrganization(__item as BSOrganization);

				}
		);
	}
}
