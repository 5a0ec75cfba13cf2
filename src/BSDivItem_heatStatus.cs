/*
 * Shows a heat's status through a single BSHeatStatus component, handing it the heat each time
 * initContent runs; this class sets no timer of its own.
 */
using UnityEngine;
using Mirror;
using UnityEngine.Networking;
using UnityEngine.UI;

public class BSDivItem_heatStatus : BSDivItem_heatWidget
{
	//----------------------------------------------------------------------------------------------------------------------------------------------
	// PREFABS ---
	public const string PREFAB_NAME = "div_heat_status";
	public BSHeatStatus m_status;
	
	
	//----------------------------------------------------------------------------------------------------------------------------------------------
	//
	protected override void initContent()
	{
		m_status.update(getItem());
	}
}
