/*
 * List view for the paged member list: a membership type dropdown, a page indicator and
 * previous/next buttons. It forwards user actions to its controller. Its setters are called by the
 * controller after each load.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSMemberListView : BSAppScreenPageListView
{
	/// <summary>
	/// Set while the dropdown is filled from code, so the change event it raises is not treated as
	/// a user choice and does not trigger another reload.
	/// </summary>
	protected bool __manualSet = false;

	// UI
	public ISDropdown m_listTypes;
	public BSText m_pageSituation;
	public BSTextButton m_btnPagePrevious;
	public BSTextButton m_btnPageNext;

	protected override string getPrefabName()
	{
		return "list_item_member";
	}
	protected BSMemberListController getCtrl() {
		return __ctrl as BSMemberListController;
	}

	public void setFilterType(Dictionary<string, string> _options, string _selection)
	{
		__manualSet = true;
		m_listTypes.initOptions(_options, false);
		m_listTypes.setValue(_selection);
		__manualSet = false;
	}
	/// <summary>
	/// Page 2 of 5 (index 2) shows "3 / 5" with both buttons visible. On index 4 the next button is
	/// hidden, since 4 &lt; 4 is false.
	/// </summary>
	public void setPageStatus(int _page, int _nbPages)
	{
		m_pageSituation.setText((_page + 1).ToString() + " / " + _nbPages.ToString());
		m_btnPagePrevious.gameObject.SetActive(_page > 0);
		m_btnPageNext.gameObject.SetActive(_page < _nbPages - 1);
	}

	public void onBtnPageNext()
	{
		getCtrl().onBtnPageNext();
	}
	public void onBtnPagePrevious()
	{
		getCtrl().onBtnPagePrevious();
	}

	public void onListTypeChanged(int _value)
	{
		if (__manualSet) return;
		string _type = m_listTypes.getValue();
		getCtrl().onListTypeChanged(_type);
	}
}
