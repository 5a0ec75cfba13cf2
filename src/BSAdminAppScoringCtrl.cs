using UnityEngine;
using UnityEngine.UI;

public class BSAdminAppScoringCtrl
{
    protected BSAdminApp __app;
    protected BSAdminAppUI __uiCtrl;
    /// <summary>
    /// Stays null when the instance is built with the page constructor; hasWidget guards
    /// refreshWidget against that case.
    /// </summary>
    protected BSAdminAppScoringWidget __widget;

    // The current heat displayed
    protected BSEventMgtHeat __heat;
    /// <summary>
    /// Cached from __heat in setHeatRaw and null when there is no heat or the heat returns no such
    /// manager; isJudging, isTiming, isWorkout and isBvaldador only test these for null.
    /// </summary>
    protected BSEventMgtHeatMgrScoring_judging __heatJudging;
    protected BSEventMgtHeatMgrScoring_timing __heatTiming;
    protected BSEventMgtHeatMgrScoring_workout __heatWorkout;
    protected BSEventMgtHeatMgrScoring_bvaldador __heatBvaldador;

    // The current round/division displayed
    protected string __idEvent = "";
    protected string __idDivision = "";
    protected string __divisionName = "";
    protected string __roundName = "";
    protected string __roundId = "";

    /// <summary>
    /// Id of the heat last passed to setHeat, or "" for none; it decides whether newHeatSet runs.
    /// It is not cleared by reset.
    /// </summary>
    protected string __previousHeatId = "";


    //--------------------------------
    // Life cycle
    //--------------------------------
    public BSAdminAppScoringCtrl(
        BSOrganizerAppJudgingActionPageController _page,
        BSAdminApp _app,
        BSAdminAppUI _uiCtrl)
    {
        // No widget
        __app = _app;
        // The page argument is not kept, so __widget stays null and refreshWidget becomes a no-op.
        __uiCtrl = _uiCtrl;
    }
    public BSAdminAppScoringCtrl(
        BSAdminAppScoringWidget _widget,
        BSAdminApp _app,
        BSAdminAppUI _uiCtrl)
    {
        __widget = _widget;
        __app = _app;
        __uiCtrl = _uiCtrl;
    }

    //--------------------------------
    // Access
    //--------------------------------
    protected BSAdminAppScoringWidget
    getWidget()
    {
        return __widget;
    }
    protected bool
    hasWidget()
    {
        return __widget != null;
    }
    protected BSAdminAppUI
    getUICtrl()
    {
        return __uiCtrl;
    }
    protected BSAdminApp
    getApp()
    {
        return __app;
    }
    public virtual int
    getJudgeIndex()
    {
        // The base controller reports no judge; addInterference sends whatever this returns.
        return -1;
    }

    //--------------------------------
    // Wait state 
    //--------------------------------
    protected void
    startLoading()
    {
        getUICtrl().startLoading();
    }
    protected void
    stopLoading()
    {
        getUICtrl().stopLoading();
    }

    public void
    setIdEvent(string _id)
    {
        __idEvent = _id;
    }
    public void
    setIdDivision(string _id)
    {
        __idDivision = _id;
        // The division name is looked up once, here; reset clears it but keeps __idDivision.
        __divisionName = getApp().getCurrentEventDivisionName(__idDivision);
    }
    public string
    getIdEvent()
    {
        return __idEvent;
    }
    public string
    getIdHeat()
    {
        // Returns "" without a heat, and that empty id is what the send methods pass along.
        if (__heat == null)
            return "";
        return __heat.getId();
    }
    public string
    getIdDivision()
    {
        return __idDivision;
    }
    public string
    getNameDivision()
    {
        return __divisionName;
    }
    public string
    getIdRound()
    {
        return __roundId;
    }
    public string
    getRoundName()
    {
        return __roundName;
    }
    public bool
    isJudging()
    {
        return __heatJudging != null;
    }
    public bool
    isTiming()
    {
        return __heatTiming != null;
    }
    public bool
    isBvaldador()
    {
        return __heatBvaldador != null;
    }
    public bool
    isWorkout()
    {
        return __heatWorkout != null;
    }
    public int
    getIndexInRound()
    {
        if (__heat != null)
            return __heat.getIndexInRound();
        return -1;
    }
    public bool
    hasHeat()
    {
        return (__heat != null);
    }
    public bool
    isActive()
    {
        // An absent heat counts as inactive, so callers need no separate null check.
        return (__heat != null) && __heat.isActive();
    }
    public BSEventMgtHeat
    getHeat()
    {
        return __heat;
    }
    public BSEventMgtHeatMgrScoring_judging
    getJudging()
    {
        return __heatJudging;
    }
    public BSEventMgtHeatMgrScoring_timing
    getTiming()
    {
        return __heatTiming;
    }
    public string[]
    getRashguardColors()
    { 
        // Returns an empty array rather than null when the heat has no judging manager.
        if (!isJudging())
            return new string[0];
        return __heatJudging.getRashguardColors();
    }

