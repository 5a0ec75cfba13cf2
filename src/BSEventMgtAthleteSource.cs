/*
 * Describes one link that moves a block of riders from a source action to a destination action of
 * the same event. The link holds a 1-based start position in the source, a rider count in which -1
 * means uncapped, and a 1-based start position in the destination. Ids are persisted; initLinks
 * later resolves them to action objects and registers the link on both ends, after which the
 * depth, rank and player-count queries delegate to those actions. Two reserved id strings mark a
 * participants source and a ranking destination.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;

public class BSEventMgtAthleteSource : BSObject
{
	public const string OBJECT_TYPE = "EventMgtAthleteSource";

	public const string SOURCE_EVENT_PARTICIPANTS		= "participants";
	public const string SOURCE_EVENT_RANKING			= "ranking";

	protected string 			__eventId;

	protected string			__destId;
	protected string			__srcId;

	protected BSEventMgtAction	__actionDest;
	protected BSEventMgtAction	__actionSrc;

	/// <summary>
	/// Both start indexes are 1-based; __srcLimit is a rider count, with -1 meaning every rider
	/// from the start onward.
	/// </summary>
	protected int				__srcStartIndex = 1;
	protected int				__srcLimit = -1;
	protected int				__destStartIndex = 1;

	protected int				__srcLimitSimulation = -1;		// filled by simulateNbParticipants

	public BSEventMgtAthleteSource() { }

	/// <summary>
	/// Each new link gets a fresh GUID as its object id.
	/// </summary>
	public BSEventMgtAthleteSource(string _eventId, string _destId, string _srcId, int _srcStartIndex = 1, int _srcLimit = -1, int _destStartIndex = 1) : base (Guid.NewGuid().ToString()) {
		__eventId = _eventId;
		__destId = _destId;
		__srcId = _srcId;

		__srcStartIndex = _srcStartIndex;
		__srcLimit = _srcLimit;
		__destStartIndex = _destStartIndex;
	}

	public BSEventMgtAthleteSource(JSONObject _json) : base(_json) { }

	public override void	initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);

		// read fields
		__eventId 		= ISAWS.GetValueFromJSON (_json, "id_event", "");

		__srcId 		= ISAWS.GetValueFromJSON (_json, "src_id", "");
		__srcStartIndex = ISAWS.GetValueFromJSONToInt (_json, "src_start", 1);
		// JSON stores the count plus one, so a stored 4 becomes 3 here and a missing or 0 field
		// becomes -1 (uncapped); exportToJSON adds the one back.
		__srcLimit 		= ISAWS.GetValueFromJSONToInt (_json, "src_limit", 0) - 1;

		__destId 		= ISAWS.GetValueFromJSON (_json, "dest_id", "");
		__destStartIndex 	= ISAWS.GetValueFromJSONToInt (_json, "dest_start", 1);
	}

	public override JSONObject	exportToJSON()
	{
		JSONObject ret = base.exportToJSON ();

		// fill fields
		ret.AddField ("id_event", __eventId);

		ret.AddField ("src_id", __srcId);
		ret.AddField ("src_start", __srcStartIndex);
		ret.AddField ("src_limit", __srcLimit + 1);

		ret.AddField ("dest_id", __destId);
		ret.AddField ("dest_start", __destStartIndex);

		return ret;
	}

	public override string	getObjectType()
	{
		return OBJECT_TYPE;
	}

	// remove inconsistencies
	public void					fixErrors()
	{
		// Clamps only lower bounds: a start below 1 becomes 1 and a count below -1 becomes -1,
		// while higher values pass through.
		if (__srcStartIndex < 1) {
			__srcStartIndex = 1;
		}

		if (__srcLimit < -1) {
			__srcLimit = -1;
		}
	}

	// remove some playrs from the source
	// e.g. : qualify top-2, while source has 4 riders
	// e.g, AM #3 has 6 riders, winners are going to AM#4, and losers are keeping to AM 3, only 1 and 3 ranks
	public int[]				clipSeeding(int[] _seeding)
	{
		// _seeding holds 0-based source positions, and those inside the linked window are shifted
		// to destination positions in input order. With start 1, count 2, destination start 3 and
		// input [3,0,2,1], the window is 0..1 and the result is [2,3]. Slots beyond the number of
		// matches stay 0.
		int srcIdx = __srcStartIndex - 1;
		// An uncapped link (-1) takes every rider from the start position on.
		int count = (__srcLimit == -1 ? Math.Max (0, _seeding.Length - srcIdx) : __srcLimit);

		int[] seeding = new int[count];

		int srcLimit = srcIdx + count;
		int dstIdx = __destStartIndex - 1;

		int j = 0;
		for (int i = 0; i < _seeding.Length; i++) {
			if (_seeding [i] >= srcIdx && _seeding [i] < srcLimit) {
				int s = _seeding [i] - srcIdx + dstIdx;
				seeding [j] = s;
				j++;
			}
		}
		return seeding;		
	}

	// for athletes linked to ranking, get last riders, from all rounds linked
	public int					getLastRank(ref List<BSEventMgtAction_round> _roundsDone)
	{
		// Only the destination side is consulted; an unresolved destination yields 0.
		if (__actionDest != null)
		{
			return __actionDest.getLastRank (ref _roundsDone);
		}
		return 0;
	}

	public void					addToSrcLimit(int _increment)
	{
		// Adjusts the count in place without clamping; fixErrors is what restores the -1 floor.
		__srcLimit += _increment;
	}

	public void					setDestIndex(int _index)
	{
		__destStartIndex = _index;
	}

	public int 					getNbRidersSet()
	{
		return __srcLimit;
	}

	public string				getDestinationAction()
	{
		return __destId;
	}

	public string				getSourceAction()
	{
		return __srcId;
	}

	public BSEventMgtAction		getSourceActionObject()
	{
		return __actionSrc;
	}

	public BSEventMgtAction		getDestinationActionObject()
	{
		return __actionDest;
	}

	public bool					destinationIsRanking()
	{
		return __destId == SOURCE_EVENT_RANKING;
	}

	public string				getEventId()
	{
		return __eventId;
	}

	public void					unlinkAction(string _id)
	{
		// Clears whichever side matches the id, and both sides if the link names the same action
		// at each end.
		if (__srcId == _id) {
			__srcId = "";
			__actionSrc = null;
		}

		if (__destId == _id) {
			__destId = "";
			__actionDest = null;
		}
	}

	public string				getSourceName()
	{
		if (__actionSrc != null) {
			return __actionSrc.getInternalName ();
		}
		return __srcId;
	}

	public string				getDestinationName()
	{
		if (__actionDest != null) {
			return __actionDest.getInternalName ();
		}
		return __destId;
	}

	public void					resetLinks()
	{
		__actionDest = null;
		__actionSrc = null;
	}

	public void					initLinks(Dictionary<string, BSEventMgtAction> _actions)
	{
		// Resetting first means a side whose id is no longer in the dictionary ends up with no
		// object. Each match also registers this link on the action, as a destination of the
		// source and as a source of the destination.
		resetLinks ();

		if (_actions.ContainsKey (__srcId)) {
			__actionSrc = _actions [__srcId];
			__actionSrc.addDestination (this);
		}

		if (_actions.ContainsKey (__destId)) {
			__actionDest = _actions [__destId];
			__actionDest.addSource (this);
		}
	}

	public void					simulateNbParticipants(int _nbParticipants)
	{
		// Only an uncapped link from the participants id gets a simulated count. Every other call
		// resets it to -1, which getNbPlayersReal returns when no action is linked on the side
		// asked for.
		__srcLimitSimulation = -1;
		if (__srcId == SOURCE_EVENT_PARTICIPANTS && __srcLimit == -1) {
			__srcLimitSimulation = _nbParticipants;
		}
	}

	public int					getRoundDepth(string _subEvent)
	{
		if (__actionSrc != null) {
			return __actionSrc.getRoundDepth (_subEvent);
		}
		return 0;
	}

	public int					getRoundDepthReverse(string _subEvent)
	{
		if (__actionDest != null) {
			return __actionDest.getRoundDepthReverse (_subEvent);
		}
		return 0;
	}

	public int					getRealDepth()
	{
		if (__actionSrc != null)
		{
			return __actionSrc.getRealDepth ();
		}

		return 0;
	}

	public int					getStartIndex(bool _isSourceOfAction = true)
	{
		// The flag picks the side: true gives the 0-based destination start, where this link's
		// riders land; false gives the 0-based source start.
		if (_isSourceOfAction) {
			return __destStartIndex - 1;
		}
		return __srcStartIndex - 1;
	}

	public int					getNbPlayers(bool _isSourceOfAction = true)
	{
		// A capped link reports its count. An uncapped one asks the linked action on the chosen
		// side (the source when true), falling back to the simulated participant count or -1.
		if (__srcLimit == -1) {
			return getNbPlayersReal (_isSourceOfAction);
		}

		return __srcLimit;
	}

	public int					getNbPlayersReal(bool _isSourceOfAction = true)
	{
		BSEventMgtAction act = (_isSourceOfAction ? __actionSrc : __actionDest);
		if (act != null)
		{
			return act.getNbPlayers ();
		}

		return __srcLimitSimulation;
	}

	public override List<BSDataFieldDescriptor>	getFields(bool _isNew = false, string _page = "")
	{
		return base.getFields (false, _page);
	}

	public override Dictionary<string,string>	getValues()
	{
		Dictionary<string, string> values = base.getValues ();

		// Unlike the JSON form, form values carry __srcLimit as is, with no plus-one offset.
		values.Add ("src_id", __srcId);
		values.Add ("src_start", __srcStartIndex.ToString ());
		values.Add ("src_limit", __srcLimit.ToString ());

		values.Add ("dest_id", __destId);
		values.Add ("dest_start", __destStartIndex.ToString ());

		return values;
	}

	public override void setValues(Dictionary<string,string> _values)
	{
		base.setValues(_values);

		if (_values.ContainsKey ("src_id"))
		{
			__srcId = _values ["src_id"];
		}

		if (_values.ContainsKey ("src_start"))
		{
			__srcStartIndex = ISString.ParseInt (_values ["src_start"], 0, false);
		}

		if (_values.ContainsKey ("src_limit"))
		{
			__srcLimit = ISString.ParseInt (_values ["src_limit"], 0, false);
		}

		if (_values.ContainsKey ("dest_id"))
		{
			__destId = _values ["dest_id"];
		}

		if (_values.ContainsKey ("dest_start"))
		{
			__destStartIndex = ISString.ParseInt (_values ["dest_start"], 0, false);
		}
	}

	public override string		ToString()
	{
		return "Source: src=" + __srcId + ": start=" + __srcStartIndex.ToString () + " with " + __srcLimit.ToString () + " riders => " + __destId + " starting at " + __destStartIndex.ToString ();
	}

	public int CompareTo(BSEventMgtAthleteSource _bItem)
	{
		if (_bItem == null) {
			return 1;		// this object is > than NULL
		}
		if (_bItem == this) {
			return 0;
		}

		// The 0-based source start is compared with the other link's 0-based source start.
		return getStartIndex (false).CompareTo (_bItem.getStartIndex (false));
	}

	public List<BSEventMgtActionSeed>		getSeeds()
	{
		// Creates one seed per counted rider, with ids running from the 1-based destination start.
		// Seeding and session sources keep heat -1 and use the 0-based source position as the
		// rank, while other sources ask the round. Both values are then made 1-based, so a seeding
		// link with source start 3, destination start 5 and count 2 yields seeds 5 and 6 with
		// ranks 3 and 4 and heat 0. An uncapped -1 count yields an empty list.
		List<BSEventMgtActionSeed> seeds = new List<BSEventMgtActionSeed>();

		int j = __destStartIndex;
		for (int i = 0; i < __srcLimit; i++)
		{
			int heat = -1;
			int rank = -1;

			if (__actionSrc.isSeeding ())
			{
				rank = (__srcStartIndex - 1) + i;
			}
			else if (__actionSrc.isRoundWithSessions ())
			{
				rank = (__srcStartIndex - 1) + i;
			}
			else if (!( __actionSrc as BSEventMgtAction_round ).getHeatAndRankForOutputSeed ((__srcStartIndex - 1) + i, ref heat, ref rank))
			{
				// A failed lookup is only logged; the seed is still added below.
				Debug.LogError ("Can't find the seed " + j + " in action " + __actionSrc.getInternalName ());
			}

			seeds.Add (new BSEventMgtActionSeed (j, __actionSrc, rank + 1, heat + 1, false));
			j++;
		}

		return seeds;
	}
}
