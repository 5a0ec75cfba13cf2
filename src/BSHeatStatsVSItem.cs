/*
 * Renders one stat row: a translated label, a background shown on even rows, and one value per
 * participant computed by BSStatsGenerator.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSHeatStatsVSItem : MonoBehaviour
{
    public BSText m_lbl;
    public GameObject m_bg;
    public BSText[] m_values;
    public string m_trCode;
    public string m_type;
    public string m_field1;
    public string m_field2;

    public void displayStats(int _index, List<BSGfxDataHeatParticipant> _participants)
    {
        if (m_lbl != null)
        {
            m_lbl.setText(m_trCode, true);
        }

        if (m_bg != null)
        {
            // Rows 0, 2 and 4 show the background, and odd rows hide it.
            m_bg.SetActive(_index % 2 == 0);
        }

        for (int i = 0; i < _participants.Count; ++i)
        {
            // Participants beyond the number of value slots are skipped, and the numeric result is
            // filled but not used here.
            if (i < m_values.Length)
            {
                string txt = "";
                float numVal = -1f;
                BSStatsGenerator.CalculateStat(_participants[i].getStats(), m_type, m_field1, m_field2, ref txt, ref numVal);
                m_values[i].setText(txt, false);
            }
        }
    }
}
