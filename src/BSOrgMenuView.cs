/*
 * Organization menu list view whose hideAll just empties the list.
 */
using UnityEngine;
using UnityEngine.UI;


public class BSOrgMenuView : BSAppScreenPageListView
{
	protected new BSOrgMenuController getCtrl() { return __ctrl as BSOrgMenuController; }

	public void hideAll()
	{
		emptyList();
	}
}
