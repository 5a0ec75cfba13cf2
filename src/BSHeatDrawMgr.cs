/*
 * Caches one heat draw per event id and loads it from the event repository through a callback on
 * first request. getEventData and simulateEvent load a draw when needed. The other per-event
 * helpers only look in the cache and return 0, null or an empty result, or do nothing, when the
 * event is not loaded. A cached draw is the same object that save passes to the repository, so
 * edits made through this manager are what gets saved.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSHeatDrawMgr
{
    /// <summary>
    /// Points at the most recently constructed manager; each constructor call overwrites it.
    /// </summary>
    public static BSHeatDrawMgr Instance;

    protected BSEventsRepository __events;
    protected Dictionary<string, BSHeatDrawData> __data = new Dictionary<string, BSHeatDrawData>();

    public BSHeatDrawMgr(BSEventsRepository _events)
    {
        Instance = this;
        this.__events = _events;
    }

    public void getActionsForEvent(string _id, System.Action<List<BSEventMgtAction>> _callback)
    {
        getEventData(_id, (BSHeatDrawData _data) => {
            _callback(_data.getActions());
        });
    }

    /// <summary>
    /// A cached draw is handed to the callback through ISEventProcessor.QueueEvent instead of a
    /// direct call; an uncached one is loaded first.
    /// </summary>
    public void getEventData(string _id, System.Action<BSHeatDrawData> _callback)
    {
        BSHeatDrawData l_data = findDataForEvent(_id);
        if (l_data != null) {
            ISEventProcessor.QueueEvent(_callback, l_data);
        } else {
            loadEventData(_id, _callback);
        }
    }

    protected void loadEventData(string _id, System.Action<BSHeatDrawData> _callback)
    {
        // The loaded draw is cached, and filled from the default template if empty, before the
        // callback sees it.
        __events.getHeatDraw(_id, (BSHeatDrawData _data) => {
            setEventData(_id, _data);
            _callback(_data);
        });
    }

    /// <summary>
    /// Replaces any draw already cached for the id. The event id is set before the template runs so
    /// the template's seeding action gets this event id.
    /// </summary>
    public void setEventData(string _id, BSHeatDrawData _data)
    {
        _data.setEventId(_id);
        if (_data.isEmpty()) {
            _data.createFromTemplate(BSHeatDrawData.TEMPLATE_DEFAULT);
        }

        if (!__data.ContainsKey(_id)) {
            __data.Add(_id, _data);
        } else {
            __data[_id] = _data;
        }
    }

    public void copyFrom(string _eventId, BSHeatDrawData _copyFrom, System.Action<int> _callback)
    {
        // Reports 0 after copying into the cached draw, or -1 when the event has no cached draw;
        // it never loads one.
        BSHeatDrawData l_data = findDataForEvent(_eventId);
        if (l_data != null) {
            l_data.copyFrom(_copyFrom);
            ISEventProcessor.QueueEvent(_callback, 0);
        } else {
            ISEventProcessor.QueueEvent(_callback, -1);
        }
    }

    public void save(string _id, System.Action<int, int> _callback)
    {
        BSHeatDrawData l_data = findDataForEvent(_id);
        if (l_data != null) {
            // The rider count is re-read from the seeding after the repository answers, whatever
            // the error code; an uncached event reports -1 and 0 riders.
            __events.editHeatDraw(_id, l_data, (int _error) => {
                int l_nbRiders = l_data.refreshNbRidersFromSeeding();
                _callback(_error, l_nbRiders);
            });
        } else {
            ISEventProcessor.QueueEvent(_callback, -1, 0);
        }
    }

    /// <summary>
    /// Maps action ids to internal names in ascending CompareTo order, leaving out _idToAvoid, the
    /// original seeding and sessions, then optionally adds the "ranking" destination. The result is
    /// empty, without ranking, when the event is not cached.
    /// </summary>
    public Dictionary<string, string> getActionsForEventAsOptions(string _id, string _idToAvoid, bool _addRanking = true)
    {
        Dictionary<string, string> l_list = new Dictionary<string, string>();
        BSHeatDrawData l_data = findDataForEvent(_id);
        if (l_data != null) {
            List<BSEventMgtAction> l_actions = l_data.getActions();
            for (int i = 0; i < l_actions.Count; i++) {
                bool l_add = true;
                if (l_actions[i].getId() == _idToAvoid) {
                    l_add = false;
                }

                if (l_actions[i].isOriginalSeeding()) {
                    l_add = false;
                }

                if (l_actions[i].isSession()) {
                    l_add = false;
                }

                if (l_add) l_list.Add(l_actions[i].getId(), l_actions[i].getInternalName());
            }

            if (_addRanking) {
                l_list.Add("ranking", ISLocalization.Localize("common_eventaction_destination_ranking"));
            }
        }

        return l_list;
    }

    protected BSHeatDrawData createDataForEvent(string _id, string _template)
    {
        BSHeatDrawData l_data = new BSHeatDrawData(_id);
        l_data.createFromTemplate(_template);
        // Add throws if the event already has a cached draw.
        __data.Add(_id, l_data);
        return l_data;
    }

    protected BSHeatDrawData findDataForEvent(string _id)
    {
        if (__data.ContainsKey(_id)) {
            return __data[_id];
        }

        return null;
    }

    public void addAction(BSEventMgtAction _action)
    {
        // The target draw is chosen by the action's own event id; an action for an uncached event
        // is dropped without notice.
        BSHeatDrawData l_data = findDataForEvent(_action.getEventId());
        if (l_data != null) {
            l_data.addAction(_action);
        }
    }

    public void addSource(BSEventMgtAthleteSource _source)
    {
        BSHeatDrawData l_data = findDataForEvent(_source.getEventId());
        if (l_data != null) {
            l_data.addSource(_source);
        }
    }

    public void refreshLinks(string _eventId)
    {
        BSHeatDrawData l_data = findDataForEvent(_eventId);
        if (l_data != null) {
            l_data.refreshLinks();
        }
    }

    public BSEventMgtAction getActionAfterOrder(string _eventId, int _order, bool _roundOnly = false, bool _skipSession = false, bool _skipSessionParent = false)
    {
        BSHeatDrawData l_data = findDataForEvent(_eventId);
        if (l_data != null) {
            return l_data.getActionAfterOrder(_order, _roundOnly, _skipSession, _skipSessionParent);
        }

        return null;
    }

    public void deleteAction(string _eventId, string _id)
    {
        BSHeatDrawData l_data = findDataForEvent(_eventId);
        if (l_data != null) {
            l_data.deleteAction(_id);
        }
    }

    public void deleteSource(string _eventId, string _id)
    {
        BSHeatDrawData l_data = findDataForEvent(_eventId);
        if (l_data != null) {
            l_data.deleteSource(_id);
        }
    }

    public int getNbErrors(string _eventId)
    {
        // An event that is not loaded reports 0 errors, the same as a valid draw.
        BSHeatDrawData l_data = findDataForEvent(_eventId);
        if (l_data != null) return l_data.getNbErrors();
        return 0;
    }

    public int getNbRiders(string _eventId)
    {
        BSHeatDrawData l_data = findDataForEvent(_eventId);
        if (l_data != null) return l_data.getNbRiders();
        return 0;
    }

    public void simulateEvent(string _eventId, int _nbParticipants, System.Action<int> _callback)
    {
        // Loads the draw if needed, then re-runs refreshStatus with the given participant count,
        // which also overwrites the draw's stored rider count and action statuses that getNbRiders
        // and the UI later read.
        getEventData(_eventId, (BSHeatDrawData _data) => {
            _data.refreshStatus(_nbParticipants);
            int l_nbErrors = _data.getNbErrors();
            _callback(l_nbErrors);
        });
    }
}
