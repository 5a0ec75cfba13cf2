/*
 * Abstract base for priority-app screen views; getUICtrl downcasts the inherited UI controller to
 * the priority UI type.
 */
using UnityEngine;
using UnityEngine.UI;

public abstract class BSAppPriorityPageView : ISUIScreenView
{
	////////////////////	GETTERS

	public BSAppPriorityPageCtrl getCtrl()
	{
		return null;
	}

	public BSPriorityAppUI getUICtrl()
		{ return __uiCtrl as BSPriorityAppUI; }
}
