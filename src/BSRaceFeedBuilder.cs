/*
 * Turns race timing callbacks into feed events for the heats it tracks. setRaceCtrl subscribes the
 * listener methods to the controller's race model and clearRaceCtrl removes them. init resets
 * state and registers a heat, whose participants are indexed by third-party id. Race-wide
 * callbacks emit one event per stored heat, while per-competitor callbacks look up participants by
 * that id and emit one event per participant whose heat is stored. Every event goes out through
 * OnNewEvent.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BSRaceFeedBuilder
{
    /// <summary>
    /// Receives every built feed event; when it has no subscribers, events are dropped.
    /// </summary>
    public event Action<BSEventMgtFeedEvent> OnNewEvent;

    /// <summary>
    /// Heats keyed by id; init leaves it with at most one heat.
    /// </summary>
    protected Dictionary<string, BSEventMgtHeat> __heats = new Dictionary<string, BSEventMgtHeat>();
    /// <summary>
    /// Maps a third-party timing id to every heat participant carrying it, so one id can fan out to
    /// several entries.
    /// </summary>
    protected Dictionary<string, List<BSEventMgtHeatParticipant>> __participants = new Dictionary<string, List<BSEventMgtHeatParticipant>>();


    public BSRaceFeedBuilder()
    {
    }

    /// <summary>
    /// Does nothing when the controller has no race model. Each call adds another subscription, so
    /// calling it twice without clearRaceCtrl delivers each callback twice.
    /// </summary>
    public void setRaceCtrl(BSRaceModelCtrl _ctrl)
    {
        BSRaceModel races = _ctrl.getRaceModel();
        if (races == null) return;

        races.OnStart += onStart;
        races.OnPause += onPause;
        races.OnResume += onResume;
        races.OnFinish += onFinish;
        races.OnOver += onOver;
        races.OnRefreshElapsed += onRefreshElapsed;
        races.OnFlagChanged += onFlagChanged;
        races.OnLap += onLap;
        races.OnLapSplit += onLapSplit;
        races.OnForceTotal += onForceTotal;
        races.OnForceBest += onForceBest;
        races.OnForceStatus += onForceStatus;
    }
    /// <summary>
    /// Removes the same handlers, but only from the model the controller returns at the time of the
    /// call.
    /// </summary>
    public void clearRaceCtrl(BSRaceModelCtrl _ctrl)
    {
        BSRaceModel races = _ctrl.getRaceModel();
        if (races == null) return;
        races.OnStart -= onStart;
        races.OnPause -= onPause;
        races.OnResume -= onResume;
        races.OnFinish -= onFinish;
        races.OnOver -= onOver;
        races.OnRefreshElapsed -= onRefreshElapsed;
        races.OnFlagChanged -= onFlagChanged;
        races.OnLap -= onLap;
        races.OnLapSplit -= onLapSplit;
        races.OnForceTotal -= onForceTotal;
        races.OnForceBest -= onForceBest;
        races.OnForceStatus -= onForceStatus;
    }

    protected void clearContent()
    {
        __heats.Clear();
        __participants.Clear();
    }

    /// <summary>
    /// Clears earlier heats and participants before registering the new heat, so callbacks stop
    /// reaching the previous heat.
    /// </summary>
    public void init(BSEventMgtHeat _heat)
    {
        clearContent();
        addHeat(_heat);
    }
    protected void addHeat(BSEventMgtHeat _heat)
    {
        // Heats that are null or have no timing are skipped, which leaves the builder empty after
        // init.
        if (_heat == null) return;
        if (_heat.getTiming() == null)
        {
            //We need timing references to init race model
            return;
        }
        // Dictionary.Add throws if a heat with this id is already stored.
        __heats.Add(_heat.getId(), _heat);
        List<BSEventMgtHeatParticipant> participants = _heat.getParticipants(true);
        for (int i = 0; i < participants.Count; i++)
        {
            string id = participants[i].getParticipant3rdPartyId();
            // Participants without a third-party id are logged and not indexed, so no
            // per-competitor events are sent for them.
            if (!string.IsNullOrEmpty(id))
            {
                if (!__participants.ContainsKey(id))
                {
                    __participants.Add(id, new List<BSEventMgtHeatParticipant>());
                }
                __participants[id].Add(participants[i]);
            }
            else
            {
                Debug.LogError("We're missing 3rd party id for participant => " + participants[i].getParticipantId());
            }
        }
    }
    /// <summary>
    /// Unknown ids yield a new empty list, so the listeners send nothing.
    /// </summary>
    protected List<BSEventMgtHeatParticipant> findParticipantsFrom3rdPartyId(string _id)
    {
        if (__participants.ContainsKey(_id)) return __participants[_id];
        return new List<BSEventMgtHeatParticipant>();
    }
    protected BSEventMgtHeat getHeat(string _heatId)
    {
        if (__heats.ContainsKey(_heatId)) return __heats[_heatId];
        return null;
    }
    protected void sendEvent(BSEventMgtFeedEvent _event)
    {
        if(OnNewEvent != null)
        {
            OnNewEvent(_event);
        }
    }

    #region listeners
    public void onStart()
    {
        foreach (var kvp in __heats)
        {
            var toSend = BSEventMgtFeedEvent.CreateHeatStart(kvp.Value, kvp.Value.getDuration());
            sendEvent(toSend);
        }
    }
    public void onPause()
    {
        foreach (var kvp in __heats)
        {
            // Pause and resume events carry the remaining time each heat reports at the moment of
            // the callback.
            var toSend = BSEventMgtFeedEvent.CreateHeatPause(kvp.Value, kvp.Value.getTimeRemaining());
            sendEvent(toSend);
        }
    }
    public void onResume()
    {
        foreach (var kvp in __heats)
        {
            var toSend = BSEventMgtFeedEvent.CreateHeatResume(kvp.Value, kvp.Value.getTimeRemaining());
            sendEvent(toSend);
        }
    }
    public void onFinish()
    {
        foreach (var kvp in __heats)
        {
            var toSend = BSEventMgtFeedEvent.CreateHeatOver(kvp.Value);
            sendEvent(toSend);
        }
    }
    public void onOver()
    {
        foreach (var kvp in __heats)
        {
            string divId = kvp.Value.getDivisionId();
            string roundId = kvp.Value.getRoundId();
            int indexInRound = kvp.Value.getIndexInRound();
            // Exports each heat's data log and sends it with the division id, round id and heat
            // index rather than the heat object.
            string datalog = BSStatsDataLogBuilder.ExportDataLog(kvp.Value);
            var toSend = BSEventMgtFeedEvent.CreateHeatFinished(divId, roundId, indexInRound, datalog);
            sendEvent(toSend);
        }
    }
    public void onRefreshElapsed(float _time)
    {
        foreach (var kvp in __heats)
        {
            // Divides the elapsed value by 60 before sending, e.g. 90 becomes 1.5.
            var toSend = BSEventMgtFeedEvent.CreateHeatSetTime(kvp.Value, kvp.Value.getTimeRemaining(), (_time / 60f));
            sendEvent(toSend);
        }
    }
    public void onFlagChanged(string _flag)
    {
        foreach (var kvp in __heats)
        {
            var toSend = BSEventMgtFeedEvent.CreateRaceFlag(kvp.Value, _flag, kvp.Value.getTimeRemaining());
            sendEvent(toSend);
        }
    }
    public void onLap(string _id, float _time, int _lap, bool _isBest)
    {
        List<BSEventMgtHeatParticipant> participants = findParticipantsFrom3rdPartyId(_id);
        if (participants.Count == 0) return;
        for (int i = 0; i < participants.Count; i++)
        {
            BSEventMgtHeat heat = getHeat(participants[i].getHeatId());
            if (heat != null)
            {
                // Shifts the lap number down by one, so lap 1 is sent as 0; participants whose
                // heat is not stored are skipped.
                var toSend = BSEventMgtFeedEvent.CreateRaceLap(heat, participants[i].getIndexInHeat(), _lap - 1, heat.getTimeRemaining(), _time, _isBest);
                sendEvent(toSend);
            }
        }
    }
    public void onLapSplit(string _id, float _time, int _lap)
    {
        List<BSEventMgtHeatParticipant> participants = findParticipantsFrom3rdPartyId(_id);
        if (participants.Count == 0) return;
        for (int i = 0; i < participants.Count; i++)
        {
            BSEventMgtHeat heat = getHeat(participants[i].getHeatId());
            if (heat != null)
            {
                var toSend = BSEventMgtFeedEvent.CreateRaceLapSplit(heat, participants[i].getIndexInHeat(), _lap - 1, heat.getTimeRemaining(), _time);
                sendEvent(toSend);
            }
        }
    }
    public void onForceTotal(string _id, float _time, int _nbLaps)
    {
        List<BSEventMgtHeatParticipant> participants = findParticipantsFrom3rdPartyId(_id);
        if (participants.Count == 0) return;
        for (int i = 0; i < participants.Count; i++)
        {
            BSEventMgtHeat heat = getHeat(participants[i].getHeatId());
            if (heat != null)
            {
                // The force callbacks use the same lookup as onLap but pass their values through
                // unchanged, with no lap shift.
                var toSend = BSEventMgtFeedEvent.CreateRaceForceTotal(heat, participants[i].getIndexInHeat(), _time, _nbLaps, heat.getTimeRemaining());
                sendEvent(toSend);
            }
        }
    }
    public void onForceBest(string _id, float _time, int _lap)
    {
        List<BSEventMgtHeatParticipant> participants = findParticipantsFrom3rdPartyId(_id);
        if (participants.Count == 0) return;
        for (int i = 0; i < participants.Count; i++)
        {
            BSEventMgtHeat heat = getHeat(participants[i].getHeatId());
            if (heat != null)
            {
                var toSend = BSEventMgtFeedEvent.CreateRaceForceBest(heat, participants[i].getIndexInHeat(), _time, _lap, heat.getTimeRemaining());
                sendEvent(toSend);
            }
        }
    }
    public void onForceStatus(string _id, int _status)
    {
        List<BSEventMgtHeatParticipant> participants = findParticipantsFrom3rdPartyId(_id);
        if (participants.Count == 0) return;
        for (int i = 0; i < participants.Count; i++)
        {
            BSEventMgtHeat heat = getHeat(participants[i].getHeatId());
            if (heat != null)
            {
                var toSend = BSEventMgtFeedEvent.CreateRaceForceStatus(heat, participants[i].getIndexInHeat(), _status, heat.getTimeRemaining());
                sendEvent(toSend);
            }
        }
    }
    #endregion
}
