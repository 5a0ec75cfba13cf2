/*
 * The view's onNext forwards to the controller, which opens sign-in; RequireComponent makes Unity
 * add the controller and model components alongside it.
 */
using UnityEngine;

[RequireComponent(typeof(BSPresentationController), typeof(BSPresentationModel))]
public class BSPresentationView : BSAppScreenPageView
{
    //--------------------------------------------------------------------------
    // CTRL LINK
    protected BSPresentationController getCtrl()
    {
        return __ctrl as BSPresentationController;
    }

    public void onNext()
    {
        getCtrl().onNext();
    }
}
