/*
 * Menu list view for a tour, with a helper that adds division rows.
 */
using UnityEngine;



public class BSTourMenuView:BSAppScreenPageListView
{
	#region open

	public void addDivision( BSTourDivision _division )
	{
		addItem(_division, "list_item_event_division");
	}
	#endregion open
}
