/*
 * A separator row with a label and a button. setLabel sets both texts, which are translated by
 * default, stores the click action and enables or disables the button. onBtnClick runs the stored
 * action if there is one. The row carries no data item: setItem does nothing and getItem returns
 * null.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BSListItem_separatorButton:BSListItem
{
	//--------------------------
	// CONSTANTS
	//--------------------------
	public const string PREFAB_NAME = "list_separator_button";
	/// <summary>
	/// A second prefab name served by the same component, for the header variant.
	/// </summary>
	public const string PREFAB_NAME_HEADER = "list_separator_button_header";

	//--------------------------
	// PUBLIC MEMBERS
	//--------------------------
	public BSText m_label;
	public BSTextButton m_btn;
	//--------------------------
	// PROTECTED MEMBERS
	//--------------------------
	protected Action __callback;

	//--------------------------
	// METHODS
	//--------------------------
	public void setLabel(string _trCode, string _trCodeBtn, Action _callback, bool _translate = true, bool _translateBtn = true, bool _activateButton = true)
	{
		__callback = _callback;
		m_label.setText(_trCode, _translate);
		m_btn.setText(_trCodeBtn, _translateBtn);
		// The button is enabled unless the caller passes false; activateButton can change this
		// later without touching the texts.
		activateButton(_activateButton);
	}

	public void activateButton(bool _activate)
	{
		m_btn.setEnabled(_activate);
	}

	public void onBtnClick()
	{
		if(__callback != null)
		{
			__callback();
		}
	}

	//--------------------------
	// GETTERS / SETTERS
	//--------------------------
	public override void setItem<T> (T _object){}
	public override BSObject getItem()
	{
		return null;
	}
}
