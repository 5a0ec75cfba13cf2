/*
 * Lists membership types, each added with the list_item_membership_type prefab.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSMembershipMenuView : BSAppScreenPageListView
{
	public void addType(BSMembershipType _type)
	{
		addItem(_type, "list_item_membership_type");
	}
}
