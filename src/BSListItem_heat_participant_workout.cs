/*
 * Shows a workout heat participant: picture, name, country flag, lane, rank, reps, time and the
 * last completed stage. refresh reloads the user details when the item's id changes, updates the
 * scores and moves the row by rank when sorting. updateScores is virtual so that the editable row
 * can add its buttons after these values are set.
 */
using UnityEngine;

public class BSListItem_heat_participant_workout : BSListItem_heat_participant
{
    public const string PREFAB_NAME = "list_item_heat_participant_workout";


    public BSImg m_pic = null;
    public BSText m_name = null;
    public BSImgCountry m_countryImg = null;
    public BSText m_laneNumber = null;
    public BSText m_rank = null;
    public BSText m_scoreReps = null;
    public BSText m_scoreTime = null;
    public BSText m_scoreStage = null;

    protected BSEventMgtHeatParticipant_workout getParticipantWorkout()
    {
        if (__item == null)
        {
            return null;
        }
        return __item.getWorkout();
    }

    public override void refresh(bool _sort, bool _heatFinished, bool _rankForced)
    {
        // Check for changing user
        string currentId = "";
        if (__item != null)
        {
            currentId = __item.getId();
        }
        // A cleared item compares as "" and triggers a reload that blanks the name and hides the
        // flag; the lane text keeps its last value.
        if (currentId != __previousId)
        {
            setUserInfo();
        }

        // Scores
        updateScores(_rankForced);

        // Change the position of the item according to its rank
        if (_sort)
        {
            setPositionFromRank();
        }
    }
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

        // Country flag
        setCountryFlag();

        // Init lane
        if (m_laneNumber != null && __item != null)
        {
            // Lane is the 0-based index in the heat plus one.
            m_laneNumber.setText(__item.getIndexInHeat() + 1);
        }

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
        // "aa", which is also the default when there is no user, hides the flag.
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
    #region user name

    protected void setName()
    {
        string str = "";
        if (__item != null)
        {
            BSUser user = __item.getUser();
            if (user != null)
            {
                str = user.getName();
            }
        }

        // Unlike the judging row, there is no seed prefix and no TBD text, so an empty slot shows
        // a blank name.
        m_name.setText(str);
    }

    #endregion
    #region scores

    protected virtual void updateScores(bool _rankForced)
    {
        // Set the rank
        if (m_rank != null)
        {
            int rank = __item != null ? __item.getRank() : 0;
            // __item is dereferenced only when the rank is at least 1, which requires a non-null
            // item because the rank defaults to 0.
            if (rank >= 1 && !__item.isUserEmpty())
            {
                m_rank.setText("#" + rank.ToString());
            }
            else
            {
                m_rank.empty();
            }
        }

        // Set the workout values
        string repValue = "";
        string timeValue = "";
        string stageValue = "";

        // Reps, time and stage stay blank unless the slot has a user and workout data.
        if (__item != null && !__item.isUserEmpty())
        {
            var workout = getParticipantWorkout();
            if (workout != null)
            {
                int nbReps = workout.getNbReps();
                // The singular key is used for 0 or 1 rep, and the plural key from 2 upward.
                repValue = ISLocalization.LocalizeAndReplace(nbReps > 1 ? "headjudge_workout_participant_item_lbl_reps" : "headjudge_workout_participant_item_lbl_rep", nbReps);
                timeValue = BSRaceModel.OutputTime(workout.getTime(), false, false, true);

                int pTime = workout.getTimePenalty();
                if (pTime > 0)
                {
                    // A time penalty of 15 adds " (-15sec)" after the formatted time.
                    timeValue += " (-" + pTime.ToString() + "sec)";
                }


                if (__heat != null && __heat.isWorkout())
                {
                    // Stages
                    int lastIndexDone = workout.getLastIndexDone();
                    // The stage shown is the last one done, looked up in the heat's workout
                    // stages.
                    stageValue = BSWorkoutStageItem.BuildStageStr(__heat.getWorkout().getStageAtIndex(lastIndexDone));
                }
            }
        }

        // Update UI
        if (m_scoreReps != null)
        {
            // Each target text is optional; an empty slot sets all of them to "".
            m_scoreReps.setText(repValue);
        }
        if (m_scoreTime != null)
        {
            m_scoreTime.setText(timeValue);
        }
        if (m_scoreStage != null)
        {
            m_scoreStage.setText(stageValue);
        }
    }

    #endregion
}
