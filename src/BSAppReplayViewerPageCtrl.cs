/*
 * Base controller for replay-viewer pages. Its getters narrow the inherited app, UI and view
 * fields with "as" casts, so each one returns null when the stored object is not the replay-viewer
 * type.
 */
using UnityEngine;
using UnityEngine.Events;


public abstract class BSAppReplayViewerPageCtrl : BSAppScreenPageContentCtrl
{
    public BSAppReplayViewerPageCtrl(BSReplayViewerApp _app, BSReplayViewerAppUI _uiCtrl)
        : base(_app, _uiCtrl)
    {

    }

    protected BSReplayViewerApp getApp()
    {
        return __app as BSReplayViewerApp;
    }

    protected BSReplayViewerAppUI getUICtrl()
    {
        return __uiCtrl as BSReplayViewerAppUI;
    }

    protected BSAppReplayViewerPageView getView()
    {
        return __view as BSAppReplayViewerPageView;
    }

    /// <summary>
    /// Empty here, so a reload request does nothing on pages that do not override it.
    /// </summary>
    protected override void reloadContentRaw(bool _manualReload = false)
    {

    }
}
