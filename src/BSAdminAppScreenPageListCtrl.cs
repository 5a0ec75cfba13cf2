using UnityEngine;

/// <summary>
/// base screen controller attached to the ADMIN app
/// </summary>
public abstract class BSAdminAppScreenPageListCtrl : BSAppScreenPageListCtrl
{
    /// <summary>
    /// Typed access to the admin UI and app for list screens.
    /// </summary>
    public BSAdminAppScreenPageListCtrl(BSApp _app,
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
