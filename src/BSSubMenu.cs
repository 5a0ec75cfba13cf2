/*
 * Displays a list of BSMenuButtons taken from the inspector or built at runtime from code and
 * title pairs. Clicks are reported through one callback instead of a menu view. __realButtons
 * tracks the buttons currently in use: Awake fills it from m_buttons, empty clears it and setItems
 * refills it. Each runtime item comes from the btn_menu widget prefab. select, findMenu and
 * setMenuTitle all search that list by screen code.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Events;

//-------------------------------------------------------------------------------------
// BSSubMenu : object to display a set of menu
//-------------------------------------------------------------------------------------
public class BSSubMenu : MonoBehaviour
{
    public BSMenuButton[] m_buttons;
    public ISUIVerticalLayout m_layout;
    protected System.Action<string> __callback;
    /// <summary>
    /// Null slots in m_buttons are skipped. The layout spacing is then forced to 50, replacing
    /// whatever value it had.
    /// </summary>
    public void Awake()
    {
        for (int i = 0; i < m_buttons.Length; i++)
        {
            if (m_buttons[i] != null)
            {
                if (m_layout != null)
                    m_layout.addItem(m_buttons[i].GetComponent<RectTransform>());

                __realButtons.Add(m_buttons[i]);
                string code = m_buttons[i].m_screenCode;
                m_buttons[i].onClick.AddListener(()
                    => onMenuClicked(code));
            }
        }

        if(m_layout)
        {
            m_layout.m_Spacing = 50;
        }
    }

    /// <summary>
    /// Clears the tracking list; removal of button objects is left to the layout's emptyLayout, so
    /// without a layout the old buttons are only dropped from the list.
    /// </summary>
    public void empty()
    {
        if (m_layout != null)
            m_layout.emptyLayout();
        __realButtons.Clear();
    }

    /// <summary>
    /// Replaces every item. Entries are added in dictionary enumeration order, and each key becomes
    /// the code passed to the callback when its button is clicked.
    /// </summary>
    public void setItems(Dictionary<string, string> _items, bool _translate = true)
    {
        empty();

        foreach(KeyValuePair<string,string> entry in _items)
        {
            addMenuItem(entry.Key, entry.Value, _translate);
        }
    }

    /// <summary>
    /// When prefab creation returns null, nothing is added. Otherwise the new button starts
    /// unselected through setSelected(""), and its click handler captures the _code parameter of
    /// this call.
    /// </summary>
    public void addMenuItem(string _code, string _title, bool _translate = true)
    {
        // instantiate a new game object
        GameObject button = null;

        GameObject parent = m_layout == null ? null : m_layout.gameObject;
        // create a new instance from the prefab provided
        button = ISUIController.Instance.createGameObject("btn_menu",
            ISUIController.PrefabType.Widget , parent);

        if (button != null)
        {
            if (m_layout != null)
                m_layout.addItem(button.GetComponent<RectTransform>());
            BSMenuButton butComp = button.GetComponent<BSMenuButton>();
            butComp.m_screenCode = _code;
            butComp.setText(_title, _translate);
            butComp.setSelected("");

            __realButtons.Add(butComp);

            butComp.onClick.AddListener(()
                            => onMenuClicked(_code));
        }
    }

    public void setCallback(System.Action<string> _callback) => __callback = _callback;

    protected List<BSMenuButton> __realButtons = new List<BSMenuButton>();

    /// <summary>
    /// Every button is updated, so a previous selection is cleared when another code is chosen.
    /// With duplicate codes, the last match is the one scrolled into view. Returns false when no
    /// button accepts the code.
    /// </summary>
    public bool select(string _code)
    {
        BSMenuButton foundMenu = null;
        for (int i = 0; i < __realButtons.Count; i++)
        {
            if (__realButtons[i].setSelected(_code))
                foundMenu = __realButtons[i];
        }

        if (foundMenu != null)
        {
            // reset the scroll bar to point to the selected item
            if (m_layout != null)
                m_layout.makeItemVisible(foundMenu);
        }

        return (foundMenu != null);
    }

    protected BSMenuButton findMenu(string _code)
    {
        for (int i = 0; i < __realButtons.Count; i++)
        {
            if (__realButtons[i].m_screenCode == _code)
                return __realButtons[i];
        }

        return null;
    }

    /// <summary>
    /// Unknown codes are ignored; _translate is passed through to the button's setText.
    /// </summary>
    public void setMenuTitle(string _code, string _txt, bool _translate = true)
    {
        BSMenuButton m = findMenu(_code);
        if (m != null)
            m.setText(_txt, _translate);
    }

    /// <summary>
    /// Clicks before setCallback, or after a null callback is set, are ignored.
    /// </summary>
    public void onMenuClicked(string _code)
    {
        if (__callback != null)
            __callback(_code);
    }
}
