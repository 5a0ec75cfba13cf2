/*
 * Shows one score row per trick of a run for the current judge, plus an optional overall row, and
 * keeps the computed total in sync. init runs only when __run and __rules are set. It derives from
 * the scoring type whether trick rows are editable and whether an overall row exists, creates the
 * rows through addTrick and calls refreshScores. Scores change either through a row slider
 * (onTrickValueChanged) or by tapping a row, which hides this popup and opens a separate score
 * input popup. Both paths write the judge's score into the run and recompute. refreshScores
 * collects per-trick totals, normalizes them in criteria mode with fixed input, and passes them
 * with the overall value to BSEventMgtHeatRun.CalculateTrickBasedScoreForJudge before calling
 * setScore.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

/**
 * We have base class
 */
public class BSPopupInputTricksScore : BSPopupInputJudgeScore
{
    public ISUIVerticalLayout                                                           m_tricks;

    /// <summary>
    /// Trick rows in creation order, so a row's position equals the index captured by its click and
    /// slider handlers.
    /// </summary>
    protected List<BSListItem_runTrick_score>                                           __trickScores = new List<BSListItem_runTrick_score>();
    /// <summary>
    /// Null when no overall row is shown; onTrickClicked checks this to decide whether to chain to
    /// the overall entry.
    /// </summary>
    protected BSListItem_runTrick_score                                                 __overallScore;

    protected override void reset()
    {
        // Emptying the layout and the row references together keeps a later init from appending to
        // stale rows.
        m_tricks.emptyLayout(true);
        __trickScores.Clear();
        __overallScore  = null;
    }

    protected override void init()
    {
        if (__run != null && __rules != null)
        {
            int scoringType = __rules.getScoringType();
            // Type 4 gives an overall row and editable tricks, type 3 an overall row with
            // read-only trick rows, and type 5 editable tricks without an overall row; any other
            // type gives neither.
            bool hasOverall = (scoringType == 4 || scoringType == 3);
            bool canEdit = (scoringType == 4 || scoringType == 5);

            // add trick scores
            List<BSEventMgtHeatRunTrick> tricks = __run.getTricks();
            for(int i=0; i<tricks.Count; i++)
            {
                addTrick(tricks[i], i, canEdit);
            }

            // add overall if needed
            if (hasOverall && __rules.getOverallRange() > 0)
            {
                // Index -1 marks the overall row; with the default _canEdit it is editable even
                // when the trick rows are not.
                addTrick(null, -1);
            }

            refreshScores();
        }
    }

    protected void addTrick(BSEventMgtHeatRunTrick _trick, int _index, bool _canEdit = true)
    {
        GameObject itemTrick = ISUIController.Instance.createGameObject("list_item_runtrick_score", ISUIController.PrefabType.ListItem, this.m_tricks.gameObject, -1);
        if (itemTrick != null)
        {
            BSListItem_runTrick_score li = itemTrick.GetComponent<BSListItem_runTrick_score>();
            if (li != null)
            {
                m_tricks.addItem(itemTrick);

                // add in array
                if (_trick != null)
                {
                    __trickScores.Add(li);
                }
                else
                {
                    __overallScore = li;
                }

                if (_canEdit)
                {
                    li.onClick.AddListener(() =>{
                        // Each handler captures its own _index, which is -1 for the overall row.
                        onTrickClicked(_index);
                    });
                }
                
                li.setItem(_trick);

                int scoreMax = scoreMaxForTrick(_trick, _index);
                li.initSlider(_canEdit, scoreMax, (float _value ) =>{
                    onTrickValueChanged(_index, _value);
                });
            }
        }

    }

    protected void refreshScores()
    {
        // In these two scoring types, a trick scored 0 by this judge is shown as invalid.
        bool tscCalcTotalBalance = (__rules.getScoringType() == BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS || __rules.getScoringType() == BSEventMgtScoringRules_judging.TYPE_CRITERIA);

        // no matter if visible or not, we refresh all tricks
        List<float> tricksScores = new List<float>();

        // Read once before the loop and passed to the calculation even when no overall row exists.
        int overall = __run.getTricksOverall(__judgeIndex);
        BSEventMgtHeatRunTrick trick;

        if (__overallScore != null)
        {
            __overallScore.refreshOverall(overall);
        }

        for(int i=0; i<__trickScores.Count; i++)
        {
            trick = __trickScores[i].getTrick();
            bool valid = true;

            // check 2nd case tsc
            int trickScore = trick.getScoreJudge(__judgeIndex);
            if (tscCalcTotalBalance)
            {
                // the trick must not have 0 points!
                if (trickScore == 0)
                {
                    valid = false;
                }
            }

            __trickScores[i].refreshScores(__judgeIndex);
            __trickScores[i].refreshStatus(valid);

            // calculate for this trick
            float tmp = trick.getScoreTotal(__judgeIndex);

            // Scales the trick total by base divided by fixed input; for example, base 10, fixed
            // input 5 and total 4 give factor 2 and value 8.
            if (__rules.getScoringType() == BSEventMgtScoringRules_judging.TYPE_CRITERIA
                && __rules.useCriteriaFixedInput())
            {
                // normalization
                float factor = (float)trick.getScoreBase() / (float)__rules.getCriteriaFixedInput();
                tmp = tmp * factor;
            }

            tricksScores.Add(tmp);
        }

        // calculate
        int totalScore = BSEventMgtHeatRun.CalculateTrickBasedScoreForJudge(__rules.getTricksCalc(), __rules.getTricksCalcNumber(), tricksScores, overall);

        setScore(totalScore);
    }

