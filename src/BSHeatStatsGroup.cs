/*
 * Pushes a participant list to every BSHeatStatsVSItem below this object, inactive ones included.
 * Each item gets its position so rows can alternate backgrounds.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSHeatStatsGroup : MonoBehaviour
{
    public BSApp.Sport m_sport;
    public void displayStats(List<BSGfxDataHeatParticipant> _participants)
    {
        BSHeatStatsVSItem[] items = GetComponentsInChildren<BSHeatStatsVSItem>(true);
        for (int i = 0; i < items.Length; ++i)
        {
            items[i].displayStats(i, _participants);
        }
    }
}
