/*
 * Paged list of an organization's members, filtered by membership type, with an optional export
 * menu on desktop. The organization, filter and page are kept in fields and mirrored into the
 * screen history params on every change, so reopening the screen restores them. Each reload
 * fetches one page from the app. The response then overwrites the filter and page, rebuilds the
 * filter dropdown with per-type counts and refreshes the page indicator. Paging buttons and filter
 * changes in the view come back here through gotoPage and onListTypeChanged.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSMemberListController : BSAdminAppScreenPageListCtrl
{
	/// <summary>
	/// Number of members requested per page from the app.
	/// </summary>
	protected const int PAGE_SIZE = 50;

	public const string PARAM_ID_ORG = "id_org";
	public const string PARAM_FILTER_TYPE = "filter_type";
	public const string PARAM_PAGE = "page";

	/// <summary>
	/// Zero-based page index; the view displays it as index + 1.
	/// </summary>
	protected int __page = 0;
	protected string __filterType = "all";

	public BSMemberListController(BSApp _app, BSAppUI _uiCtrl) 
		: base(_app, _uiCtrl)
	{
	}

	public override string getScreenCode()
	{
		return "page_member_list";
	}

	protected BSMemberListView getView() {
		return __view as BSMemberListView;
	}

	protected void initFromParams(Dictionary<string, object> _params)
	{
		// Falls back to the organization selected in the UI, the "all" filter and page 0 when the
		// params lack a key.
		string _id = _params.ContainsKey(PARAM_ID_ORG) ? _params[PARAM_ID_ORG] as string : getUICtrl().getSelectedOrganization();
		string _idType = _params.ContainsKey(PARAM_FILTER_TYPE) ? _params[PARAM_FILTER_TYPE] as string : "all";
		int _page = _params.ContainsKey(PARAM_PAGE) ? (int)_params[PARAM_PAGE] : 0;

		updateParams(_id, _idType, _page);
	}
	/// <summary>
	/// Writes the current state into the history entry of this screen, so going back to it reopens
	/// the same organization, filter and page.
	/// </summary>
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_ORG, __id);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_FILTER_TYPE, __filterType);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_PAGE, __page);
	}
	protected void updateParams(string _id, string _idType, int _page)
	{
		__id = _id;
		__filterType = _idType;
		__page = _page;
		updateHistoryParams();
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		initHeaders("");
		getUICtrl().showTopBarMenuItem("page_membership_list", !getApp().getOrganizationHasParent());
		if (canExport())
		{
			getUICtrl().initTopBarActionBtn(BSTopBarController.BtnAction.SettingsRight, "popup_member_list_menu", "right");
		}

		getView().open();
		// Shows "1 / 0" and hides both paging buttons until the first response arrives: page 0
		// hides previous, and 0 < -1 is false, which hides next.
		getView().setPageStatus(0, 0);

		__app.onScreenOpened(getScreenCode(), "");

		reloadContent();
	}

	protected override void reloadContentRaw(bool _manualReload = false)
	{
		getApp().registration_getMembers(__id, reloadContentRaw_afterSummary, __filterType, __page, PAGE_SIZE);
	}

	public void reloadContentRaw_afterSummary(BSOrganizationMembers _members)
	{
		// Takes the type and page from the response, so the values the server used become the
		// current state and the history.
		updateParams(__id, _members.getIdMembershipType(), _members.getPage());

		List<BSOrganizationMembershipTypeOverview> _memberships = _members.getMemberships();
		Dictionary<string, string> _filters = new Dictionary<string, string>();
		for (int i=0; i<_memberships.Count; i++)
		{
			string _name = _memberships[i].getName();
			if (_memberships[i].getId() == "all")
			{
				_name = ISLocalization.Localize("member_list_membership_type_all");
			}
			_name += " (" + _memberships[i].getCount().ToString() + ")";
			_filters.Add(_memberships[i].getId(), _name);
		}
		getView().setFilterType(_filters, __filterType);
		getView().setPageStatus(__page, _members.getPageNb());

		List<BSMember> _items = _members.getMembers();
		reloadContent_back(_items);
		getView().setScrollPosition(0);
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		BSMember _member = _item as BSMember;
		if (_member != null)
		{
			getUICtrl().showPage_member_edit(_member);
		}
	}

	public void onBtnPageNext()
	{
		gotoPage(__page + 1);
	}
	public void onBtnPagePrevious()
	{
		gotoPage(__page - 1);
	}
	/// <summary>
	/// Only the lower bound is clamped here. Going past the last page is prevented only by the view
	/// hiding the next button.
	/// </summary>
	protected void gotoPage(int _page)
	{
		if (_page < 0) _page = 0;
		updateParams(__id, __filterType, _page);
		reloadContent(true);
	}

	public void onListTypeChanged(string _idType)
	{
		// A new filter always restarts at the first page.
		updateParams(__id, _idType, 0);
		reloadContent(true);
	}

	protected bool canExport()
	{
		// Export is offered only on Windows, macOS or in the Unity editor.
		return ISUnityUtils.IsWindows() || ISUnityUtils.IsMac() || ISUnityUtils.IsEditor();
	}
	public void onBtnMenu()
	{
		openExportMenu();
	}
	protected void openExportMenu()
	{
		getApp().exportData("member_list_popup_export_title", "member", __id, __filterType);
	}
}