    /// <summary>
    /// A judge change only recomputes rows and the total for the new __judgeIndex; the rows are not
    /// recreated.
    /// </summary>
    protected override void judgeHasChanged()
    {
        refreshScores();
    }

    /// <summary>
    /// Overall uses the overall range, criteria mode uses the fixed input or the trick base, and
    /// other types use the tricks range; onTrickClicked repeats this choice for its max.
    /// </summary>
    protected int scoreMaxForTrick(BSEventMgtHeatRunTrick _trick, int _index)
    {
        if (_index < 0)
        {
            return __rules.getOverallRange();
        }
        else if (__rules.getScoringType() == BSEventMgtScoringRules_judging.TYPE_CRITERIA)
        {
            if (__rules.useCriteriaFixedInput())
            {
                return __rules.getCriteriaFixedInput();
            }
            else
            {
                return _trick.getScoreBase();
            }
        }
        else
        {
            return __rules.getTricksRange();
        }
    }

    public void onTrickClicked(int _index)
    {
        // Captured by the callback below so that the confirmed score is written to this trick.
        BSEventMgtHeatRunTrick trickBuf = null;
        string lbl = "";
        float scoreIni = 0f;
        int max = 0;
        if (_index < 0)
        {
            lbl = ISLocalization.Localize("headjudge_scoring_input_trick_based_overall");
            scoreIni = __run.getTricksOverall(__judgeIndex);
            max = __rules.getOverallRange();
        }
        else
        {
            // _index is a position in __trickScores; the overall row (-1) takes the branch above.
            trickBuf = __trickScores[_index].getTrick();
            scoreIni = trickBuf.getScoreJudge(__judgeIndex);

            if (__rules.getScoringType() == BSEventMgtScoringRules_judging.TYPE_CRITERIA)
            {
                lbl = ISString.ToTitleCase(trickBuf.getTrickId());
                if (__rules.useCriteriaFixedInput())
                {
                    max = __rules.getCriteriaFixedInput();
                }
                else
                {
                    max = trickBuf.getScoreBase();
                }
            }
            else
            {
                lbl = "#" + (trickBuf.getIndex()+1) + " " + BSApp.GetTrickName(trickBuf.getTrickId());
                max = __rules.getTricksRange();
            }
        }

        // Hidden while the score input popup is open; it is shown again by show(null) unless the
        // callback chains to another entry.
        hide();
        // On OK the score is truncated to int (7.9 becomes 7), stored, and the total is
        // recomputed; the run is then asked for the next trick after _index. Cancel leaves
        // indexNext at -1 and returns to this popup.
        BSAppUI.GetInstance().popupInputScore(lbl, scoreIni, (bool _ok, int _judgeIndex, float _score) =>{
            // page has still the same judge ref
            int indexNext = -1;
            if (_ok)
            {
                if (_index < 0)
                {
                    __run.setTricksOverall(__judgeIndex, (int) _score);
                }
                else
                {
                    trickBuf.setScoreJudge(__judgeIndex, (int)_score);
                }

                refreshScores();

                // auto find next to edit
                indexNext   = __run.findNextTrickIndexToScore(__judgeIndex, _index);
            }

            // check 2nd case for "overall"
            bool triggerPM = false;
            // After a confirmed trick entry, a still-zero overall sets triggerPM; if indexNext is
            // -1, the recursive call then opens the overall entry, because -1 is its index.
            if (__overallScore != null && _index != -1)
            {
                if (_ok)
                {
                    triggerPM = __run.getTricksOverall(__judgeIndex) == 0;
                }
            }

            if (indexNext >= 0 || triggerPM)
            {
                onTrickClicked(indexNext);
            }
            else
            {
                show(null);
            }
        }, max);
    }

    /// <summary>
    /// The slider path writes the same values as the input popup, truncated to int, but never
    /// chains to another entry.
    /// </summary>
    public void onTrickValueChanged(int _index, float _score)
    {
        if (_index < 0)
        {
            __run.setTricksOverall(__judgeIndex, (int)_score);
        }
        else
        {
            BSEventMgtHeatRunTrick trick = __trickScores[_index].getTrick();
            trick.setScoreJudge(__judgeIndex, (int)_score);
        }

        refreshScores();
    }
}
