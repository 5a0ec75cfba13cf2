/*
 * Builds the leaderboard for the active round with sessions: the round title with the configured
 * prefix and suffix, the logo, the run column headers and one page of the ranking. When both
 * advance colours are set, each row gets the advancing or non-advancing colour. In that case the
 * first non-advancing row after an advancing one also shows a separator.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSGfxScreen_sessionLeaderboard : BSGfxScreen
{
    public string m_roundNamePrefix = "";
    public string m_roundNameSuffix = "";

    public BSText m_roundName;
    public BSGfxImg m_logo;
    public BSSessionParticipant[] m_riders;
    public BSText[] m_runLabels;

    public string m_colorAdvance = "";
    public string m_colorNotAdvance = "";

    public override List<string> getOptionsToEdit()
    {
        List<string> list = new List<string>();
        list.Add(OPTION_PAGE);
        return list;
    }

    public override bool generateContent(BSGfxDataModel _model)
    {
        if (_model == null)
            return false;

        BSGfxDataRoundWithSession session = null;

        // Only the active variation looks up a round; any other leaves session null, so the method
        // fails.
        if(m_variation == Heat.active)
        {
            session = _model.findActiveRoundWithSessions();
        }

        if (session == null)
        {
            Debug.LogError("No round with sessions to display");
            return false;
        }

        if (m_roundName != null)
        {
            string roundName = m_roundNamePrefix + session.getName() + m_roundNameSuffix;
            m_roundName.setText(roundName);
        }

        if (m_logo != null)
        {
            m_logo.preserveAspect = true;
            m_logo.loadImageFromGFX(_model.getId(), BSImg.S3Entity.competition, BSImg.S3Image.profile);
        }

        if (m_runLabels.Length > 0)
        {
            int nbR = session.getNbRuns();
            // A single run gets no column headers, and the count is capped at the number of header
            // fields; for example, 4 runs with 3 header fields show 3 headers.
            if (nbR == 1)
                nbR = 0;

            if (nbR > m_runLabels.Length)
                nbR = m_runLabels.Length;
            
            List<string> labels = session.getRunLabels();
            // Labels are filled up to nbR, and labels[i] is read for each shown header.
            labels = BSGfxDataModel.FillLabels(labels, nbR);

            for (int i = 0; i < nbR; i++)
            {
                m_runLabels[i].setText(labels[i]);
                m_runLabels[i].gameObject.SetActive(true);
            }

            for (int i = nbR; i < m_runLabels.Length; i++)
            {
                m_runLabels[i].gameObject.SetActive(false);
            }
        }

        List<BSGfxDataSessionParticipant> ranking = session.getRanking();
        ranking = extractPage(ranking);

        bool separator = (!ISString.IsEmpty(m_colorAdvance) && !ISString.IsEmpty(m_colorNotAdvance))? true : false;
        bool didShowSeparator = false;
        bool hasAdvancing = false;
        for (int i = 0; i < ranking.Count; i++)
        {
            // Rider rows are indexed by page position, so a page must not hold more entries than
            // there are rows.
            m_riders[i].gameObject.SetActive(true);
            m_riders[i].setRider(ranking[i]);

            if(separator)
            {
                string color = (ranking[i].isAdvancing())? m_colorAdvance: m_colorNotAdvance;
                m_riders[i].setColor(color);

                if (ranking[i].isAdvancing())
                {
                    hasAdvancing = true;
                }

                // Example: advancing flags true, true, false, false put the separator on the third
                // row only. Rows before the first advancing one never get a separator.
                if (hasAdvancing && !didShowSeparator && !ranking[i].isAdvancing())
                {
                    didShowSeparator = true;
                    m_riders[i].showAdvanceSeparator(true);
                }
            }
        }

        for (int i = ranking.Count; i < m_riders.Length; i++)
        {
            m_riders[i].gameObject.SetActive(false);
        }

        return true;
    }
}