    public bool
    heatHasPenalty()
    {
        // True only if the judging manager reports a penalty and the heat status is 2, 3, 4 or 6;
        // any other status, or no judging, gives false.
        bool wHasPenalty = false;
        if (isJudging())
        {
            wHasPenalty = __heatJudging.hasPenalty();
            if (wHasPenalty)
            {
                int wStatus = __heat.getStatus();
                wHasPenalty = (wStatus == 2) ||
                    (wStatus == 3) ||
                    (wStatus == 4) ||
                    (wStatus == 6);
            }
        }
        return wHasPenalty;
    }

    public int
    getNbRunsMax()
    {
        // Zero runs when the heat has no judging manager.
        if (__heatJudging != null)
            return __heatJudging.getNbRunsMax();
        return 0;
    }

    //--------------------------------
    // Current Heat management
    //--------------------------------
    public int
    getNbParticipants()
    {
        if (__heat != null)
            return __heat.getNbParticipants();
        return 0;
    }

    protected void
    setHeatRaw(BSEventMgtHeat _heat)
    {
        // Replaces the heat and recaches all four managers together so they never belong to
        // different heats; the UI context follows the heat's sport only for a non-null heat, so a
        // null heat leaves it unchanged.
        __heat = _heat;
        if (__heat != null)
        {
            __heatJudging = __heat.getJudging();
            __heatTiming = __heat.getTiming();
            __heatWorkout = __heat.getWorkout();
            __heatBvaldador = __heat.getBvaldador();
            // Update the UI context
            BSAppUI.RefreshUIContext(__heat.getSport());
        }
        else
        {
            __heatJudging = null;
            __heatTiming = null;
            __heatWorkout = null;
            __heatBvaldador = null;
        }
    }

    public virtual void
    reset()
    {
        // Clears the heat and the labels but keeps the event id, the division id and
        // __previousHeatId. A later setHeat with the same heat id as before the reset therefore
        // does not call newHeatSet.
        setHeatRaw(null);
        __divisionName = "";
        __roundName = "";
        __roundId = "";
    }

    public bool
    setHeat(string _divisionName, string _roundId, string _roundName, BSEventMgtHeat _heat)
    {
        // The result is true when there was no heat, when the new heat is null, or when the ids
        // differ. Passing the same heat "A" again gives false, while null followed by null gives
        // true.
        bool wNewHeat = false;
        if (__heat == null)
            wNewHeat = true;
        else if (_heat == null)
            wNewHeat = true;
        else if (__heat.getId() != _heat.getId())
            wNewHeat = true;

        __divisionName = _divisionName;
        __roundName = _roundName;
        __roundId = _roundId;

        // The heat is cached before newHeatSet runs, so an override sees the new heat and
        // managers.
        setHeatRaw(_heat);
        string wNewHeatId = (_heat != null) ? _heat.getId() : "";
        // Uses the id, not wNewHeat. Two null calls in a row give true from setHeat but do not
        // trigger newHeatSet, because both ids are "".
        if (wNewHeatId != __previousHeatId)
            newHeatSet();
        __previousHeatId = wNewHeatId;
        // Runs last, so the widget redraws from the fully updated state.
        refreshWidget(wNewHeat);

        return wNewHeat;
    }

    protected void
    refreshWidget(bool _newHeat)
    {
        if (hasWidget())
        {
            __widget.refreshView(_newHeat);
        }
    }
    //--------------------------------
    // Event manaement
    //--------------------------------

