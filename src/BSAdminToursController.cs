/*
 * Reuses the event list controller in tour mode under its own screen code, with a view typed to
 * the tours view.
 */
using UnityEngine;

public class BSAdminToursController : BSAdminEventsController
{
    public BSAdminToursController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
        // Set before openRaw runs, so tours are listed unless the screen params override the tour
        // flag.
        __findTour = true;
    }

    public override string getScreenCode()
    {
        return "page_admin_tour_list";
    }

    //get the view
    protected new BSAdminToursView getView()
    {
        return __view as BSAdminToursView;
    }
}
