/*
 * Manages the chrome around a page view: the top bar, the top and bottom menus, and the sub-menu.
 * The view holds a single menu, and its m_menuBottom flag decides whether that menu goes to the
 * top bar or to the bottom, with the other position set to None. initHeaders shows the top bar and
 * both menus, passes the margins they return to the view's resizeContent, and then restores the
 * sub-menu selection.
 */
using UnityEngine;

public abstract class BSAppScreenPageCtrl : ISUIScreenController
{
    /// <summary>
    /// Current sub-menu code. It persists across initHeaders calls that pass no selection, so a
    /// rebuilt page keeps its tab.
    /// </summary>
    protected string __selectedMenu = "";

    public BSAppScreenPageCtrl(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {

    }

    #region Getters / Setters
    protected BSAppUI getUICtrl()
    {
        return __uiCtrl as BSAppUI;
    }
    protected BSApp getApp()
    {
        return __app as BSApp;
    }
    protected BSAppScreenPageView getView()
    {
        return __view as BSAppScreenPageView ;
    }
    #endregion

    #region Loading
    /// <summary>
    /// Popup layout: hides the bottom menu, forces a titled top bar with no menu in it, and resizes
    /// the content with a bottom margin of 0 and whatever top margin the top bar reports. Unlike
    /// initHeaders, it does not check isViewInit.
    /// </summary>
    protected void initHeadersAsPopup()
    {
        getUICtrl().hideMenu();
        string title = getTopbarTitle();
        getUICtrl().showTopBar(title, true);
        float topMargin = getUICtrl().showMenuInTopBar(BSMenuController.Menu.None, getScreenCode());
        getView().resizeContent(0f, topMargin);
    }
    public virtual void initAdditionalTopBarActions()
    {

    }
    /// <summary>
    /// Exactly one of getMenuTop and getMenuBottom returns the view's menu. For example, when
    /// m_menuBottom is true, the top gets None and the bottom gets m_menu.
    /// </summary>
    protected virtual BSMenuController.Menu getMenuTop()
    {
        if (getView().m_menuBottom)
        {
            return BSMenuController.Menu.None;
        }

        return getView().m_menu;
    }
    protected virtual BSMenuController.Menu getMenuBottom()
    {
        if (!getView().m_menuBottom)
        {
            return BSMenuController.Menu.None;
        }

        return getView().m_menu;
    }
    /// <summary>
    /// Does nothing before the view is initialised. The margins must be measured from both menus
    /// before resizeContent, so the content fits between them.
    /// </summary>
    protected void initHeaders(string _subMenuSelection = "")
    {
        if(!isViewInit())
        {
            return;
        }

        // Activate topbar
        if(!useTopbar())
        {
            getUICtrl().hideTopBar();
        }
        else
        {
            string title = getTopbarTitle();
            getUICtrl().showTopBar(title, true);
        }

        BSMenuController.Menu menuTop = getMenuTop();
        BSMenuController.Menu menuBottom = getMenuBottom();
        float topMargin = 0f;
        float bottomMargin = 0f;

        // Update menu
        topMargin = getUICtrl().showMenuInTopBar(menuTop, getScreenCode());
        bottomMargin = getUICtrl().showMenu(menuBottom, getScreenCode(), getView().m_showBannerAd);
        Debug.Log("Resize screen content: top margin=" + topMargin + ", bottom margin=" + bottomMargin);
        getView().resizeContent(bottomMargin, topMargin);

        // Init submenu
        if (!ISString.IsEmpty(_subMenuSelection))
        {
            __selectedMenu = _subMenuSelection;
        }
        getView().initSubMenu(__selectedMenu);
    }
    #endregion

    #region Top bar
    public bool useTopbar()
    {
        return isViewInit() && getView().m_topBar;
    }
    public virtual string getTopbarTitle()
    {
        if (isViewInit())
        {
            return getView().m_screenTitle;
        }
        return "";
    }
    #endregion

    #region Submenu
    /// <summary>
    /// Clicking the tab that is already selected returns early, so selectSubMenu is not run again
    /// for it.
    /// </summary>
    public virtual void subMenuClicked(string _code)
    {
        if(_code == __selectedMenu)
        {
            return;
        }
        __selectedMenu = _code;
        getView().selectSubMenu(__selectedMenu);
    }
    #endregion
}
