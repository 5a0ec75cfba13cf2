/*
 * Fills one participant row of a live scoring graphic: jersey colour, priority or rank, name,
 * logo, scores and the need value. setRider sets colours first, so updateScores can tell whether
 * the total's style already comes from the jersey colour. Every widget is optional except m_total,
 * which is written without a null check.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSScoringParticipant : MonoBehaviour
{
    public BSGfxImg m_logo;
    public Image m_color;
    public BSText m_priority;
    public BSText m_rank;
    public BSText m_name;
    public BSText m_best1;
    public BSText m_best2;
    public BSText m_total;
    public BSText m_lblBest1;
    public BSText m_lblBest2;
    public BSText m_lblTotal;
    public string m_colorScore = "white";
    public string m_colorTotal = "white";
    public GameObject m_priorityObject;
    public GameObject m_needValue;
    public BSText m_need;
    public bool m_needValueOnly = true;
    public bool m_replaceRankWithP = true;
    public bool m_changeTotalFromColor = false;
    public string m_changeTotalDark = "black";
    public string m_changeTotalLight = "white";
    public string m_formatRank = "";
    public string m_formatScore = "";
    public bool m_userNameAbbr = false;

    public void setRider(BSGfxDataHeatParticipant _rider, int _nbRunsToCount = 2, List<string> _labels = null)
    {
        setJerseyColor(_rider);

        // A non-empty priority shows the priority object and, with m_replaceRankWithP, hides the
        // rank; the rank text is set either way.
        string priority = _rider.getPriority();
        if(m_priorityObject != null)
        {
            m_priorityObject.SetActive(priority != "");
        }
        if(m_priority != null)
        {
            m_priority.setText(priority, false);
        }

        if (m_rank != null)
        {
            if (m_replaceRankWithP && priority != "")
            {
                m_rank.gameObject.SetActive(false);
            }
            else
            {
                m_rank.gameObject.SetActive(true);
            }
            m_rank.setText(_rider.getRank().ToString(m_formatRank), false);
        }
        if (m_name != null)
        {
            string txt = m_userNameAbbr ? _rider.getShortName() : _rider.getName();
            m_name.setText(txt, false);
        }
        if(m_logo != null)
        {
            // The logo keeps its aspect ratio and loads the participant's profile picture.
            m_logo.preserveAspect = true;
            m_logo.loadImageFromGFX(_rider.getRealId(), BSImg.S3Entity.user, BSImg.S3Image.profile);
        }

        updateScores(_rider, _nbRunsToCount, _labels);

        updateNeed(_rider);
    }

    protected void setJerseyColor(BSGfxDataHeatParticipant _rider)
    {
        string jerseyStyle = _rider.getColor();
        if (ISString.IsEmpty(jerseyStyle))
        {
            // An empty colour falls back to "jersey_black". The rank always takes the text style
            // computed from the jersey colour and the dark and light style names, and the total
            // does too when m_changeTotalFromColor is set.
            jerseyStyle = "jersey_black";
        }
        if (m_color != null)
        {
            m_color.color = ISStylesheet.GetColor(jerseyStyle);
        }
        if (m_rank != null)
        {
            m_rank.setStyle(BSHeatStatus.GetTextColorForHeatRiderColor(jerseyStyle, m_changeTotalDark, m_changeTotalLight));
        }

        if (m_changeTotalFromColor)
        {
            string style = BSHeatStatus.GetTextColorForHeatRiderColor(jerseyStyle, m_changeTotalDark, m_changeTotalLight);
            m_total.setStyle(style);
        }
    }

    protected void updateNeed(BSGfxDataHeatParticipant _rider)
    {
        int rank = _rider.getRank();
        // The need object is shown only for rank 2 or worse.
        if (m_needValue != null)
        {
            m_needValue.SetActive(rank > 1);
        }

        if (m_need == null)
        {
            return;
        }

        string strNeed = _rider.getNeedStr("0.##");

        // In value-only mode the leader's text is left as it was. Otherwise the leader gets the
        // wins-by text from getNeed1 and the others the needs text, both with %v replaced. With
        // "0.##", 3.456 shows as "3.46" and 4 as "4".
        if (m_needValueOnly)
        {
            if (rank > 1)
            {
                m_need.setText(strNeed, false);
            }
        }
        else
        {
            if (rank == 1)
            {
                strNeed = _rider.getNeed1().ToString("0.##");
                m_need.setTextAndReplace("judge_gfx_participant_need_winsby", strNeed, "%v");
            }
            else
            {
                m_need.setTextAndReplace("judge_gfx_participant_need_needs", strNeed, "%v");
            }
        }

        

    }

    protected void updateScores(BSGfxDataHeatParticipant _rider, int _nbRunsToCount = 2, List<string> _labels = null)
    {
        // A null label list is treated as empty.
        if(_labels == null)
        {
            _labels = new List<string>();
        }
        string txtBest1 = "";
        string txtBest2 = "";
        string txtTotal = "";
        string lbl1 = "judge_gfx_screen_scoring_header_w1";
        string lbl2 = "judge_gfx_screen_scoring_header_w2";
        string lblTotal = "judge_gfx_screen_scoring_header_total";
        string colorScore1 = m_colorScore;
        string colorScore2 = m_colorScore;
        string colorTotal = m_colorTotal;

        // A single counted run shows the total points in the first slot under the total header and
        // clears the second. When the best crowd score is positive, it shows in the total slot
        // labelled "Fans".
        if (_nbRunsToCount == 1)
        {
            txtBest1 = _rider.getTotalPoints().ToString(m_formatScore);
            lbl1 = "judge_gfx_screen_scoring_header_total";
            lbl2 = "";
            lblTotal = "";

            float bestCrowdScore = _rider.getBestCrowdScore();
            if (bestCrowdScore > 0)
            {
                txtTotal = bestCrowdScore.ToString(m_formatScore);
                lblTotal = "Fans";
            }
        }
        else
        {
            txtBest1 = "0";
            txtBest2 = "0";
            txtTotal = "0";
            if (_rider != null)
            {
                int nbInterferences = _rider.getNbInterferences();
                txtBest1 = _rider.getBest(0).ToString(m_formatScore);
                txtBest2 = _rider.getBest(1).ToString(m_formatScore);
                txtTotal = _rider.getTotalPoints().ToString(m_formatScore);
                // One interference turns the second best and the total to the interference style,
                // and two also turn the first best.
                colorScore1 = nbInterferences >= 2 ? "gfx_interference" : m_colorScore;
                colorScore2 = nbInterferences >= 1 ? "gfx_interference" : m_colorScore;
                colorTotal = nbInterferences >= 1 ? "gfx_interference" : m_colorTotal;
            }

            // Caller labels override the headers in order, and missing entries keep the defaults.
            if (_labels.Count >= 1)
            {
                lbl1 = _labels[0];
            }
            if (_labels.Count >= 2)
            {
                lbl2 = _labels[1];
            }
        }

        if (m_best1 != null)
        {
            m_best1.setText(txtBest1, false);
            m_best1.setStyle(colorScore1);
        }
        if (m_best2 != null)
        {
            m_best2.setText(txtBest2, false);
            m_best2.setStyle(colorScore2);
        }
        
        m_total.setText(txtTotal, false);
        // When the total takes its style from the jersey colour, the interference or default total
        // style is not applied.
        if (!m_changeTotalFromColor)
        {
            m_total.setStyle(colorTotal);
        }

        // Labels go through translation, so header keys and any caller labels are treated as
        // localization keys.
        if (m_lblBest1 != null)
        {
            m_lblBest1.setText(lbl1, true);
        }
        if (m_lblBest2 != null)
        {
            m_lblBest2.setText(lbl2, true);
        }
        if (m_lblTotal != null)
        {
            m_lblTotal.setText(lblTotal, true);
        }
    }

}
