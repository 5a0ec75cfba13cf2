/*
 * A list row for one seed that shows its name and tints its background by state. A seed that
 * cannot be selected, or an empty row, is white. A selectable seed uses the list colour, and it
 * uses the selected colour when setSelected is given this same item. setItem always clears the
 * highlight.
 */
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;
using System;

public class BSListItem_seedingSeed:BSListItem
{
	//--------------------------
	// CONSTANTS
	//--------------------------
	public const string PREFAB_NAME = "list_item_seeding_seed";

	//--------------------------
	// PUBLIC MEMBERS
	//--------------------------
	public BSText m_name;
	//--------------------------
	// PROTECTED MEMBERS
	//--------------------------
	protected BSEventMgtActionSeed __item;
	//--------------------------
	// GETTERS / SETTERS
	//--------------------------
	public override void setItem<T>(T _object)
	{
		if(_object != null)
		{
			__item = _object as BSEventMgtActionSeed;
			m_name.setText(__item.ToString(true), false);
		}
		else
		{
			__item = null;
			m_name.empty();
		}
		// Passing null resets the highlight, so a freshly bound row never starts in the selected
		// colour.
		setSelected((BSObject)null);
	}

	public override bool setSelected(BSObject _object)
	{
		bool hasBeenSelected = false;
		string colorName = "white";
		// Only a present, selectable seed can be highlighted; for example, a selectable seed
		// compared with another object gets bg_list and returns false.
		if(__item != null && __item.canSelect())
		{
			colorName = "bg_list";
			if(_object == getItem())
			{
				colorName = "menu_button_selected";
				hasBeenSelected = true;
			}
		}
		m_background.color = ISStylesheet.GetColor(colorName);
		return hasBeenSelected;
	}

	public override BSObject getItem()
	{
		return __item;
	}


	public void setCallback(BSEventMgtActionSeed _item, Action<BSEventMgtActionSeed> _callback)
	{
		// Each call adds one more listener, so calling setCallback twice makes a single click run
		// the callback twice.
		onClick.AddListener(() =>
			{
				_callback(_item);
			});
	}
}
