/*
 * Opens a full-screen presentation page with the menu hidden, then hands control to the sign-in
 * screen when the view reports its next action.
 */
using System.Collections.Generic;

public class BSPresentationController : BSAdminAppScreenPageCtrl
{
    public BSPresentationController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    //--------------------------------------------------------------------------
    // VIEW
    protected BSPresentationView getView()
    {
        return __view as BSPresentationView;
    }

    public override string getScreenCode()
    {
        return "page_presentation";
    }

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initHeaders();

        getUICtrl().hideMenu();
        // Both offsets are zero here, whereas the sign-in pages reserve the top bar height.
        getView().resizeContent(0, 0);
        getView().showScreen();

        __app.onScreenOpened(getScreenCode());
    }

    public void onNext()
    {
        getApp().showSignIn();
    }
}
