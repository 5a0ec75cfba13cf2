/*
 * Drives the app's menu bar for the UI controller. Callers open one of the Menu groups with a
 * selected screen, and the controller forwards the request to its BSMenuView. It stores the screen
 * the view reports as selected and returns the bar height so the page can be laid out around it.
 * Clicks travel back from the view through onMenuClicked to the app UI. setView must run before
 * any other member, because every method reaches the view through getView().
 */
using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------------------------------
// BSMenuController : controller managing the app menus
//-------------------------------------------------------------------------------------
public class BSMenuController : ISUIScreenController
{
    /// <summary>
    /// Compared with each BSMenuGroup's m_menu to pick the group to show; None asks for no menu.
    /// </summary>
    public enum Menu
    {
        None = 0,
        Organization,
        Tour,
        Event,			// all athletes events
        EventDivision,
        EventHeat,
        Athlete,
        Main,
        Spot,
		Member
    };
    /// <summary>
    /// Banner state saved by hideBanner for restoreBanner; it is reset to false after each restore,
    /// so a second restore hides the banner.
    /// </summary>
    protected bool __hideBannerToRestore = false;
    protected string __selectedScreen = "";

    public BSMenuController(ISApplication _app, ISUIController _uiCtrl)
        : base(_app, _uiCtrl)
    {
    }

    protected BSAppUI getUICtrl() => __uiCtrl as BSAppUI;

    public override string getScreenCode() => string.Empty;

    public void setView(BSMenuView _view)
    {
        __view = _view;
        __view.init(this);
    }

    protected BSMenuView getView() => __view as BSMenuView;

    public virtual void hideMenu() => getView().hideScreen(false);

    /// <summary>
    /// With None and no _alwaysShow, the bar is hidden, 0 is returned and the stored selection is
    /// left unchanged.
    /// </summary>
    public virtual float openMenu(BSMenuController.Menu _menu, string _selectedScreen, bool _bannerAd = false, bool _alwaysShow = false)
    {
        if (_menu == Menu.None && !_alwaysShow)
        {
            hideMenu();
            return 0.0f;
        }

        __selectedScreen = getView().showMenu(_menu, _selectedScreen, _bannerAd, _alwaysShow);
        return getView().getHeight();
    }

    public void hideBanner()
    {
        __hideBannerToRestore = getView().getBannerVisible();
        getView().showBannerAd(false);
    }

    public void restoreBanner()
    {
        getView().showBannerAd(__hideBannerToRestore);
        __hideBannerToRestore = false;
    }

    public void highlightSelectedScreen(string _screen) => getView().highlightSelectedScreen(_screen);

    public virtual void showMenuItem(string _btnScreenCode, bool _show) => getView().showMenuItem(_btnScreenCode, _show);

	public virtual void showMenuItemNotifications(string _btnScreenCode, int _nb)
	{
		getView().showMenuItemNotifications(_btnScreenCode, _nb);
	}

    public string getSelectedScreen()
    {
        return __selectedScreen;
    }

    /// <summary>
    /// Returns 0 while the view is closed, so callers can always reserve this amount for the menu.
    /// </summary>
    public float getHeight(bool _scaledFromCanvas = false)
    {
       if (getView().isOpen())
            return getView().getHeight(_scaledFromCanvas);
        return 0;
    }

    public void onMenuClicked(string _screenCode) => getUICtrl().showPageFromMenu(_screenCode);
}
