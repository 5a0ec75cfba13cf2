/*
 * Base for one participant row in a heat list; subclasses supply the user display through
 * setUserInfo and refresh. setItem stores the participant, fills in the user info, turns clicks
 * off and runs an unsorted refresh. setHeat supplies the heat that later refreshes read for
 * judging settings. When a subclass refreshes with sorting, setPositionFromRank moves the row to
 * the slot for its rank and flashes a highlight when the rank changes. setCallback turns clicks
 * back on and reports the row's user, and GetNeedsStr builds the localized text of what a
 * participant needs to reach first or second place.
 */
using UnityEngine;
using UnityEngine.Events;
using System;

public abstract class BSListItem_heat_participant : BSListItem
{
    protected const float TWEEN_TIME_IN = 0.25f;
    protected const float TWEEN_TIME_OUT = 0.5f;

    public RectTransform m_highlight = null;
    public RectTransform m_highlightUp = null;
    public RectTransform m_highlightDown = null;

    #region core

    protected Action<BSUser> __callback = null;
    protected BSEventMgtHeatParticipant __item = null;
    protected BSEventMgtHeat __heat = null;

    public override void setItem<T>(T _object)
    {
        // The as cast leaves __item null when the object is not a heat participant, and the
        // subclasses then fall back to empty or placeholder text. Clicks stay off until
        // setCallback enables them.
        __item = _object as BSEventMgtHeatParticipant;
        setUserInfo();
        setClickable(false);
        refresh(false, false, false);
    }

    protected abstract void setUserInfo();
    public abstract void refresh(bool _sort, bool _heatFinished, bool _rankForced);

    public BSUser getUser()
    {
        if (__item != null)
        {
            return __item.getUser();
        }
        return null;
    }

    public override BSObject getItem()
    {
        return __item;
    }

    #endregion

    #region the rank position effect

    public void setHeat(BSEventMgtHeat _heat)
    {
        __heat = _heat;
    }

    /// <summary>
    /// Starts at -1, so the first positive rank counts as a change and places the row.
    /// </summary>
    protected int __previousRank = -1;
    protected void setPositionFromRank()
    {
        if (__item == null)
        {
            return;
        }
        var pos = getPosition();
        var rank = __item.getRank();
        if (rank != __previousRank)
        {
            if (rank > 0)
            {
                // A previous rank of 0 means no rank was shown, so no highlight runs. Gain is
                // positive when the row moved toward rank 1; for example, moving from 4 to 2 gives
                // 2.
                if (__previousRank != 0)
                {
                    int gain = __previousRank - rank;
                    startHighlight(gain);
                }
                float height = getHeight();
                // Rows stack downward from the top, with y at the row's centre: a height of 80 and
                // rank 3 give -(40 + 2 * 80) = -200.
                float newY = -(height / 2 + (rank - 1) * height);
                pos.y = newY;
                setPosition(pos);
            }
            // Updated even for ranks of 0 or below, which leave the row where it is.
            __previousRank = rank;
        }
    }

    protected void startHighlight(int _gain)
    {
        if (m_highlight == null || m_highlightUp == null || m_highlightDown == null)
        {
            return;
        }

        // A gain of 0 uses the neutral highlight, a positive gain the up one and a negative gain
        // the down one. The colour fades to opaque white over TWEEN_TIME_IN, then back to
        // transparent over TWEEN_TIME_OUT.
        RectTransform target = m_highlight;
        if (_gain > 0)
        {
            target = m_highlightUp;
        }
        else if (_gain < 0)
        {
            target = m_highlightDown;
        }

        LeanTween.color(target, new Color(1.0f, 1.0f, 1.0f, 1), TWEEN_TIME_IN)
            .setOnComplete(() => {
                LeanTween.color(target, new Color(1.0f, 1.0f, 1.0f, 0), TWEEN_TIME_OUT);
            });
    }

    #endregion

    #region on click action

    public void setCallback(Action<BSUser> _callback)
    {
        __callback = _callback;
        initClickListener();
    }

    /// <summary>
    /// The listener is removed before it is added, so calling setCallback again keeps a single
    /// listener.
    /// </summary>
    protected virtual void initClickListener()
    {
        setClickable(true);
        onClick.RemoveListener(manageOnClick);
        onClick.AddListener(manageOnClick);
    }

    public void manageOnClick()
    {
        if (__item == null)
        {
            return;
        }

        if (__callback != null)
        {
            __callback(__item.getUser());
        }
    }

    #endregion

    #region needs

    /// <summary>
    /// The heat's judging settings take precedence over the participant's own, and 2 is used when
    /// neither is available.
    /// </summary>
    protected int getNbRunsToCount()
    {
        if (__heat != null && __heat.isJudging())
        {
            return __heat.getJudging().getNbRunsToCount();
        }
        if (__item != null && !__item.isJudgingEmpty())
        {
            return __item.getJudging().getNbRunsToCount();
        }
        return 2;
    }

    #endregion

    #region dataType
    public virtual void setDataType(string _type) { }
    #endregion



    #region Statics

    public static string GetNeedsStr(BSEventMgtHeatParticipant _participant, float _scoreMax, bool _needsLight = false)
    {
        string str = "";
        if (_participant != null && !string.IsNullOrEmpty(_participant.getParticipantId()))
        {
            int rank = _participant.getRank();
            if (rank > 0 && !_participant.isJudgingEmpty())
            {
                // format needs
                bool needDifference = _participant.getJudging().needIsDifference();
                float need1 = _participant.getJudging().getNeed1();
                float need2 = _participant.getJudging().getNeed2();
                string key = "";
                // Key choice: rank 1 shows the winning margin and the light layout uses its own
                // key. Otherwise a need above _scoreMax cannot come from one run and selects a
                // combo key; with _scoreMax 10, need1 12 and need2 6 select needs_to_2nd&combo1st.
                if (rank == 1)
                {
                    key = "list_item_heat_participant_winsby";
                    needDifference = false; // always show out of interferences
                }
                else if (_needsLight)
                {
                    key = "list_item_heat_participant_needs_light";
                }
                else if (need2 == 0)
                {
                    if (need1 > _scoreMax)
                    {
                        key = "list_item_heat_participant_combo_to_1st";
                    }
                    else
                    {
                        key = "list_item_heat_participant_needs_to_1st";
                    }
                }
                else if (need1 > _scoreMax && need2 > _scoreMax)
                {
                    key = "list_item_heat_participant_combo_2nd&1st";
                }
                else if (need1 > _scoreMax)
                {
                    key = "list_item_heat_participant_needs_to_2nd&combo1st";
                }
                else
                {
                    key = "list_item_heat_participant_needs_to_2nd&1st";
                }

                // need1 fills the %v placeholder and need2 the %s placeholder. The result stays
                // empty when there is no participant id, no positive rank or no judging.
                str = ISLocalization.LocalizeAndReplace(key, BSAppConfig.FormatScore(need1, needDifference), "%v");
                str = str.Replace("%s", BSAppConfig.FormatScore(need2, needDifference));
            }
        }
        return str;
    }

    #endregion
}
