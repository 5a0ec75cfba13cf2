/*
 * Shows one rider's result in a heat or a session, looked up by the result id chosen in options.
 * The screen shows name, colour, logo, profile picture, ordinal rank, total points, the points gap
 * ("need") and the best scores. Scores go either into one joined text line or into separate value
 * and label fields with line objects between them. m_formatScore is the numeric format used for
 * the total, the need and every score.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSGfxScreen_riderResult : BSGfxScreen
{
    /// <summary>
    /// Chooses which result option the editor offers; generating content does not read it.
    /// </summary>
    public enum ResultType {heat, session}
    public ResultType m_type = ResultType.heat;

    public BSGfxImg m_logo;
    public BSGfxImg m_profile;
    public BSImg m_color;

    public BSText m_riderName;
    public BSText m_rank;
    public BSText m_total;

    public GameObject m_needArea;
    public BSText m_needLbl;
    public BSText m_winsLbl;

    public BSText m_need;

    public BSText m_scoresSingleLine;
    /// <summary>
    /// Per-position fixed score labels: where an entry exists, it replaces the run label in the
    /// field layout and prefixes the value in the single-line layout.
    /// </summary>
    public string[] m_scoresPrefix;
    public string m_scoresSeparator;

    public BSText[] m_scoresLbl;
    public BSText[] m_scoresValue;

    public GameObject[] m_scoresLines;

    public string m_formatScore;
    

    public override List<string> getOptionsToEdit()
    {
        List<string> list = new List<string>();
        if (m_type == ResultType.heat)
        {
            list.Add(OPTION_RIDER_RESULT_HEAT);
        }
        else if (m_type == ResultType.session)
        {
            list.Add(OPTION_RIDER_RESULT_SESSION);
        }
        return list;
    }

    public override bool generateContent(BSGfxDataModel _model)
    {
        if (_model == null)
            return false;

        string resultId = getOption_selectedRiderResult();
        BSGfxDataParticipantResult result = _model.findRiderResult(resultId);
        if (result == null)
        {
            Debug.LogError("No result to display");
            return false;
        }

        if (m_color != null)
        {
            string color = "gfx_stact_v2_gradient";
            // The initial gradient key is overwritten by the result's colour and restored below
            // only when that colour is empty.
            color = result.getColor();
            if (ISString.IsEmpty(color))
            {
                color = "gfx_stact_v2_gradient";
            }
            m_color.setColor(color);

        }

        /* Bind the data in the screen */
        if (m_riderName != null)
            m_riderName.setText(result.getName());

        if (m_logo != null)
        {
            m_logo.preserveAspect = true;
            m_logo.loadImageFromGFX(_model.getId(), BSImg.S3Entity.competition, BSImg.S3Image.profile);
        }

        if (m_profile != null)
        {
            m_profile.preserveAspect = true;
            m_profile.loadImageFromGFX(result.getRealId(), BSImg.S3Entity.user, BSImg.S3Image.profile);
        }

        if (m_rank != null)
        {
            m_rank.setText(ISLocalization.FormatNumberWithOrdinalSuffix(result.getRank()));
        }

        if (m_total != null)
        {
            m_total.setText(result.getTotalPoints().ToString(m_formatScore));
        }

        // display need if valid
        if (m_needArea != null && m_need != null)
        {
            // With both the need and wins labels present, the need area is shown only when the
            // result reports a valid need. Rank 1 then shows the wins-by label and hides the needs
            // label, and any other rank does the reverse.
            bool needRow = (m_needLbl != null) && (m_winsLbl != null);
            if (needRow)
            {
                bool valid = result.isNeedValid(needRow);
                m_needArea.SetActive(valid);
                if (valid)
                {
                    if (needRow)
                    {
                        bool win = (result.getRank() == 1);
                        m_winsLbl.gameObject.SetActive(win);
                        m_needLbl.gameObject.SetActive(!win);
                    }
                    m_need.setText(result.getNeedStr(m_formatScore));
                }
            }
            else
            {
                // only one label, always visible
                string need = result.getNeedStr(m_formatScore);
                // Without both labels, a single localized text carries the gap: "%v" is filled in
                // the wins-by text for rank 1 and in the needs text otherwise. The need area's
                // visibility is left unchanged here.
                string key = (result.getRank() == 1) ? "judge_gfx_participant_need_winsby" : "judge_gfx_participant_need_needs";
                m_need.setTextAndReplace(key, need, "%v");
            }
        }

        // scores
        if (m_scoresSingleLine != null)
        {
            setScoresSingleLine(result);
        }
        else
        {
            // Run labels are requested for as many runs as there are value fields.
            List<string> labels = _model.getRunLabelsFromResultId(resultId, m_scoresValue.Length);
            setScores(result, labels);
        }

        return true;
    }

    protected void setScoresSingleLine(BSGfxDataParticipantResult _result)
    {
        string text = "";
        int nb = _result.getNbScoresToDisplay();
        // Example: with prefixes {"A","B"}, separator "|", format "0.0" and best scores 8.5, 7.2
        // and 6.0, the text becomes "A: 8.5 | B: 7.2 | 6.0", with no prefix on the third score.
        for (int i = 0; i < nb; i++)
        {
            string value = _result.getBest(i).ToString(m_formatScore);
            string prefix = (i < m_scoresPrefix.Length) ? m_scoresPrefix[i] + ": " : "";

            if (i > 0)
                text += " " + m_scoresSeparator + " ";

            text += prefix + value;
        }

        m_scoresSingleLine.setText(text);
    }

    protected void setScores(BSGfxDataParticipantResult _result, List<string> _labels)
    {
        // Value fields are indexed up to nb, so nb must not exceed the number of value fields.
        int nb = _result.getNbScoresToDisplay(m_scoresValue.Length);
        for (int i = 0; i < nb; i++)
        {
            m_scoresValue[i].gameObject.SetActive(true);
            m_scoresValue[i].setText(_result.getBest(i).ToString(m_formatScore));

            if (i < m_scoresLbl.Length)
            {
                string lbl = "";
                // A fixed prefix for this position overrides the model's run label; with neither,
                // the label is left blank.
                if (i < _labels.Count)
                {
                    lbl = _labels[i];
                }

                if (i < m_scoresPrefix.Length)
                {
                    lbl = m_scoresPrefix[i];
                }
                m_scoresLbl[i].setText(lbl);
                m_scoresLbl[i].gameObject.SetActive(true);
            }

            if (i < m_scoresLines.Length)
            {
                m_scoresLines[i].gameObject.SetActive(true);
            }
        }

        // Value and label fields past the shown count are hidden, along with the line objects
        // next to them.
        for (int i = nb; i < m_scoresValue.Length; i++)
        {
            m_scoresValue[i].gameObject.SetActive(false);

            if (i < m_scoresLbl.Length)
            {
                m_scoresLbl[i].gameObject.SetActive(false);
            }

            if (i > 0 && i-1 < m_scoresLines.Length)
            {
                m_scoresLines[i-1].gameObject.SetActive(false);
            }
        }
    }
}
