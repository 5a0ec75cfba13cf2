/*
 * Holds one event's participant list and the count of filled slots. initParticipants copies the
 * incoming list, counts entries that have a user, sorts them by seed, and pads the list with empty
 * trial slots up to the rider maximum. getTop and updateEventFinalRank sort the same stored list
 * in place, so the order that getParticipantsOriginal and getParticipants return depends on the
 * last sort. setPrizeMoneyAndTourPoints and updateEventFinalRank work from ranks already stored on
 * each participant.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class BSEventMgrParticipants
{
	/// <summary>
	/// Shared by every method; null until setParticipants and null again after reset.
	/// </summary>
	protected List<BSOrganizationEventParticipant> __participants;
	/// <summary>
	/// Set only by initParticipants; updateEventFinalRank uses it as the highest rank to assign.
	/// </summary>
	protected int __nbParticipantsReal;

	//________________________________
	public BSEventMgrParticipants()
	{
	}

	//________________________________
	public void reset()
	{
		if (null != __participants)
		{
			// Clearing first also empties the list for anyone still holding the reference from
			// getParticipantsOriginal.
			__participants.Clear();
		}
		__participants = null;
	}

	//________________________________
	public int initParticipants(List<BSOrganizationEventParticipant> _participants, int _nbRidersMax, string _idDivision)
	{
		setParticipants(_participants);

		__nbParticipantsReal = 0;
		// Waiting-list entries are not counted as filled slots when the trials are added below.
		int nbPartWaitingLists = 0;
		for (int i = 0; i < __participants.Count; i++)
		{
			if (null != __participants[i])
			{
				if (!__participants[i].isUserEmpty())
				{
					__nbParticipantsReal++;
				}

				if (__participants[i].isWaitingList())
				{
					nbPartWaitingLists++;
				}
				
			}
		}

		// On ordonne les riders par seed
		__participants.Sort(delegate(BSOrganizationEventParticipant a, BSOrganizationEventParticipant b)
		{
			return a.SeedCompareTo(b, false);
		});

		// Ajout des "trials" restant :
		for (int i = __participants.Count - nbPartWaitingLists; i < _nbRidersMax; i++)
		{
			BSOrganizationEventParticipant partTrial = new BSOrganizationEventParticipant("", _idDivision, (BSUser)null, true, 0);
			partTrial.setLabel(BSOrganizationEventParticipant.Label.trial);
			// The slot index is added to the offset, so each trial gets a distinct seed.
			partTrial.setSeed(1000000 + i);
			addParticipant(partTrial);
		}

		// The count includes waiting-list entries and the added trials.
		return __participants.Count;
	}

	//________________________________
	public void setParticipants(List<BSOrganizationEventParticipant> _participants)
	{
		__participants = new List<BSOrganizationEventParticipant>();

		for (int i = 0; i < _participants.Count; i++)
		{
			addParticipant(_participants[i]);
		}
	}

	//________________________________
	public void addParticipant(BSOrganizationEventParticipant _participant)
	{
		__participants.Add(_participant);
	}

	//________________________________
	public List<BSOrganizationEventParticipant> getParticipantsOriginal()
	{
		return __participants;
	}

	//________________________________
	public List<BSOrganizationEventParticipant> getParticipants( bool _onlyValid=false )
	{
		// Returns a new list that holds the same participant objects; with _onlyValid, null
		// entries and empty-user slots such as trials are left out.
		List<BSOrganizationEventParticipant> participants = new List<BSOrganizationEventParticipant>();
		for (int i = 0; i < __participants.Count; i++)
		{
			if( !_onlyValid )
			{
				participants.Add(__participants[i]);
			}
			else if( null != __participants[i] && !__participants[i].isUserEmpty() )
			{
				participants.Add(__participants[i]);
			}
		}

		return participants;
	}

	//________________________________
	public BSOrganizationEventParticipant getWinner()
	{
		for (int i = 0; i < __participants.Count; i++)
		{
			// Returns the first entry ranked 1 in the current order, or null if there is none.
			if (__participants[i].getRank() == 1)
				return __participants[i]; 
		}

		return null;
	}

	//________________________________
	public List<BSOrganizationEventParticipant> getTop(int _number)
	{
		// This sorts the stored list in place, so the order changes for every later caller.
		__participants.Sort(delegate(BSOrganizationEventParticipant a, BSOrganizationEventParticipant b)
		{
			return a.CompareTo(b);
		});

		List<BSOrganizationEventParticipant> top = new List<BSOrganizationEventParticipant>();
		for (int i = 0; i < __participants.Count; i++)
		{
			if (null != __participants[i] && !__participants[i].isUserEmpty())
			{
				top.Add(__participants[i]);
				// A _number of zero or less never matches, so all valid participants are returned.
				if (top.Count == _number)
				{
					break;
				}
			}
		}

		return top;
	}

	//________________________________
	public List<BSOrganizationEventParticipant> findParticipantsInIds(List<string> _ids)
	{
		List<BSOrganizationEventParticipant> participants;

		participants = new List<BSOrganizationEventParticipant>();
		for (int i = 0; i < __participants.Count; i++)
		{
			if (_ids.Contains(__participants[i].getId()))
			{
				participants.Add(__participants[i]);
			}
		}

		return participants;
	}

	//________________________________
	public BSOrganizationEventParticipant findParticipant(string _userId)
	{
		for (int i = 0; i < __participants.Count; i++)
		{
			if (__participants[i].getIdUser() == _userId)
			{
				return __participants[i];
			}
		}
		return null;
	}

	//________________________________
	public void setPrizeMoneyAndTourPoints(List<int> _prizeMoney, Dictionary<string, List<int>> _tourPoints)
	{
		for (int i = 0; i < __participants.Count; i++)
		{
			if (!__participants[i].isUserEmpty())
			{
				// Rank 1 maps to index 0; a rank of 0 or below gives no prize money and an empty
				// points dictionary.
				int ind = __participants[i].getRank() - 1;
				
				int prizeMoney = 0;
				Dictionary<string, int> tourPoints = new Dictionary<string, int>();
				if (ind >= 0)
				{
					if(null != _prizeMoney)
					{
						prizeMoney = ind < _prizeMoney.Count ? _prizeMoney[ind] : 0;
					}
					if(null != _tourPoints)
					{
						foreach(KeyValuePair<string, List<int>> entry in _tourPoints)
						{
							// Each tour key has its own list, and a rank past the end of that list
							// gets 0. Example: rank 3 with [50, 30] gives 0.
							int points = ind < entry.Value.Count ? entry.Value[ind] : 0;
							tourPoints.Add(entry.Key, points);
						}
					}
				}
				
				__participants[i].setPrizeMoneyAndTourPoints(prizeMoney, tourPoints);
			}
		}
	}

	//________________________________
	public void updateEventFinalRank()
	{
		// Tri :
		__participants.Sort(delegate(BSOrganizationEventParticipant a, BSOrganizationEventParticipant b)
		{
			return a.CompareTo(b);
		});

		// ind keeps the scan position, so each group of ties resumes where the previous group
		// stopped.
		int ind = 0;
		int r = 1;
		while (r <= __nbParticipantsReal)
		{
			List<BSOrganizationEventParticipant> list = new List<BSOrganizationEventParticipant>();
			int nbRidersFromNoShow = 0;
			for (int i = ind; i < __participants.Count; i++)
			{
				if (!__participants[i].isUserEmpty())
				{
					int rankTmp = __participants[i].getRank();
					if (rankTmp == -1)
					{
						// On est arrivés aux triales
						ind = i;
						break;
					}

					// Gathers consecutive entries whose stored rank is at or below r, which forms
					// a group of ties.
					if (rankTmp <= r)
					{
						list.Add(__participants[i]);
						if (__participants[i].getRankFromNoShow())
						{
							nbRidersFromNoShow++;
						}
					}
					else if (rankTmp > r)
					{
						ind = i;
						break;
					}
				}
			}
			if (list.Count > 0)
			{
				if (nbRidersFromNoShow > 0)
				{
					// The first nbRidersFromNoShow entries keep r, and the rest share the advanced
					// r. Example: a group of 3 at rank 2 with one from a no-show gives ranks 2, 3,
					// 3, and the next r is 5.
					for (int i = 0; i < nbRidersFromNoShow; i++)
					{
						list[i].updateRank(r);
					}

					r += nbRidersFromNoShow;
				}
				for (int i = nbRidersFromNoShow; i < list.Count; i++)
				{
					list[i].updateRank(r);
				}
				r += (list.Count - nbRidersFromNoShow);
			}
			else
			{
				// If no entry holds this rank, r advances anyway so the loop can end.
				r++;
			}
		}
	}

	//________________________________ Getters
	public int getNbParticipantsReal()
	{
		return __nbParticipantsReal;
	}
}
