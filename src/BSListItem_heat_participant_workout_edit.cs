/*
 * Adds head-judge controls to the workout row. After the base scores are shown, updateScores finds
 * the previous, current and next stages from the participant's current index and, for an active
 * heat, shows the undo, next, penalty, eliminate, restore and finish controls. Each button handler
 * reports one of the ACTION_ codes, together with the participant's index in the heat, to the
 * delegate given to setCallback.
 */
using System;
using UnityEngine;

public class BSListItem_heat_participant_workout_edit : BSListItem_heat_participant_workout
{
    public const int ACTION_NEXT = 0;
    public const int ACTION_UNDO = 1;
    public const int ACTION_PENALTY_TIME_ADD = 2;
    public const int ACTION_PENALTY_TIME_DEL = 3;
    public const int ACTION_ELIMINATE = 4;
    public const int ACTION_RESTORE = 5;
    public const int ACTION_FINISH = 6;


    /// <summary>
    /// Hides the base prefab name, so this row is created from its own prefab.
    /// </summary>
    public new const string PREFAB_NAME = "list_item_heat_participant_workout_edit";

    public BSTextButton m_btnNext = null;
    public BSTextButton m_btnUndo = null;

    public GameObject m_penalty = null;
    public BSTextButton m_btnPenalty = null;
    public BSTextButton m_btnPenaltyDel = null;

    public BSTextButton m_btnEliminated = null;
    public BSTextButton m_btnRestore = null;
    public BSTextButton m_btnFinish = null;

    public BSWorkoutStageItem m_stageActive = null;

    protected Action<int, int> __onAction = null;

    protected override void updateScores(bool _rankForced)
    {
        base.updateScores(_rankForced);

        // params
        bool heatActive = false;
        bool isEliminated = false;
        bool canAddTime = false;
        bool heatIsOver = false;
        BSEventMgtWorkoutStageItem undoStage = null;
        BSEventMgtWorkoutStageItem currentStage = null;
        BSEventMgtWorkoutStageItem nextStage = null;
        BSEventMgtHeatParticipant_workout workout = getParticipantWorkout();
        // getParticipantWorkout returns null when __item is null, so a non-null workout means the
        // isUserEmpty call has an item.
        if (workout != null && !__item.isUserEmpty())
        {
            isEliminated = workout.isEliminated();
            int currentIndex = workout.getCurrentIndex();
            if (__heat != null)
            {
                heatActive = __heat.isActive();
                if (__heat.isWorkout())
                {
                    // Stages are looked up by offset from the current index: index 2 gives undo
                    // stage 1, current stage 2 and next stage 3.
                    undoStage = __heat.getWorkout().getStageAtIndex(currentIndex - 1);
                    currentStage = __heat.getWorkout().getStageAtIndex(currentIndex);
                    nextStage = __heat.getWorkout().getStageAtIndex(currentIndex + 1);
                    canAddTime = __heat.getWorkout().getPenaltyTime() > 0;
                    heatIsOver = __heat.getWorkout().isStageIndexLast(currentIndex);
                }
            }
        }

        // set button states
        if (undoStage != null && heatActive != false)
        {
            m_btnUndo.setText(undoStage.getName());
            m_btnUndo.gameObject.SetActive(true);
        }
        else
        {
            m_btnUndo.gameObject.SetActive(false);
        }

        if (currentStage != null)
        {
            m_stageActive.gameObject.SetActive(true);
            m_stageActive.setItem(currentStage);
        }
        else
        {
            m_stageActive.gameObject.SetActive(false);
        }

        // Next shows the next stage's name and becomes the localized done label at the last stage.
        // It is hidden otherwise, and whenever the heat is not active.
        if (heatActive)
        {
            if (nextStage != null)
            {
                m_btnNext.setText(nextStage.getName());
                m_btnNext.gameObject.SetActive(true);
            }
            else if (heatIsOver)
            {
                m_btnNext.setText("headjudge_workout_participant_item_btn_done", true);
                m_btnNext.gameObject.SetActive(true);
            }
            else
            {
                m_btnNext.gameObject.SetActive(false);
            }
        }
        else
        {
            m_btnNext.gameObject.SetActive(false);
        }

        // The penalty controls need a positive penalty time in the heat workout. Eliminate and
        // restore are exclusive, chosen by the participant's eliminated state.
        bool showPenalty = canAddTime && heatActive;
        m_penalty.SetActive(showPenalty);

        bool showEliminate = !isEliminated && heatActive;
        m_btnEliminated.gameObject.SetActive(showEliminate);

        bool showRestore = isEliminated && heatActive;
        m_btnRestore.gameObject.SetActive(showRestore);

        bool showFinish = heatActive;
        m_btnFinish.gameObject.SetActive(showFinish);
    }

    #region callback

    /// <summary>
    /// Only stores the delegate; unlike the base setCallback, it does not enable clicks or add a
    /// row listener.
    /// </summary>
    public void setCallback(Action<int, int> _onAction)
    {
        __onAction = _onAction;
    }

    protected void gotoCallback(int _action)
    {
        if (__item == null)
        {
            return;
        }
        if (__onAction == null)
        {
            return;
        }
        // The second argument is the participant's index in the heat. Nothing is reported without
        // an item or a delegate.
        __onAction(_action, __item.getIndexInHeat());
    }

    public void onBtnNext()
    {
        gotoCallback(ACTION_NEXT);
    }

    public void onBtnUndo()
    {
        gotoCallback(ACTION_UNDO);
    }

    public void onBtnPenalty()
    {
        gotoCallback(ACTION_PENALTY_TIME_ADD);
    }

    public void onBtnPenaltyDel()
    {
        gotoCallback(ACTION_PENALTY_TIME_DEL);
    }

    public void onBtnEliminated()
    {
        gotoCallback(ACTION_ELIMINATE);
    }

    public void onBtnRestore()
    {
        gotoCallback(ACTION_RESTORE);
    }

    public void onBtnFinish()
    {
        gotoCallback(ACTION_FINISH);
    }

    #endregion
}
