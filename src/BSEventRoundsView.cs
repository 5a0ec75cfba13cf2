/*
 * Rounds list view using the round prefab and accepting only round actions.
 */
using UnityEngine;

public class BSEventRoundsView : BSAppScreenPageListView 
{
	override protected string getPrefabName()
	{
		return "list_item_round";
	}

	override protected bool isItemValid<T>(T _item)
	{
		// Any item that is not a BSEventMgtAction_round is rejected.
		if(!(_item is BSEventMgtAction_round)) return false;
		
		return true;
	}
}
