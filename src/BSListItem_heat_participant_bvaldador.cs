/*
 * Shows a heat participant's picture, name with an optional seed, and score text. The user details
 * are reloaded only when the item's id no longer matches the value recorded by setUserInfo, and
 * refresh does not reposition the row by rank.
 */
using UnityEngine;

public class BSListItem_heat_participant_bvaldador : BSListItem_heat_participant
{
    public const string PREFAB_NAME = "list_item_heat_participant_bvaldador";

    public BSImg m_pic = null;
    public BSText m_name = null;
    public BSText m_score = null;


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
        // A null item yields "", so clearing the item after a participant was shown triggers
        // setUserInfo and the TBD name.
        if (currentId != __previousId)
        {
            setUserInfo();
        }

        // Scores
        updateScores(_rankForced);
    }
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
            int seed = __item.getSeed();
            if (seed > 0)
            {
                // A positive seed is put in front of the name, so seed 3 gives "(3) Name". With no
                // name, the localized TBD text is used instead.
                str = "(" + seed.ToString() + ") " + str;
            }
        }
        if (str == "")
        {
            str = ISLocalization.Localize("list_item_heat_participant_tbd");
        }

        m_name.setText(str);
    }

    #endregion


    #region scores

    /// <summary>
    /// _rankForced is not used here; the score string is shown as the item provides it.
    /// </summary>
    protected void updateScores(bool _rankForced)
    {
        if (m_score != null)
        {
            // An empty score is shown while the slot has no participant.
            m_score.setText(__item != null ? __item.getScoreStr() : "");
        }
    }

    #endregion
}
