/*
 * Judge-side scoring controller that takes a clicked run or a keyboard-style shortcut, picks the
 * input popup that matches the heat's judging type, and sends only the values that changed through
 * the base class's send methods. The judge index is -1 until setJudgeIndex is called, and it
 * serves as the default judge for clicks, shortcuts and interference adds. Every score popup turns
 * the widget's read input off while it is open and back on in its callback. The interference popup
 * callbacks unpack parameter dictionaries into the base addInterference and setInterference.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSAdminAppScoringCtrlJudge : BSAdminAppScoringCtrl
{
    /// <summary>
    /// The prefilled value in the plain score popup when no non-negative prior score is available.
    /// </summary>
    public const float DEFAULT_SCORE = 0.0f;

    /// <summary>
    /// -1 until setJudgeIndex is called.
    /// </summary>
    protected int __judgeIndex = -1;


    //--------------------------------
    // Life cycle
    //--------------------------------
    public BSAdminAppScoringCtrlJudge(BSAdminAppScoringWidget_input _widget, BSAdminApp _app, BSAdminAppUI _uiCtrl) : base(_widget, _app, _uiCtrl) { }

    //--------------------------------
    // Access
    //--------------------------------
    protected new BSAdminAppScoringWidget_input
    getWidget()
    {
        // The constructor only accepts an input widget, so this cast matches whenever a widget was
        // given.
        return __widget as BSAdminAppScoringWidget_input;
    }
    public void
    setJudgeIndex(int _index)
    {
        __judgeIndex = _index;
    }
    public override int
    getJudgeIndex()
    {
        return __judgeIndex;
    }

    //--------------------------------
    // INTERACTIONS
    //--------------------------------
    public override void
    onBtnPenalties()
    {
        // Both callbacks come from this class, so confirmed popup actions end up in
        // addInterference or setInterference.
        getUICtrl().popupInterferenceManage(__heat,
            addInterferenceCallback,
           setInterferenceCallback,
            __judgeIndex
        );
    }

    public override void
    tryToRefreshPenalties()
    {
        // Same arguments as onBtnPenalties, so a refreshed popup keeps using the same callbacks
        // and judge.
        getUICtrl().popupInterferenceManage_refresh(__heat,
            addInterferenceCallback,
           setInterferenceCallback,
            __judgeIndex
        );
    }

    public override void
    onRunClick(int _riderIndex, int _runIndex)
    {
        // Requires a heat to be set; for an inactive heat the user gets an information popup
        // instead.
        if (!__heat.isActive())
        {
            getUICtrl().popupInformation("headjudge_scoring_enter_score_title", "headjudge_scoring_heat_not_started_content");
            return;

        }
        BSEventMgtHeatParticipant wParticipant = __heat.getParticipant(_riderIndex);
        if (wParticipant == null)
        {
            Debug.LogError("[BSHeadJudgeScoring] Can't find the rider at index: " + _riderIndex);
            return;
        }
        // Empty slots are ignored without any message.
        if (wParticipant.isUserEmpty())
            return;
        BSEventMgtHeatParticipant_judging wParticipant_judging = wParticipant.getJudging();
        if (wParticipant_judging == null)
            return;

        BSEventMgtHeatRun wRun = wParticipant_judging.getRunAt(_runIndex, false);
        int wJudgeIndex = __judgeIndex;
        // When there is no run at that index, the first run with a score to enter is used instead,
        // and this can rewrite both _runIndex and wJudgeIndex by ref. The changed judge index
        // applies to this click only.
        if (wRun == null)
            wRun = wParticipant_judging.getFirstRunWithScoreToEnter(ref _runIndex, ref wJudgeIndex);
        // Only an existing run that is not waiting is refused. A null run still goes on, so each
        // input path handles the empty case in its own way.
        if (wRun != null && !wRun.isWaiting())
        {
            getUICtrl().popupInformation("headjudge_scoring_enter_score_title", "headjudge_scoring_score_not_waiting_content");
            return;
        }

        inputJudgeScore(_riderIndex, _runIndex, wJudgeIndex, wRun);
    }

    public void
    inputJudgeScore(int _riderIndex, int _runIndex, int _judgeIndex, BSEventMgtHeatRun _run, int _nbJudges = -1)
    {
        // Guards again so it can be called directly: without judging, or with a run that is not
        // waiting, nothing opens.
        if (!isJudging())
            return;
        if (_run != null && !_run.isWaiting())
            return;

        int wJudgingType = __heatJudging.getJudgingType();
        // Tricks types take precedence, then criteria, then overall time; every other type uses
        // the plain score popup.
        if ((wJudgingType >= BSEventMgtScoringRules_judging.TYPE_TRICKS) && (wJudgingType <= BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS))
        {
            inputRunTrickScore(_riderIndex, _runIndex, _judgeIndex, _run, _nbJudges);
        }
        else if (wJudgingType == BSEventMgtScoringRules_judging.TYPE_CRITERIA)
        {
            inputRunCriteriaBasedScore(_riderIndex, _runIndex, _judgeIndex, _run, _nbJudges);
        }
        else if (wJudgingType == BSEventMgtScoringRules_judging.TYPE_OVERALL_TIME)
        {
            inputRunScoreTime(_riderIndex, _runIndex, _judgeIndex, _run, _nbJudges);
        }
        else
        {
            inputRunScore(_riderIndex, _runIndex, _judgeIndex, _run, _nbJudges);
        }
    }

    protected void
    inputRunScoreTime(int _riderIndex, int _runIndex, int _judgeIndex, BSEventMgtHeatRun _run, int _nbJudges = -1)
    {
        // With no run, a multi-judge call (_nbJudges > 0) still opens time entry with the sentinel
        // default; otherwise it shows the empty-time message.
        if (_run == null)
        {
            if (_nbJudges > 0)
            {
                inputRunScoreTime_raw(_riderIndex, _runIndex, _run, _nbJudges, -1.0f);
                return;
            }
            
            getUICtrl().popupInformation("headjudge_scoring_score_time_empty_title", "headjudge_scoring_score_time_empty_content");
            return;
        }
        
        if (_nbJudges > 0)
        {
            // With a run and several judges, the user chooses between entering a total time
            // prefilled from the run and the plain score popup.
            getUICtrl().popupQuestion("headjudge_scoring_input_time_title", "headjudge_scoring_input_time_question", (bool _ok) => {
                if (_ok)
                {
                    inputRunScoreTime_raw(_riderIndex, _runIndex, _run, _nbJudges, _run.getRunTime(true));
                }
                else
                {
                    inputRunScore(_riderIndex, _runIndex, _judgeIndex, _run, _nbJudges);
                }
            });
        }
        else
        {
            // A single-judge call skips the time question and goes straight to plain score input.
            inputRunScore(_riderIndex, _runIndex, _judgeIndex, _run, _nbJudges);
        }
    }

    protected void
    inputRunScoreTime_raw(int _riderIndex, int _runIndex, BSEventMgtHeatRun _run, int _nbJudges = -1, float _default = -1.0f)
    {
        // -1 is a sentinel for the heat's remaining time. A run time of exactly -1 from the caller
        // is therefore replaced as well.
        if (_default == -1.0f)
            _default = __heat.getTimeRemaining();
        getUICtrl().popupInputFloat("headjudge_scoring_input_time_title", "headjudge_scoring_input_time_field_description", "headjudge_scoring_input_time_todo", _default, false, (bool _ok, float _time) => {
            if (_ok)
            {
                // Cancel does nothing; OK hands the entered time to the virtual setRunTotalTime.
                setRunTotalTime(_riderIndex, _runIndex, _time);
            }
        });
    }

    protected void
    inputRunCriteriaBasedScore(int _riderIndex, int _runIndex, int _judgeIndex, BSEventMgtHeatRun _run, int _nbJudges = -1)
    {
        // initCriteriaBasedRun replaces _run before the popup opens, so the returned run becomes
        // the old state that _runNew is compared against, and a null run is accepted here.
        _run = __heatJudging.initCriteriaBasedRun(_runIndex, _run);

        string wRiderName = formatRiderName(_riderIndex);

        string wRashguardColor = __heatJudging.getRashguardColorAt(_riderIndex);

        // Clears the widget's input and stops it reading while the popup is open; the callback
        // turns reading back on without clearing, on both OK and cancel.
        getWidget().activateReadInput(_activate: false, _resetInput: true);
        getUICtrl().popupInputRunTricksScore(_runIndex, wRashguardColor, _judgeIndex, __heatJudging.getRules(), _run, (bool _ok, BSEventMgtHeatRun _runNew) => {
            getWidget().activateReadInput(_activate: true, _resetInput: false);
            if (_ok)
            {
                if (_nbJudges > 0)
                {
                    // With _nbJudges of 3, judges 0, 1 and 2 are each compared and sent
                    // separately; otherwise only the given judge is compared and sent.
                    for (int c = 0; c < _nbJudges; c++)
                    {
                        verifyRunTrickScoreChanges(_riderIndex, _runIndex, c, _run, _runNew);
                    }
                }
                else
                {
                    verifyRunTrickScoreChanges(_riderIndex, _runIndex, _judgeIndex, _run, _runNew);
                }
            }
        }, _nbJudges, wRiderName);
    }

    protected void
    inputRunTrickScore(int _riderIndex, int _runIndex, int _judgeIndex, BSEventMgtHeatRun _run, int _nbJudges = -1)
    {
        if (_run == null)
        {
            // Trick scoring needs an existing run; unlike criteria scoring, nothing creates one
            // here.
            getUICtrl().popupInformation("headjudge_scoring_trick_score_empty_title", "headjudge_scoring_trick_score_empty_content");
            return;
        }

        string wRiderName = formatRiderName(_riderIndex);

        string wRashguardColor = __heatJudging.getRashguardColorAt(_riderIndex);

        getWidget().activateReadInput(_activate: false, _resetInput: true);
        getUICtrl().popupInputRunTricksScore(_runIndex, wRashguardColor, _judgeIndex, __heatJudging.getRules(), _run, (bool _ok, BSEventMgtHeatRun _runNew) => {
            getWidget().activateReadInput(_activate: true, _resetInput: false);
            if (_ok)
            {
                if (_nbJudges > 0)
                {
                    for (int j = 0; j < _nbJudges; j++)
                    {
                        verifyRunTrickScoreChanges(_riderIndex, _runIndex, j, _run, _runNew);
                    }
                }
                else
                {
                    verifyRunTrickScoreChanges(_riderIndex, _runIndex, _judgeIndex, _run, _runNew);
                }
            }
        }, _nbJudges, wRiderName);
    }

    protected void
    verifyRunTrickScoreChanges(int _riderIndex, int _runIndex, int _judgeIndex, BSEventMgtHeatRun _oldRun, BSEventMgtHeatRun _newRun)
    {
        // The overall value and the trick-score string are compared and sent independently, so a
        // confirmed popup with no changes sends nothing.
        int wOverallPrev = _oldRun.getTricksOverall(_judgeIndex);
        int wOverallCurr = _newRun.getTricksOverall(_judgeIndex);
        if (wOverallPrev != wOverallCurr)
        {
            setJudgeTrickOverallScore(_riderIndex, _runIndex, _judgeIndex, wOverallCurr);
        }
        string wScore_prev = _oldRun.getTrickScoresForJudge(_judgeIndex);
        string wScore_curr = _newRun.getTrickScoresForJudge(_judgeIndex);
        if (wScore_prev != wScore_curr)
        {
            setJudgeTrickScores(_riderIndex, _runIndex, _judgeIndex, wScore_curr);
        }
    }

    protected void
    inputRunScore(int _riderIndex, int _runIndex, int _judgeIndex, BSEventMgtHeatRun _run, int _nbJudges = -1)
    {
        // The prior score of judge 0 is used only for a multi-judge call with a run. A missing or
        // negative value, for example -1, falls back to DEFAULT_SCORE.
        float wDefault = -1.0f;
        if (_run != null && _nbJudges > 0)
        {
            wDefault = _run.getJudgeScore(0);
        }
        if (wDefault < 0.0f)
        {
            wDefault = DEFAULT_SCORE;
        }

        string wRiderName = formatRiderName(_riderIndex);

        string wRashguardColor = __heatJudging.getRashguardColorAt(_riderIndex);

        getWidget().activateReadInput(_activate: false, _resetInput: true);
        // The callback's judge index comes from the popup and may differ from _judgeIndex; that
        // index is the one sent.
        getUICtrl().popupInputRunScore(_runIndex, wRashguardColor, _judgeIndex, wDefault, (bool _ok, int _judge, float _score) => {
            getWidget().activateReadInput(_activate: true, _resetInput: false);
            if (_ok)
            {
                setJudgeScore(_riderIndex, _runIndex, _judge, _score);
            }
        }, _nbJudges, __heatJudging.getOverallRange(), wRiderName, __heatJudging.getRules());
    }

    //--------------------------------
    public void
    scoreInputFromShortcut(int _riderIndex, float _score)
    {
        // Every unusable case returns silently: an inactive heat, a missing participant, an empty
        // slot or no judging data.
        if (!__heat.isActive())
            return;
        BSEventMgtHeatParticipant wParticipant = __heat.getParticipant(_riderIndex);
        if (wParticipant == null)
            return;
        if (wParticipant.isUserEmpty())
            return;
        BSEventMgtHeatParticipant_judging wParticipant_judging = wParticipant.getJudging();
        if (wParticipant_judging == null)
            return;
        int wJudgeIndex = getJudgeIndex();
        int wIndex = -1;
        // Starts from run -1 and this judge; both values may be rewritten by ref, and a negative
        // result in either means nothing is waiting.
        wParticipant_judging.getFirstRunWithScoreToEnter(ref wIndex, ref wJudgeIndex);
        if ((wJudgeIndex >= 0) && (wIndex >= 0))
        {
            int wJudgingType = __heatJudging.getJudgingType();
            bool wEnterScore = false;
            // Shortcuts score only TYPE_OVERALL heats, or TYPE_OVERALL_TIME heats that already
            // have a run at the found index; all other types ignore the shortcut.
            if (wJudgingType == BSEventMgtScoringRules_judging.TYPE_OVERALL)
            {
                wEnterScore = true;
            }
            else if (wJudgingType == BSEventMgtScoringRules_judging.TYPE_OVERALL_TIME)
            {
                // Verify if time has already been entered for this run
                BSEventMgtHeatRun wRun = wParticipant_judging.getRunAt(wIndex, false);
                if (wRun != null)
                    wEnterScore = true;
            }

            if (wEnterScore)
                setJudgeScore(_riderIndex, wIndex, wJudgeIndex, _score);
        }
    }

    //--------------------------------
    public string
    getRiderIndexColor(int _riderIndex)
    {
        // Returns "" when the heat has no judging manager.
        if (__heatJudging != null)
            return __heatJudging.getRashguardColorAt(_riderIndex);
        return "";
    }

    //--------------------------------
    // Interference callback
    //--------------------------------
    public void
    addInterferenceCallback(bool _ok, Dictionary<string, object> _params)
    {
        if (_ok)
        {
            // Each key must be present and hold a boxed int or bool; a missing key throws
            // KeyNotFoundException and a value of another boxed type throws InvalidCastException.
            int wRider = (int)_params["rider_index"];
            int wWave = (int)_params["wave_index"];
            int wSlot = (int)_params["slot"];
            bool wIsPriority = (bool)_params["is_priority"];
            int wOtherRider = (int)_params["other_rider"];
            int wOtherWave = (int)_params["other_wave"];
            int wOtherSlot = (int)_params["other_slot"];
            // Leaves _fromPopup at its default of true.
            addInterference(wRider, wWave, wSlot, wIsPriority, wOtherRider, wOtherWave, wOtherSlot);
        }
    }

    //--------------------------------
    public void
    setInterferenceCallback(bool _ok, Dictionary<string, object> _params)
    {
        if (_ok)
        {
            // The judge index comes from the popup's parameters, not from __judgeIndex, so a judge
            // can be changed from this view.
            int wJudge = (int)_params["judge_index"];
            int wRider = (int)_params["rider_index"];
            int wWave = (int)_params["wave_index"];
            int wSlot = (int)_params["slot"];
            bool wConfirm = (bool)_params["confirm"];
            setInterference(wJudge, wRider, wWave, wSlot, wConfirm);
        }
    }
}
