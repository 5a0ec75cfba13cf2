/*
 * Base view for replay-viewer pages. Its getters cast the inherited controller and UI fields with
 * "as" and return null on a type mismatch.
 */
using UnityEngine;
using UnityEngine.UI;


public abstract class BSAppReplayViewerPageView : BSAppScreenPageContentView
{
    public BSAppReplayViewerPageCtrl getCtrl()
    {
        return __ctrl as BSAppReplayViewerPageCtrl;
    }

    public BSReplayViewerAppUI getUICtrl()
    {
        return __uiCtrl as BSReplayViewerAppUI;
    }
}
