/*
 * Shows a heat's status block and a row of priority indicators, numbered from 1 to the rider
 * count. Each indicator is colored with the jersey of the rider holding that priority. refreshView
 * does nothing until the view is initialized and a heat exists; it then updates the status and
 * rebuilds every indicator from scratch.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSAdminAppScoringWidget_judgePriorityLED : BSAdminAppScoringWidget
{
	//-------------------------------------------------
	// Members
	//-------------------------------------------------
	public BSHeatStatus m_heatStatus;
	public GameObject m_riderStatus;

	//-------------------------------------------------
	// Init
	//-------------------------------------------------
	public override BSAdminAppScoringWidget.Type getWidgetType() { return BSAdminAppScoringWidget.Type.judgePriorityLED; }
	public override void refreshView(bool _newHeat)
	{
		base.refreshView(_newHeat);

		if(!isViewInit()) return;

		if(!getScoring().hasHeat()) return;

		updateHeatStatus();
		updateContent(getScoring().getHeat());
	}

	//-------------------------------------------------
	// Utils
	//-------------------------------------------------
	protected string updateHeatStatus(bool _showTitle = true)
	{
		return m_heatStatus.update(getScoring().getHeat(), getScoring().getRoundName(), _showTitle);
	}
	public void updateContent(BSEventMgtHeat _heat)
	{
		// Empty container
		ISUnityUtils.DestroyChildren(m_riderStatus);
		// Riders status
		List<BSEventMgtHeatParticipant> riders = _heat.getParticipants(true);
		for(int r = 0; r < riders.Count; r++)
		{
			BSPriorityStatus priority = addPriorityWidget();
			if(priority != null)
			{
				// Indicator r+1 takes the jersey of the rider whose priority equals r+1, so a
				// rider with priority 2 colors the second indicator. With no such rider, or an
				// empty jersey color, the color is hidden.
				priority.setIndex(r+1);
				string jerseyColor = "";
				for(int j = 0; j < riders.Count; j++)
				{
					if(riders[j].getJudging().getPriority()-1 == r)
					{
						jerseyColor = riders[j].getJudging().getJerseyColor();
						break;
					}
				}
				if(!string.IsNullOrEmpty(jerseyColor))
				{
					priority.setColor(jerseyColor);
				}
				else
				{
					priority.hideColor();
				}
			}
		}
	}
	protected BSPriorityStatus addPriorityWidget()
	{
		GameObject newPriority = ISUIController.Instance.createGameObject("widget_priority_status", ISUIController.PrefabType.Widget, m_riderStatus);
		if(newPriority != null)
		{
			return newPriority.GetComponent<BSPriorityStatus>();
		}
		return null;
	}
	
	/// <summary>
	/// Shows or hides the status block and the indicators together with the base content.
	/// </summary>
	protected override void showContent(bool _show)
	{
		base.showContent(_show);

		m_heatStatus.gameObject.SetActive(_show);
		m_riderStatus.SetActive(_show);
	}
}
