using UnityEngine;

/// <summary>
/// base screen controller attached to the ADMIN app
/// </summary>
public abstract class BSAdminAppScreenPageCtrl : BSAppScreenPageCtrl
{
    /// <summary>
    /// Typed access to the admin UI and app for plain screens.
    /// </summary>
    public BSAdminAppScreenPageCtrl(BSApp _app,
        BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    //get the ui controller
    protected BSAdminAppUI getUICtrl()
    {
        return __uiCtrl as BSAdminAppUI;
    }

    //get the app to get data
    protected BSAdminApp getApp()
    {
        return __app as BSAdminApp;
    }

    
}
