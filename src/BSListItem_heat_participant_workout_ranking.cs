/*
 * Shows a ranked workout participant with a rank number, a name with team group and one score
 * chosen by a data type. setDataType picks which workout value refreshScore shows, and
 * onBtnDataType forwards a tap to the callback set by setOnBtnDataTypeCallback. refresh reloads
 * the name when the item's id changes, updates the rank and score, and moves the row by rank when
 * sorting.
 */
using System;

public class BSListItem_heat_participant_workout_ranking : BSListItem_heat_participant
{
    public const string PREFAB_NAME = "list_item_heat_participant_workout_ranking";

    public BSText m_rank = null;
    public BSText m_name = null;
    public BSText m_score = null;

    public override void setItem<T>(T _object)
    {
        base.setItem(_object);
    }

    protected override void setUserInfo()
    {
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

        // Change the position of the item according to its rank
        if (_sort)
        {
            setPositionFromRank();
        }
    }

    #region dataType
    protected Action __dataTypeCallback = null;
    /// <summary>
    /// Key passed to the workout's getScoreFromData; refreshScore handles "stage" specially.
    /// </summary>
    protected string __dataType = "";

    public override void setDataType(string _type)
    {
        __dataType = _type;
        refreshScore();
    }

    public void setOnBtnDataTypeCallback(Action _callback)
    {
        __dataTypeCallback = _callback;
    }

    public void onBtnDataType()
    {
        if (__dataTypeCallback != null)
        {
            __dataTypeCallback();
        }
    }
    #endregion

    #region progressbar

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

        // Unranked shows "--"; a rank shows a bare number without a "#" prefix.
        if (rank == 0)
        {
            m_rank.setText("--");
        }
        else
        {
            m_rank.setText(rank.ToString());
        }
    }

    protected void refreshScore()
    {
        // Stays "--" when there is no item or no workout data.
        string value = "--";       
        if(__item != null && !__item.isWorkoutEmpty())
        {
            value = __item.getWorkout().getScoreFromData(__dataType);

            // For "stage" the score is a stage index, which is parsed and turned into the stage's
            // display string, or into "--" when no stage matches. This path needs __heat to be
            // set, as it is used without a null check.
            if(__dataType == "stage")
            {
                // we have an index of a stage.. we need to make it a string
                BSEventMgtWorkoutStageItem stage = __heat.getWorkout().getStageAtIndex(ISString.ParseInt(value));
				if (stage != null)
				{
					value = BSWorkoutStageItem.BuildStageStr(stage);
				}
                else
                {
                    value = "--";
                }

            }   
        }

        if (m_score != null)
        {
            m_score.setText(value, true);
        }
    }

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
                string teamGroup = ISString.EnsureMaxLength(part.getTeamGroup(), 10, "...");
                if (!ISString.IsEmpty(teamGroup))
                {
                    name += " (" + teamGroup + ")";
                }
            }
        }
        // An empty name falls back to the localized TBD text, unlike the progress row.
        if (name == "")
        {
            name = ISLocalization.Localize("list_item_heat_participant_tbd");
        }

        m_name.setText(name);
    }

    #endregion
}
