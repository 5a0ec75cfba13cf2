/*
 * Abstract base for priority-app screen controllers. Its getters downcast the inherited app,
 * UI-controller and view fields to the priority-specific types, and each yields null when the cast
 * fails.
 */
using UnityEngine;

public abstract class BSAppPriorityPageCtrl : ISUIScreenController
{
	////////////////////	FUNCTIONS

	public BSAppPriorityPageCtrl(BSPriorityApp _app, BSPriorityAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	////////////////////	PROTECTED GETTERS

	protected BSPriorityApp getApp()
		{ return __app as BSPriorityApp; }

	protected BSPriorityAppUI getUICtrl()
		{ return __uiCtrl as BSPriorityAppUI; }

	protected BSAppPriorityPageView getView()
		{ return __view as BSAppPriorityPageView; }
}
