/*
 * Abstract base for replay-app screen controllers. Its getters downcast the inherited app,
 * UI-controller and view fields to the replay types, and each yields null when the cast fails.
 */
using UnityEngine;

public abstract class BSReplayAdminPageCtrl : ISUIScreenController
{
    ////////////////////	FUNCTIONS

    public BSReplayAdminPageCtrl(BSReplayAdminApp _app, BSReplayAdminUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    ////////////////////	PROTECTED GETTERS

    protected BSReplayAdminApp getApp()
    { return __app as BSReplayAdminApp; }

    protected BSReplayAdminUI getUICtrl()
    { return __uiCtrl as BSReplayAdminUI; }

    protected BSReplayAdminPageView getView()
    { return __view as BSReplayAdminPageView; }
}
