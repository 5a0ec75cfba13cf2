/*
 * List view whose addDivision adds one stop row using the list_item_event_division prefab.
 */
using UnityEngine;

[RequireComponent(typeof(BSTourDivisionMenuController))]
public class BSTourDivisionMenuView : BSAppScreenPageListView
{
    public void addDivision(BSTourDivisionStop _stop)
    {
        addItem(_stop, "list_item_event_division");
    }
}
