/*
 * Keeps an event's heats grouped by round id and its heat participant slots grouped by heat id, in
 * two dictionaries that reset empties together. createHeatsForRound builds a round's heats through
 * createHeat, which stores each under its round, then fills judging, workout and bvaldador heats
 * with slots that are both stored here by heat id and set on the heat. The find methods scan these
 * maps by round, heat, area, state or participant, and participantWonAllHeats reads ranks from the
 * slot map.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSEventMgrHeats
{
	/// <summary>
	/// Heats by round id; insertHeat creates a round's list on first use and appends without a
	/// duplicate check, so a heat inserted twice appears twice in every scan.
	/// </summary>
	protected Dictionary<string, List<BSEventMgtHeat>>               __heats = new Dictionary<string, List<BSEventMgtHeat>>();
	/// <summary>
	/// Participant slots by heat id, filled by insertHeatParticipant; findHeatParticipant and
	/// participantWonAllHeats read this map rather than the heats.
	/// </summary>
	protected Dictionary<string, List<BSEventMgtHeatParticipant>>    __heatParticipants = new Dictionary<string, List<BSEventMgtHeatParticipant>>();

	public BSEventMgrHeats()
	{
	}
	
	public void reset()
	{
	    __heats.Clear();
	    __heatParticipants.Clear();
	}
    
    /// <summary>
    /// Sums list sizes across rounds; e.g. rounds holding 3 and 2 heats give 5.
    /// </summary>
    public int getNbHeats()
    {
        int nb = 0;

        foreach (KeyValuePair<string, List<BSEventMgtHeat>> p in __heats)
        {
            nb += p.Value.Count;
        }

        return nb;
    }
    
    
    /// <summary>
    /// Returns the live dictionary, so caller changes alter this manager's state.
    /// </summary>
    public Dictionary<string, List<BSEventMgtHeat>> getAllHeats()
    {
        return __heats;
    }

    /// <summary>
    /// Returns 0 for a null round or a round with sessions, creating nothing; otherwise returns the
    /// round's heat count even if some createHeat calls returned null. Heat i gets universal index
    /// _universalIndex+i, so a start of 10 with three heats gives 10, 11 and 12.
    /// </summary>
    public int createHeatsForRound(int _universalIndex, BSEventMgtAction_round _round, BSEventDivision _division)
    {
        if (_round == null) { return 0; }
        if (_round.isRoundWithSessions() == true) { return 0; }
        
        int nbHeatsForRound = _round.getNbHeats();

        for (int i = 0; i < nbHeatsForRound; i++)
        {
            BSEventMgtHeat heat = createHeat(_round, i, _universalIndex+i, _division.getSport());
            if (heat != null)
            {
                if(heat.isJudging() == true)
                {
                	// Judging slots get a jersey color from the division by slot index and slot
                	// count, and an empty participant id; heats that are neither judging, workout
                	// nor bvaldador get no slots here.
                	for(int r = heat.getNbParticipants(), jr = 0; jr < r; jr++)
                    {
                        string jerseyColor = _division.getJerseyColor(jr, r);
                        BSEventMgtHeatParticipant heatParticipant = createHeatParticipant_judging(heat.getId(), jr, jerseyColor, "");
                        heat.setParticipant(jr, heatParticipant);
                    }
                }
                else if(heat.isWorkout() == true)
                {
                	// Workout and bvaldador slots start with empty participant id and empty
                	// third-party id.
                	for(int n = heat.getNbParticipants(), r = 0; r < n; r++)
                    {
                        BSEventMgtHeatParticipant heatParticipant = createHeatParticipant_workout(heat.getId(), r, "", "");
                        heat.setParticipant(r, heatParticipant);
                    }
                }
                else if(heat.isBvaldador() == true)
                {
                	for(int n = heat.getNbParticipants(), r = 0; r < n; r++)
                    {
                        BSEventMgtHeatParticipant heatParticipant = createHeatParticipant_bvaldador(heat.getId(), r, "", "");
                        heat.setParticipant(r, heatParticipant);
                    }
                }
            }
        }

        return nbHeatsForRound;
    }

    public BSEventMgtHeat createHeat(BSEventMgtAction_round _round, int _indexInRound, int _universalIndex, BSApp.Sport _sport)
    {
        // Only a non-null heat is stored, under the round id the heat reports.
        BSEventMgtHeat eventHeat = BSEventMgtHeat.CreateHeatForRound(_round, _indexInRound, _universalIndex, _sport);
        
        if (eventHeat != null)
        {
            insertHeat(eventHeat);
        }
        
        return eventHeat;
    }
    
    /// <summary>
    /// A heat is kept when it is active or ready, lies in _areaFilter unless that is -1, and is not
    /// finished-pending unless _addFinishedPending is true; a finished-pending heat still has to be
    /// active or ready to be added.
    /// </summary>
    public List<BSEventMgtHeat> findAllActiveHeats(int _areaFilter=-1, bool _addFinishedPending=false)
    {
        List<BSEventMgtHeat> activeHeats = new List<BSEventMgtHeat>();

        foreach (KeyValuePair<string, List<BSEventMgtHeat>> p in __heats)
        {
            for (int i = 0; i < p.Value.Count; i++)
            {
                bool fitInList = true;
                if (_areaFilter != -1)
                {
                    if (p.Value[i].getCompetitionArea() != _areaFilter) { fitInList = false; }
                }
                
                if(p.Value[i].isActive() == false && p.Value[i].isReady() == false) { fitInList = false; }
                
                if (p.Value[i].isFinishedPending() == true)
                {
                    if(_addFinishedPending == false)
                    {
                        fitInList = false;
                    }
                }
                
                if (fitInList == true)
                {
                    activeHeats.Add(p.Value[i]);
                }
            }
        }

        return activeHeats;
    }
    
    /// <summary>
    /// An area filter of -1 disables the area check, leaving only the finished-pending state to
    /// decide.
    /// </summary>
    public List<BSEventMgtHeat> findAllHeatsFinishedPending(int _areaFilter=-1)
    {
        List<BSEventMgtHeat> heats = new List<BSEventMgtHeat>();

        foreach (KeyValuePair<string, List<BSEventMgtHeat>> p in __heats)
        {
            for (int i = 0; i < p.Value.Count; i++)
            {
                bool fitInList = true;
                if (_areaFilter != -1)
                {
                    if (p.Value[i].getCompetitionArea() != _areaFilter) { fitInList = false; }
                }
                
                if(p.Value[i].isFinishedPending()==false) { fitInList = false; }
                                
                if (fitInList == true)
                {
                    heats.Add(p.Value[i]);
                }
            }
        }

        return heats;
    }
    
    /// <summary>
    /// Same scan as findAllHeatsFinishedPending, keyed on isFinished instead.
    /// </summary>
    public List<BSEventMgtHeat> findAllHeatsFinished(int _areaFilter=-1)
    {
        List<BSEventMgtHeat> heats = new List<BSEventMgtHeat>();

        foreach (KeyValuePair<string, List<BSEventMgtHeat>> p in __heats)
        {
            for (int i = 0; i < p.Value.Count; i++)
            {
                bool fitInList = true;
                if (_areaFilter != -1)
                {
                    if (p.Value[i].getCompetitionArea() != _areaFilter) { fitInList = false; }
                }
                
                if(p.Value[i].isFinished()==false) { fitInList = false; }
                                
                if (fitInList == true)
                {
                    heats.Add(p.Value[i]);
                }
            }
        }

        return heats;
    }
    
    /// <summary>
    /// Builds a new flat list across all rounds; round order follows the dictionary's enumeration,
    /// with each round's heats in insertion order.
    /// </summary>
    public List<BSEventMgtHeat> findAllHeats()
    {
        List<BSEventMgtHeat> heats = new List<BSEventMgtHeat>();

        foreach (KeyValuePair<string, List<BSEventMgtHeat>> p in __heats)
        {
            for (int i = 0; i < p.Value.Count; i++)
            {
                heats.Add(p.Value[i]);
            }
        }

        return heats;
    }
    
    /// <summary>
    /// Searches only this round's heats. With round status 2 it returns the first active heat that
    /// is not finished-pending; with status 1 the first ready heat; any other status, or no match,
    /// gives null.
    /// </summary>
    public BSEventMgtHeat findActiveHeatInRound(BSEventMgtAction_round _round)
    {
        List<BSEventMgtHeat> heats = findAllHeatsForRound(_round.getId());

        int roundStatus = _round.getStatus();

        if (roundStatus == 2)
        {
            for (int i = 0; i < heats.Count; i++)
            {
                if (heats[i].isActive() == true)
                {
                    if(heats[i].isFinishedPending() == false)
                    {
                        return heats[i];
                    }
                }
            }
        }
        else if (roundStatus == 1)
        {
            for (int i = 0; i < heats.Count; i++)
            {
                if (heats[i].isReady() == true)
                {
                    return heats[i];
                }
            }
        }
        
        return null;
    }

    /// <summary>
    /// Linear search in the heat's slot list; null when the heat id is unknown or no slot has that
    /// id.
    /// </summary>
    public BSEventMgtHeatParticipant findHeatParticipantFromId(string _heatId, string _id)
    {
        if(__heatParticipants.ContainsKey(_heatId) == true)
        {
            for (int i=0; i<__heatParticipants[_heatId].Count; i++)
            {
                if (__heatParticipants[_heatId][i].getId() == _id)
                {
                    return __heatParticipants[_heatId][i];
                }
            }
        }
        
        return null;
    }
    
    /// <summary>
    /// Builds the slot id with BSEventMgtHeatParticipant.CreateId, then searches only that heat's
    /// list.
    /// </summary>
    public BSEventMgtHeatParticipant findHeatParticipant(string _heatId, int _index)
    {
        string id = BSEventMgtHeatParticipant.CreateId(_heatId, _index);
        return findHeatParticipantFromId(_heatId, id);
    }

    public void insertHeat(BSEventMgtHeat _heat)
    {
        string roundId = _heat.getRoundId();
        if (__heats.ContainsKey(roundId) == false)
        {
            __heats.Add(roundId, new List<BSEventMgtHeat>());
        }
        
        __heats[roundId].Add(_heat);
    }
    
    
    /// <summary>
    /// Searches only the given round's list, so a heat stored under another round id is not found.
    /// </summary>
    public BSEventMgtHeat findHeat(string _roundId, string _id)
    {
        if (__heats.ContainsKey(_roundId) == true)
        {
            for (int i=0; i<__heats[_roundId].Count; i++)
            {
                if (__heats[_roundId][i].getId() == _id)
                {
                    return __heats[_roundId][i];
                }
            }
        }
        
        return null;
    }
    
    public BSEventMgtHeat findHeat(string _roundId, int _index)
    {
        string id = BSEventMgtHeat.CreateId(_roundId, _index);
        return findHeat(_roundId, id);
    }

    /// <summary>
    /// Scans every round when only the heat id is known; the first match in enumeration order wins.
    /// </summary>
    public BSEventMgtHeat findHeat(string _heatId)
    {
        foreach (KeyValuePair<string, List<BSEventMgtHeat>> p in __heats)
        {
            for (int i = 0; i < p.Value.Count; i++)
            {
                if (p.Value[i].getId() == _heatId)
                {
                    return p.Value[i];
                }
            }
        }

        return null;
    }
    

    /// <summary>
    /// Returns the stored list itself for a known round, so edits affect the manager; an unknown
    /// round gets a new empty list that is not stored, so adding to it registers nothing.
    /// </summary>
    public List<BSEventMgtHeat> findAllHeatsForRound(string _roundId)
    {
        if (__heats.ContainsKey(_roundId) == true)
        {
            return __heats[_roundId];
        }
        return new List<BSEventMgtHeat>();
    }
    
    /// <summary>
    /// Collects every heat, in any round, whose containsParticipant accepts the participant id.
    /// </summary>
    public List<BSEventMgtHeat> findAllHeatsWithEventParticipant(string _participantId)
    {
        List<BSEventMgtHeat> list = new List<BSEventMgtHeat>();

        foreach (KeyValuePair<string, List<BSEventMgtHeat>> p in __heats)
        {
            for (int i = 0; i < p.Value.Count; i++)
            {
                if(p.Value[i].containsParticipant(_participantId) == true)
                {
                    list.Add(p.Value[i]);
                }
            }
        }

        return list;
    }

    
    //___________________________________________________________ HEAT PARTICIPANTS
    
    public BSEventMgtHeatParticipant createHeatParticipant_judging(string _heatId, int _index, string _jerseyColor, string _participantId, string _participantId3rdParty="")
    {
        // This wrapper takes the jersey color before the participant id, unlike the other
        // wrappers, and passes it last to createHeatParticipant.
        return createHeatParticipant(_heatId, _index, _participantId, _participantId3rdParty, BSEventMgtScoringRules.ScoringType.judging, _jerseyColor);
    }
    
    public BSEventMgtHeatParticipant createHeatParticipant_timing(string _heatId, int _index, string _participantId, string _participantId3rdParty="")
    {
        // Leaves the scoring type at its timing default and the jersey color empty.
        return createHeatParticipant(_heatId, _index, _participantId, _participantId3rdParty);
    }
    
    public BSEventMgtHeatParticipant createHeatParticipant_workout(string _heatId, int _index, string _participantId, string _participantId3rdParty="")
    {
        return createHeatParticipant(_heatId, _index, _participantId, _participantId3rdParty, BSEventMgtScoringRules.ScoringType.workout);
    }
    
    public BSEventMgtHeatParticipant createHeatParticipant_bvaldador(string _heatId, int _index, string _participantId, string _participantId3rdParty="")
    {
        return createHeatParticipant(_heatId, _index, _participantId, _participantId3rdParty, BSEventMgtScoringRules.ScoringType.bvaldador);
    }

    /// <summary>
    /// Every typed wrapper ends here; the new slot is stored under its heat id before it is
    /// returned, so lookups find it at once.
    /// </summary>
    protected BSEventMgtHeatParticipant createHeatParticipant(string _heatId, int _index, string _participantId, string _participant3rdPartyId, BSEventMgtScoringRules.ScoringType _type = BSEventMgtScoringRules.ScoringType.timing, string _jerseyColor="")
    {
        BSEventMgtHeatParticipant part = new BSEventMgtHeatParticipant(_heatId, _index, _participantId, _participant3rdPartyId, _type, _jerseyColor);
        insertHeatParticipant(part);
        return part;
    }

    
    /// <summary>
    /// No duplicate check: inserting the same slot twice lists it twice.
    /// </summary>
    public void insertHeatParticipant(BSEventMgtHeatParticipant _participant)
    {
        string heatId = _participant.getHeatId();
        if (__heatParticipants.ContainsKey(heatId) == false)
        {
            __heatParticipants.Add(heatId, new List<BSEventMgtHeatParticipant>());
        }
        
        __heatParticipants[heatId].Add(_participant);
    }
    
    /// <summary>
    /// Concatenates slot lists for the given heat ids into a new list, skipping unknown ids; a heat
    /// id given twice adds its slots twice.
    /// </summary>
    public List<BSEventMgtHeatParticipant> findParticipantsInHeats(List<string> _heatIds)
    {
        List<BSEventMgtHeatParticipant> listParticipants = new List<BSEventMgtHeatParticipant>();
        for (int h=0; h<_heatIds.Count; h++)
        {
            if (__heatParticipants.ContainsKey(_heatIds[h]) == true)
            {
                listParticipants.AddRange(__heatParticipants[_heatIds[h]]);
            }
        }
        return listParticipants;
    }
    
    public List<BSEventMgtHeatParticipant> findParticipantsInHeat(string _roundId, int _heatIndex)
    {
        string heatId = BSEventMgtHeat.CreateId(_roundId, _heatIndex);
        return findParticipantsInHeat(heatId);
    }

    /// <summary>
    /// Returns the live stored list, or null for an unknown heat, unlike findAllHeatsForRound,
    /// which returns an empty list.
    /// </summary>
    public List<BSEventMgtHeatParticipant> findParticipantsInHeat(string _heatId)
    {
        if (__heatParticipants.ContainsKey(_heatId) == true)
        {
            return __heatParticipants[_heatId];
        }
        
        return null;
    }

    
    public string getHeatParticipantName(string _roundId, int _heatIndex, int _riderIndex)
    {
        // The fallback is one-based: rider index 0 gives "#1" when the heat is not found.
        string retName = "#"+(_riderIndex+1);
        
        BSEventMgtHeat eventHeat = findHeat(_roundId, _heatIndex);
        if (eventHeat != null)
        {
            retName = eventHeat.getParticipantName(_riderIndex);
        }
        
        return retName;
    }
    
    //___________________________________________________________ STATS
    
    public bool participantWonAllHeats(BSOrganizationEventParticipant _participant, ref int _nbHeats)
    {
        // Counts this participant's slots ranked 1 and returns false at the first slot with any
        // other rank, leaving _nbHeats at the wins counted so far, which depends on dictionary
        // order. A participant in no heat gives true with _nbHeats 0.
        _nbHeats = 0;

        foreach (KeyValuePair<string, List<BSEventMgtHeatParticipant>> p in __heatParticipants)
        {
            for (int i = 0; i < p.Value.Count; i++)
            {
                if(p.Value[i].getParticipantId() == _participant.getId())
                {
                    if (p.Value[i].getRank() != 1) //no win
                    {
                        return false;
                    }
                    else
                    {
                        _nbHeats++;
                    }
                }
            }
        }

        return true;
    }
}
