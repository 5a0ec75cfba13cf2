/*
 * Shows a workout participant's progress: lane, rank, name with team group, current stage, and a
 * progress count with a bar. refresh reloads the lane and name when the item's id changes, then
 * updates the rank and stage progress; it does not move the row by rank. Stage and progress data
 * are read only when setHeat supplied a workout heat.
 */
using UnityEngine;

public class BSListItem_heat_participant_workout_progress : BSListItem_heat_participant
{
    public const string PREFAB_NAME = "list_item_heat_participant_workout_progress";

    public BSText m_lane = null;
    public BSText m_rank = null;
    public BSText m_name = null;
    public BSText m_stage = null;
    public BSText m_progress = null;
    public RectTransform m_progressBar = null;

    protected BSEventMgtHeatParticipant_workout getParticipantWorkout()
    {
        if (__item == null)
        {
            return null;
        }
        return __item.getWorkout();
    }

    public override void setItem<T>(T _object)
    {
        base.setItem(_object);
    }

    protected override void setUserInfo()
    {
        refreshLane();
        refreshName();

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

    protected string __previousId = "";
    public override void refresh(bool _sort, bool _heatFinished, bool _rankForced)
    {
        // Check for changing user
        string currentId = "";
        if (__item != null)
        {
            currentId = __item.getId();
        }
        if (currentId != __previousId)
        {
            setUserInfo();
        }

        // Scores
        refreshRank();
        refreshScore();
    }

    #region progressbar

    protected void refreshName()
    {
        string name = "";
        if (__item != null)
        {
            BSUser user = __item.getUser();
            if (user != null)
            {
                name = user.getName();
            }
            BSOrganizationEventParticipant part = __item.getParticipant();
            if (part != null)
            {
                // The team group is capped by ISString.EnsureMaxLength at 10 with "..." and
                // appended in brackets, as in "Name (Group A)".
                string teamGroup = ISString.EnsureMaxLength(part.getTeamGroup(), 10, "...");
                if (!ISString.IsEmpty(teamGroup))
                {
                    name += " (" + teamGroup + ")";
                }
            }
        }

        m_name.setText(name);
    }

    protected void refreshRank()
    {
        if (m_rank == null)
        {
            return;
        }

        // Get rank
        int rank = 0;
        if (__item != null)
            rank = __item.getRank();

        // An unranked participant (rank 0) shows nothing rather than "#0".
        if (rank == 0)
            m_rank.empty();
        else
            m_rank.setText("#" + rank.ToString());
    }

    protected void refreshLane()
    {
        if (m_lane == null)
        {
            return;
        }

        // Init lane
        int lane = 0;
        if (__item != null)
        {
            // Lanes are 1-based; with no item the lane shows "0".
            lane = __item.getIndexInHeat() + 1;
        }

        m_lane.setText(lane.ToString());
    }

    protected void refreshScore()
    {
        string stage = "--";
        int nbStages = -1;
        int currentIndex = -1;

        if (__heat != null && __heat.isWorkout())
        {
            BSEventMgtHeatParticipant_workout workout = getParticipantWorkout();
            if (workout != null)
            {
                // Current stage
                int workoutCurrentIndex = workout.getCurrentIndex();
                currentIndex = workoutCurrentIndex;
                // A negative current index counts as 0 for the progress figures, while the stage
                // lookup below uses the raw index.
                if (currentIndex < 0)
                {
                    currentIndex = 0;
                }
                // Eliminated takes precedence over completed. Otherwise the text is the stage
                // string, then " / ", then the stage name.
                if (workout.isEliminated())
                {
                    stage = ISLocalization.Localize("common_workout_status_eliminated");
                }
                else if (workout.isCompleted())
                {
                    stage = ISLocalization.Localize("common_workout_status_completed");
                }
                else
                {
                    BSEventMgtWorkoutStageItem _stage = __heat.getWorkout().getStageAtIndex(workoutCurrentIndex);
                    if (_stage != null)
                    {
                        stage = BSWorkoutStageItem.BuildStageStr(_stage) + " / " + _stage.getName();
                    }
                }
            }

            // Nb stages
            nbStages = __heat.getWorkout().getNbStagesTodo();
            // The index is capped at the number of stages to do, so the count and the bar stop at
            // full.
            if (currentIndex > nbStages)
            {
                currentIndex = nbStages;
            }
        }

        // Stage name
        if (m_stage != null)
        {
            m_stage.setText(stage);
        }

        // Progress
        if (m_progress != null)
        {
            string progress = "--";
            // Index 3 of 8 stages gives "3 / 8" and a bar filled to 0.375. With no stage count,
            // both stay at "--" and 0.
            if (nbStages > 0) progress = currentIndex.ToString() + " / " + nbStages.ToString();
            m_progress.setText(progress);
        }

        // Progress bar
        float progressBar = 0f;
        if (nbStages > 0)
        {
            progressBar = (float)currentIndex / (float)nbStages;
        }

        // The bar fills by moving its right anchor; m_progressBar must be assigned, since it is
        // not null-checked.
        m_progressBar.anchorMax = new Vector2(progressBar, 1f);
    }

    #endregion
}
