/*
 * A stacked panel that reuses one list item for several objects, with the menu choosing which
 * object it displays. setItems builds the menu, stores the optional click and selection callbacks,
 * copies the items as BSObject and applies the initial selection. Each selection rebinds
 * m_itemContent and reports the chosen object. A click on the item reports the currently selected
 * object.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using UnityEngine.Events;
using System.Collections.Generic;

public class BSStackItem_single:BSStackItem
{
    //--------------------------
    // PUBLIC MEMBERS
    //--------------------------
    public BSListItem m_itemContent;
    //--------------------------
    // PROTECTED MEMBERS
    //--------------------------
    protected List<BSObject> __items;
    protected Action<BSObject> __callbackClick;
    protected Action<BSObject> __callbackSelection;
    //--------------------------
    // METHODS
    //--------------------------
    public void setItems<T>(List<T> _items, List<string> _menu, Action<BSObject> _callbackClick = null, Action<BSObject> _callbackSelection = null, string _selection = "0", bool _translate = true)
    {
        initMenu(_menu, _translate);

        __callbackSelection = _callbackSelection;
        __callbackClick = _callbackClick;
        // The listener is added only when a click callback is given, and each such setItems call
        // adds another one.
        if(__callbackClick != null) m_itemContent.onClick.AddListener(() => onItemClicked());

        __items = new List<BSObject>();
        for(int i = 0; i < _items.Count; i++)
        {
            // Items that are not BSObject become null entries but keep their position, so menu
            // index i still maps to item i.
            __items.Add(_items[i] as BSObject);
        }
        onMenuClicked(_selection);
    }

    //--------------------------
    // CALLBACKS
    //--------------------------
    protected override void onMenuSelected(int _index)
    {
        m_itemContent.setItem(__items[_index]);
        // __selectedIndex has already been set to _index by onMenuClicked, so the callback gets
        // the object just displayed.
        if(__callbackSelection != null) __callbackSelection(__items[__selectedIndex]);
    }

    public void onItemClicked()
    {
        // Guards against a selection index that falls outside the item list.
        if(__selectedIndex < 0 || __selectedIndex >= __items.Count) return;
        if(__callbackClick != null) __callbackClick(__items[__selectedIndex]);
    }
}
