/*
 * Base for app screen views with flags for a top bar, bottom menu and banner ad, a main content
 * rect and an optional sub menu. Every sub menu method does nothing when m_subMenu is unset.
 * initSubMenu registers onSubMenuClicked as the sub menu callback, which passes clicks on to the
 * page controller.
 */
using System.Collections.Generic;

/// <summary>
/// A view to add into the main menu with the standard UI:
/// - a menu including back & home that can be disabled (useful for popups UI)
/// - an optional top bar
/// - an optional sub menu if defined
/// </summary>
public abstract class BSAppScreenPageView : ISUIScreenView {

    public bool m_topBar = true;
    public string m_screenTitle;
    public bool m_menuBottom = true;
    public BSMenuController.Menu m_menu;
    public bool m_showBannerAd;
    public UnityEngine.RectTransform m_mainContent;
    public BSSubMenu m_subMenu;

    /// <summary>
    /// Sub menu clicks reach the controller only after this has registered the callback.
    /// </summary>
    public void initSubMenu(string _selection) {
        if (m_subMenu != null) {
            m_subMenu.setCallback(onSubMenuClicked);
            m_subMenu.select(_selection);
        }
    }

    protected BSAppScreenPageCtrl getCtrl() {
        return __ctrl as BSAppScreenPageCtrl;
    }

    public BSAppUI getUICtrl() {
        return __uiCtrl as BSAppUI;
    }


    // SUB MENU //

    public void resizeContent(float _heightBottom, float _heightTop) {
        // -1 leaves that edge unchanged. The top height becomes a negative offsetMax.y and the
        // bottom height becomes offsetMin.y. For example, resizeContent(50, 80) insets the content
        // 80 from the top and 50 from the bottom.
        if (m_mainContent != null) {
            if (_heightTop != -1) {
                m_mainContent.offsetMax = new UnityEngine.Vector2(m_mainContent.offsetMax.x,-_heightTop);
            }
            if (_heightBottom != -1) {
                m_mainContent.offsetMin = new UnityEngine.Vector2(m_mainContent.offsetMin.x,_heightBottom);
            }
        }
    }

    /// <summary>
    /// Unlike resizeContent, this has no null check on m_mainContent.
    /// </summary>
    protected float getContentHeight() {
        return m_mainContent.rect.height;
    }

    public void emptySubMenu() {
        if (m_subMenu != null) {
            m_subMenu.empty();
        }
    }

    public void addSubMenuItem(string _code, string _title, bool _translate = true) {
        if (m_subMenu != null) {
            m_subMenu.addMenuItem(_code, _title, _translate);
        }
    }

    /// <summary>
    /// Replaces every entry. Keys are codes and values are titles, always translated, and
    /// dictionary enumeration order sets the menu order.
    /// </summary>
    public void setSubMenu(Dictionary<string, string> _options, string _selection) {
        if (m_subMenu != null) {
            m_subMenu.empty();
            foreach (KeyValuePair<string, string> option in _options) {
                m_subMenu.addMenuItem(option.Key, option.Value, true);
            }
            m_subMenu.select(_selection);
        }
    }

    public void selectSubMenu(string _code) {
        if (m_subMenu != null) {
            m_subMenu.select(_code);
        }
    }

    public void onSubMenuClicked(string _code) {
        getCtrl().subMenuClicked(_code);
    }
}
