/*
 * Keeps the ordered seats of a heat, where a null entry is an empty seat whose position still
 * counts. The declared seat count and the list length can differ. initFromJSON takes both from
 * JSON, setNbParticipants empties the list, and getParticipant and setParticipant pad the list
 * with nulls up to the declared count before indexing. Other lookups walk the whole list, skipping
 * nulls and, in some of them, participants whose user is empty. Forced ranks, resets and ids are
 * applied seat by seat.
 */
using System.Collections.Generic;
using UnityEngine;

/**
 * \brief Participants management object.
 */
public class BSEventMgtHeatMgrParticipants {

	// Variables
	protected int __nbParticipants; // number of participants for this heat
	/// <summary>
	/// Seat order matters; null marks an empty seat and is kept in place rather than removed.
	/// </summary>
	protected List<BSEventMgtHeatParticipant> __participants = new List<BSEventMgtHeatParticipant>();


	// Methods
	public BSEventMgtHeatMgrParticipants()
	{
	}

	public BSEventMgtHeatMgrParticipants(JSONObject _json)
	{
		initFromJSON(_json);
	}

	public void initFromJSON(JSONObject _json)
	{
		__nbParticipants = ISAWS.GetValueFromJSONToInt(_json, "nb_participants");
		__participants.Clear();
		if (_json.HasField("participants"))
		{
			List<JSONObject> participantsJSON = _json.GetField("participants").list;
			for (int i = 0; i < participantsJSON.Count; i++)
			{
				BSEventMgtHeatParticipant bHeatParticipant = null;
				// Any entry carrying an "empty" field becomes null, whatever else it holds.
				if (!participantsJSON[i].HasField("empty"))
				{
					bHeatParticipant = new BSEventMgtHeatParticipant(participantsJSON[i]);
				}
				__participants.Add(bHeatParticipant);
			}
		}
		else
		{
			// Without the node the list stays empty while __nbParticipants keeps the JSON value;
			// later index lookups pad it with nulls.
			Debug.LogError("[BSEventMgtHeat] JSON node 'participants' was not found!'");
		}
	}

	public JSONObject exportToJSON(JSONObject _json)
	{
		_json.AddField("nb_participants", __nbParticipants);

		JSONObject participantsJSON = new JSONObject(JSONObject.Type.ARRAY);
		for (int i = 0; i < __participants.Count; i++)
		{
			JSONObject participantJSON = null;
			if (__participants[i] == null)
			{
				// Null seats are written as a placeholder object with an "empty" field so that
				// initFromJSON restores them as null at the same index.
				participantJSON = new JSONObject();
				participantJSON.AddField("empty", "empty");
			}
			else
			{
				participantJSON = __participants[i].exportToJSON();
			}
			participantsJSON.Add(participantJSON);
		}
		_json.AddField("participants", participantsJSON);
		return _json;
	}

	public string get3rdIdFromParticipant(int _riderIndex)
	{
		// Returns an empty string when the seat is empty, out of range or has no user.
		string idParticipant = "";
		BSEventMgtHeatParticipant participant = getParticipant(_riderIndex);
		if (participant != null && !participant.isUserEmpty())
		{
			idParticipant = participant.getParticipant3rdPartyId();
		}
		return idParticipant;
	}

	//=Getters and setters=
	
	public int getNbParticipants()
	{
		return __nbParticipants;
	}

	/// <summary>
	/// Counts list entries, null seats included, which can differ from getNbParticipants until
	/// padding runs.
	/// </summary>
	public int getNbParticipantsReal()
	{
		return __participants.Count;
	}

	/// <summary>
	/// Counts only seats holding a participant with a non-empty user.
	/// </summary>
	public int getNbParticipantsValid()
	{
		int count = 0;
		for (int i = 0; i < __participants.Count; i++)
		{
			if (__participants[i] != null && !__participants[i].isUserEmpty())
			{
				count++;
			}
		}
		return count;
	}
	

	public void setNbParticipants(int _nb) {
		// Drops every seat, so previous participants are lost and later index lookups rebuild the
		// list as nulls of the new size.
		__nbParticipants = _nb;
		__participants.Clear();
	}

	protected void initParticipants()
	{
		if (__participants == null)
		{
			__participants = new List<BSEventMgtHeatParticipant>();
		}
		// Only appends: a list already longer than __nbParticipants is not trimmed, and its extra
		// seats stay out of reach of the index methods.
		for (int i = __participants.Count; i < __nbParticipants; i++)
		{
			__participants.Add(null);
		}
	}

	public void setParticipant(int _index, BSEventMgtHeatParticipant _participant)
	{
		initParticipants();
		// Padding runs first so any index below the declared count has a slot to write into; other
		// indexes are ignored.
		if (_index < 0 || _index >= __nbParticipants)
		{
			return;
		}
		__participants[_index] = _participant;
	}

