/*
 * Stores feed events in the order they are added and answers queries over them: the whole live
 * list, the first event matching given keys, the index of a division's latest event, or a filtered
 * copy of events whose index is above a threshold, newest first by default.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSEventMgrFeed
{
	/// <summary>
	/// Filled only by addFeedEvent, in call order; the reverse branch of getFeedEvents and
	/// getLastFeedIndex both walk it from the end.
	/// </summary>
	protected List<BSEventMgtFeedEvent>  __feedEvents = new List<BSEventMgtFeedEvent>();

	public BSEventMgrFeed()
	{
	}
	
	public void reset()
	{
	    __feedEvents.Clear();
	}
    
    /// <summary>
    /// Returns the live list, not a copy, so caller changes alter this feed.
    /// </summary>
    public List<BSEventMgtFeedEvent> getFeedEvents()
    {
        return __feedEvents;
    }

    public List<BSEventMgtFeedEvent> getFeedEvents(int _afterIndex = -1, int _filterType = 1, string _idRound = "", int _heatIndex = 0, int _riderIndex = 0, int _waveIndex = 0, bool _reverseOrder = true)
    {
        List<BSEventMgtFeedEvent> list = new List<BSEventMgtFeedEvent>();

        // Walks from the end and stops at the first event whose index is at or below _afterIndex,
        // so entries before it are not examined; e.g. indexes 1 to 5 with _afterIndex 3 yield 5
        // then 4, if both pass the filter.
        if(_reverseOrder)
        {
            for (int i=__feedEvents.Count-1; i>=0; i--)
            {
                if (__feedEvents[i].getIndex() <= _afterIndex)
                {
                    break;
                }
                        
                if (__feedEvents[i].passFilter(_filterType, _idRound, _heatIndex, _riderIndex, _waveIndex) == true)
                {
                    list.Add(__feedEvents[i]);
                }
            }
        }
        else
        {
            // Checks every entry and keeps list order.
            for (int i = 0; i < __feedEvents.Count; i++)
            {
                if (__feedEvents[i].getIndex() > _afterIndex)
                {
                    if (__feedEvents[i].passFilter(_filterType, _idRound, _heatIndex, _riderIndex, _waveIndex) == true)
                    {
                        list.Add(__feedEvents[i]);
                    }
                }
            }
        }

        
        return list;
    }

    /// <summary>
    /// First match in insertion order, or null when none matches.
    /// </summary>
    public BSEventMgtFeedEvent findFeedEvent(int _type, string _idDivision, string _idRound, int _heatIndex, int _riderIndex, int _runIndex)
    {
        for (int i = 0; i < __feedEvents.Count; i++)
        {
            if(__feedEvents[i].match(_type, _idDivision, _idRound, _heatIndex, _riderIndex, _runIndex) == true)
            {
                return __feedEvents[i];
            }
        }
        
        return null;
    }
    
    //____________________________________________________________ ADD

    public int getLastFeedIndex(string _divisionId)
    {
        // 0 is returned both for an empty list and for a division with no event; otherwise the
        // index of the last-added event of that division.
        if (__feedEvents == null) { return 0; }
        if (__feedEvents.Count == 0) { return 0; }
        
        for (int i=__feedEvents.Count-1; i >= 0; i--)
        {
            if (__feedEvents[i].getIdDivision() == _divisionId) { return __feedEvents[i].getIndex(); }
        }
        
        return 0;
    }
    
    public void addFeedEvent(BSEventMgtFeedEvent _event)
    {
        __feedEvents.Add(_event);
    }

}
