/*
 * Lists an organization's memberships under a status filter, with an add button in the top bar.
 * Opening and parameter updates set the organization as the UI's selected organization. The member
 * list, bib and search screens read that selection. Loaded items are sorted through
 * BSMembership.CompareTo before display, and a click opens that membership's menu page.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSMembershipListController : BSAdminAppScreenPageListCtrl
{
	public const string FILTER_LIVE = "active";
	public const string FILTER_FINISHED = "finished";
	public const string FILTER_TEST = "test";

	public const string PARAM_ID = "org";
	public const string PARAM_FILTER = "filter";

	/// <summary>
	/// Default filter; other values are "finished" and "test".
	/// </summary>
	protected string __filter = FILTER_LIVE;

	public BSMembershipListController(BSApp _app, BSAppUI _uiCtrl) 
		: base(_app, _uiCtrl)
	{
	}

	public override string getScreenCode()
	{
		return "page_membership_list";
	}

	protected BSMembershipListView getView() {
		return __view as BSMembershipListView;
	}

	protected void initFromParams(Dictionary<string, object> _params)
	{
		// Without an org key it uses the organization already selected in the UI; without a filter
		// key it keeps the current one.
		string _id = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : getUICtrl().getSelectedOrganization();
		string _filter = _params.ContainsKey(PARAM_FILTER) ? _params[PARAM_FILTER] as string : __filter;

		updateParams(_id, _filter);
	}
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_FILTER, __filter);
	}
	protected void updateParams(string _idOrg, string _filter)
	{
		__id = _idOrg;
		__filter = _filter;
		// Making this organization the global selection is what the other member screens read when
		// they load.
		getUICtrl().setSelectedOrganization(__id);
		updateHistoryParams();
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		initHeaders("");
		getUICtrl().showTopBarMenuItem("page_membership_list", !getApp().getOrganizationHasParent());
		getUICtrl().initTopBarActionBtn(BSTopBarController.BtnAction.Add, "page_membership_add", "right");

		getView().open();

		__app.onScreenOpened(getScreenCode(), "");

		reloadContent();
	}

	protected override void reloadContentRaw(bool _manualReload = false)
	{
		getApp().registration_membershipGetList(__id, reloadContent_back, __filter);
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		getUICtrl().showPage_membership_menu(_item.getId());
	}

	protected override List<T> processItems<T>(List<T> _items)
	{
		// Sorts the loaded list in place and returns the same list.
		_items.Sort((T a, T b) => 
		{
			return (a as BSMembership).CompareTo(b as BSMembership);
		});
		return _items;
	}
}
