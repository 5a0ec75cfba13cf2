/*
 * Owns the menu bar widget and the menu groups it can display. initView sizes the widget once,
 * adding the top safe-area offset when m_resizeFromSafeArea is set, and hands itself to every
 * group. showMenu activates the group whose m_menu matches and deactivates the rest. showBannerAd
 * resizes the bar to its base height plus a banner height derived from the device ratio and canvas
 * scaler. Item, notification and highlight requests go to the first active group only, and clicks
 * from groups return through onMenuClicked to the controller.
 */
using UnityEngine;
using UnityEngine.UI;

//-------------------------------------------------------------------------------------
// BSMenuView : view for the menu bar
//-------------------------------------------------------------------------------------
public class BSMenuView : ISUIScreenView
{
    public BSMenuGroup[] m_menus;
    public RectTransform m_mainWidget;
    public bool m_resizeFromSafeArea;
    /// <summary>
    /// Base bar height without banner; initView overwrites the inspector value with the widget
    /// height plus safe area, and showBannerAd adds the banner to it.
    /// </summary>
    public float m_menuHeight = 175;
    protected bool __bannerVisible = false;

    protected BSMenuController getCtrl() => __ctrl as BSMenuController;

    protected override void initView()
    {
        base.initView();

        // get the area to remove from the top of the device if necessary, else 0
        float addSafeArea = m_resizeFromSafeArea ? ISUnityUtils.GetDeviceSafeArea().position.y : 0;
        // A negative safe-area position is clamped to 0 so the bar never ends up shorter than its
        // designed height.
        if (addSafeArea < 0) addSafeArea = 0;

        Debug.Log("MENU: Current height = " + m_mainWidget.rect.height);
        Debug.Log("MENU: add margin = " + addSafeArea);
        Debug.Log("MENU: Change height = " + (m_mainWidget.rect.height + addSafeArea));
        m_menuHeight = m_mainWidget.rect.height + addSafeArea;
        m_mainWidget.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_menuHeight);

