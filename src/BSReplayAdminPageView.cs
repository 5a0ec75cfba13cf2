/*
 * Abstract base for replay-app screen views; getUICtrl downcasts the inherited UI controller to
 * the replay UI type.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BSReplayAdminPageView : ISUIScreenView
{
    ////////////////////	GETTERS

    public BSReplayAdminPageCtrl getCtrl()
    {
        return null;
    }

    public BSReplayAdminUI getUICtrl()
    { return __uiCtrl as BSReplayAdminUI; }
}
