/*
 * Reuses the priority row to show one run, selected by __index, for every participant. The label
 * shows the run number or a category name, and each widget shows that participant's run,
 * interferences and jersey color. Rebuilding, the refresh timer and click forwarding are inherited
 * unchanged.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using Mirror;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BSDivItem_heatRidersRuns : BSDivItem_heatRidersPriority
{
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// PREFABS ---
	public new const string PREFAB_NAME = "div_heat_riders_run";

	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	protected override string getRiderWidgetPrefab()
	{
		string w = "widget_heat_participant_status_run";
		
		if (m_isLandscape)
		{
			w += ISUIController.Instance.m_prefabLandscape;
		}
		return w;
	}
	protected override void updateIndex()
	{
		// __index is zero-based and the label is one-based, so index 0 shows "1". A category name
		// replaces the number, and a line break is inserted before each "Run" in it.
		string idxStr = (__index+1).ToString();
		
		if (!string.IsNullOrEmpty(__categoryName))
		{
			idxStr = __categoryName;
			idxStr = idxStr.Replace("Run", "\nRun");
		}
		m_index.setText(idxStr);
	}
	protected override void updateRiders()
	{
		int nbParticipants = getItem().getNbParticipants();
		float spread = BSAppUIConfig.GetSpread();
		if (nbParticipants != __riders.Count)
		{
			buildRiders(nbParticipants);
		}
		
		for (int i = 0; i < nbParticipants; i++)
		{
			// The cast gives null if the widget is not a run status.
			BSHeatParticipantRunStatus rider = __riders[i] as BSHeatParticipantRunStatus;
			
			
			BSEventMgtHeatParticipant participant = null;
			BSEventMgtHeatRun eltRun = null;
			List<BSEventMgtHeatInterference> interferences = null;
			string jerseyColor = "jersey_white";
			// With __index at -1 no judging is read, so every widget gets a null run, null
			// interferences and "jersey_white".
			if (__index != -1)
			{
				participant = getItem().getParticipant(i);
				if (participant != null)
				{
					BSEventMgtHeatParticipant_judging judging = participant.getJudging();
					if (judging != null)
					{
						eltRun = judging.getRunAt(__index, false);
						interferences = judging.getInterferencesAt(__index);
						jerseyColor = judging.getJerseyColor();
					}
				}
			}
			
			// __extraIndex defaults to -1 when setIndex is called without it.
			rider.m_onlyJudgeIndex = __extraIndex;
			rider.setRun(eltRun, interferences, spread);
			rider.setRiderIndex(i, jerseyColor);
			rider.setCallback(onRiderClicked);
			rider.gameObject.SetActive(true);
		}
	}
	
	public static new string GetPrefabName(int _nbRiders, int _nbRunMax)
	{
		string w = PREFAB_NAME;
		
		// The light version is used when there are more riders than runs; for example, 5 riders
		// and 4 runs gives true.
		bool useLightVersion = (_nbRiders > _nbRunMax);
		return (w + ISUIController.Instance.getScreenOrientationExtension(useLightVersion));
	}
	
}
