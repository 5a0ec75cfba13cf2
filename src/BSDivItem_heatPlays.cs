/*
 * Shows a heat's plays as rows in a vertical layout, with each row keyed by the play's source id
 * so that repeated refreshes update rows instead of adding duplicates. refresh reads the plays
 * from the heat and passes them to addPlays. addPlays creates or updates one row per play, drops
 * rows whose id has gone, and starts a coroutine that resizes the rows one frame later and
 * restacks the layout. While the heat is unfinished, refresh schedules itself again with Invoke,
 * and OnDisable cancels that loop and empties the layout. The layout reports its height back to
 * drive this element's height, and row clicks go to the callback set through setCallback.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BSDivItem_heatPlays : BSDivItem
{
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// PREFABS ---
	public const string PREFAB_NAME = "div_heat_plays";

	//----------------------------------------------------------------------------------------------------------------------------------------------
	// VIEW ATTRIBUTES ---
	public ISUIVerticalLayout m_layout;
	public bool m_changeSize = true;
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// EVENTS ---
	public void OnEnable()
	{
		// Emptying the layout before refresh rebuilds the rows from scratch each time the element
		// becomes active.
		reset();
		refresh();
	}
	public void OnDisable()
	{
		// The pending Invoke is cancelled and the list emptied here; both start again on the next
		// enable.
		CancelInvoke("refresh");
		reset();
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// BSITEM ---
	protected System.Action<BSEventMgtHeatPlay> __callback;
	public void setCallback(System.Action<BSEventMgtHeatPlay> _callback)
	{
		__callback = _callback;
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	protected void reset()
	{
		m_layout.emptyLayout();
	}
	protected override void initContent()
	{
		reset();
		m_layout.onSizeChanged += onLayoutSizeChanged;
		
		refresh();
	}
	public void onLayoutSizeChanged(float _newHeight)
	{
		if (m_changeSize)
		{
			// A zero height, such as from an empty layout, is ignored, so the element keeps its
			// last size instead of collapsing.
			if (_newHeight > 0.0f)
			{
				((RectTransform)transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _newHeight);
				callSizeChanged(_newHeight);
			}
		}
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	protected void refresh()
	{
		// These returns also end the refresh loop, because the Invoke below is never reached once
		// the item is cleared or the object is hidden.
		if (__item == null) { return; }
		if (gameObject == null) { return; }
		if (!gameObject.activeSelf) { return; }
		
		BSEventMgtHeat heat = __item as BSEventMgtHeat;
		
		//
		List<BSEventMgtHeatPlay> plays = new List<BSEventMgtHeatPlay>();
		if (heat.isBvaldador())
		{
			// Only bvaldador heats have plays; other sports pass an empty list, which clears
			// every row.
			plays = heat.getBvaldador().getAllPlays();
		}
		addPlays(plays);
		
		//
		if (!heat.isFinished())
		{
			// The call repeats every REFRESH_UI_HEATS_FEED seconds until the heat reports
			// finished.
			Invoke("refresh", BSAppConfig.REFRESH_UI_HEATS_FEED);
		}
	}
	public void addPlays(List<BSEventMgtHeatPlay> _items)
	{
		List<string> validSourceIds = new List<string>();
		
		for (int i = 0; i < _items.Count; i++)
		{
			// Even positions get a background, so rows 0, 2 and 4 are shaded while rows 1 and 3
			// are not; the flag is reapplied on each refresh so the stripes follow the current
			// order.
			createListItem(_items[i], ((i % 2) == 0));
			validSourceIds.Add(_items[i].getSourceId());
		}
		// Rows whose source id is no longer in the list are removed, so an empty list clears the
		// layout.
		m_layout.removeItemsNotInList(validSourceIds);
		
		//
		resizeAllItems();
	}
	protected void createListItem(BSEventMgtHeatPlay _event, bool _showBackground)
	{
		if (this == null) { return; }
		if (m_layout == null) { return; }
		
		// Looking rows up by source id, with an empty second key, lets a refresh reuse the row
		// made for the same play.
		ISUIListItem item = m_layout.findItem(_event.getSourceId(), "");
		if (item != null)
		{
			// UPDATE
			BSListItem_play elt = item.getTransform().GetComponent<BSListItem_play>();
			if (elt != null)
			{
				elt.showBackground(_showBackground);
				elt.setItem(_event);
				elt.setContent(__item as BSEventMgtHeat);
			}
		}
		else
		{
			GameObject obj  = ISUIController.Instance.createGameObject("list_item_play", ISUIController.PrefabType.ListItem, m_layout.gameObject);
			if (obj != null)
			{
				// INIT
				bool isValid = true;
				BSListItem_play elt = obj.GetComponent<BSListItem_play>();
				if (elt != null)
				{
					elt.showBackground(_showBackground);
					elt.setItem(_event);
					// The row is kept only if setContent accepts the heat; a false result destroys
					// the object before it is added to the layout.
					isValid = elt.setContent(__item as BSEventMgtHeat);
				}
				
				if (isValid)
				{
					RectTransform rt = obj.GetComponent<RectTransform>();
					if (rt != null)
					{
						// The source id stored here is the key that findItem matches on later
						// refreshes.
						m_layout.addItem(rt, true, ISUIListItem.Type.item, _event.getSourceId(), "", true);
					}
					
					//
					elt.onClick.AddListener(() => {
						onItemClicked(_event);
					});
				}
				else
				{
					Destroy(obj);
				}
				
			}
		}
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	public void onItemClicked(BSEventMgtHeatPlay _item)
	{
		// With no callback set, clicks are ignored.
		if (__callback != null)
		{
			__callback(_item);
		}
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	protected void resizeAllItems()
	{
		StartCoroutine(resizeAllItems_afterWait());
	}
	protected IEnumerator resizeAllItems_afterWait()
	{
		// Waiting one frame gives newly created rows their layout before autoResize measures them;
		// repositionItems then restacks the layout using the new sizes.
		yield return 0;
		
		List<ISUIListItem> items = m_layout.getItems();
		for (int i = 0; i < items.Count; i++)
		{
			BSListItem eltItem = items[i].getTransform().GetComponent<BSListItem>();
			if (eltItem != null)
			{
				eltItem.autoResize();
			}
		}
		m_layout.repositionItems();
	}
}
