/*
 * Holds the top bar's action state per placement key and passes display requests on to a
 * BSTopBarView. open clears that state and resets the bar, so screens register their buttons after
 * calling it. Callers register either a callback or a target screen with params for a placement
 * string. When the view reports a tap for a placement, onActionBtn runs the callback if one exists
 * and otherwise opens the stored screen. Back, help, menu, close, apply, sign-in and share taps go
 * to the UI controller. The title button keeps its own callback in __actionTitleBtn.
 */
using UnityEngine;
using System.Collections.Generic;


/**
 * Display properties:
 * background color, padding top, margin top, 
 * Title x and y (both left and center aligned)
 * @see BSTopBarView
 */
public class BSTopBarController : BSMenuController
{
	public const string PLACEMENT_LEFT = "left";
	public const string PLACEMENT_RIGHT = "right";
	public const string PLACEMENT_APPLY = "apply";
	public const string PLACEMENT_SHARE = "share";
	public const string PLACEMENT_RIGHT_2 = "right2";
	public const string PLACEMENT_RIGHT_3 = "right3";

	protected System.Action __actionTitleBtn;
	/// <summary>
	/// Callbacks keyed by placement. When a placement has one, onActionBtn uses it and ignores any
	/// screen stored for that placement in __actionScreens.
	/// </summary>
	protected Dictionary<string, System.Action> __actionCallbacks = new Dictionary<string, System.Action>();
	protected Dictionary<string, string> __actionScreens = new Dictionary<string, string>();
	/// <summary>
	/// Screen params keyed by placement, written by setAction together with __actionScreens. A
	/// stored value may be null.
	/// </summary>
	protected Dictionary<string, Dictionary<string, object>> __actionParams = new Dictionary<string, Dictionary<string, object>>();

    public enum BtnAction { None, Add, Delete, Registration, Menu, Settings, SettingsRight, Close, Apply, SignIn, Next, Skip, Search, Share }

    public BSTopBarController(ISApplication _app, ISUIController _uiCtrl) : base(_app, _uiCtrl)
    {
    }

	public void setView(BSTopBarView _view)
	{
		__view = _view;
		__view.init(this);
	}

	protected BSTopBarView getView()
	{
		return __view as BSTopBarView;
	}

	/// <summary>
	/// All three placement maps are cleared first, so actions from the previous screen do not carry
	/// over. hideActionBtn also deactivates every action button, so callers must call initActionBtn
	/// after open. An empty title keeps the current one.
	/// </summary>
	public void open(string _trCodeTitle, bool _showBack=true, bool _localize=true, bool _showHelp=false)
	{
		__actionCallbacks.Clear();
		__actionScreens.Clear();
		__actionParams.Clear();
		hideLoading();
		showLoadingStatus(0);

		getView().setBackgroundColor();
		// If _trCodeTitle is "", use whatever the title was
		if (_trCodeTitle != "")
			getView().setTitle(_trCodeTitle, _localize);

		getView().initNavigationLeft(_showBack, _showHelp);

		hideActionBtn();

		getView().showScreen();
	}

	public void setBackgroundColor(string _color)
	{
		getView().setBackgroundColor(_color);
	}

    /// <summary>
    /// Returns the height the content must leave free. With Menu.None this is only the bar, through
    /// getMenuHeight(false); otherwise it is the bar plus the submenu.
    /// </summary>
    public override float openMenu(Menu _menu, string _selectedScreen, bool _bannerAd = false, bool _alwaysShow=false)
    {
		if (_menu == Menu.None)
			getView().hideMenu();
		else
			getView().showMenu(_menu, _selectedScreen);
		return getMenuHeight(_menu != Menu.None);
    }

	public override void showMenuItem(string _btnScreenCode, bool _show)
	{
		getView().showMenuItem(_btnScreenCode, _show);
	}

	public virtual float getMenuHeight(bool _addSubMenu=true)
	{
		return getView().getMenuHeight(_addSubMenu);
	}

    public void showBtnBack(bool _show)
    {
        getView().showBtnBack(_show);
    }

	public void showBtnHelp(bool _show)
    {
        getView().showBtnHelp(_show);
    }


    public void setTitle(string _text, bool _localize = true)
    {
		if (_text != "")
        {
            getView().setTitle(_text, _localize);
        }
    }


	/// <summary>
	/// Both branches keep one entry per placement, so a later call for the same placement replaces
	/// the earlier callback.
	/// </summary>
	protected void setActionCallback(string _placement, System.Action _callback)
	{
		if (!__actionCallbacks.ContainsKey(_placement))
			__actionCallbacks.Add(_placement, _callback);
		else
			__actionCallbacks[_placement] = _callback;
	}

