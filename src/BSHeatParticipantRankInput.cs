/*
 * Row for entering a participant's rank: it shows the rashguard color and name, offers ranks from
 * 1 to the heat's rider count, and returns the chosen rank parsed as an integer.
 */
using UnityEngine;

public class BSHeatParticipantRankInput : MonoBehaviour
{
    public const string PREFAB_NAME = "heat_participant_rank_input";

    public BSImg m_color;
    public BSText m_name;
    public ISDropdown m_rankList;

    public void setItem(BSEventMgtHeatParticipant _participant, int _nbHeatRiders, int _defaultRank)
    {
        BSAppUI.InitRashguardColor(_participant, m_color);
        m_name.setText(_participant.getName());

        m_rankList.initOptionsForInterval(1, _nbHeatRiders);
        m_rankList.setValue(_defaultRank.ToString());
    }

    public int getRank()
    {
        return ISString.ParseInt(m_rankList.getValue());
    }
}
