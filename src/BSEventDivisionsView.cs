/*
 * Renders each event division row with the event-division list-item prefab.
 */
using UnityEngine;

public class BSEventDivisionsView : BSAppScreenPageListView
{
	//----------------------------------------------------------------------
	protected override string getPrefabName()
	{
		return ("list_item_event_division");
	}
}
