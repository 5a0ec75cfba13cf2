/*
 * List view that shows memberships with the status list item prefab.
 */
using UnityEngine;

public class BSMembershipListView : BSAppScreenPageListView
{
	protected override string getPrefabName()
	{
		return "list_item_membershipStatus";
	}
	protected BSMembershipListController getCtrl() {
		return __ctrl as BSMembershipListController;
	}
}
