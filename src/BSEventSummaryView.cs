/*
 * Content view that adds one summary item per division model it is given.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSEventSummaryView : BSAppScreenPageContentView
{
	public void addDivisionSummary(BSEventMgrModel _model)
	{
		addDivItem(_model, "div_division_summary", null);
	}
}
