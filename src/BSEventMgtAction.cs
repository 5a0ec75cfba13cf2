/*
 * Base class for the actions of an event, namely seedings and rounds, which are joined into a
 * graph by athlete-source links kept in the __sources and __destinations lists. The __resultOutput
 * string says where this action's ranked athletes go: createSources turns it into links, and
 * refreshResultOutputIds rewrites its ids after a copy. Other members build on those links: graph
 * walks for duration and depth, range validation of player slots, JSON round-tripping and
 * ordering. Links must be attached with addSource/addDestination before the depth, duration and
 * validation methods mean anything, and initRealDepth must run on each action before sorting with
 * CompareTo.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public abstract class BSEventMgtAction: BSObject
{
	/// <summary>
	/// isFromTemplate tests whether the event id starts with this prefix.
	/// </summary>
	public const string TEMPLATE_PREFIX	= "template_";
	/* Validate Links status */
	public const string STATUS_OK					= "ok";
	/// <summary>
	/// These are the codes validatePlayersSet can return in place of STATUS_OK.
	/// </summary>
	public const string STATUS_ERROR_NOSOURCE		= "nosource";
	public const string STATUS_ERROR_OVERLAP		= "overlap";
	public const string STATUS_ERROR_OUTOFBOUNDS	= "outofbounds";
	public const string STATUS_ERROR_NOTFILLED		= "notfilled";
	public const string STATUS_ERROR_PLAYERSNOTSET	= "playersnotset";
	public const string STATUS_ERROR_TOOMANYRIDERS	= "toomanyriders";

	/* For Form pages */
	public const string PAGE_LINKS = "links";


	/// <summary>
	/// Stage values stored in __creationStatus; exportToJSON writes getRealCreationStatus, which
	/// subclasses may override.
	/// </summary>
	public const int CREATION_STATUS_INIT				= 0;
	public const int CREATION_STATUS_LINK_OK			= 1;
	public const int CREATION_STATUS_ADVANCEMENT_OK		= 2;

	protected int				__creationOrder;
	protected int				__creationStatus;
	protected string			__eventId = "";
	protected string			__internalName = "";
	/// <summary>
	/// Stays -1 until initRealDepth caches getRealDepth; CompareTo reads only this cached value.
	/// </summary>
	protected int				__realDepth = -1;

	/// <summary>
	/// A comma-separated list in one of two forms: plain action ids, one per heat position, or
	/// "count|actionId" entries, such as "3|A,2|B".
	/// </summary>
	protected string __resultOutput = "";

	/// <summary>
	/// Incoming links hold the athletes fed into this action, and outgoing links hold the athletes
	/// it sends on; addSource and addDestination keep each link at most once.
	/// </summary>
	protected List<BSEventMgtAthleteSource>	__sources = new List<BSEventMgtAthleteSource>();
	protected List<BSEventMgtAthleteSource>	__destinations = new List<BSEventMgtAthleteSource>();

	protected string __srcStatus = "";
	protected string __destStatus = "";

	public BSEventMgtAction(): base() { }
	/// <summary>
	/// Each new action gets a fresh GUID as its id.
	/// </summary>
	public BSEventMgtAction(string _eventId, string _internalName = ""): base(System.Guid.NewGuid().ToString())
	{
		__eventId = _eventId;
		__internalName = _internalName;
	}
	public BSEventMgtAction(JSONObject _json): base(_json) { }

	public bool isFromTemplate()
	{
		return __eventId.StartsWith(TEMPLATE_PREFIX);
	}

	public virtual void fixErrors() { }
	public virtual bool resultOutputFromHeatRank() { return(false); }
	public virtual int getNbParticipantsPerHeat() { return(0); }
	public virtual int getNbHeats() { return(0); }
	public virtual string getSessionParentId() { return(""); }
	public virtual void setSessionParentId(string _id) { }
	public virtual bool canBeFlawless() { return(false); }
	/// <summary>
	/// Remaps the action ids inside the output after actions have been given new ids, for example
	/// "3|abc,2|def" with abc→xyz becomes "3|xyz,2|def". A session only remaps its parent id and
	/// leaves __resultOutput alone. Ids missing from the map are kept unchanged.
	/// </summary>
	public void refreshResultOutputIds(Dictionary<string, string> _newIds)
	{
		if(isSession() == true)
		{
			string olDid = getSessionParentId();
			if(_newIds.ContainsKey(olDid) == true)
			{
				setSessionParentId(_newIds[olDid]);
			}

			return;
		}

		List<string> destinations = ISString.DeserializeList(__resultOutput, ',');
		List<string> newDestinations = new List<string>();

		bool fromHeat = resultOutputFromHeatRank();
		// A non-empty output with no '|' must be the plain-id form, so it is handled the heat way
		// whatever the subclass says.
		if((fromHeat == false) && (ISString.IsEmpty(__resultOutput) == false) && (__resultOutput.Contains("|") == false))
		{
			// in the case of a round which has not been recalculated, we do like hoe_rank
			fromHeat = true;
		}

		// old ids : id_of_round_previous
		// new ids : number|id_of_new_round_previous
		for(int d = 0; d < destinations.Count; d++)
		{
			if(fromHeat == true)
			{
				// hoe_rank
				string destId = destinations[d];
				if(_newIds.ContainsKey(destinations[d]) == true)
				{
					destId = _newIds[destinations[d]];
				}

				newDestinations.Add(destId);
			}
			else
			{
				// rank
				List<string> components = ISString.DeserializeList(destinations[d], '|');
				// In rank mode, entries that do not split into exactly two parts are left out of
				// the rebuilt string.
				if(components.Count == 2)
				{
					// already the right format?
					int nbPlayers = ISString.ParseInt(components[0]);
					string oldId = components[1];

					string newId = oldId;
					if(_newIds.ContainsKey(oldId) == true)
					{
						newId = _newIds[oldId];
					}
					newDestinations.Add(nbPlayers.ToString() + "|" + newId);
				}
			}
		}

		__resultOutput = ISString.Serialize(newDestinations, ',');
	}

	/// <summary>
	/// Builds fresh source links from __resultOutput, with this action as the sender. They are
	/// returned and not stored in __sources. Sessions yield an empty list.
	/// </summary>
	public List<BSEventMgtAthleteSource> createSources()
	{
		List<BSEventMgtAthleteSource> sources = new List<BSEventMgtAthleteSource>();

		// it's a round from a session... we don't need any copy!
		if(isSession() == true)
		{
			return(sources);
		}

		List<string> destinations = ISString.DeserializeList(__resultOutput, ',');

		bool fromHeat = resultOutputFromHeatRank();
		if((fromHeat == false) && (ISString.IsEmpty(__resultOutput) == false) && (__resultOutput.Contains("|") == false))
		{
			// in the case of a round which has not been recalculated, we do like hoe_rank
			fromHeat = true;
		}

		if(fromHeat == true)
		{
			int nbPlayers = getNbParticipantsPerHeat();
			int nbHeats = getNbHeats();

			// In heat mode the list needs one entry per heat position; otherwise an error is
			// logged and no links are made.
			if(destinations.Count == nbPlayers)
			{
				BSEventMgtAthleteSource prevSrc = null;
				for(int d = 0; d < destinations.Count; d++)
				{
					bool isSameAction = false;
					if(prevSrc != null)
					{
						if(prevSrc.getDestinationAction() == destinations[d])
						{
							// same action... we should simply increase the range
							isSameAction = true;
						}
					}

					if(isSameAction == true)
					{
						// Consecutive positions that go to the same action merge into one link.
						// For example, with 4 heats and "A,A,B", A starts at 1 and grows from 4 to
						// 8, and B starts at 9 with 4.
						prevSrc.addToSrcLimit(nbHeats);
					}
					else
					{
						// Position d covers the d-th finisher of every heat, which is overall
						// ranks d*nbHeats+1 through (d+1)*nbHeats.
						BSEventMgtAthleteSource src = new BSEventMgtAthleteSource(__eventId, destinations[d], __id, d * nbHeats + 1, nbHeats, -1);
						sources.Add(src);
						prevSrc = src;
					}

				}
			}
			else
			{
				Debug.LogError("[Round] Number of destinations is different than number of athletes: " + destinations.Count + " VS " + nbPlayers);
			}
		}
		else
		{
			// old style: NbAthletes | round_id
			int curIdx = 0;

			BSEventMgtAthleteSource prevAthlete = null;

			for(int d = 0; d < destinations.Count; d++)
			{
				List<string> components = ISString.DeserializeList(destinations[d], '|');
				if(components.Count == 2)
				{
					int nbPlayers = ISString.ParseInt(components[0]);
					string actionId = components[1];

					// Entries with a count of zero or less make no link and do not move the start
					// index. "3|A,2|B" gives A at 1 for 3 and B at 4 for 2.
					if(nbPlayers > 0)
					{
						prevAthlete = new BSEventMgtAthleteSource(__eventId, actionId, __id, curIdx + 1, nbPlayers, -1);
						sources.Add(prevAthlete);

						curIdx += nbPlayers;
					}
				}
				else
				{
					Debug.LogError("[Seeding] destination is not good: '" + destinations[d] + "'");
				}
			}
		}

		return(sources);
	}

	/// <summary>
	/// Adds up the counts of "count|id" entries, so "3|A,2|B" gives 5; malformed entries are logged
	/// and add nothing.
	/// </summary>
	public static int GetNbPlayersFromRoundOutputRange(string _output)
	{
		List<string> destinations = ISString.DeserializeList(_output, ',');
		int nb = 0;
		for(int d = 0; d < destinations.Count; d++)
		{
			List<string> components = ISString.DeserializeList(destinations[d], '|');
			if(components.Count == 2)
			{
				nb += ISString.ParseInt(components[0]);
			}
			else
			{
				Debug.LogError("[Seeding] destination is not good: '" + destinations[d] + "'");
			}
		}

		return(nb);
	}

	public virtual int getLastRank(ref List<BSEventMgtAction_round> _roundsDone) { return(0); }

	/// <summary>
	/// Missing integer fields default to 0; the string fields take whatever ISAWS returns for a
	/// missing key.
	/// </summary>
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		__eventId = ISAWS.GetValueFromJSON(_json, "id_event");
		__internalName = ISAWS.GetValueFromJSON(_json, "internal_name");
		__resultOutput = ISAWS.GetValueFromJSON(_json, "result_output");
		__creationOrder = ISAWS.GetValueFromJSONToInt(_json, "creation_order", 0);
		__creationStatus = ISAWS.GetValueFromJSONToInt(_json, "creation_status", 0);
	}
	public override JSONObject exportToJSON()
	{
		JSONObject json = base.exportToJSON();

		// The "type" field written here is what CreateFromJSON dispatches on.
		json.AddField("type", getObjectType());
		json.AddField("id_event", __eventId);
		json.AddField("internal_name", __internalName);
		json.AddField("result_output", __resultOutput);
		json.AddField("creation_order", __creationOrder);
		json.AddField("creation_status", getRealCreationStatus());

		return(json);
	}

	public virtual int getRealCreationStatus() { return(__creationStatus); }

	public virtual JSONObject exportToJSON_status() { return(new JSONObject()); }


	/// <summary>
	/// Clones by exporting to JSON and parsing back, then assigns a new GUID and event id. Links
	/// are not part of the JSON, so the copy starts with empty link lists and old ids in its output
	/// until refreshResultOutputIds runs.
	/// </summary>
	static public BSEventMgtAction CreateFromCopy(string _idEvent, BSEventMgtAction _copy)
	{
		BSEventMgtAction action = BSEventMgtAction.CreateFromJSON(_copy.exportToJSON());
		action.setId(System.Guid.NewGuid().ToString());
		action.setEventId(_idEvent);

		return(action);
	}

	/// <summary>
	/// Builds an empty action from its type name; any other name gives null.
	/// </summary>
	static public BSEventMgtAction CreateFromType(string _idEvent, string _type, BSEventMgtScoringRules.ScoringType _scoringType)
	{
		if(_type == "EventMgtActionSeeding")
		{
			return(new BSEventMgtAction_seeding(_idEvent));
		}
		else if(_type == "EventMgtActionRound")
		{
			return(new BSEventMgtAction_round(_idEvent, _scoringType));
		}

		return(null);
	}

	/// <summary>
	/// Rebuilds an action from the JSON "type" field. A seeding is returned only when
	/// isOriginalSeeding holds, and unknown types give null, so callers must handle null.
	/// </summary>
	static public BSEventMgtAction CreateFromJSON(JSONObject _json)
	{
		string type = ISAWS.GetValueFromJSON(_json, "type");
		if(type == "EventMgtActionRound")
		{
			return(new BSEventMgtAction_round(_json));
		}
		else if(type == "EventMgtActionSeeding")
		{
			BSEventMgtAction seeding = new BSEventMgtAction_seeding(_json);
			if(seeding.isOriginalSeeding() == true)
			{
				return(seeding);
			}
			else
			{
				// We do not manage anymore the original UPDSeeding!
				return(null);
			}
		}

		return(null);
	}



	public int getCreationOrder() { return(__creationOrder); }
	public void setCreationOrder(int _order)
	{
		__creationOrder = _order;
	}

	public int getCreationStatus() { return(__creationStatus); }
	public void setCreationStatus(int _status)
	{
		__creationStatus = _status;
	}

	public void setResultOutput(List<string> _output)
	{
		// Stores the list comma-joined, in either of the __resultOutput forms.
		__resultOutput = ISString.Serialize(_output, ",", false);
	}

	public void setStatus(string _src, string _dest)
	{
		__srcStatus = _src;
		__destStatus = _dest;
	}
	public string getSrcStatus() { return(__srcStatus); }
	public string getDestStatus() { return(__destStatus); }


	/// <summary>
	/// Empties only this action's lists; the links stay in the lists of the actions at their other
	/// ends.
	/// </summary>
	public void resetLinks()
	{
		__sources.Clear();
		__destinations.Clear();
	}

	public void setEventId(string _eventId) { __eventId = _eventId; }
	public string getEventId() { return(__eventId); }

	public string getInternalName() { return(__internalName); }

	public virtual int getTotalDuration() { return(0); }
	/// <summary>
	/// Adds this action's duration to that of each downstream action. getActionsAfterUs lists each
	/// reachable action once, so an action reached by two paths is counted once.
	/// </summary>
	public int getDurationUntilEnd()
	{
		int duration = getTotalDuration();
		List<BSEventMgtAction> others = getActionsAfterUs();
		for(int n = 0; n < others.Count; n++)
		{
			duration += others[n].getTotalDuration();
		}

		return(duration);
	}

	/// <summary>
	/// Depth-first walk over destination links, with _done serving as both visited set and result.
	/// For A→B, A→C and B→C, called on A it returns [B, C]. This action is included only if a cycle
	/// leads back to it.
	/// </summary>
	public List<BSEventMgtAction> getActionsAfterUs(List<BSEventMgtAction> _done = null)
	{
		if(_done == null)
		{
			_done = new List<BSEventMgtAction>();
		}

		for(int n = 0; n < __destinations.Count; n++)
		{
			BSEventMgtAction dest = __destinations[n].getDestinationActionObject();
			if(dest != null)
			{
				if(_done.Contains(dest))
				{
					// already done...
					continue;
				}
				_done.Add(dest);
				_done = dest.getActionsAfterUs(_done);
			}
		}

		return(_done);
	}

	public virtual bool isRoundWithSessions() { return(false); }
	public virtual bool isSession() { return(false); }
	/// <summary>
	/// Builds one text line per destination link: "start &gt; name" for a single rider, "start -
	/// end &gt; name" for a heat range, or "count &gt; name" in rank mode. A link with no riders
	/// still adds a line break but no text.
	/// </summary>
	public string resultOutputToString()
	{
		string res = "";

		bool fromHeat = resultOutputFromHeatRank();
		if((fromHeat == false) && (ISString.IsEmpty(__resultOutput) == false) && (__resultOutput.Contains("|") == false))
		{
			// in the case of a round which has not been recalculated, we do like hoe_rank
			fromHeat = true;
		}

		// Stays 1 in rank mode so the divisions below change nothing.
		int nbHeats = 1;
		if(fromHeat == true)
		{
			nbHeats = getNbHeats();
		}

		for(int n = 0; n < __destinations.Count; n++)
		{
			if(n > 0)
			{
				res += "\n";
			}

			// Converts overall ranks back to per-heat positions. With 4 heats, a start index of 8
			// and 8 riders set, this gives 8/4+1 = 3 and 8/4 = 2, so the line reads "3 - 4 >
			// name".
			int startIdx = __destinations[n].getStartIndex(false) / nbHeats + 1;
			int nbRiders = __destinations[n].getNbRidersSet() / nbHeats;

			string dest = "";

			if(__destinations[n].destinationIsRanking() == true)
			{
				dest = ISLocalization.Localize("common_eventaction_destination_ranking");
			}
			else
			{
				BSEventMgtAction action = __destinations[n].getDestinationActionObject();
				if(action != null)
				{
					dest = action.getInternalName();
				}
			}

			if(nbRiders == 1)
			{
				res += (startIdx.ToString() + " > " + dest);
			}
			else if(nbRiders > 1)
			{
				if(fromHeat == true)
				{
					res += (startIdx.ToString() + " - " + (startIdx + nbRiders - 1).ToString() + " > " + dest);
				}
				else
				{
					res += (nbRiders.ToString() + " > " + dest);
				}
			}
		}

		return(res);
	}

	public List<BSEventMgtAthleteSource> getSources() { return(__sources); }
	public List<BSEventMgtAthleteSource> getDestinations() { return(__destinations); }

	public void addSource(BSEventMgtAthleteSource _src)
	{
		if(__sources.Contains(_src) == false)
		{
			__sources.Add(_src);
		}
	}

	public void addDestination(BSEventMgtAthleteSource _src)
	{
		if(__destinations.Contains(_src) == false)
		{
			__destinations.Add(_src);
		}
	}

	public bool hasSource() { return(__sources.Count > 0); }
	public bool hasDestination() { return(__destinations.Count > 0); }

	public bool isRound() { return(getObjectType() == "EventMgtActionRound"); }
	public bool isSeeding() { return(getObjectType() == "EventMgtActionSeeding"); }
	/// <summary>
	/// Returns the same result as isSeeding.
	/// </summary>
	public bool isOriginalSeeding() { return(isSeeding()); }

	public void initRealDepth()
	{
		__realDepth = getRealDepth();
	}

	public virtual int getSessionIndex() { return(-1); }

	public int getRealDepthValue()
	{
		return(__realDepth);
	}
	/// <summary>
	/// Finds the length of the longest chain of sources: 1 plus the deepest source, so an action
	/// without sources has depth 1.
	/// </summary>
	public virtual int getRealDepth()
	{
		int depth = 1;
		int maxSrc = 0;
		for(int n = 0; n < __sources.Count; n++)
		{
			int srcDepth = __sources[n].getRealDepth();
			if(srcDepth > maxSrc)
			{
				maxSrc = srcDepth;
			}
		}

		depth += maxSrc;
		return(depth);
	}

	/// <summary>
	/// The maximum over sources, or 0 with none; no step is added here, unlike getRealDepth.
	/// </summary>
	public virtual int getRoundDepth(string _subEvent = "")
	{
		int depth = 0;
		int maxSrc = 0;
		for(int n = 0; n < __sources.Count; n++)
		{
			int srcDepth = __sources[n].getRoundDepth(_subEvent);
			if(srcDepth > maxSrc)
			{
				maxSrc = srcDepth;
			}
		}

		depth = maxSrc;
		return(depth);
	}

	/// <summary>
	/// The maximum depth reported by destination links, or 0 with none.
	/// </summary>
	public virtual int getRoundDepthReverse(string _subEvent)
	{
		int maxDest = 0;

		for(int i = 0; i < __destinations.Count; i++)
		{
			int dstDepth = __destinations[i].getRoundDepthReverse(_subEvent);
			if(dstDepth > maxDest)
			{
				maxDest = dstDepth;
			}
		}

		return(maxDest);
	}

	/// <summary>
	/// Both sides are always checked, so both failures get logged.
	/// </summary>
	public bool validateSrcAndDest()
	{
		bool ok = (validatePlayersSet(true) == STATUS_OK);
		if(ok == false)
		{
			Debug.LogError("Sources are not good");
		}

		bool ok2 = (validatePlayersSet(false) == STATUS_OK);
		if(ok2 == false)
		{
			Debug.LogError("Destinations are not good");
		}
		return(ok && ok2);
	}

	/// <summary>
	/// Checks that the links on one side cover player slots 0 to nbPlayers-1 exactly once. Each
	/// link marks the slots from its start index for its count, and a slot marked twice gives
	/// OVERLAP. With 5 players, ranges (0,3) and (3,2) give OK, while (0,3) and (2,2) overlap at
	/// slot 2.
	/// </summary>
	public string validatePlayersSet(bool _isSourceOfAction)
	{
		List<BSEventMgtAthleteSource> lst = _isSourceOfAction ? __sources : __destinations;

		int nbPlayers = getNbPlayers();
		// getNbPlayers gives -1 with no sources and 0 when no source has a positive count, and
		// both are rejected here.
		if(nbPlayers <= 0)
		{
			Debug.LogError("Nb Players = " + nbPlayers);
			return(STATUS_ERROR_PLAYERSNOTSET);
		}

		if(_isSourceOfAction == false)
		{
			// DESTINATION check
			// we should not send to an action already full
			for(int n = 0; n < lst.Count; n++)
			{
				int nbPlayersSrc = lst[n].getNbPlayers(_isSourceOfAction);

				if(nbPlayersSrc > 0)
				{
					// we select a range
					int startIdx = lst[n].getStartIndex(true);

					int nbPlayersDest = lst[n].getNbPlayersReal(_isSourceOfAction);

					// A target with no positive real size is not checked. Start 4 with 3 riders
					// into a target of 6 fails, because 7 > 6.
					if((nbPlayersDest > 0) && (startIdx + nbPlayersSrc > nbPlayersDest))
					{
						Debug.LogError("We're sending way too many people: " + startIdx + " + " + nbPlayersSrc + " > " + nbPlayersDest);
						return(STATUS_ERROR_TOOMANYRIDERS);
					}
				}
			}
		}

		// Advanced test about overlaped and nb items
		bool[] players = new bool[nbPlayers];
		int nb = 0;
		int nbGoodSource = 0;

		for(int n = 0; n < lst.Count; n++)
		{
			int nbPlayersSrc = lst[n].getNbPlayers(_isSourceOfAction);

			if(nbPlayersSrc > 0)
			{
				// we select a range
				int startIdx = lst[n].getStartIndex(_isSourceOfAction);

				for(int i = startIdx; i < startIdx + nbPlayersSrc; i++)
				{
					// test out of bounds
					if((i < 0) || (i >= nbPlayers))
					{
						// Out-of-range slots are skipped here but still counted in nbGoodSource,
						// so an overflow shows up as TOOMANYRIDERS further down.
						continue;
					}

					// test overlaped
					if(players[i] == false)
					{
						players[i] = true;
						nb++;
					}
					else
					{
						Debug.LogError("Index " + i + " is Overlapping!!!");
						return(STATUS_ERROR_OVERLAP);
					}
				}

				nbGoodSource += nbPlayersSrc;
			}
		}


		// nbGoodSource totals the full link sizes, while nb counts only distinct in-range slots.
		if(nbGoodSource > nbPlayers)
		{
			return(STATUS_ERROR_TOOMANYRIDERS);
		}

		// Some slots were never covered by any link.
		if(nb < nbPlayers)
		{
			return(STATUS_ERROR_NOTFILLED);
		}
		else if(nb > nbPlayers)
		{
			return(STATUS_ERROR_TOOMANYRIDERS);
		}

		return(STATUS_OK);
	}

	/// <summary>
	/// Sums only the positive counts of the source links.
	/// </summary>
	public virtual int getNbPlayers()
	{
		// we got no sources... nb is undefined
		if(__sources.Count == 0)
		{
			return(-1);
		}

		// only positiv sources are counted
		int nbPlayers = 0;
		for(int n = 0; n < __sources.Count; n++)
		{
			int nb = __sources[n].getNbPlayers(true);
			if(nb > 0)
			{
				nbPlayers += nb;
			}
		}

		return(nbPlayers);
	}

	/// <summary>
	/// Orders actions by cached depth, shallowest first, and uses the rules below to break ties.
	/// </summary>
	public int CompareTo(BSEventMgtAction _bItem)
	{
		if(_bItem == null)
		{
		    return(1);
		}

		if((System.Object)_bItem == (System.Object)this)
		{
			return(0);
		}

		int depth = getRealDepthValue();
		int otherDepth = _bItem.getRealDepthValue();

		if(depth == otherDepth)
		{
			// If same depth, we should sort by smaller phase just before a bigger one
			// We should also take into account the seeding action that could possibly exist

			if(_bItem.isSeeding() == true)
			{
				// At equal depth a seeding comes first.
				return(1);
			}
			else if(isSeeding() == true)
			{
				return(-1);
			}
			else
			{
				// Non-seedings are handled as rounds from here on.
				BSEventMgtAction_round round1 = this as BSEventMgtAction_round;
				BSEventMgtAction_round round2 = _bItem as BSEventMgtAction_round;

				string sub1 = round1.getSubEvent();
				string sub2 = round2.getSubEvent();
				if(sub1 == sub2)
				{
					int nb1 = round1.getNbPlayers();
					int nb2 = round2.getNbPlayers();
					// Within one sub-event the round with more players comes first. Next, a round
					// that is not a session comes before sessions, and sessions follow their
					// session index.
					if(nb1 > nb2)
					{
						return(-1);
					}
					else if(nb1 < nb2)
					{
						return(1);
					}

					// check if they are sessions for the same event
					int sessIdx1 = round1.getSessionIndex();
					int sessIdx2 = round2.getSessionIndex();
					if((sessIdx1 == -1) && (sessIdx2 != -1))
					{
						return(-1);
					}
					else if((sessIdx2 == -1) && (sessIdx1 != -1))
					{
						return(1);
					}

					return(sessIdx1.CompareTo(sessIdx2));
				}
				else
				{
					// Between different sub-events the order is any other sub-event, then "trial",
					// then "repechage", then "main" last; two other distinct sub-events compare
					// equal.
					if(sub1 == "main")
					{
						return(1);
					}
					else if(sub2 == "main")
					{
						return(-1);
					}
					else if(sub1 == "repechage")
					{
						return(1);
					}
					else if(sub2 == "repechage")
					{
						return(-1);
					}
					else if(sub1 == "trial")
					{
						return(1);
					}
					else if(sub2 == "trial")
					{
						return(-1);
					}

					return(0);
				}
			}
		}

		return(depth.CompareTo(otherDepth));
	}

	public override List<BSDataFieldDescriptor> getFields(bool _isNew = false, string _page = "")
	{
		// The base fields are always fetched as for an existing item. The internal name field is
		// added except for seedings and on the links page.
		List<BSDataFieldDescriptor> fields = base.getFields(false, _page);

		if (isSeeding() == false && _page != PAGE_LINKS)
		{
			fields.Add(BSDataFieldDescriptor.CreateText("internal_name", "common_form_internal_name_title", "common_form_internal_name_todo", BSFormField.Type.StandardText, UnityEngine.UI.InputField.ContentType.Standard));
		}

		return (fields);
	}

	public override Dictionary<string, string> getValues()
	{
		Dictionary<string, string> values = base.getValues();

		// The key matches the internal name form field, so setValues can read it back.
		values.Add("internal_name", __internalName);

		return (values);
	}

	public override void setValues(Dictionary<string, string> _values)
	{
		base.setValues(_values);

		// The current name is kept when the key is absent.
		if (_values.ContainsKey("internal_name")) __internalName = _values["internal_name"];
	}
}
