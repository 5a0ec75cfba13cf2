/*
 * View for the bib number screen: a membership dropdown and a search box that refilters the list
 * after typing pauses. User actions are forwarded to the controller.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSMemberRaceNumberView : BSAppScreenPageListView
{
	/// <summary>
	/// True while the dropdown is filled from code, so its change event does not reload the
	/// members.
	/// </summary>
	protected bool __manualChange = false;

	// UI
	public ISDropdown m_membershipList;
	public ISInputText m_searchInput;

	protected BSMemberRaceNumberController getCtrl() {
		return __ctrl as BSMemberRaceNumberController;
	}

	protected override string getPrefabName()
	{
		return "list_item_member_bib";
	}

	public void setMembership(Dictionary<string, string> _options, string _selection)
	{
		__manualChange = true;
		m_membershipList.initOptions(_options, false);
		m_membershipList.setValue(_selection);
		__manualChange = false;
	}
	public void onMembershipListChanged(int _index)
	{
		if (__manualChange) return;
		string _membership = m_membershipList.getValue();
		getCtrl().changeMembership(_membership);
	}

	/// <summary>
	/// Drops any pending delayed search and searches at once.
	/// </summary>
	public void onBtnSearch()
	{
		CancelInvoke();
		startSearching();
	}
	/// <summary>
	/// Each keystroke cancels the pending call and reschedules it after the controller's delay (0.2
	/// s). The search therefore runs once typing stops for that long.
	/// </summary>
	public void onSearchInputChanged(string _search)
	{
		if (__manualChange) return;
		CancelInvoke();
		Invoke("startSearching", getCtrl().getSearchDelay());
	}
	/// <summary>
	/// Returns an empty string when no search field is assigned, which the controller parses as
	/// "show all".
	/// </summary>
	public string getSearchValue()
	{
		if (m_searchInput != null)
		{
			return m_searchInput.getValue();
		}
		return "";
	}
	protected void startSearching()
	{
		getCtrl().startSearching();
	}
}