	public bool containsParticipant(string _participantId)
	{
		return findParticipant(_participantId) != null;
	}

	/// <summary>
	/// Matches on getParticipantId, skipping empty seats and empty users, and returns the first
	/// match or null.
	/// </summary>
	public BSEventMgtHeatParticipant findParticipant(string _participantId)
	{
		for (int i = 0; i < __participants.Count; i++)
		{
			BSEventMgtHeatParticipant bParticipant = __participants[i];
			if (bParticipant == null)
			{
				continue;
			}
			if (bParticipant.isUserEmpty())
			{
				continue;
			}
			if (bParticipant.getParticipantId() != _participantId)
			{
				continue;
			}
			return bParticipant;
		}
		return null;
	}

	public BSEventMgtHeatParticipant getParticipant(int _index)
	{
		initParticipants();
		if (_index < 0 || _index >= __nbParticipants)
		{
			return null;
		}
		return __participants[_index];
	}

	public BSEventMgtHeatParticipant_judging getParticipant_scoring(int _index)
	{
		BSEventMgtHeatParticipant bParticipant = getParticipant(_index);
		if (bParticipant != null)
		{
			return bParticipant.getJudging();
		}
		return null;
	}

	public string getParticipantName(int _index)
	{
		BSEventMgtHeatParticipant bParticipant = getParticipant(_index);
		// The fallback label is the 1-based seat number, so seat 2 becomes "#3"; it is kept when
		// the seat is empty or out of range.
		string name = "#" + (_index + 1);
		if (bParticipant != null)
		{
			name = bParticipant.getName(false, true);
		}
		return name;
	}

	/// <summary>
	/// Without _onlyValid the live list is returned, nulls included; with it, a new list of seats
	/// holding a non-empty user.
	/// </summary>
	public List<BSEventMgtHeatParticipant> getParticipants(bool _onlyValid = false)
	{
		if (!_onlyValid)
		{
			return __participants;
		}
		else
		{
			List<BSEventMgtHeatParticipant> list = new List<BSEventMgtHeatParticipant>();
			for (int i = 0; i < __participants.Count; i++)
			{
				BSEventMgtHeatParticipant bHeatParticipant = __participants[i];
				if (bHeatParticipant == null)
				{
					continue;
				}
				if (bHeatParticipant.isUserEmpty())
				{
					continue;
				}
				list.Add(bHeatParticipant);
			}
			return list;
		}
	}

	public List<BSEventMgtHeatParticipant> getParticipantsCopy()
	{
		return ISUtils.CopyList(__participants);
	}

	/// <summary>
	/// Seats covered by _ranks take those ranks plus the matching _data entry, or an empty string
	/// when _data is shorter; remaining seats get their 1-based position. With 4 seats and _ranks
	/// {2, 1}, seats 0 and 1 get 2 and 1, seats 2 and 3 get 3 and 4.
	/// </summary>
	public void forceRanks(int[] _ranks, string[] _data)
	{
		for (int i = 0; i < _ranks.Length; i++)
		{
			if (i < __participants.Count && __participants[i] != null)
			{
				string data = (i < _data.Length ? _data[i] : "");
				__participants[i].setForcedRank(_ranks[i], data);
			}
		}
		for (int i = _ranks.Length; i < __participants.Count; i++)
		{
			if (__participants[i] != null)
			{
				__participants[i].setForcedRank(i + 1);
			}
		}
	}

	public bool isForcedRanks()
	{
		bool forced = false;
		for (int i = 0; i < __participants.Count; i++)
		{
			if (__participants[i] != null && !__participants[i].isUserEmpty() && __participants[i].isForcedRank()) {
				forced = true;
				break;
			}
		}
		return forced;
	}

	public void resetParticipants(bool _rankOnly = false)
	{
		for (int i = 0; i < __participants.Count; i++)
		{
			if (__participants[i] != null)
			{
				__participants[i].reset(_rankOnly);
			}
		}
	}

	/// <summary>
	/// Returns one id per seat in seat order, with "-1" for an empty seat.
	/// </summary>
	public string[] getIds()
	{
		string[] ids = new string[__participants.Count];
		for (int i = 0; i < __participants.Count; i++)
		{
			if (__participants[i] != null)
			{
				ids[i] = __participants[i].getUserId();
			}
			else {
				ids[i] = "-1";
			}
		}
		return ids;
	}

	/// <summary>
	/// Compares getUserId and does not skip participants whose user is empty, unlike
	/// findParticipant; returns -1 when not found.
	/// </summary>
	public int getParticipantIndex(string _userId)
	{
		for (int i = 0; i < __participants.Count; i++)
		{
			if (__participants[i] != null && __participants[i].getUserId() == _userId)
			{
				return i;
			}
		}
		return -1;
	}
}
