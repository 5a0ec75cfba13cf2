/*
 * Shows the list of organizations with a text filter. Opening restores the search term from the
 * params, then fetches all organizations once and caches them. Later searches only rebuild the
 * view from that cache, and processItems keeps the organizations that match the term. Picking an
 * organization makes it the active one, clears the navigation history and opens its edit page.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Gestion de la page
/// </summary>
public class BSOrgListController : BSAdminAppScreenPageListCtrl
{
	/// <summary>
	/// Delay in seconds that the view waits after typing before it runs a search.
	/// </summary>
	public const float SEARCH_DELAY = 0.05f;
	public const string PARAM_SEARCH = "search";

	protected List<BSOrganization> __organizations = new List<BSOrganization>();

	protected string __currentSearch = "";

	public BSOrgListController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}

	protected new BSOrgListView getView() { return __view as BSOrgListView; }
	
	public override string getScreenCode() 
	{
		return "page_org_list";
	}

	protected void initFromParams(Dictionary<string, object> _params)
	{
		string search = _params.ContainsKey(PARAM_SEARCH) ? _params[PARAM_SEARCH] as string : "";
		
		updateParams(search);
	}
	
	protected virtual void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_SEARCH, __currentSearch);
	}
	
	/// <summary>
	/// setSearchValue on the view suppresses its change handler, so restoring the term here does
	/// not start another search.
	/// </summary>
	protected virtual void updateParams(string _search)
	{
		__currentSearch = _search;
		getView().setSearchValue(__currentSearch);
		
		updateHistoryParams();
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		__organizations = new List<BSOrganization>();
		
		initFromParams(_params);
		
		initHeaders("");
		
		getView().showScreen();

		__app.onScreenOpened(getScreenCode(), "");

		reloadContent(false);
	}

	protected override void reloadContentRaw(bool _manualReload = false)
	{
		getApp().admin_getListOfOrganizations((List<BSOrganization> _org) => {
			__organizations = _org;
			rebuildList();
		});
	}

	protected void rebuildList()
	{
		getView().emptyList();
		reloadContent_back(__organizations);
	}

	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		if(_item != null)
		{
			getApp().setActiveOrganization(_item as BSOrganization);
			getUICtrl().clearHistory();
			getUICtrl().showPage_org_edit(_item.getId(), false);
		}
	}

	public void startSearching(string _search)
	{
		updateParams(_search);
		rebuildList();
	}

	/// <summary>
	/// An empty term keeps every item. Otherwise only items that are BSOrganization and whose
	/// matchesSearch accepts the term are kept.
	/// </summary>
	protected override List<T> processItems<T>(List<T> _items)
	{
		if(ISString.IsEmpty(__currentSearch))
		{
			return _items;
		}

		List<T> toReturn = new List<T>();

		for(int i = 0; i < _items.Count; i++)
		{
			BSOrganization org = _items[i] as BSOrganization;

			if(org != null && org.matchesSearch(__currentSearch))
			{
				toReturn.Add(_items[i]);
			}
		}

		return toReturn;
	}
}
