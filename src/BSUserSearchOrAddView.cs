/*
 * View for the user search screen: it shows the header, cart, confirm and back buttons according
 * to the controller's state and passes search text to the controller after a short pause in
 * typing. setSearchValue writes the field with __manualSearch turned off, so text set by code does
 * not start a search.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSUserSearchOrAddView : BSAppScreenPageListView
{
	//--------------------------------------------------
	// Declarations
	//--------------------------------------------------
	//UI elements
	public ISInputText m_searchInput;
	public BSText m_headerTitle;
	public BSTextButton m_btnCart;
	public BSTextButton m_btnConfirm;
	public BSTextButton m_btnBack;

	//--------------------------------------------------
	// Getters
	//--------------------------------------------------
	protected override string getPrefabName()
	{
		return "list_item_user";
	}	
	
	protected BSUserSearchOrAddController getCtrl()
	{
		return __ctrl as BSUserSearchOrAddController;
	}

	//--------------------------------------------------
	// Init
	//--------------------------------------------------
	public void setHeaderStatus(string _status, int _size, bool _isMulti)
	{
		if(m_headerTitle != null)
		{
			// The header text key is built from the status, e.g.
			// "user_search_header_title_review".
			m_headerTitle.setText("user_search_header_title_" + _status);
		}
		if(m_btnCart != null)
		{
			// The cart button appears only in multi-select mode with a non-empty cart, labelled
			// with %v replaced by the count.
			if(_isMulti && _size > 0)
			{
				string newLabel = ISLocalization.LocalizeAndReplace("user_search_btn_cart", _size, "%v");
				m_btnCart.setText(newLabel, false);
				m_btnCart.gameObject.SetActive(true);
			}
			else
			{
				m_btnCart.gameObject.SetActive(false);
			}
		}
		if(m_btnConfirm != null)
		{
			// Confirm appears only in review with at least one user in the cart; back appears in
			// review whatever the cart size.
			m_btnConfirm.gameObject.SetActive(_status == BSUserSearchOrAddController.STATUS_REVIEW && _size > 0);
		}
		if(m_btnBack != null)
		{
			m_btnBack.gameObject.SetActive(_status == BSUserSearchOrAddController.STATUS_REVIEW);
		}
	}

	/// <summary>
	/// False only while setSearchValue runs, so onSearchInputChanged ignores that change.
	/// </summary>
	protected bool __manualSearch = true;
	public void setSearchValue(string _value)
	{
		__manualSearch = false;

		if(m_searchInput != null)
		{
			m_searchInput.setValue(_value);
		}

		__manualSearch = true;
	}

	//Manage input events
	public void onSearchInputChanged()
	{
		if(!__manualSearch) return;

		// CancelInvoke drops any pending call, so each keystroke restarts the delay and the search
		// runs once typing pauses for SEARCH_DELAY seconds.
		CancelInvoke();
        Invoke("startSearching", BSUserSearchOrAddController.SEARCH_DELAY);
	}
	
	protected void startSearching()
	{
		string searchString = m_searchInput != null ? m_searchInput.getValue() : "";
		// Empty text or text of at least SEARCH_MIN_LENGTH characters is sent, e.g. "" returns to
		// suggestions, "ab" is ignored and "abc" is searched.
		if(searchString.Length == 0 || searchString.Length >= BSUserSearchOrAddController.SEARCH_MIN_LENGTH)
		{
			getCtrl().startSearching(searchString);
		}		
	}

	//Clickable buttons
	public void onBtnCart()
	{
		getCtrl().onBtnCart();
	}
	
	public void onBtnConfirm()
	{
		getCtrl().onBtnConfirm();
	}

	public void onBtnBack()
	{
		getCtrl().onBtnBack();
	}
}
