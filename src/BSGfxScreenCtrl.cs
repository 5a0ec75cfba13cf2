/*
 * Drives the operator panel for the graphics screens of the current template. It builds one list
 * widget per screen, tracks the selected screen, and turns button clicks and keyboard shortcuts
 * into show, hide and option changes on the shared BSGfxMgr. Each visibility or option change
 * calls cancelRefresh on the manager before changing state and startRefreshTimer after it. Option
 * editing uses the dropdowns in m_settingsLists, filled for the selected screen and read back into
 * a code-to-value dictionary. setGfxMgr must be called before any method that reaches the manager.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSGfxScreenCtrl : MonoBehaviour {
	public ISUIVerticalLayout m_screens;

	public GameObject m_settingsArea;
	public BSFormField_dropdown[] m_settingsLists;

	public GameObject m_settingsBtnSet;
	public GameObject m_settingsBtnRefresh;

	public BSText m_statusScreen;

	public GameObject m_btnShow;
	public GameObject m_btnHide;
	public GameObject m_btnHideAll;

	/// <summary>
	/// When true, clicking a screen toggles its visibility at once, and templateHasChanged does not
	/// auto-select the first screen.
	/// </summary>
	public bool m_swapVisibilityOnClick = false;

	protected List<BSListItem_gfxScreen>	__screensWidgets = new List<BSListItem_gfxScreen>();

	protected BSGfxMgr						__gfxMgr;

	/// <summary>
	/// The screen the buttons and settings act on; cleared by templateHasChanged and set only
	/// through onScreenClicked.
	/// </summary>
	protected BSGfxScreen					__selectedScreen;

	//--------------------------------------------

	public BSGfxMgr getGfxMgr() {
		return __gfxMgr;
	}

	public void setGfxMgr(BSGfxMgr _mgr) {
		__gfxMgr = _mgr;
	}

	/// <summary>
	/// Empties the layout and the widget list together, so shortcut lookups and status refreshes
	/// see only the new screens; the settings area and action buttons stay hidden until a screen is
	/// selected again.
	/// </summary>
	public void clearList() {
		m_screens.emptyLayout(true);
		__screensWidgets.Clear();

		if(m_settingsArea != null) {
			m_settingsArea.SetActive(false);
		}

		if(m_btnShow != null) {
			m_btnShow.SetActive(false);
		}
		if(m_btnHide != null) {
			m_btnHide.SetActive(false);
		}
		if(m_btnHideAll != null) {
			m_btnHideAll.SetActive(false);
		}

		if(m_statusScreen != null) {
			m_statusScreen.empty();
		}
	}

	public void showScreensList(List<BSGfxScreen> _screens) {
		clearList();

		if(_screens != null) {
			for(int i = 0; i < _screens.Count; i++) {
				addScreenToList(_screens[i]);
			}
		}
	}

	public void templateHasChanged() {
		__selectedScreen = null;
		List<BSGfxScreen> screens = getGfxMgr().getCurrentTemplateScreens();
		showScreensList(screens);

		// The first screen is auto-selected only when clicking does not also toggle visibility;
		// otherwise a template switch would show that screen.
		if(screens != null && screens.Count > 0 && !m_swapVisibilityOnClick) {
			onScreenClicked(screens[0]);
		}
	}

	//--------------------------------------------

	protected void addScreenToList(BSGfxScreen _screen) {
		GameObject item = ISUIController.Instance.createGameObject("list_item_gfx_screen", ISUIController.PrefabType.ListItem, m_screens.gameObject);
		if(item != null) {
			BSListItem_gfxScreen script = item.GetComponent<BSListItem_gfxScreen>();
			if(script != null) {
				m_screens.addItem(item, true);
				script.setItem(_screen);
				// The lambda captures this call's _screen, so each widget reports its own screen.
				script.onClick.AddListener(() => {
					onScreenClicked(_screen);
				});

				// Only items carrying a BSListItem_gfxScreen component are registered with the
				// layout and the widget list.
				__screensWidgets.Add(script);
			}
		}
	}


	//--------------------------------------------

	public void selectScreen(BSGfxScreen _screen) {
		if(_screen == null) {
			return;
		}

		// Widgets compare against the screen index as a string, so each one decides for itself
		// whether it is the selected one.
		string id = "";
		if(_screen != null) {
			id = _screen.getIndex().ToString();
		}

		for(int i = 0; i < __screensWidgets.Count; i++) {
			__screensWidgets[i].setSelected(id);
		}

		refreshScreenActions(_screen);
	}


	//--------------------------------------------
	public void showScreen(BSGfxScreen _screen, bool _show) {
		if(_screen == null) {
			return;
		}

		// The manager changes visibility first, so the widget statuses and buttons refreshed next
		// read the new state.
		getGfxMgr().showScreen(_screen, _show);

		refreshScreenWidgetStatus();

		refreshScreenActions(_screen);
	}

	//--------------------------------------------

	public void onScreenClicked(BSGfxScreen _screen) {
		// The selection is stored before the dropdowns are filled and before any toggle, because
		// swapVisibility and the settings buttons all act on __selectedScreen.
		__selectedScreen = _screen;
		selectScreen(__selectedScreen);

		initOptionSettingsForScreen(__selectedScreen);

		if(m_swapVisibilityOnClick) {
			swapVisibility();
		}
	}

	public void onBtnShow() {
		getGfxMgr().cancelRefresh();

		// Pending dropdown values are applied before the screen is added, so it appears with the
		// chosen options.
		onBtnSettingsSet();

		getGfxMgr().addScreenToDisplay(__selectedScreen);
		showScreen(__selectedScreen, true);

		getGfxMgr().refreshDisplayedScreen();
		getGfxMgr().startRefreshTimer();
	}

	public void onBtnHide() {
		getGfxMgr().cancelRefresh();

		getGfxMgr().removeScreenToDisplay(__selectedScreen);
		showScreen(__selectedScreen, false);

		getGfxMgr().startRefreshTimer();
	}

	public void onBtnHideAll() {
		getGfxMgr().cancelRefresh();

		getGfxMgr().hideAll();
		refreshScreenWidgetStatus();

		getGfxMgr().startRefreshTimer();
	}

	/// <summary>
	/// Hides every screen and then shows the selected one, leaving it as the only visible screen.
	/// </summary>
	public void onBtnShowOnly() {
		onBtnHideAll();
		onBtnShow();
	}

	

	public void swapVisibility() {
		// Uses the manager's view of visibility: a hidden screen becomes the only one shown, and a
		// visible one is hidden.
		if(!getGfxMgr().isScreenVisible(__selectedScreen)) {
			onBtnShowOnly();
			return;
		}

		onBtnHide();
	}

	//--------------------------------------------

	protected void refreshScreenWidgetStatus() {
		for(int i = 0; i < __screensWidgets.Count; i++) {
			__screensWidgets[i].updateStatus();
		}
	}

	protected void refreshScreenActions(BSGfxScreen _screen) {
		if(_screen == null) {
			return;
		}

		bool visible = false;
		if(_screen != null) {
			visible = _screen.isVisible();
		}

		if(m_btnShow != null) {
			m_btnShow.SetActive(!visible);
		}

		if(m_btnHide != null) {
			m_btnHide.SetActive(visible);
		}

		if(m_btnHideAll != null) {
			// Hide all is offered only while the manager reports at least one displayed screen.
			int nb = getGfxMgr().getNbDisplayedScreens();
			m_btnHideAll.SetActive(nb > 0);

		}
	}

	//--------------------------------------------

	public void onBtnSettingsSet() {
		if(__selectedScreen == null) {
			return;
		}


		Dictionary<string, string> values = getSettingsValues();
		// Nothing is sent when no dropdown is active, so a screen without editable options never
		// triggers a refresh here.
		if(values.Count > 0) {
			getGfxMgr().cancelRefresh();

			__selectedScreen.setOptions(values);

			getGfxMgr().refreshDisplayedScreen();
			getGfxMgr().startRefreshTimer();
		}
	}

	public void onBtnRefreshSettings() {
		if(__selectedScreen != null) {
			initOptionSettingsForScreen(__selectedScreen);
		}
	}

	//--------------------------------------------
	public void hideSettingsLists() {
		// Every dropdown is hidden, but m_settingsArea keeps its current state; initSettingsList
		// shows it again when a list is filled.
		for(int j = 0; j < m_settingsLists.Length; j++) {
			m_settingsLists[j].gameObject.SetActive(false);
		}
		if(m_settingsBtnSet != null) {
			m_settingsBtnSet.SetActive(false);
		}
		if(m_settingsBtnRefresh != null) {
			m_settingsBtnRefresh.SetActive(false);
		}
	}

	public void initSettingsList(int _index, string _code, string _value, Dictionary<string, string> _options) {
		// Indexes beyond the available dropdowns are ignored, so a screen with more editable
		// options than m_settingsLists shows only the first ones.
		if(_index < 0 || _index >= m_settingsLists.Length) {
			return;
		}

		if(m_settingsArea != null) {
			m_settingsArea.SetActive(true);
		}
		m_settingsLists[_index].gameObject.SetActive(true);
		if(m_settingsBtnSet != null) {
			m_settingsBtnSet.SetActive(true);
		}
		if(m_settingsBtnRefresh != null) {
			m_settingsBtnRefresh.SetActive(true);
		}


		m_settingsLists[_index].m_code = _code;
		// The label is a text key built from the option code, e.g. code X gives
		// judge_gfx_settings_lbl_X.
		m_settingsLists[_index].setText("judge_gfx_settings_lbl_" + _code	, true);

		m_settingsLists[_index].initOptions(_options);
		m_settingsLists[_index].setValue(_value);
	}

	public Dictionary<string, string> getSettingsValues() {
		Dictionary<string, string> result = new Dictionary<string, string>();

		for(int j = 0; j < m_settingsLists.Length; j++) {
			// Only active dropdowns are read, so lists left hidden by initOptionSettingsForScreen
			// are excluded; two active lists with the same code would make Dictionary.Add throw.
			if(m_settingsLists[j].gameObject.activeSelf) {
				string code = m_settingsLists[j].m_code;
				string val = m_settingsLists[j].getValue();
				result.Add(code, val);
			}
		}

		return result;
	}

	protected void initOptionSettingsForScreen(BSGfxScreen _screen) {
		hideSettingsLists();

		// Dropdowns are filled from index 0, one per option with more than one available value;
		// options with zero or one value get no list and use up no index.
		List<string> optionsToEdit = _screen.getOptionsToEdit();

		int _index = 0;
		for(int i = 0; i < optionsToEdit.Count; i++) {
			Dictionary<string, string> options = getGfxMgr().getAvailableValuesForOption(optionsToEdit[i]);
			if(options.Count > 1) {
				string value	= _screen.getOption(optionsToEdit[i]);
				string first	= ISUtils.GetAt(options, 0);
				// When the screen has no value and the first entry is empty, the second entry is
				// preselected; options.Count > 1 guarantees that it exists.
				if(ISString.IsEmpty(value) && ISString.IsEmpty(first)) {
					value = ISUtils.GetAt(options, 1);
				}

				initSettingsList(_index, optionsToEdit[i], value, options);
				_index++;
			}
		}
	}

	//--------------------------------------------
	// Shortcuts
	protected BSGfxScreen findScreenFromShortcut() {
		// Screens are checked in list order, and the first whose shortcut or alias was released
		// this frame wins.
		for(int i = 0; i < __screensWidgets.Count; i++) {
			if(__screensWidgets[i] != null) {
				BSGfxScreen screen = __screensWidgets[i].getScreen();
				if(screen != null) {
					KeyCode key = screen.m_shortcut;

					if(Input.GetKeyUp(key)) {
						return screen;
					}

					key = getAdditionalShortCut(key);
					if(key != KeyCode.None) {
						if(Input.GetKeyUp(key)) {
							return screen;
						}
					}
				}
			}
		}

		return null;
	}

	/// <summary>
	/// Maps keypad keys to a main-keyboard alias so either key triggers the same screen; Keypad0
	/// maps to A rather than Alpha0, and any other key has no alias.
	/// </summary>
	protected KeyCode getAdditionalShortCut(KeyCode _key) {
		if(_key == KeyCode.Keypad0) {
			return KeyCode.A;
		}
		if(_key == KeyCode.Keypad1) {
			return KeyCode.Alpha1;
		}
		if(_key == KeyCode.Keypad2) {
			return KeyCode.Alpha2;
		}
		if(_key == KeyCode.Keypad3) {
			return KeyCode.Alpha3;
		}
		if(_key == KeyCode.Keypad4) {
			return KeyCode.Alpha4;
		}
		if(_key == KeyCode.Keypad5) {
			return KeyCode.Alpha5;
		}
		if(_key == KeyCode.Keypad6) {
			return KeyCode.Alpha6;
		}
		if(_key == KeyCode.Keypad7) {
			return KeyCode.Alpha7;
		}
		if(_key == KeyCode.Keypad8) {
			return KeyCode.Alpha8;
		}
		if(_key == KeyCode.Keypad9) {
			return KeyCode.Alpha9;
		}

		if(_key == KeyCode.KeypadPlus) {
			return KeyCode.Plus;
		}
		if(_key == KeyCode.KeypadEquals) {
			return KeyCode.Equals;
		}
		if(_key == KeyCode.KeypadMinus) {
			return KeyCode.Minus;
		}
		if(_key == KeyCode.KeypadPeriod) {
			return KeyCode.Period;
		}

		return KeyCode.None;
	}

	/// <summary>
	/// Expected to run every frame, since Input.GetKeyUp is true only in the frame the key is
	/// released. A screen shortcut takes precedence over Space, which toggles visibility, and over
	/// Return or keypad Enter, which apply the settings.
	/// </summary>
	public void checkShortcut() {
		BSGfxScreen	screen = findScreenFromShortcut();
		if(screen != null) {
			onScreenClicked(screen);
		} else {
			if(Input.GetKeyUp(KeyCode.Space)) {
				swapVisibility();
			} else if(Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter)) {
				onBtnSettingsSet();
			}
		}
	}

	public void refreshScreenStatus() {
		if(m_statusScreen == null) {
			return;
		}

		// When the manager reports a bad screen, the selected screen is hidden before the error
		// text is shown.
		if(getGfxMgr().isScreenGood()) {
			m_statusScreen.empty();
		} else {
			onBtnHide();
			m_statusScreen.setText("judge_gfx_status_screen_error", true);
		}
	}
}
