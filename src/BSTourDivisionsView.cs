/*
 * List view for tour divisions, building each row from the list_item_event_division prefab.
 */
using UnityEngine;

public class BSTourDivisionsView:BSAppScreenPageListView
{
    protected override string getPrefabName()
	{
		return "list_item_event_division";
	}
}
