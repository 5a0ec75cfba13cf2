/*
 * Base for one navigable screen. It pairs a screen code with a view component instantiated from a
 * prefab, keeps the parameters of the last open, and supplies the hooks the UI controller drives
 * during navigation. open fills in an empty parameter dictionary and runs beforeOpen, openRaw and
 * afterOpen in that order; reload reruns openRaw with the saved parameters after canClose agrees.
 * goBack, hasInternalHistory and canClose let a subclass handle back steps or veto leaving the
 * screen.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public delegate void fnScreenEvent(ISUIScreenController _screen);

public abstract class ISUIScreenController
{
    public const string PARAM_CALLBACK_VALUE = "--callback--";

    protected ISApplication __app;
    protected ISUIController __uiCtrl;
    protected ISUIScreenView __view;
    protected Dictionary<string, object> __lastParams;

    public abstract string getScreenCode();

    public ISUIScreenController(ISApplication _app, ISUIController _uiCtrl)
    {
        __app = _app;
        __uiCtrl = _uiCtrl;
    }

    public ISUIScreenView getView()
    {
        return __view;
    }

    public ISUIController getUICtrl()
    {
        return __uiCtrl;
    }

    public ISApplication getApp()
    {
        return __app;
    }

    public virtual void apply()
    {

    }

    public virtual void share()
    {
        
    }

    protected virtual void beforeOpen()
    {

    }

    public Dictionary<string, object> getParams()
    {
        return __lastParams;
    }

    /// <summary>
    /// Without a view nothing runs, so setView, reached through createScreenPage, must come first.
    /// </summary>
    public virtual void open(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        if (isViewInit() == false)
        {
            Debug.LogError("View is not available!!");
            return;
        }
        if (_params == null)
        {
            _params = new Dictionary<string, object>();
        }
        __lastParams = _params;
        beforeOpen();
        openRaw(__lastParams, _fromReload);
        afterOpen();
    }

    protected void afterOpen()
    {
        if (__view != null)
        {
            __view.afterOpen();
        }
    }

    /// <summary>
    /// The default passes the callback and true to ISEventProcessor.QueueEvent, so the answer
    /// arrives later rather than during this call. Overrides must eventually call the callback,
    /// because callers continue only inside it.
    /// </summary>
    public virtual void canClose(System.Action<bool> _callback)
    {
        ISEventProcessor.QueueEvent(_callback, true);
    }

    /// <summary>
    /// Skips beforeOpen and afterOpen and reuses the last parameters.
    /// </summary>
    public void reload()
    {
        canClose((bool _can) =>
        {
            if (_can == true)
            {
                if (isViewInit() == true)
                {
                    openRaw(__lastParams, true);
                }
                else
                {
                    Debug.LogError("Error: can't reload the page because the view is empty!");
                }
            }
        });
    }

    protected virtual void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {

    }

    public bool getIsHistory()
    {
        // A screen without a view is not recorded in history by showScreenAfterCloseConfirm unless
        // history is forced.
        return isViewInit() && getView().m_isHistory;
    }

    public void setPosition(Vector3 _position)
    {
        if (isViewInit() == true)
        {
            getView().transform.localPosition = _position;
        }
    }

    /// <summary>
    /// The new view is initialised and given the UI controller before the old view's GameObject is
    /// destroyed; a GameObject without ISUIScreenView leaves the current view unchanged.
    /// </summary>
    public virtual void setView(GameObject _view)
    {
        ISUIScreenView view = _view.GetComponent<ISUIScreenView>();
        if (view != null)
        {
            ISUIScreenView old = __view;
            __view = view;
            __view.init(this);
            __view.setUIController(__uiCtrl);
            if (old != null)
            {
                GameObject.Destroy(old.gameObject);
            }
        }
    }

    public void destroyView()
    {
        if (isViewInit())
        {
            GameObject.Destroy(__view.gameObject);
            __view = null;
        }
    }

    public bool isViewInit()
    {
        return __view != null;
    }

    public virtual void showScreen()
    {
        if (isViewInit())
        {
            getView().showScreen();
        }
    }

    /// <summary>
    /// cleanUp runs even when no view exists.
    /// </summary>
    public virtual void hideScreen(bool _doCleanup = false)
    {
        if (isViewInit())
        {
            getView().hideScreen(_doCleanup);
        }
        cleanUp();
    }

    protected virtual void cleanUp()
    {

    }

    public bool isOpen()
    {
        return isViewInit() && getView().isOpen();
    }

    protected void startLoading()
    {
        getUICtrl().startLoading();
    }

    protected void stopLoading()
    {
        getUICtrl().stopLoading();
    }

    /// <summary>
    /// Returning false tells ISUIController.gotoPreviousScreen that the screen handled the back
    /// step itself; true lets the controller's history be used.
    /// </summary>
    public virtual bool goBack()
    {
        return true;
    }

    public virtual bool hasInternalHistory()
    {
        return false;
    }
}
