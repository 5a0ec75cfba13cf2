using UnityEngine;

/// <summary>
/// base screen controller attached to the ADMIN app
/// </summary>
public abstract class BSOrganizerAppScreenPageContentCtrl : BSAppScreenPageContentCtrl
{
    /// <summary>
    /// Empty base kept for organiser content screens.
    /// </summary>
    public BSOrganizerAppScreenPageContentCtrl(BSApp _app,
        BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }
}
