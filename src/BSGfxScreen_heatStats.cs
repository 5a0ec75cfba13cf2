/*
 * Shows per-sport statistics for the active heat of the chosen area, using the crowd-scoring heat
 * for the active_b variation. Participants go into fixed rider slots in heat order. Only the stat
 * group whose sport matches the heat's sport is filled and shown, and every other group is hidden.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSGfxScreen_heatStats : BSGfxScreen
{
    public BSScoringParticipant[] m_participants;
    public BSHeatStatsGroup[] m_statGroups;

    public override List<string> getOptionsToEdit()
    {
        List<string> list = new List<string>();
        list.Add(OPTION_AREA);
        return list;
    }

    public override bool generateContent(BSGfxDataModel _model)
    {
        if (_model == null)
            return false;

        BSGfxDataHeat heat = null;

        // Only the active and active_b variations look up a heat; any other variation leaves it
        // null, so the method fails.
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

        if (heat == null)
        {
            Debug.LogError("No heat to display");
            return false;
        }

        // Participants are taken unsorted and are not paged, so any beyond the number of slots are
        // simply dropped.
        List<BSGfxDataHeatParticipant> participants = heat.getParticipants(false);
        initParticipants(participants);

        BSApp.Sport sport = heat.getSport();
        displayStats(sport, participants);

        return true;
    }

    protected void displayStats(BSApp.Sport _sport, List<BSGfxDataHeatParticipant> _participants)
    {
        for (int i = 0; i < m_statGroups.Length; i++)
        {
            if (m_statGroups[i].m_sport == _sport)
            {
                m_statGroups[i].displayStats(_participants);
                m_statGroups[i].gameObject.SetActive(true);
            }
            else
            {
                m_statGroups[i].gameObject.SetActive(false);
            }
        }
    }

    protected void initParticipants(List<BSGfxDataHeatParticipant> _participants)
    {
        // With no slots configured there is nothing to hide or fill.
        if (m_participants.Length == 0)
            return;

        for (int i = 0; i < m_participants.Length; i++)
        {
            m_participants[i].gameObject.SetActive(false);
        }

		// Slots are filled in list order until they run out. With 5 participants and 4 slots the
		// fifth is skipped; with 2 participants, slots 3 and 4 stay hidden from the loop above.
		int count = 0;
        for (var e = 0; e < _participants.Count; e++)
        {
            if (count >= m_participants.Length)
                break;

            m_participants[count].gameObject.SetActive(true);
            m_participants[count].setRider(_participants[e], 2, null);
			count ++;
        }
    }
}
