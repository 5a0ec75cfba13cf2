/*
 * Wraps a race participant row: refreshes and clicks go through m_raceParticipant, while sorting
 * still moves this row by rank. The user details come from the race row, so setUserInfo does
 * nothing.
 */
using System;
using UnityEngine;
using UnityEngine.Events;

public class BSListItem_heat_participant_timing : BSListItem_heat_participant
{
    public const string PREFAB_NAME = "list_item_heat_participant_timing";

    public BSListItem_raceParticipant m_raceParticipant = null;

    public override void setItem<T>(T _object)
    {
        base.setItem(_object);
    }

    protected override void setUserInfo()
    {
        
    }

    public override void refresh(bool _sort, bool _heatFinished, bool _rankForced)
    {
        m_raceParticipant.refresh();
        if (_sort)
        {
            setPositionFromRank();
        }
    }

    public bool isRaceParticipantSet()
    {
        return m_raceParticipant.getItem() != null;
    }

    public void setRaceParticipant(BSRaceParticipant _participant, Action _onBtnDataType)
    {
        // Requires setItem to have run first, since the override name is read from __item.
        m_raceParticipant.setOverrideName(__item.getName(false, true));
        m_raceParticipant.setItem(_participant);
        m_raceParticipant.setOnBtnDataTypeCallback(_onBtnDataType);
    }

    protected override void initClickListener()
    {
        // Clicks come from the inner race row's onClick. The listener is removed before it is
        // added, so repeated setCallback calls keep one listener.
        setClickable(true);
        m_raceParticipant.onClick.RemoveListener(manageOnClick);
        m_raceParticipant.onClick.AddListener(manageOnClick);
    }

    public override void setDataType(string _type)
    {
        m_raceParticipant.setDataType(_type);
    }
}
