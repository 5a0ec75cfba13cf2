using System.Collections.Generic;
using UnityEngine;

public class BSMemberSearchView : BSAppScreenPageListView
{
	/// <summary>
	/// Inverse of the other views' guard: true means a change to the input comes from the user and
	/// should schedule a search. setSearchValue clears it while filling the controls from code.
	/// </summary>
	protected bool __manualSearch = true;

	// UI
	public ISDropdown m_searchType;
	public ISInputText m_searchInput;

	protected BSMemberSearchController getCtrl() {
		return __ctrl as BSMemberSearchController;
	}

	protected override string getPrefabName()
	{
		return "list_item_member";
	}

	public void onBtnSearch()
	{
		CancelInvoke();
		startSearching();
	}
	public void setSearchValue(Dictionary<string, string> _typeOptions, string _type, string _value)
	{
		__manualSearch = false;
		if (m_searchType != null)
		{
			m_searchType.initOptions(_typeOptions, false);
			m_searchType.setValue(_type);
		}
		if (m_searchInput != null)
		{
			m_searchInput.setValue(_value, true);
		}
		__manualSearch = true;
	}
	/// <summary>
	/// Debounced: each change cancels the pending search and restarts the controller's 0.5 s delay.
	/// </summary>
	public void onSearchInputChanged(string _search)
	{
		if (!__manualSearch) return;
		CancelInvoke();
		Invoke("startSearching", getCtrl().getSearchDelay());
	}
	/// <summary>
	/// Texts shorter than the controller's minimum do nothing, so the previous results stay on
	/// screen.
	/// </summary>
	protected void startSearching()
	{
		string _search = m_searchInput != null ? m_searchInput.getValue() : "";
		string _type = m_searchType != null ? m_searchType.getValue() : "";
		if (_search.Length >= getCtrl().getSearchMinLength())
		{
			getCtrl().startSearching(_type, _search);
		}
	}
}
