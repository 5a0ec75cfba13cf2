/*
 * Builds the seeding screen for the active session: the round title with the configured prefix and
 * suffix and the competition logo. It then fills one row per seed on the current page and hides
 * the remaining rows. Only the active variation finds a session; any other fails with a logged
 * error.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSGfxScreen_sessionSeeding : BSGfxScreen
{
    public string m_roundNamePrefix = "";
    public string m_roundNameSuffix = "";

    public BSText m_roundName;
    public BSGfxImg m_logo;

    public BSSessionSeed[] m_riders;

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

        BSGfxDataRoundSession session = null;

        if (m_variation == Heat.active)
        {
            session = _model.findActiveSession();
        }

        if (session == null)
        {
            Debug.LogError("No session to display");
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

        List<BSGfxDataSessionSeed> ranking = session.getParticipants();
        ranking = extractPage(ranking);

        // Rows are indexed by page position, so a page must not hold more seeds than there are
        // rows.
        for (int i = 0; i < ranking.Count; i++)
        {
            m_riders[i].gameObject.SetActive(true);
            m_riders[i].setRider(ranking[i]);
        }

        for (int i = ranking.Count; i < m_riders.Length; i++)
        {
            m_riders[i].gameObject.SetActive(false);
        }

        return true;
    }
}
