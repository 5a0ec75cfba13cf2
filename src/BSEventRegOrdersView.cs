/*
 * Orders list view; each row uses the event user-order prefab.
 */
using UnityEngine;

public class BSEventRegOrdersView : BSAppScreenPageListView 
{
	override protected string getPrefabName()
	{
		return "list_item_userorder_event";
	}

	protected BSEventRegOrdersController getCtrl()
	{
		return __ctrl as BSEventRegOrdersController;
	}
}