	/// <summary>
	/// Screen and params are stored under the same key and both are replaced. Passing null params
	/// overwrites params from an earlier call.
	/// </summary>
	protected void setAction(string _placement, string _screen, Dictionary<string, object> _params=null)
	{
		if (!__actionScreens.ContainsKey(_placement))
			__actionScreens.Add(_placement, _screen);
		else
			__actionScreens[_placement] = _screen;
		if (!__actionParams.ContainsKey(_placement))
			__actionParams.Add(_placement, _params);
		else
			__actionParams[_placement] = _params;
	}

    public void hideActionBtn()
    {
        getView().hideActionBtn();
    }

	/** Legacy function, uses 'right' if _isRight is true, and 'left' if _isRight is false. */
	public void initActionBtn(BtnAction _action, string _screen = "", bool _isRight=true, Dictionary<string, object> _params=null)
	{
		// true maps to PLACEMENT_RIGHT and false maps to PLACEMENT_LEFT.
		initActionBtn(_action, _screen, _isRight ? PLACEMENT_RIGHT : PLACEMENT_LEFT, _params);
	}

    /// <summary>
    /// The target is recorded even if the view is not initialised yet; only showing the button
    /// waits on isViewInit. onBtnApply and onBtnShare read only the PLACEMENT_APPLY and
    /// PLACEMENT_SHARE keys, so pass those placements to give them a screen.
    /// </summary>
    public void initActionBtn(BtnAction _action, string _screen = "", string _placement=PLACEMENT_RIGHT, Dictionary<string, object> _params=null)
    {
		setAction(_placement, _screen, _params);
        if (isViewInit())
		{
            getView().initActionBtn(_action);
		}
    }

	/// <summary>
	/// This leaves __actionScreens unchanged, but onActionBtn checks callbacks first, so the
	/// callback wins for this placement.
	/// </summary>
	public void initActionBtnWithCallback(BtnAction _action, System.Action _callback, string _placement=PLACEMENT_RIGHT)
	{
		setActionCallback(_placement, _callback);
		if (isViewInit())
		{
            getView().initActionBtn(_action);
		}
	}


    // ==============================================================
    // Actions
    public void onBtnBack()
    {
        __uiCtrl.gotoPreviousScreen();
    }

	public void onBtnHelp()
	{
        __uiCtrl.openHelp();
	}

    public void onBtnMenu()
    {
        getUICtrl().onTopBarMenu();
    }

    public void onBtnClose()
    {
        getUICtrl().onTopBarClose();
    }

    public void onBtnApply()
    {
		// If nothing is registered under PLACEMENT_APPLY, an empty screen code is passed on.
		string screen = __actionScreens.ContainsKey(PLACEMENT_APPLY) ? __actionScreens[PLACEMENT_APPLY] : "";
        getUICtrl().onTopBarApply(screen);
    }

    public void onBtnSignIn()
    {
        getUICtrl().showPage_signIn();
    }

	public void onBtnShare()
	{
		string screen = __actionScreens.ContainsKey(PLACEMENT_SHARE) ? __actionScreens[PLACEMENT_SHARE] : "";
		getUICtrl().onTopBarShare(screen);
	}

	public void onActionBtn(string _placement)
	{
		if (__actionCallbacks.ContainsKey(_placement))
		{
			// The callback is handed to ISEventProcessor.QueueEvent instead of being invoked here.
			ISEventProcessor.QueueEvent(__actionCallbacks[_placement]);
		}
		else
		{
			// With no callback, a placement that has no registered screen still reaches showScreen
			// with "" and null params.
			string screen = __actionScreens.ContainsKey(_placement) ? __actionScreens[_placement] : "";
			Dictionary<string, object> screenParams = __actionParams.ContainsKey(_placement) ? __actionParams[_placement] : null;
			getUICtrl().showScreen(screen, screenParams);
		}
	}


	// ==============================================================
	// Loading
	public void showLoading()
    {
        if (isViewInit())
			getView().showLoading();
    }

    public void hideLoading()
    {
        if (isViewInit())
			getView().showLoading(false);
    }
    
    public bool showLoadingStatus(float _scrollY)
    {
		return getView().showLoadingStatus(_scrollY);
    }
    public void updateLastUpdate()
    {
        getView().updateLastUpdate();
    }


	public void showSeparator(bool _show)
	{
		getView().showSeparator(_show);
	}


	public void showTitleBtn(System.Action _callback)
	{
		__actionTitleBtn = _callback;
		getView().showTitleBtn();
	}

	public void onTitleBtn()
	{
		// Does nothing until showTitleBtn has stored a callback. open does not clear this
		// callback, although hideActionBtn hides the title button.
		if (__actionTitleBtn!=null)
			__actionTitleBtn();
	}
}
