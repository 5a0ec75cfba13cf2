/*
 * Organization list view that debounces typing in the search field before it asks the controller
 * to filter.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSOrgListView : BSAppScreenPageListView
{
	#region Specifics

	public ISInputText m_searchInput;
	/// <summary>
	/// False while the search text is set from code, so onSearchInputChanged ignores that change.
	/// </summary>
	protected bool __manualSearch = true;

	#endregion

	protected new BSOrgListController getCtrl() { return __ctrl as BSOrgListController; }

	protected override string getPrefabName() { return "list_item_organization"; }

	public void onBtnSearch()
	{
		CancelInvoke();
		startSearching();
	}

	public void setSearchValue(string _value)
	{
		__manualSearch = false;
		if(m_searchInput != null)
		{
			m_searchInput.setValue(_value, true);
		}
		__manualSearch = true;
	}

	public void onSearchInputChanged(string _search)
	{
		if(!__manualSearch)
		{
			return;
		}

		// Each keystroke cancels the pending search and restarts the delay, so only the last
		// change within SEARCH_DELAY runs.
		CancelInvoke();
		Invoke("startSearching", BSOrgListController.SEARCH_DELAY);
	}

	protected void startSearching()
	{
		string search = m_searchInput != null ? m_searchInput.getValue() : "";
		getCtrl().startSearching(search);
	}
}
