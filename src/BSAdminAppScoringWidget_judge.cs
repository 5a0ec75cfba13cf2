using System;
using UnityEngine;
using UnityEngine.UI;

/*
* Scoring view for a judge to enter scores.
*
* The prefab name for this widget is "scoringwidget_judge".
*/
public class BSAdminAppScoringWidget_judge : BSAdminAppScoringWidget_input
{
	/// <summary>
	/// This name must match the prefab, which is shared with BSAdminAppScoringWidget_input's
	/// documented name.
	/// </summary>
	public const string PREFAB_NAME = "scoringwidget_judge";


	// ********************************************************** //
	// SCORING
	// ********************************************************** //
	public override BSAdminAppScoringWidget.Type getWidgetType()
	{
		return BSAdminAppScoringWidget.Type.judge;
	}
}