    protected virtual void
    newHeatSet()
    {
    }
    protected bool
    isHeatWithTricks()
    {
        bool wMode = false;
        if (__heat != null)
        {
            // A heat without judging data is not a heat with tricks.
            BSEventMgtHeatMgrScoring_judging wHeatJudging = __heat.getJudging();
            if (wHeatJudging != null)
            {
                int wJudgingType = wHeatJudging.getJudgingType();
                // Both range bounds are inclusive; every judging type between TYPE_TRICKS and
                // TYPE_TRICKS_OVERALL_PTS counts as tricks.
                wMode = (wJudgingType >= BSEventMgtScoringRules_judging.TYPE_TRICKS) && (wJudgingType <= BSEventMgtScoringRules_judging.TYPE_TRICKS_OVERALL_PTS);
            }
        }
        return wMode;
    }
    protected bool
    isTurnByTurnHeat()
    {
        if (__heat == null)
            return false;
        return __heat.isTurnByTurn();
    }
    //--------------------------------
    // HELPERS
    //--------------------------------
    protected BSEventMgtHeatParticipant_judging
    getParticipant_judging(int _riderIndex)
    {
        // Returns null when the heat is missing or inactive, when the index has no participant
        // (this case also logs an error), or when the slot has no user.
        if (!isActive())
            return null;

        BSEventMgtHeatParticipant wRider = __heat.getParticipant(_riderIndex);
        if (wRider == null)
        {
            Debug.LogError("[BSHeadJudgeScoring] Can't find the rider at index: " + _riderIndex);
            return null;
        }
        if (wRider.isUserEmpty())
            return null;

        return wRider.getJudging();
    }

    protected BSEventMgtHeatRun
    getRunAt(int _riderIndex, int _runIndex)
    {
        BSEventMgtHeatParticipant_judging wHeatJudging_riderScoring = getParticipant_judging(_riderIndex);
        // Null from getParticipant_judging means there is no usable rider, so there is no run
        // either.
        if (wHeatJudging_riderScoring == null)
            return null;
        return wHeatJudging_riderScoring.getRunAt(_runIndex, false);
    }


    //--------------------------------
    // INTERACTIONS
    //--------------------------------
    public virtual void
    onBtnManageEmpty()
    {
    }
    public virtual void
    onBtnManage()
    {
    }
    public virtual void
    onBtnPenalties()
    {
    }
    public virtual void
    tryToRefreshPenalties()
    {
    }
    public virtual void
    onRunClick(int _riderIndex, int _runIndex)
    {
    }
    public virtual void
    onWorkoutAction(int _action, int _riderIndex)
    {
    }

    public string
    formatRiderName(int _riderIndex)
    {
        // Requires a current heat, since __heat is dereferenced without a check.
        return BSAppUI.FormatHeatParticipantName(__heat.getParticipant(_riderIndex), false);
    }

    //--------------------------------
    public virtual void
    setJudgeScore(int _riderIndex, int _runIndex, int _judgeIndex, float _score)
    {
        // Without a network client the score is dropped silently, and no local state changes here.
        if (getApp().network_getClient() != null)
        {
            getApp().network_getClient().sendMessage_scoreSet(
                getIdHeat(),
                _riderIndex,
                _runIndex,
                _judgeIndex,
                _score
            );
        }
    }

    public virtual void
    setJudgeTrickOverallScore(int _riderIndex, int _runIndex, int _judgeIndex, int _score)
    {
        if (getApp().network_getClient() != null)
        {
            getApp().network_getClient().sendMessage_trickOverallSet(
                getIdHeat(),
                _riderIndex,
                _runIndex,
                _judgeIndex,
                _score
            );
        }
    }

    public virtual void
    setJudgeTrickScores(int _riderIndex, int _runIndex, int _judgeIndex, string _scores)
    {
        if (getApp().network_getClient() != null)
        {
            getApp().network_getClient().sendMessage_trickScoresSet(
                getIdHeat(),
                _riderIndex,
                _runIndex,
                _judgeIndex,
                _scores
            );
        }
    }

    public virtual void
    addInterference(int _riderIndex, int _waveIndex, int _slot = 0, bool _isPriority = false, int _otherRider = -1, int _otherWave = -1, int _otherSlot = 0, bool _fromPopup = true)
    {
        if (getApp().network_getClient() != null)
        {
            // The judge index comes from this controller's getJudgeIndex, not from a parameter,
            // unlike setInterference.
            getApp().network_getClient().sendMessage_interferenceAdd(
                getIdHeat(),
                _riderIndex,
                _waveIndex,
                getJudgeIndex(),
                _slot,
                _isPriority,
                _otherRider,
                _otherWave,
                _otherSlot
            );
        }
    }

    public virtual void
    setInterference(int _judgeIndex, int _riderIndex, int _waveIndex, int _slot = 0, bool _confirm = true)
    {
        if (getApp().network_getClient() != null)
        {
            // The judge index passed by the caller is sent.
            getApp().network_getClient().sendMessage_interferenceSet(
                getIdHeat(),
                _riderIndex,
                _waveIndex,
                _judgeIndex,
                _slot,
                _confirm
            );
        }
    }

    //--------------------------------
    public virtual void
    setRunTotalTime(int _riderIndex, int _runIndex, float _time)
    {
    }

}
