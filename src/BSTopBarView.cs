/*
 * Scene-side part of the top bar: it turns buttons, title, background, separator, submenu and
 * loading indicators on and off, and sends button taps back to its BSTopBarController. initView
 * makes the bar taller by the top safe-area margin and moves the submenu and loading status down
 * to match, so later height queries include that margin. Action buttons are chosen by BtnAction
 * alone. hideActionBtn clears them, initActionBtn turns one on, and the four area handlers report
 * taps with a fixed placement key. Every scene reference is null-checked before use, so a prefab
 * can leave any button unassigned. The exceptions are m_topbar, and the controller in a few tap
 * handlers.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSTopBarView : ISUIScreenView
{
#pragma warning disable 0649
	// ==============================================================
	// VARIABLES
	public BSText m_title;
	public GameObject m_titleBtn;
    public GameObject m_leftArea;
    public GameObject m_rightArea;
    public GameObject m_right2Area;
    public GameObject m_right3Area;
	public GameObject m_btnHelp;
    public GameObject m_btnBack;
    public GameObject m_btnSettings;
    public GameObject m_btnSettingsRight;
    public GameObject m_btnShare;
    public GameObject m_btnAdd;
    public GameObject m_btnDelete;
    public GameObject m_btnRegistration;
    public GameObject m_btnSearch;
    public GameObject m_btnMenu;
    public GameObject m_btnClose;
    public GameObject m_btnApply;
    public GameObject m_btnSignIn;
    public GameObject m_btnNext;
    public GameObject m_btnSkip;
    public GameObject m_iconLoading;
	public BSLoadingStatus m_loadingStatus;

	public RectTransform m_topbar;
	public BSMenuView m_submenuView;
	public GameObject m_separator;

	// Background
	public BSImg m_background;
	// Default background color
	public string m_bakcgroundDefaultColor = "";
	// If _hideSeparator is true, the separator is never shown (contrary to the logic that has it shown whenever there are no menus)
	public bool m_hideSeparator;

#pragma warning restore 0649
    // ==============================================================
    // FUNCTIONS
    protected override void initView()
    {
        base.initView();

		// Add extra space for top safe area
		float safeArea = BSAppUI.GetTopSafeAreaMargin();
		// Grows the bar by the safe-area margin; for example, a 100-unit bar with a 44 margin
		// becomes 144. Because getMenuHeight reads this rect, the margin is counted in the
		// reported height from then on.
		m_topbar.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_topbar.rect.height + safeArea);

		// Move the submenu down if it exists
		if (m_submenuView != null)
		{
			Vector3 pos = m_submenuView.GetComponent<RectTransform>().anchoredPosition3D;
			// Moves the item down by the same margin so it stays below the taller bar; a submenu
			// at y -100 ends at -144.
			pos.y -= safeArea;
			// The 3D position is read but written back to anchoredPosition, which keeps only x and
			// y.
			m_submenuView.GetComponent<RectTransform>().anchoredPosition = pos;
		}

		// Move the loadingStatus down
		if (m_loadingStatus != null)
		{
			Vector3 pos = m_loadingStatus.GetComponent<RectTransform>().anchoredPosition3D;
			pos.y -= safeArea;
			m_loadingStatus.GetComponent<RectTransform>().anchoredPosition = pos;
		}
    }

	public void showMenuItem(string _btnScreenCode, bool _show)
	{
		if (m_submenuView != null)
			m_submenuView.showMenuItem(_btnScreenCode, _show);
	}

	/// <summary>
	/// A null or empty color falls back to m_bakcgroundDefaultColor. Without a background image the
	/// call does nothing.
	/// </summary>
	public void setBackgroundColor(string _color="")
	{
		if (m_background!=null)
		{
			if (string.IsNullOrEmpty(_color))
				_color = m_bakcgroundDefaultColor;
			m_background.setColor(_color);
		}
	}


    public override void init(ISUIScreenController _ctrl)
    {
        base.init(_ctrl);

		// The submenu view is initialised with the same controller as the bar.
		if (m_submenuView!=null)
			m_submenuView.init(_ctrl);
    }

	protected BSTopBarController getCtrl()
	{
		return __ctrl as BSTopBarController;
	}

	public void setTitle(string _trCodeTitle, bool _localize = true)
    {
        if (m_title != null)
        {
            m_title.setText(_trCodeTitle, _localize);
        }
    }

    public void showBtnBack(bool _show)
    {
        if (m_btnBack != null)
        {
            m_btnBack.SetActive(_show);
        }
    }


	public void showBtnHelp(bool _show)
	{
        if (m_btnHelp != null)
        {
            m_btnHelp.SetActive(_show);
        }
    }

    public void initNavigationLeft(bool _showBack = true, bool _showHelp = false)
	{
        showBtnBack(_showBack);
		showBtnHelp(_showHelp);
        
    }

    /// <summary>
    /// Hides every action button and the title button, but leaves back and help alone, since
    /// initNavigationLeft controls those two.
    /// </summary>
    public void hideActionBtn()
    {
		if (m_titleBtn != null)
			m_titleBtn.SetActive(false);
        if (m_btnAdd != null)
            m_btnAdd.SetActive(false);
        if (m_btnDelete != null)
            m_btnDelete.SetActive(false);
        if (m_btnRegistration != null)
            m_btnRegistration.SetActive(false);
        if (m_btnSearch != null)
            m_btnSearch.SetActive(false);
        if (m_btnShare != null)
            m_btnShare.SetActive(false);
        if (m_btnMenu != null)
            m_btnMenu.SetActive(false);
        if (m_btnSettings != null)
            m_btnSettings.SetActive(false);
        if (m_btnSettingsRight != null)
            m_btnSettingsRight.SetActive(false);
		if (m_btnApply != null)
			m_btnApply.SetActive(false);
		if (m_btnSignIn != null)
			m_btnSignIn.SetActive(false);
        if (m_btnNext != null)
            m_btnNext.SetActive(false);
        if (m_btnSkip != null)
            m_btnSkip.SetActive(false);
        if (m_btnClose != null)
            m_btnClose.SetActive(false);
	}


    /// <summary>
    /// Turns on only the button that matches _action and never turns others off, so buttons from
    /// repeated calls add up until hideActionBtn runs. None, or an action whose button is not
    /// assigned, shows nothing. The controller's placement key is not passed here.
    /// </summary>
    public virtual void initActionBtn(BSTopBarController.BtnAction _action)
    {
        if (m_btnAdd != null && _action == BSTopBarController.BtnAction.Add)
        {
            m_btnAdd.SetActive(true);
        }
        if (m_btnDelete != null && _action == BSTopBarController.BtnAction.Delete)
        {
            m_btnDelete.SetActive(true);
        }
        if (m_btnRegistration != null && _action == BSTopBarController.BtnAction.Registration)
        {
            m_btnRegistration.SetActive(true);
        }
        if (m_btnSearch != null && _action == BSTopBarController.BtnAction.Search)
        {
            m_btnSearch.SetActive(true);
        }
        if (m_btnShare != null && _action == BSTopBarController.BtnAction.Share)
        {
            m_btnShare.SetActive(true);
        }
        if (m_btnMenu != null && _action == BSTopBarController.BtnAction.Menu)
        {
            m_btnMenu.SetActive(true);
        }
        if (m_btnSettings != null && _action == BSTopBarController.BtnAction.Settings)
        {
            m_btnSettings.SetActive(true);
        }
        if (m_btnSettingsRight != null && _action == BSTopBarController.BtnAction.SettingsRight)
        {
            m_btnSettingsRight.SetActive(true);
        }
        if (m_btnApply != null && _action == BSTopBarController.BtnAction.Apply)
        {
            m_btnApply.SetActive(true);
        }
		if (m_btnSignIn != null && _action == BSTopBarController.BtnAction.SignIn)
		{
			m_btnSignIn.SetActive(true);
		}
        if (m_btnNext != null && _action == BSTopBarController.BtnAction.Next)
        {
            m_btnNext.SetActive(true);
        }
        if (m_btnSkip != null && _action == BSTopBarController.BtnAction.Skip)
        {
            m_btnSkip.SetActive(true);
        }
        if (m_btnClose != null && _action == BSTopBarController.BtnAction.Close)
        {
            m_btnClose.SetActive(true);
        }
    }


    // ==============================================================
    // Actions
	public void onBtnMenu()
	{
		// Unlike onBtnBack, onBtnHelp and the placement handlers below, these forward to getCtrl
		// without a null check.
		getCtrl().onBtnMenu();
	}

    public void onBtnClose()
	{
		getCtrl().onBtnClose();
	}

    public void onBtnApply()
	{
		getCtrl().onBtnApply();
	}

	public void onBtnSignIn()
	{
		getCtrl().onBtnSignIn();
	}

	public void onBtnShare()
	{
		getCtrl().onBtnShare();
	}
	
    public void onBtnBack()
    {
        // getCtrl is null when no controller was set or it is not a BSTopBarController, and then
        // the tap is ignored.
        if (getCtrl() != null)
		{
            getCtrl().onBtnBack();
		}
    }

    public void onBtnHelp()
    {
        if (getCtrl() != null)
        {
            getCtrl().onBtnHelp();
        }
    }

	public void onRightActionBtn()
    {
        if (getCtrl() != null)
        {
            // Each area handler sends a fixed placement key, and the controller turns it into a
            // callback or a screen.
            getCtrl().onActionBtn(BSTopBarController.PLACEMENT_RIGHT);
        }
    }

    public void onRight2ActionBtn()
    {
        if (getCtrl() != null)
        {
            getCtrl().onActionBtn(BSTopBarController.PLACEMENT_RIGHT_2);
        }
    }

    public void onRight3ActionBtn()
    {
        if (getCtrl() != null)
        {
            getCtrl().onActionBtn(BSTopBarController.PLACEMENT_RIGHT_3);
        }
    }

	public void onLeftActionBtn()
    {
        if (getCtrl() != null)
        {
            getCtrl().onActionBtn(BSTopBarController.PLACEMENT_LEFT);
        }
    }

	// ==============================================================
	// Loading
	protected void showIcons(bool _show=true)
	{
		// Sets the four button areas together, whatever state each was in before.
		if (m_leftArea!=null)
		m_leftArea.SetActive(_show);
		if (m_rightArea!=null)
		m_rightArea.SetActive(_show);
		if (m_right2Area!=null)
		m_right2Area.SetActive(_show);
		if (m_right3Area!=null)
		m_right3Area.SetActive(_show);
	}

    public void showLoading(bool _show = true)
    {
        // While loading, the areas are hidden and the spinner is shown. showLoading(false)
        // reverses both, so an area that was hidden before loading comes back visible.
        showIcons(!_show);

        if (m_iconLoading != null)
            m_iconLoading.SetActive(_show);
    }
    
	public bool showLoadingStatus(float _scrollY)
    {
		// Returns false at once when no loading status object is assigned, without calling show.
		return m_loadingStatus!=null && m_loadingStatus.show(_scrollY);
    }
    public void updateLastUpdate()
    {
		if (m_loadingStatus!=null)
	        m_loadingStatus.updateLastUpdate();
    }

	public float getMenuHeight(bool _addSubMenu)
	{
		// After initView this includes the safe-area margin. For example, a 144 bar plus the
		// submenu's getHeight(false) when _addSubMenu is true and a submenu exists.
		float height = m_topbar.rect.height;
		if (m_submenuView!=null)
		{
			if (_addSubMenu)
				height += m_submenuView.getHeight(false);
		}
		return height;
	}

	public string showMenu(BSMenuController.Menu _menu, string _selectedScreen)
	{
		string screenCode = "";
		if (m_submenuView!=null)
		{
			screenCode = m_submenuView.showMenu(_menu, _selectedScreen, false);
		}
		// The separator is shown only when the submenu returns no screen code, and that includes
		// having no submenu at all.
		showSeparator(string.IsNullOrEmpty(screenCode));
		return screenCode;
	}

	public void hideMenu()
	{
		// Without a submenu nothing changes, not even the separator.
		if (m_submenuView!=null)
		{
			m_submenuView.hideScreen();
			showSeparator(true);
		}
	}


	public void showSeparator(bool _show)
	{
		if (m_separator!=null)
			m_separator.SetActive(_show && !m_hideSeparator);
	}


	public void showTitleBtn(bool _show=true)
	{
		if (m_titleBtn != null)
		{
			m_titleBtn.SetActive(_show);
		}
	}

	public void onTitleBtn()
	{
		// This forwards to the controller without a null check.
		getCtrl().onTitleBtn();
	}
}
