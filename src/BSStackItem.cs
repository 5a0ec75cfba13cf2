/*
 * The base for a panel driven by a submenu. initMenu registers one menu entry per label, keyed by
 * its index as a string. onMenuClicked parses that key back, ignores values outside the entry
 * count, stores the selection, highlights it and hands the index to the subclass through
 * onMenuSelected. onSizeChanged lets containers react when a subclass resizes the panel.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;
using UnityEngine.EventSystems;

public abstract class BSStackItem : MonoBehaviour
{
    //--------------------------
    // PUBLIC MEMBERS
    //--------------------------
    public BSSubMenu m_menu;
    //--------------------------
    // PROTECTED MEMBERS
    //--------------------------
    protected List<string> __menu = new List<string>();
    /// <summary>
    /// The index of the last accepted menu choice, which subclasses read to find the active
    /// content.
    /// </summary>
    protected int __selectedIndex = 0;

    public event Action onSizeChanged;

    protected void callSizeChanged()
    {
        if(onSizeChanged != null) onSizeChanged();
    }
    //--------------------------
    // METHODS
    //--------------------------
    protected void initMenu(List<string> _menu, bool _translate = true)
    {
        __menu.Clear();
        m_menu.setCallback(onMenuClicked);
        for(int i = 0; i < _menu.Count; i++)
        {
            __menu.Add(_menu[i]);
            // Entry ids are index strings, for example the third label gets "2", which
            // onMenuClicked parses back into a position.
            m_menu.addMenuItem(i.ToString(), _menu[i], _translate);
        }
    }

    //--------------------------
    // CALLBACKS
    //--------------------------
    public virtual void onMenuClicked(string _index)
    {
        // Keys that parse to a negative number or to one at or past the label count are ignored.
        // For example, "5" with three entries changes nothing.
        int numRivalIndex = ISString.ParseInt(_index);
        if(__menu == null) return;
        if(numRivalIndex < 0) return;
        if(numRivalIndex >= __menu.Count) return;

        __selectedIndex = numRivalIndex;
        // The original key is passed to select, since it matches the id the entry was registered
        // with.
        m_menu.select(_index);

        onMenuSelected(__selectedIndex);
    }

    protected abstract void onMenuSelected(int _index);
}
