/*
 * Fills one row of a session standings list: rank, country flag, name, total and best scores.
 * setColor restyles the whole row, and an optional separator can be toggled.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSSessionParticipant : MonoBehaviour
{
    public BSText m_rank;
    public string m_formatRank = "";
    public BSText m_name;
    public BSText m_total;
    public string m_formatScore = "";
    public BSText[] m_bestScores;
    public GameObject m_advanceSeparator;
    public BSImgCountry m_flag;

    public void setRider(BSGfxDataSessionParticipant _rider)
    {
        if (m_rank != null)
        {
            m_rank.setText(_rider.getRank().ToString(m_formatRank), false);
        }
        if (m_flag != null)
        {
            // The flag is updated only when a user exists; it is not hidden otherwise.
            BSGfxDataUser user = _rider.getUser();
            if(user != null)
            {
                m_flag.setCountry(user.getCountryCode());
            }
        }
        if (m_name != null)
        {
            m_name.setText(_rider.getName(), false);
        }
        if (m_total != null)
        {
            m_total.setText(_rider.getTotalPoints().ToString(m_formatScore), false);
        }

        int nbScores = _rider.getNbScores();

        // A single score shows no best columns. Otherwise the count is capped to the slots, so 5
        // scores in 3 slots show 3, and the remaining slots are hidden.
        if(nbScores == 1)
        {
            nbScores = 0;
        }

        if (nbScores > m_bestScores.Length)
        {
            nbScores = m_bestScores.Length;
        }

        for (int i = 0; i < nbScores; ++i)
        {
            m_bestScores[i].setText(_rider.getBest(i).ToString(m_formatScore), false);
            m_bestScores[i].gameObject.SetActive(true);
        }

        for (int i = nbScores; i < m_bestScores.Length; ++i)
        {
            m_bestScores[i].gameObject.SetActive(false);
        }

        // The separator is reset to hidden on each fill, and callers show it afterwards where
        // needed.
        showAdvanceSeparator(false);
    }


    public void setColor(string _color)
    {
        if(m_rank != null)
        {
            m_rank.setStyle(_color);
        }
        if(m_name != null)
        {
            m_name.setStyle(_color);
        }
        if(m_total != null)
        {
            m_total.setStyle(_color);
        }
        for(int i = 0; i < m_bestScores.Length; ++i)
        {
            // Every best-score slot is styled, hidden ones included, and none of them is
            // null-checked.
            m_bestScores[i].setStyle(_color);
        }
    }

    public void showAdvanceSeparator(bool _show)
    {
        if(m_advanceSeparator != null)
        {
            m_advanceSeparator.SetActive(_show);
        }
    }

}
