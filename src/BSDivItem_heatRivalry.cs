/*
 * Requests rivalry statistics for a heat and adds one rivalry widget for each rival with at least
 * one win or loss. The element's height follows the list height plus a fixed margin.
 */
using System.Collections.Generic;
using UnityEngine;
using Mirror;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BSDivItem_heatRivalry : BSDivItem_heatData
{
	public const string PREFAB_NAME = "div_heat_rivalry";
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// DATA

	public ISUIVerticalLayout m_list;
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// ITEM ---
	protected override void initData()
	{
		m_list.emptyLayout();
		m_list.onSizeChanged += onLayoutSizeChanged;
		
		BSStatsAnalyzer.GetStats(getItem(), BSStatsAnalyzer.Stats.Rivalry, (BSStatsChartData _stats) => {
			// The stats result is cast to the multi-rival type and read as a list of rivals.
			List<BSStatsDataHeatRival> allRivals = (_stats as BSStatsChartData_rivalMulti).getRivals();
			for (int i = 0; i < allRivals.Count; i++)
			{
				addRivalry(allRivals[i]);
			}
		}, __filterTime, __filterLocation);
	}
	protected void addRivalry(BSStatsDataHeatRival _rivalry)
	{
		if (m_list == null) { return; }
		if (_rivalry == null) { return; }
		
		// Rivals with 0 wins and 0 losses get no widget.
		if ((_rivalry.getWins() == 0) && (_rivalry.getLosses() == 0)) { return; }

		//
		GameObject widget = ISUIController.Instance.createGameObject("stat_rider_heat_rivalry", ISUIController.PrefabType.Widget, m_list.gameObject);
		if (widget != null)
		{
			BSStatWidget_userRivalry status = widget.GetComponent<BSStatWidget_userRivalry>();
			if (status != null)
			{
				status.initContent(_rivalry.getUserIdOrigin(), _rivalry.getUserId(), _rivalry.getWins(), _rivalry.getLosses(), _rivalry.getStyleLeft(), _rivalry.getStyleRight());
				// The widget is added to the list only if it carries the rivalry component.
				m_list.addItem(widget.GetComponent<RectTransform>());
			}
		}
	}
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// LAYOUT ---
	public void onLayoutSizeChanged(float _newHeight)
	{
		// A fixed 115 is added on top of the list height; a 400 list makes the element 515 tall.
		_newHeight += 115.0f;
		((RectTransform)transform).SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _newHeight);
		((RectTransform)m_list.transform).anchoredPosition3D = Vector3.zero;
		callSizeChanged(_newHeight);
	}
}
