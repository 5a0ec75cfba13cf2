/*
 * Presents one heat's riders by picking, from several preset rider groups, the one built for the
 * current page size. For the active variation the heat is the active heat of the chosen area, for
 * active_b it is the crowd-scoring heat, and for any other variation it is the heat selected in
 * options. Every group is hidden first, and the participant list is paged before a group is
 * matched to it.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSGfxScreen_heatPresentation : BSGfxScreen
{
    public BSHeatPresentationRiderGroup[] m_riderGroups;

    public override List<string> getOptionsToEdit()
    {
        List<string> list = new List<string>();
        // The next-heat variation lets the user choose a future heat instead of an area; both
        // kinds of screen also take a page option.
        if (m_variation == Heat.next)
        {
            list.Add(OPTION_HEAT_FUTURE);
        }
        else
        {
            list.Add(OPTION_AREA);
        }
        list.Add(OPTION_PAGE);
        return list;
    }

    public override bool generateContent(BSGfxDataModel _model)
    {
        if (_model == null)
            return false;

        BSGfxDataHeat heat = null;

        if (m_variation == Heat.active)
        {
            int area = getOption_area();
            heat = _model.findActiveHeat(area);
        }
        else if (m_variation == Heat.active_b)
        {
            int area = getOption_area();
            heat = _model.findActiveHeat(area, true);
        }
        else
        {
			string heatId = getOption_selectedHeat();
			heat = _model.findHeat(heatId);
        }

        if (heat == null)
        {
            Debug.LogError("No heat to display");
            return false;
        }

        // Because every group is hidden first, a page whose rider count matches no group shows
        // nothing, yet the method still returns true.
        for (int i=0; i<m_riderGroups.Length; i++)
        {
            m_riderGroups[i].hide();
        }

        List<BSGfxDataHeatParticipant> participants = heat.getParticipants(false);
        participants = extractPage(participants);

        BSHeatPresentationRiderGroup riderGroup = null;
        for (int i = 0; i < m_riderGroups.Length; i++)
        {
            // The first group whose rider count equals the page size wins; for example, a page of
            // 3 participants picks the first group built for 3 riders.
            if (m_riderGroups[i].getNbRiders() == participants.Count)
            {
                riderGroup = m_riderGroups[i];
                break;
            }
        }

        if (riderGroup != null)
        {
            riderGroup.show(_model, heat, participants);
        }

        return true;
    }
}
