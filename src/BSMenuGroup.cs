/*
 * Holds the buttons of one menu screen, identified by m_menu, and relays their clicks to the
 * BSMenuView given through setMenuView. Awake links each button's click to its screen code and
 * registers the button with the optional vertical layout. show activates the group, marks the
 * button matching the requested screen, scrolls to it and returns the current selection.
 * Visibility and notification changes look buttons up by screen code.
 */
using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------------------------------
// BSMenuGroup : menu settings for each menu screen
//-------------------------------------------------------------------------------------
public class BSMenuGroup : MonoBehaviour
{
    public BSMenuController.Menu m_menu;
    public BSMenuButton[] m_buttons;
    public ISUIVerticalLayout m_layout;
    protected BSMenuView __view;

    protected void Awake()
    {
        for (int i = 0; i < m_buttons.Length; i++)
        {
            // The code is copied into a per-iteration local so each lambda keeps its own button's
            // code instead of reading the shared loop index later.
            string code = m_buttons[i].m_screenCode;
            m_buttons[i].onClick.AddListener(()
                => onMenuClicked(code));

            if (m_layout != null)
            {
                m_layout.addItem(m_buttons[i].gameObject);
            }
        }
    }

    public void setMenuView(BSMenuView _view)
    {
        __view = _view;
    }

    /// <summary>
    /// Every button is offered the screen code; when no button's setSelected returns true, the
    /// previous selection is returned unchanged and no scrolling happens.
    /// </summary>
    public string show(string _selectedScreen)
    {
        gameObject.SetActive(true);
        BSMenuButton foundMenu = null;
        for (int i = 0; i < m_buttons.Length; i++)
        {
            if (m_buttons[i].setSelected(_selectedScreen))
                foundMenu = m_buttons[i];
        }

        if(foundMenu != null)
        {
            __currentSelection = _selectedScreen;
            // reset the scroll bar to point to the selected item
            if (m_layout != null)
                m_layout.makeItemVisible(foundMenu);
        }

        return __currentSelection;
    }

    public void setMenuNotifications(string _screen, int _nb)
    {
        BSMenuButton m = findMenu(_screen);

        if(m != null)
            m.setNotifications(_nb);
    }

    /// <summary>
    /// Last screen code matched in show, starting empty, so a group that never matched returns "".
    /// </summary>
    protected string __currentSelection = "";

    /// <summary>
    /// Hiding or showing a button changes the list, so the layout repositions its items; unknown
    /// codes are ignored.
    /// </summary>
    public void showMenuItem(string _screen, bool _show)
    {
        BSMenuButton m = findMenu(_screen);

        if(m != null)
        {
            m.gameObject.SetActive(_show);

            // reset the scroll bar to point to the selected item
            if (m_layout != null)
                m_layout.repositionItems();
        }
    }

	/// <summary>
	/// Exact, case-sensitive match on m_screenCode; the first match wins and null means no such
	/// button.
	/// </summary>
	protected BSMenuButton findMenu(string _screen)
	{
		for(int i=0;i<m_buttons.Length;i++)
		{
			if (m_buttons[i].m_screenCode == _screen)
				return m_buttons[i];
		}

		return null;
	}

    public bool isActive()
    {
        return gameObject.activeSelf;
    }

    public void hide()
    {
        gameObject.SetActive(false);
    }

    /// <summary>
    /// Needs setMenuView first, which BSMenuView.initView calls for every group.
    /// </summary>
    public void onMenuClicked(string _screenCode)
    {
        __view.onMenuClicked(_screenCode);
    }

}