        for (int i = 0; i < m_menus.Length; i++)
            m_menus[i].setMenuView(this);
    }

    /// <summary>
    /// Only the first active group is updated; when no group is active the call does nothing.
    /// </summary>
    public void showMenuItem(string _btnScreenCode, bool _show)
    {
        for(int i=0;i<m_menus.Length;i++)
        {
            if(m_menus[i].isActive())
            {
                m_menus[i].showMenuItem(_btnScreenCode, _show);
                break;
            }
        }
    }

	public void showMenuItemNotifications(string _btnScreenCode, int _nb)
	{
		for(int i=0;i<m_menus.Length;i++)
		{
			if(m_menus[i].isActive())
			{
				m_menus[i].setMenuNotifications(_btnScreenCode, _nb);
				break;
			}
		}
	}

    /// <summary>
    /// All groups are visited so that every non-matching group gets hidden; if several share the
    /// requested m_menu, each is shown and the last one's selection is returned. With no match and
    /// no _alwaysShow, an error is logged, the screen hidden and "" returned.
    /// </summary>
    public string showMenu(BSMenuController.Menu _menu, string _selectedScreen, bool _bannerAd = false, bool _alwaysShow = false)
    {
        string selectedScreen = "";
        bool bFound = false;
        for(int i=0; i<m_menus.Length; i++)
        {
            if(_menu == m_menus[i].m_menu)
            {
                selectedScreen = m_menus[i].show(_selectedScreen);
                bFound = true;
            }
            else
                m_menus[i].hide();
        }

        if(bFound || _alwaysShow)
        {
            showScreen();
            showBannerAd(_bannerAd);
        }
        else
        {
            Debug.LogError("[MenuView] Can't find menu group: " + _menu);
            hideScreen();
        }
        return selectedScreen;
    }

    public bool getBannerVisible() => __bannerVisible; 

    /// <summary>
    /// The height is rebuilt from m_menuHeight each time instead of added to the current size, so
    /// repeated calls don't stack banners: with 175 and a 70 banner, true gives 245 and false gives
    /// 175 again.
    /// </summary>
    public void showBannerAd(bool _show)
    {
        __bannerVisible = _show;
        if(m_resizeFromSafeArea)
        {
            BSAppUI.GetInstance().showAdBanner(_show);
        }

        // get new banner height in canvas scale: set it to 0 if banner not requested
        float bannerHeight = _show ? getBannerHeight() : 0f;

        // menu total height
        float newHeight = m_menuHeight + bannerHeight;

        Debug.Log("Widget = " + m_menuHeight + ", banner = " + bannerHeight);
        // resize
        m_mainWidget.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, newHeight);
    }

    /// <summary>
    /// Converts a 50dp banner to pixels by dividing by the device y ratio, then to canvas units:
    /// with yRatio 0.5, htPx is 100. With a screen of 2400 against a reference height of 1200, the
    /// scale is 2, giving 50. A margin of 20 (60 on a notched iPhone) then makes 70. Without a
    /// CanvasScaler the pixel value is returned with no margin.
    /// </summary>
    protected float getBannerHeight()
    {
        // get device ratio
        float yRatio = ISUnityUtils.GetDeviceYRatio();
        Rect deviceSpace = ISUnityUtils.GetDeviceSafeArea();

        Vector2 size = deviceSpace.size;

        // banner size should be 50dp.
        float htDP = 50f;

        // convert dp to px
        float htPx = htDP / yRatio;

        Debug.Log("Ad height: " + htDP + "DP, yRatio=" + yRatio + " => " + htPx + "px");
        // convert in scaled units
        CanvasScaler cs = GetComponentInParent<CanvasScaler>();
        if (cs)
        {
            // calculate scale factor: if the canvas scaler is used, convert to 
            // use scaled pixels instead of actual pixels
            float scaleFactor = Screen.height / cs.referenceResolution.y;

            if (scaleFactor > 0)
            {
                htPx /= scaleFactor;
            }
            Debug.Log("Scaler: " + scaleFactor + " => " + htPx + "px");
            htPx += ISUnityUtils.IsDeviceIPhoneWithNotch() ? 60 : 20;   // margin
        }
        return htPx;
    }

    /// <summary>
    /// On iOS, returns 90 for iPad, 32 in LandscapeLeft and 50 otherwise. Elsewhere, returns 32 up
    /// to 400dp, 50 above 400 up to 720, and 90 above 720, so 800 gives 90.
    /// </summary>
    public static float GetSmartAdHeightDP(float _screenHeightDP)
    {
        if(Application.platform == RuntimePlatform.IPhonePlayer)
        {
            if(SystemInfo.deviceModel.Contains("iPad"))
                return 90;// ipad
            else if(Screen.orientation == ScreenOrientation.LandscapeLeft)
                return 32; // iphone
            return 50;
        }
        else
        {
            float htDP = 32; // small banner

            if (_screenHeightDP > 400 && _screenHeightDP <= 720)
            {
                htDP = 50; // medium banner
            }
            else if (_screenHeightDP > 720)
            {
                htDP = 90; // large banner
            }
            return htDP;
        }
    }

    /// <summary>
    /// With _scaledFromCanvas, the canvas-unit height is multiplied by Screen.height over the
    /// reference height, the inverse of getBannerHeight's division: 245 units at scale 2 gives 490.
    /// </summary>
    public float getHeight(bool _scaledFromCanvas = false)
    {
        float rectSize = m_mainWidget.rect.height;
        if (_scaledFromCanvas)
        {
            CanvasScaler cs = base.GetComponentInParent<CanvasScaler>();
            if (cs)
            {
                // calculate scale factor
                float scaleFactor = Screen.height / cs.referenceResolution.y;
                rectSize *= scaleFactor;
            }
        }
        return rectSize;
    }

    /// <summary>
    /// Re-runs show on the first active group, which re-marks the matching button and scrolls to
    /// it.
    /// </summary>
    public void highlightSelectedScreen(string _screen)
    {
        for(int i=0;i<m_menus.Length;i++)
        {
            if(m_menus[i].isActive())
            {
                m_menus[i].show(_screen);
                return;
            }
        }
    }

    public void onMenuClicked(string _screenCode)
    {
        getCtrl().onMenuClicked(_screenCode);
    }
}
