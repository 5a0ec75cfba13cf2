/*
 * Searches members of the selected organization by name, email or code, with a debounced search
 * box in the view. The search value and type live in fields. Each update pushes them back into the
 * view and the screen history params. A reload sends a request only when the search value is
 * non-empty; otherwise it shows an empty list. Clicking a result opens the member edit page.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSMemberSearchController : BSAdminAppScreenPageListCtrl
{
	public const float SEARCH_DELAY = 0.5f;

	public const string PARAM_SEARCH_VALUE = "search_value";
	public const string PARAM_SEARCH_TYPE = "search_type";
	public const string SEARCH_TYPE_NAME = "name";
	public const string SEARCH_TYPE_EMAIL = "email";
	public const string SEARCH_TYPE_CODE = "code";

	protected string __searchValue = "";
	protected string __searchType = "";

	public BSMemberSearchController(BSApp _app, BSAppUI _uiCtrl) 
		: base(_app, _uiCtrl)
	{
	}

	protected BSMemberSearchView getView() {
		return __view as BSMemberSearchView;
	}

	public override string getScreenCode()
	{
		return "page_member_search";
	}

	protected void initFromParams(Dictionary<string, object> _params)
	{
		// Missing keys keep the current values, which start as empty strings.
		string _value = _params.ContainsKey(PARAM_SEARCH_VALUE) ? _params[PARAM_SEARCH_VALUE] as string : __searchValue;
		string _type = _params.ContainsKey(PARAM_SEARCH_TYPE) ? _params[PARAM_SEARCH_TYPE] as string : __searchType;

		updateParams(_value, _type);
	}
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_SEARCH_VALUE, __searchValue);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_SEARCH_TYPE, __searchType);
	}
	protected void updateParams(string _value, string _type)
	{
		__searchValue = _value;
		__searchType = _type;
		// The view fills its controls without firing a new search, because it disables its change
		// handler while doing so.
		getView().setSearchValue(getSearchTypeOptions(), __searchType, __searchValue);
		updateHistoryParams();
	}

	protected Dictionary<string, string> getSearchTypeOptions()
	{
		Dictionary<string, string> _res = new Dictionary<string, string>();
		_res.Add(SEARCH_TYPE_NAME, ISLocalization.Localize("member_search_search_type_name"));
		_res.Add(SEARCH_TYPE_EMAIL, ISLocalization.Localize("member_search_search_type_email"));
		_res.Add(SEARCH_TYPE_CODE, ISLocalization.Localize("member_search_search_type_code"));
		return _res;
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);
		initHeaders("");
		getUICtrl().showTopBarMenuItem("page_membership_list", !getApp().getOrganizationHasParent());

		getView().showScreen();

		__app.onScreenOpened(getScreenCode(), __id);

		reloadContent(_fromReload);
	}

	protected override void reloadContentRaw(bool _manualReload = false)
	{
		// An empty value clears the results locally instead of calling the server.
		if (!string.IsNullOrEmpty(__searchValue))
		{
			getApp().registration_searchMember(getUICtrl().getSelectedOrganization(), __searchType, __searchValue, reloadContent_back);
		}
		else
		{
			reloadContent_back(new List<BSUser>());
		}
	}

	public virtual float getSearchDelay()
	{
		return SEARCH_DELAY;
	}
	public virtual int getSearchMinLength()
	{
		// The view ignores search texts shorter than this, so "ab" never triggers a request.
		return 3;
	}
	/// <summary>
	/// Called by the view after debouncing; it stores the new criteria first so the reload and the
	/// history use them.
	/// </summary>
	public virtual void startSearching(string _type, string _search)
	{
		updateParams(_search, _type);
		reloadContent();
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		getUICtrl().showPage_member_edit(_item as BSMember);
	}
}
