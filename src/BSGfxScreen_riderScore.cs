/*
 * Shows a single run score: the run chosen in options is looked up, and its participant supplies
 * the name, profile picture and colour. A purely numeric run label is replaced by a localized
 * numbered label. The crowd score and its label appear only when the score is above zero, and the
 * option offered depends on whether a crowd-score field is assigned.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSGfxScreen_riderScore : BSGfxScreen
{
    public BSGfxImg m_logo;
    public BSGfxImg m_profile;

    public BSText m_riderName;
    public BSText m_run;
    public BSText m_scoreCrowd;
    public BSText m_scoreCrowdLbl;
    public BSText m_score;

    public BSImg m_color;

    public string m_formatScore;


    public override List<string> getOptionsToEdit()
    {
        List<string> list = new List<string>();
        // Screens with a crowd-score field offer crowd-score runs; all others offer plain runs.
        if(m_scoreCrowd != null)
        {
            list.Add(OPTION_RIDER_SCORE_CROWD);
        }
        else
        {
            list.Add(OPTION_RIDER_SCORE);
        }
        return list;
    }

    public override bool generateContent(BSGfxDataModel _model)
    {
        if (_model == null)
            return false;

        string scoreId = getOption_selectedRiderScore();

        BSGfxDataHeatParticipantRun run = _model.findRiderScore(scoreId);
        if (run == null)
        {
            Debug.LogError("No result to display for result: " + scoreId);
            return false;
        }

        BSGfxDataHeatParticipant participant = run.getParticipant();
        // A run with no participant fails the screen, since the name, picture and colour all come
        // from the participant.
        if(participant == null)
        {
            Debug.LogError("Run is attached to no participant??");
            return false;
        }
        
        /* Bind the data in the screen */
        if (m_riderName != null)
            m_riderName.setText(participant.getName());

        if (m_logo != null)
        {
            m_logo.preserveAspect = true;
            m_logo.loadImageFromGFX(_model.getId(), BSImg.S3Entity.competition, BSImg.S3Image.profile);
        }

        if (m_profile != null)
        {
            m_profile.preserveAspect = true;
            m_profile.loadImageFromGFX(participant.getRealId(), BSImg.S3Entity.user, BSImg.S3Image.profile);
        }

        if (m_run != null)
        {
            string runStr = run.getLabel();
            // A label that parses to the run's zero-based index is treated as a default and
            // replaced by the localized run text with a one-based number; for example, label "2"
            // on index 2 becomes the localized text for run 3.
            if (ISString.ParseInt(runStr) == run.getIndex())
            {
                runStr = ISLocalization.LocalizeAndReplace("gfx_stact_v2_rider_score_run_prefix", (run.getIndex() + 1));
            }

            m_run.setText(runStr);
        }

        if (m_score != null)
        {
            m_score.setText(run.getScore().ToString(m_formatScore));
        }

        if (m_scoreCrowd != null)
        {
            // A crowd score of zero or less hides both the value and its label, although the value
            // text is still set.
            float score = run.getCrowdScore();
            m_scoreCrowd.setText(score.ToString(m_formatScore));
            m_scoreCrowd.gameObject.SetActive(score > 0);
            if (m_scoreCrowdLbl != null)
            {
                m_scoreCrowdLbl.gameObject.SetActive(score > 0);
            }
        }

        if (m_color != null)
        {
            // The gradient key is overwritten by the participant's colour and restored only when
            // that colour is empty.
            string color = "gfx_stact_v2_gradient";
            color = participant.getColor();
            if (ISString.IsEmpty(color))
            {
                color = "gfx_stact_v2_gradient";
            }
            m_color.setColor(color);

        }

        return true;
    }
}
