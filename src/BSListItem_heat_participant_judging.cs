/*
 * Renders a judged heat participant: picture, seeded name, country flag, jersey colour, priority
 * and needs text, per-run best scores, total and crowd score. Each refresh reloads the user when
 * the id changes, then applies colour, info and scores in that order, and moves the row by rank
 * only when sorting is requested. Score labels and values depend on getNbRunsToCount, which
 * prefers the heat's judging. With _rankForced the needs text and rank backgrounds are hidden and
 * the scores show "--"; with _heatFinished the priority text is dropped.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_heat_participant_judging : BSListItem_heat_participant
{
    public const string PREFAB_NAME = "list_item_heat_participant_judging";
    public const string PREFAB_NAME_LIGHT = "list_item_heat_participant_judging_light";

    public Image m_color = null;
    public BSImg m_pic = null;
    public BSText m_name = null;
    public BSImgCountry m_countryImg = null;
    public BSText m_info = null;
    public BSText m_priority = null;
    public BSText m_needs = null;
    public GameObject m_bestScores = null;
    public BSText m_bestScoreLbl = null;
    public BSText[] m_scoresLbl = null;
    public BSText m_bestDescription = null;
    public BSText m_best1 = null;
    public BSText m_best2 = null;
    public BSText m_total = null;
    public GameObject m_bgWins = null;
    public GameObject m_bgNeeds = null;
    public GameObject m_crowdScoreArea = null;
    public BSText m_crowdScore = null;

    /// <summary>
    /// Style names applied to the score texts; the interference style marks scores affected by
    /// interferences or deductions.
    /// </summary>
    public string m_scoreColorInterference = "status_waiting";
    public string m_scoreColorNormal = "txt_title";

    /// <summary>
    /// Passed to GetNeedsStr to pick the short needs wording.
    /// </summary>
    public bool m_needsLight = false;


    protected string __previousId = "";
    protected override void setUserInfo()
    {
        // Pic
        if (__item != null && m_pic != null)
        {
            m_pic.loadFromS3(__item.getUserId(), BSImg.S3Image.profile, BSImg.S3Entity.user, null, false, true, false, true);
        }

        // Name
        setName();

        // Countryflag
        setCountryFlag();

        // override data
        if (__item != null)
        {
            __previousId = __item.getParticipantId();
        }
        else
        {
            __previousId = "";
        }
    }

    public override void refresh(bool _sort, bool _heatFinished, bool _rankForced)
    {
        // Check for changing user
        string currentId = "";
        if (__item != null)
        {
            currentId = __item.getId();
        }
        // Reloads picture, name and flag when the id changes, including when the item is cleared.
        if (currentId != __previousId)
        {
            setUserInfo();
        }

        // Color
        setJerseyColor();

        // Refresh info
        updateInfo(_heatFinished, _rankForced);

        // Scores
        updateScores(_rankForced);

        // Change the position of the item according to its rank
        if (_sort)
        {
            setPositionFromRank();
        }
    }

    #region country flag
    protected void setCountryFlag()
    {
        if (m_countryImg == null)
        {
            return;
        }
        string countryCode = "aa";
        if (__item != null)
        {
            BSUser user = __item.getUser();
            if (user != null)
            {
                countryCode = user.getCountryCode();
            }
        }
        // "aa" is also the default when there is no item or user, and in every one of these cases
        // the flag is hidden rather than set.
        if (countryCode == "aa")
        {
            m_countryImg.gameObject.SetActive(false);
        }
        else
        {
            m_countryImg.gameObject.SetActive(true);
            m_countryImg.setCountry(countryCode);
        }
    }
    #endregion

    #region jersey

    protected void setJerseyColor()
    {
        BSAppUI.InitRashguardColor(__item, m_color);
    }

    #endregion
    #region user name

    protected virtual void setName()
    {
        string str = "";
        if (__item != null)
        {
            BSUser user = __item.getUser();
            if (user != null)
            {
                str = user.getName();
            }
            // The seed prefix is skipped when the slot has no user, so such a slot with no name
            // shows the TBD text rather than "(n) ".
            if (!__item.isUserEmpty())
            {
                int seed = __item.getSeed();
                if (seed > 0)
                {
                    str = "(" + seed.ToString() + ") " + str;
                }
            }
        }
        if (str == "")
        {
            str = ISLocalization.Localize("list_item_heat_participant_tbd");
        }

        m_name.setText(str);
    }

    #endregion
    #region info

    protected string getPriorityStr()
    {
        string priorityStr = "";
        // __item is dereferenced without a check, and updateInfo only calls this with a non-null
        // item. Priority 0 shows the no-priority text, a positive value shows its number and a
        // negative value shows nothing.
        if (!__item.isUserEmpty() && !__item.isJudgingEmpty())
        {
            int priority = __item.getJudging().getPriority();
            if (priority == 0)
            {
                priorityStr = ISLocalization.Localize("list_item_heat_participant_nopriority");
            }
            else if (priority > 0)
            {
                priorityStr = ISLocalization.LocalizeAndReplace("list_item_heat_participant_priority", priority.ToString());
            }
        }
        return priorityStr;
    }

    /// <summary>
    /// Needs text is built only for judging heats with a participant who has both a user and
    /// judging data.
    /// </summary>
    protected string buildNeedStr(bool _rankForced)
    {
        string needsStr = "";
        if (__heat != null && __item != null && !__item.isUserEmpty() && !__item.isJudgingEmpty() && __heat.isJudging())
        {
            // The needs text is blank while the rank is forced. For an overall-time heat with one
            // allowed run that has been done, the text is then replaced by the run time and any
            // penalty; a penalty of 2.50 adds "(-2.5 pts)" after the time.
            needsStr = _rankForced ? "" : BSListItem_heat_participant.GetNeedsStr(__item, __heat.getJudging().getScoreMax(), m_needsLight);

            // custom info since there is only one "run"
            if (__heat.getJudging().getNbRunsMax() == 1 && __item.getJudging().getNbRunsDone() >= 1 
                && __heat.getJudging().getJudgingType() == BSEventMgtScoringRules_judging.TYPE_OVERALL_TIME)
            {
                // there was only one run (non awaiting!) : build a special info string
                var runData = __item.getJudging().getRunAt(0); // we know there is only one run
                if (runData != null)
                {
                    // Cleared first so that a run with neither a time nor a penalty leaves the
                    // info empty rather than showing the needs text.
                    needsStr = "";
                    float rawTime = runData.getRunTime(true);
                    float penalty = runData.getPenalty();
                    if (rawTime > 0)
                    {
                        if (!string.IsNullOrEmpty(needsStr))
                        {
                            needsStr += " ";
                        }
                        needsStr += BSRaceModel.OutputTime(rawTime, false, false, true);
                    }
                    if (penalty > 0)
                    {
                        if (!string.IsNullOrEmpty(needsStr))
                        {
                            needsStr += " ";
                        }
                        needsStr += "(-" + penalty.ToString("0.##") + " pts)";
                    }
                }
            }
        }
        return needsStr;
    }

    protected void updateInfo(bool _heatFinished, bool _rankForced)
    {
        string needsStr = buildNeedStr(_rankForced);
        // Priority is dropped once the heat is finished, and also when the slot is empty.
        string priorityStr = (_heatFinished || __item == null) ? "" : getPriorityStr();

        // set info
        if (m_info != null)
        {
            // The combined info puts the priority before the needs, separated by one space;
            // m_priority and m_needs get the two parts separately when they are present.
            if (!string.IsNullOrEmpty(priorityStr))
            {
                m_info.setText(priorityStr + " " + needsStr);
            }
            else
            {
                m_info.setText(needsStr);
            }
        }
        // set priority
        if (m_priority != null)
        {
            m_priority.setText(priorityStr);
        }
        // set needs
        if (m_needs != null)
        {
            m_needs.setText(needsStr);
        }

        // background level
        int rank = 0;
        if (__item != null)
        {
            rank = __item.getRank();
        }
        // The winning background shows for rank 1 and the needs background for lower ranks; both
        // stay hidden for rank 0 or a forced rank.
        if (m_bgWins != null)
        {
            m_bgWins.SetActive(!_rankForced && rank == 1);
        }
        if (m_bgNeeds != null)
        {
            m_bgNeeds.SetActive(!_rankForced && rank > 1);
        }
    }

    #endregion

    #region scores

    protected void updateScores(bool _rankForced)
    {
        // update labels
        updateScoreLabels();

        // conditions
        bool canUpdateUI = true;
        if (__item == null)
        {
            canUpdateUI = false;
        }
        else if (__item.isUserEmpty())
        {
            canUpdateUI = false;
        }

        // if empty
        if (!canUpdateUI)
        {
            // An empty slot clears all four score texts and resets their style. These fields must
            // be assigned, since they are not null-checked.
            m_bestDescription.empty();
            m_best1.empty();
            m_best2.empty();
            m_total.empty();

            m_best1.setStyle(m_scoreColorNormal);
            m_best2.setStyle(m_scoreColorNormal);
            m_total.setStyle(m_scoreColorNormal);
            m_bestDescription.setStyle(m_scoreColorNormal);

            if (m_crowdScoreArea != null)
            {
                m_crowdScoreArea.SetActive(false);
            }

            return;
        }

        // prepare scores
        string bestDescriptionValue = "";
        // A forced rank shows "--" for every value, and the judging data is not read.
        string best1Value = _rankForced ? "--" : BSAppConfig.FormatScore(0);
        string best2Value = _rankForced ? "--" : BSAppConfig.FormatScore(0);
        string totalValue = _rankForced ? "--" : BSAppConfig.FormatScore(0);
        string best1Style = m_scoreColorNormal;
        string best2Style = m_scoreColorNormal;
        string totalStyle = m_scoreColorNormal;
        int nbRunsToCount = getNbRunsToCount();

        // loop on scores
        if (!__item.isJudgingEmpty() && !_rankForced)
        {
            var judging = __item.getJudging();

            // With more than two counted runs or with penalty deductions, a single calculation
            // string replaces the two best values.
            if (nbRunsToCount > 2 || (__heat != null && __heat.isJudging() && __heat.getJudging().hasPenaltyDeductions()))
            {
                // replace labels by calculation display
                bestDescriptionValue = judging.getScoreCalculation();
                best1Value = "";
                best2Value = "";
            }
            else
            {
                // we have 1 or 2 runs ! Display them accordingly
                best1Value = BSAppConfig.FormatScore(judging.getBest(0));
                best2Value = BSAppConfig.FormatScore(judging.getBest(1));
            }

            totalValue = BSAppConfig.FormatScore(judging.getTotalPoints());

            int nbInterferences = judging.getNbInterferences();
            int deductionTotal = judging.getDeductionTotal();
            // Interference colouring spreads from the first best score toward the total. With 2
            // runs counted, 1 interference colours best2 and the total, and 2 interferences also
            // colour best1. Any deduction also colours the total.
            best1Style = nbInterferences >= nbRunsToCount ? m_scoreColorInterference : m_scoreColorNormal;
            best2Style = nbInterferences >= nbRunsToCount - 1 ? m_scoreColorInterference : m_scoreColorNormal;
            totalStyle = (nbInterferences >= 1 || deductionTotal > 0)  ? m_scoreColorInterference : m_scoreColorNormal;
        }

        // update ui
        m_best1.setText(best1Value);
        m_best2.setText(best2Value);
        m_total.setText(totalValue);
        m_bestDescription.setText(bestDescriptionValue);

        m_best1.setStyle(best1Style);
        m_best2.setStyle(best2Style);
        m_total.setStyle(totalStyle);
        // The calculation string shares the total's style.
        m_bestDescription.setStyle(totalStyle);

        // crowd score
        if (m_crowdScoreArea != null)
        {
            // Hidden by default; it is shown only in a judging heat with single-run counting and
            // crowd judging enabled.
            m_crowdScoreArea.SetActive(false);
            if (__heat != null && __heat.isJudging())
            {
                bool showCrowd = (nbRunsToCount == 1 && __heat.getJudging().getRules().isCrowdJudgingEnabled());
                m_crowdScoreArea.SetActive(showCrowd);
                if (showCrowd && m_crowdScore != null)
                {
                    string crowdScoreStr = getCrowdScore();
                    m_crowdScore.setText(crowdScoreStr);
                }
            }
        }
    }



    protected void updateScoreLabels()
    {
        // With one counted run, the whole best-scores block is hidden and no labels are set.
        int nbRunsToCount = getNbRunsToCount();
        if (nbRunsToCount == 1)
        {
            m_bestScores.SetActive(false);
            return;
        }

        m_bestScores.SetActive(true);

        // over-write label-values with a special label
        bool hasRunLabelsFromCategories = false;
        bool isJudging = false;
        if (__heat != null && __heat.isJudging())
        {
            isJudging = true;
            hasRunLabelsFromCategories = __heat.getJudging().hasRunLabelFromCategories();
        }
        // One merged label replaces the per-run labels whenever several runs count, the heat gives
        // no category run labels and the merged label exists.
        bool showMergedLabel = (nbRunsToCount > 1 && !hasRunLabelsFromCategories) && m_bestScoreLbl != null;
        if (m_bestScoreLbl != null)
        {
            m_bestScoreLbl.gameObject.SetActive(showMergedLabel);
        }

        // loop on labels
        for (int i = 0; i < m_scoresLbl.Length; ++i)
        {
            // Labels beyond the counted runs are hidden. Each visible label uses the heat's run
            // label or a localized result label numbered from 1, so index 0 gives result 1.
            bool valueVisible = i < nbRunsToCount && !showMergedLabel;
            string labelText = "";
            if (valueVisible)
            {
                if (hasRunLabelsFromCategories && isJudging != false)
                {
                    labelText = __heat.getJudging().getRunLabel(i);
                }
                else
                {
                    labelText = ISLocalization.LocalizeAndReplace("common_round_result_data_result_", (i + 1));
                }
            }
            if (i < m_scoresLbl.Length)
            {
                m_scoresLbl[i].setText(labelText);
                m_scoresLbl[i].gameObject.SetActive(valueVisible);
            }
        }
    }

    protected virtual string getCrowdScore()
    {
        string score = "--";
        // __item.getJudging() is used without an emptiness check. Waiting crowd runs show the
        // waiting text; otherwise a best crowd score of 0 or more is shown with up to two decimals
        // (7.25 shows as "7.25"), and a negative score shows "--".
        if (__item.getJudging().hasCrowdJudgingWaitingRuns())
        {
            score = ISLocalization.Localize("list_item_heat_top_crowd_score_waiting");
        }
        else
        {
            float r = __item.getJudging().getBestCrowdScore();
            if (r >= 0)
            {
                score = r.ToString("0.##");
            }
        }
        return score;
    }

    #endregion
}
