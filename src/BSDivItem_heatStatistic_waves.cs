/*
 * Supplies wave statistics for the heat to the statistic panel base, with the time and location
 * filters both fixed to "all".
 */
using System;
using UnityEngine;
using Mirror;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BSDivItem_heatStatistic_waves : BSDivItem_heatStatistic
{
	public const string PREFAB_NAME = "div_heat_stats_waves";
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// PARENT ---
	protected override void getStats(System.Action<BSStatsChartData> _callback)
	{
		BSStatsAnalyzer.GetStats(getItem(), BSStatsAnalyzer.Stats.Waves, _callback, "all", "all");
	}
}
