/*
 * Builds the settings menu for an organization. The id comes from the params or, failing that,
 * from the UI's selected organization; it is stored, made the selected organization and written
 * into the history params. Opening sets up the top bar the same way as the edit screen and then
 * triggers a reload. Each reload clears the view and fetches the organization, and the callback
 * adds the heat-draw template entry, plus a rewards entry when the organization uses tours. Menu
 * handlers open list pages keyed by the organization's root id.
 */
using UnityEngine;
using System.Collections.Generic;


public class BSOrgMenuController : BSAdminAppScreenPageListCtrl
{
	public const string PARAM_ID = "id";

	public const string MENU_ACTION_CONNECT_STRIPE = "stripe";
	public const string MENU_ACTION_SIGNOUT = "signout";
	public const string MENU_ACTION_LOGFOLDER = "logfolder";
	public const string MENU_ACTION_VERSION = "version";
	public const string MENU_ACTION_VERSION_UPDATE = "version_update";

	/// <summary>
	/// Set by reloadContent_back. The handlers read its root id, so they need a load to have
	/// completed.
	/// </summary>
	protected BSOrganization __org;

	public BSOrgMenuController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{}

	protected BSOrgMenuView getView()
	{
		return __view as BSOrgMenuView;
	}

	public override string getScreenCode()
	{
		return "page_org_menu";
	}

	protected void initFromParams(Dictionary<string, object> _params)
	{
		string id = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : getUICtrl().getSelectedOrganization();
		updateParams(id);
	}

	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
	}

	protected void updateParams(string _id)
	{
		__id = _id;
		// Opening this menu also changes the UI's selected organization, which the org edit screen
		// uses as its default id.
		getUICtrl().setSelectedOrganization(__id);
		updateHistoryParams();
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) 
	{
		initFromParams(_params);

		initHeaders("");
		getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.SettingsRight, getUICtrl().openOrgSettings, "right");
		getUICtrl().showTopBarMenuItem("page_org_edit_payment", getApp().currentOrganizationUseRegistration());

		if (getApp().getNbAdminOrgs() > 1)
			getUICtrl().showTopBarTitleBtn(onChangeOrg);

		getView().showScreen();
		__app.onScreenOpened(getScreenCode(), __id);

		reloadContent(_fromReload);
	}

	public void onChangeOrg()
	{
		getUICtrl().showPage_org_list(true);
	}

	protected override void reloadContentRaw(bool _manualReload = false)
	{
		// The view is emptied before each fetch, so entries are not duplicated when the callback
		// adds them again.
		getView().hideAll();

		// get organization
		getApp().organization_getInfo(__id, _manualReload, reloadContent_back, false);
	}

	protected void reloadContent_back(BSOrganization _org)
	{
		reloadDone();

		// After reloadDone, nothing is added if the view is no longer initialized or no
		// organization came back.
		if (!isViewInit()) return;

		if (_org == null) return;

		__org = _org;

		// get title
		getUICtrl().setTopBarTitle(__org.getName(), false);

		// SETTINGS

		getView().addMenu("org_menu_btn_tpl_heatdraw", BSListItem_menu.MenuIcon.none, onMenuSettingsTplHeatDraw);
		// The rewards entry appears only for organizations that use tours.
		if (__org.useTours())
			getView().addMenu("org_menu_btn_rewards", BSListItem_menu.MenuIcon.none, onMenuSettingsRewards);
	}

	public void onMenuSettingsRewards()
	{
		// List pages are keyed by the organization's root id, not by __id.
		getUICtrl().showPage_org_reward_list(__org.getRootId());
	}

	public void onMenuSettingsTplHeatDraw()
	{
		getUICtrl().showPage_org_tplHeatDraw_list(__org.getRootId());
	}

	public void onMenuSettingsTplDivision()
	{
		getUICtrl().showPage_org_tplDivision_list(__org.getRootId());
	}

	public void onMenuSettingsAgeClasses()
	{
		getUICtrl().showPage_org_ageClass_list(__org.getRootId(), true);
	}
}
