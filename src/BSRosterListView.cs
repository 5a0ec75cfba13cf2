/*
 * List view for the roster screen; it gives the base list view the list_item_roster prefab name
 * for its rows, and getCtrl casts the linked controller.
 */
using UnityEngine;

[RequireComponent(typeof(BSRosterListController))]
public class BSRosterListView : BSAppScreenPageListView
{
    //--------------------------------------------------------------------------
    // CONTENT
    protected override string getPrefabName()
    {
        return "list_item_roster";
    }

    //--------------------------------------------------------------------------
    // CTRL
    protected BSRosterListController getCtrl()
    {
        return __ctrl as BSRosterListController;
    }
}
