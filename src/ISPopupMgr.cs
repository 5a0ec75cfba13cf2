/*
 * Shows one popup module at a time inside a single popup root and keeps a back stack of the popups
 * it covered. open looks a module up by name and records the popup it replaces on four parallel
 * stacks: name, title text, close flag and icon. It then hides every module and shows the chosen
 * one. hide deactivates the root and, when the stacks are not empty, pops all four together and
 * reopens the earlier popup, so the four stacks must always be pushed and popped in step.
 */
using System.Collections.Generic;
using UnityEngine;

public class ISPopupMgr : MonoBehaviour
{
    public BSText m_title;
    public GameObject m_icon;
    public ISPopupModule[] m_modules;

    protected ISPopupModule __activeModule;

    /// <summary>
    /// Collects every module whose name matches. When several match, it returns the first one whose
    /// landscape flag equals the current orientation, and otherwise the first match. Example: a
    /// portrait and a landscape variant share a name on a landscape device, so the landscape one is
    /// returned; if neither is marked landscape, the first in m_modules is used. Returns null when
    /// nothing matches.
    /// </summary>
    protected ISPopupModule findModule(string _name)
    {
        List<ISPopupModule> list = new List<ISPopupModule>();
        for (int i = 0; i < m_modules.Length; i++)
        {
            if (m_modules[i].equals(_name))
            {
                list.Add(m_modules[i]);
            }
        }
        if (list.Count > 1)
        {
            bool isLand = ISUnityUtils.IsOrientationLandscape();
            for (int i = 0; i < list.Count; i++)
            {
                if (isLand == list[i].m_isLandscape)
                {
                    return list[i];
                }
            }
        }
        if (list.Count == 0)
        {
            return null;
        }
        return list[0];
    }

    protected void hideAll()
    {
        for (int i = 0; i < m_modules.Length; i++)
        {
            m_modules[i].hide();
        }
    }

    /// <summary>
    /// Gives each module a back reference so that a module can close the popup through
    /// hideFromClose.
    /// </summary>
    private void Awake()
    {
        for (int i = 0; i < m_modules.Length; i++)
        {
            m_modules[i].setMgr(this);
        }
    }

    protected ISStack<string> __history = new ISStack<string>();
    protected ISStack<string> __historyTitles = new ISStack<string>();

    /// <summary>
    /// Close flag and icon of the popup now shown; they are saved on the history stacks when
    /// another popup opens over it.
    /// </summary>
    protected bool __canClose = true;
    protected string __icon = "";
    protected ISStack<bool> __historyCanClose = new ISStack<bool>();
    protected ISStack<string> __historyIcons = new ISStack<string>();

    public void open(string _module, string _title, Dictionary<string, object> _params = null, string _icon = "", bool _canClose = true)
    {
        // The outgoing popup is pushed before the lookup, so its state is saved even when the new
        // name is not found.
        if (__activeModule != null)
        {
            __history.push(__activeModule.getName());
            __historyTitles.push(m_title != null ? m_title.getLastText() : "");
            __historyCanClose.push(__canClose);
            __historyIcons.push(__icon);
        }
        __activeModule = findModule(_module);
        if (__activeModule != null)
        {
            // Activates the root, then hides every module so that only the one found is shown
            // below.
            show();
            hideAll();
            __canClose = _canClose;
            __icon = _icon;
            if (m_title != null)
            {
                m_title.setText(_title, true);
            }
            ISUnityUtils.ShowChildWithName(m_icon, _icon);
            ISUnityUtils.SetScroll(gameObject);
            __activeModule.show(_params);
        }
        else
        {
            Debug.LogError("[ISPopupMgr] Can't find popup module: " + _module);
        }
    }

    public void show()
    {
        gameObject.SetActive(true);
    }

    public void hide()
    {
        gameObject.SetActive(false);
        // Clearing the active module first keeps the open call below from pushing the popup being
        // closed back onto the history.
        __activeModule = null;
        if (__history.count() > 0)
        {
            string screen = __history.pop();
            string title = __historyTitles.pop();
            bool canClose = __historyCanClose.pop();
            string icon = __historyIcons.pop();
            open(screen, title, null, icon, canClose);
        }
    }

    public bool isOpen()
    {
        return gameObject.activeSelf;
    }

    public ISPopupModule getActiveModule()
    {
        return __activeModule;
    }

    /// <summary>
    /// Ignored while the current popup was opened with _canClose false; otherwise the module's own
    /// onBtnClose handles it.
    /// </summary>
    public void onBtnClose()
    {
        if (__activeModule != null && __canClose)
        {
            __activeModule.onBtnClose();
        }
    }

    /// <summary>
    /// Path modules use through closePopup; it respects the close flag and may reopen an earlier
    /// popup through hide.
    /// </summary>
    public void hideFromClose()
    {
        if (__canClose)
        {
            hide();
        }
    }
}
