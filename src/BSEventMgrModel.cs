using System.Collections.Generic;
using System;

using UnityEngine;



/// <summary>
/// Model of one division of an event: its heat draw, participants, heats and feed. It creates the
/// heats of every round, fills a round with the athletes of its sources (the seeding, or the results
/// of the rounds before it) once all those sources are finished, gives their final rank to the
/// athletes who leave the event, and builds the data log of the division.
/// </summary>
public class BSEventMgrModel : BSObject
{
	public const string OBJECT_TYPE = "EventMgrModel";

	//================== PROTECTED
	protected BSEvent							__event;
	protected BSEventDivision					__division;
	protected BSHeatDrawData					__heatDraw = new BSHeatDrawData();
	protected BSEventMgrHeats					__heats = new BSEventMgrHeats();
	protected BSEventMgrFeed					__feed = new BSEventMgrFeed();
	protected BSEventMgrParticipants			__participants = new BSEventMgrParticipants();
	protected List<BSOrganizationEventParticipant>	__seeded = new List<BSOrganizationEventParticipant>();	// participants in seed order
	protected BSDataLogger						__dataLogger = new BSDataLogger();

	protected int								__liveStatus = -1;
	protected DateTime							__playback;
	protected bool								__eventFinalized = false;



	//================== CONSTRUCTOR/DESTRUCTOR
	public BSEventMgrModel()
	{
	}

	public override string getObjectType()
	{
		return OBJECT_TYPE;
	}

	public void reset()
	{
		__event = null;
		__division = null;
		__heatDraw = new BSHeatDrawData();
		__heats.reset();
		__feed.reset();
		__participants.reset();
		__seeded.Clear();
		__dataLogger.reset();
		__liveStatus = -1;
		__playback = new DateTime();
		__eventFinalized = false;
	}

	/// <summary>
	/// Round statuses, participant ranks and prize money are cleared here: they are rebuilt from
	/// the heats and the feed. Participants are ordered by seed and completed with empty entries up
	/// to the number of riders of the seeding.
	/// </summary>
	public void init(BSEvent _event, BSEventDivision _division, BSHeatDrawData _data, List<BSOrganizationEventParticipant> _participants)
	{
		__event = _event;
		__division = _division;
		setId(getDivisionId());
		__heatDraw = (_data != null) ? _data : new BSHeatDrawData(getDivisionId());

		List<BSEventMgtAction_round> rounds = __heatDraw.getAllRounds(false);
		for (int i = 0; i < rounds.Count; i++)
		{
			rounds[i].setStatus(BSEventMgtHeat.STATUS_WAITING);
		}

		List<BSOrganizationEventParticipant> participants = new List<BSOrganizationEventParticipant>();
		if (_participants != null)
		{
			for (int i = 0; i < _participants.Count; i++)
			{
				if (_participants[i] != null)
				{
					_participants[i].resetRank();
					_participants[i].setPrizeMoney(0);
					participants.Add(_participants[i]);
				}
			}
		}
		__participants.initParticipants(participants, __heatDraw.getSeedingNbRiders(), getDivisionId());
		__seeded = new List<BSOrganizationEventParticipant>(__participants.getParticipantsOriginal());
	}


	//================== ACCESSOR
	public BSEventDivision getDivision()
	{
		return __division;
	}

	public string getDivisionId()
	{
		return (__division != null) ? __division.getId() : "";
	}

	public string getDivisionName()
	{
		return (__division != null) ? __division.getDivisionName() : "";
	}

	public bool isRunning()
	{
		return __division != null && __division.isRunning();
	}

	public bool isFinished()
	{
		return __division != null && __division.isFinished();
	}

	public void updateStatus(int _status, string _statusContent, int _subStatus)
	{
		if (__division != null)
		{
			__division.updateStatus(_status, _statusContent, _subStatus);
		}
	}

	/// <summary>
	/// -1 (an event that neither opens nor finishes a heat) keeps the last live status.
	/// </summary>
	public void updateLiveStatus(int _status)
	{
		if (_status != -1)
		{
			__liveStatus = _status;
		}
	}

	/// <summary>
	/// Date given to the data log entries instead of the dates of the heats.
	/// </summary>
	public void setPlayback(DateTime _time)
	{
		__playback = _time;
	}

	public int getNbParticipants()
	{
		return (__participants.getParticipantsOriginal() != null) ? __participants.getNbParticipantsReal() : 0;
	}

	public int getNbHeats()
	{
		return __heats.getNbHeats();
	}

	/// <summary>
	/// The division's competition is over when every round of its draw is finished.
	/// </summary>
	public bool isEventFinished()
	{
		List<BSEventMgtAction_round> rounds = __heatDraw.getAllRounds(false);
		if (rounds.Count == 0)
		{
			return false;
		}
		for (int i = 0; i < rounds.Count; i++)
		{
			if (rounds[i].getStatus() != BSEventMgtHeat.STATUS_FINISHED)
			{
				return false;
			}
		}
		return true;
	}


	//================== HEATS
	/// <summary>
	/// Creates the heats of every round of the draw, numbered from 1 in round order. Rounds with
	/// sessions get no heats, their sessions do.
	/// </summary>
	public void generateHeats()
	{
		List<BSEventMgtHeat> oldHeats = __heats.findAllHeats();
		for (int i = 0; i < oldHeats.Count; i++)
		{
			List<BSEventMgtHeatParticipant> slots = oldHeats[i].getParticipants(false);
			for (int j = 0; j < slots.Count; j++)
			{
				if (slots[j] != null && slots[j].getParticipant() != null)
				{
					slots[j].getParticipant().removeHeat(oldHeats[i]);
				}
			}
		}
		__heats.reset();

		if (__division == null)
		{
			return;
		}

		int universalIndex = 1;
		List<BSEventMgtAction_round> rounds = __heatDraw.getAllRounds(true);
		for (int i = 0; i < rounds.Count; i++)
		{
			universalIndex += __heats.createHeatsForRound(universalIndex, rounds[i], __division);
		}
	}

	/// <summary>
	/// Fills the rounds whose sources are all finished (at first, the rounds fed by the seeding).
	/// </summary>
	public void start()
	{
		__eventFinalized = false;
		List<BSEventMgtAction_round> rounds = __heatDraw.getAllRounds(true);
		for (int i = 0; i < rounds.Count; i++)
		{
			if (!rounds[i].isSession())
			{
				tryFillRound(rounds[i]);
			}
		}
		refreshAllRoundStatus();
	}

	/// <summary>
	/// Runs after every heat status change. The round (and the round holding it, for a session)
	/// takes its status from its heats. A finished session fills the next session when that one is
	/// seeded from the ranking; a finished round ranks the athletes it sends to the ranking and fills
	/// the rounds it feeds. When every round is finished, the final ranking and prize money are set.
	/// </summary>
	public void checkForRoundFinished(int _status, BSEventMgtAction_round _round, BSEventMgtHeat _heat)
	{
		if (_round == null)
		{
			return;
		}

		refreshRoundStatus(_round);
		BSEventMgtAction_round parent = _round.getSessionParent();
		if (_round.getStatus() == BSEventMgtHeat.STATUS_FINISHED)
		{
			if (parent != null)
			{
				BSEventMgtAction_round next = _round.getNextSession();
				if (next != null && next.reseedFromRanking() && !isRoundStarted(next))
				{
					fillRound(next);
					refreshRoundStatus(next);
				}
			}
			else
			{
				onRoundFinished(_round);
			}
		}

		if (parent != null)
		{
			refreshRoundStatus(parent);
			if (parent.getStatus() == BSEventMgtHeat.STATUS_FINISHED)
			{
				onRoundFinished(parent);
			}
		}

		if (isEventFinished())
		{
			if (!__eventFinalized)
			{
				finalizeEvent();
			}
		}
		else
		{
			__eventFinalized = false;
		}
	}

	protected void refreshAllRoundStatus()
	{
		List<BSEventMgtAction_round> rounds = __heatDraw.getAllRounds(true);
		for (int i = 0; i < rounds.Count; i++)
		{
			if (!rounds[i].isRoundWithSessions())
			{
				refreshRoundStatus(rounds[i]);
			}
		}
		for (int i = 0; i < rounds.Count; i++)
		{
			if (rounds[i].isRoundWithSessions())
			{
				refreshRoundStatus(rounds[i]);
			}
		}
	}

	/// <summary>
	/// Finished when all its heats (or sessions) are finished, live once one has started, ready
	/// once they are filled, waiting before. A round's status takes the heat status codes.
	/// </summary>
	protected void refreshRoundStatus(BSEventMgtAction_round _round)
	{
		bool allFinished = true;
		bool anyStarted = false;
		bool anyReady = false;

		if (_round.isRoundWithSessions())
		{
			int nbSessions = _round.getNbSessions();
			for (int i = 0; i < nbSessions; i++)
			{
				BSEventMgtAction_round session = _round.getSessionAtIndex(i);
				int status = (session != null) ? session.getStatus() : BSEventMgtHeat.STATUS_WAITING;
				if (status != BSEventMgtHeat.STATUS_FINISHED) allFinished = false;
				if (status == BSEventMgtHeat.STATUS_RUNNING || status == BSEventMgtHeat.STATUS_FINISHED) anyStarted = true;
				if (status == BSEventMgtHeat.STATUS_READY) anyReady = true;
			}
			if (nbSessions == 0) allFinished = false;
		}
		else
		{
			List<BSEventMgtHeat> heats = __heats.findAllHeatsForRound(_round.getId());
			for (int i = 0; i < heats.Count; i++)
			{
				if (!heats[i].isFinished()) allFinished = false;
				if (heats[i].isActive() || heats[i].isFinished()) anyStarted = true;
				if (heats[i].isReady()) anyReady = true;
			}
			if (heats.Count == 0) allFinished = false;
		}

		int newStatus = BSEventMgtHeat.STATUS_WAITING;
		if (allFinished) newStatus = BSEventMgtHeat.STATUS_FINISHED;
		else if (anyStarted) newStatus = BSEventMgtHeat.STATUS_RUNNING;
		else if (anyReady) newStatus = BSEventMgtHeat.STATUS_READY;
		_round.setStatus(newStatus);
	}

	protected bool isRoundStarted(BSEventMgtAction_round _round)
	{
		List<BSEventMgtHeat> heats = __heats.findAllHeatsForRound(_round.getId());
		for (int i = 0; i < heats.Count; i++)
		{
			if (heats[i].isActive() || heats[i].isFinished())
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// A round can be filled once it has sources and each source round is finished; the seeding is
	/// always ready.
	/// </summary>
	protected bool areSourcesFinished(BSEventMgtAction_round _round)
	{
		List<BSEventMgtAthleteSource> sources = _round.getSources();
		if (sources.Count == 0)
		{
			return false;
		}
		for (int i = 0; i < sources.Count; i++)
		{
			BSEventMgtAction_round source = sources[i].getSourceActionObject() as BSEventMgtAction_round;
			if (source != null && source.getStatus() != BSEventMgtHeat.STATUS_FINISHED)
			{
				return false;
			}
		}
		return true;
	}

	/// <summary>
	/// A round not started yet is (re)filled when its sources are finished. For a round with
	/// sessions, its sessions are filled, except those seeded from the ranking of the sessions before
	/// them (filled when the session before is finished).
	/// </summary>
	protected void tryFillRound(BSEventMgtAction_round _round)
	{
		if (_round == null || _round.isSession() || !areSourcesFinished(_round))
		{
			return;
		}

		if (_round.isRoundWithSessions())
		{
			for (int i = 0; i < _round.getNbSessions(); i++)
			{
				BSEventMgtAction_round session = _round.getSessionAtIndex(i);
				if (session != null && (i == 0 || !session.reseedFromRanking()) && !isRoundStarted(session))
				{
					fillRound(session);
					refreshRoundStatus(session);
				}
			}
		}
		else if (!isRoundStarted(_round))
		{
			fillRound(_round);
		}
		refreshRoundStatus(_round);
	}

	/// <summary>
	/// Slot p of heat h takes the athlete at seed order[h * nbPerHeat + p] of the round's seeding
	/// (top_last, top_first, sequence, custom, custom_full and its start order). The heats become
	/// ready.
	/// </summary>
	protected void fillRound(BSEventMgtAction_round _round)
	{
		List<BSOrganizationEventParticipant> incoming = getIncomingParticipants(_round);
		int[] order = _round.getSeedingOrder();
		int nbPerHeat = _round.getNbParticipantsPerHeat();

		List<BSEventMgtHeat> heats = new List<BSEventMgtHeat>(__heats.findAllHeatsForRound(_round.getId()));
		heats.Sort(delegate (BSEventMgtHeat a, BSEventMgtHeat b) { return a.getIndexInRound().CompareTo(b.getIndexInRound()); });

		for (int h = 0; h < heats.Count; h++)
		{
			for (int p = 0; p < nbPerHeat; p++)
			{
				int slot = h * nbPerHeat + p;
				int seedIndex = (order != null && slot < order.Length) ? order[slot] : slot;
				BSOrganizationEventParticipant participant = (seedIndex >= 0 && seedIndex < incoming.Count) ? incoming[seedIndex] : null;
				setHeatParticipant(heats[h], p, participant);
			}
			if (heats[h].isWaiting())
			{
				heats[h].setStatus(BSEventMgtHeat.STATUS_READY);
			}
		}
		_round.initParticipantSeeds(heats);
	}

	protected void setHeatParticipant(BSEventMgtHeat _heat, int _index, BSOrganizationEventParticipant _participant)
	{
		BSEventMgtHeatParticipant heatParticipant = _heat.getParticipant(_index);
		if (heatParticipant == null)
		{
			heatParticipant = createHeatParticipant("", _heat, _index, "", "");
		}

		BSOrganizationEventParticipant previous = heatParticipant.getParticipant();
		if (previous != null && previous != _participant)
		{
			previous.removeHeat(_heat);
		}

		heatParticipant.setUser(_participant);
		if (_participant == null)
		{
			heatParticipant.setParticipantId("", "");
		}
		else if (!_participant.isUserEmpty() && !_participant.getRankFromNoShow())
		{
			// still competing
			_participant.resetRank();
		}
		_heat.setParticipant(_index, heatParticipant);
	}

	/// <summary>
	/// The athletes coming into the round, by seed (index = seed - 1): each source gives the athletes
	/// at its range of output positions in its action. A round reseeded by seed sorts them by their
	/// seed (or trial rank); a session reseeded from the ranking takes the ranking of the sessions
	/// before it.
	/// </summary>
	protected List<BSOrganizationEventParticipant> getIncomingParticipants(BSEventMgtAction_round _round)
	{
		int size = Math.Max(0, _round.getNbHeats() * _round.getNbParticipantsPerHeat());
		List<BSOrganizationEventParticipant> list = new List<BSOrganizationEventParticipant>();
		for (int i = 0; i < size; i++)
		{
			list.Add(null);
		}

		BSEventMgtAction_round parent = _round.getSessionParent();
		if (_round.reseedFromRanking() && parent != null && _round.getSessionIndex() > 0)
		{
			BSEventMgtAction_round previous = parent.getSessionAtIndex(_round.getSessionIndex() - 1);
			List<BSEventMgtSessionParticipantResult> ranking = getRoundWithSessionsRanking(parent, previous);
			for (int i = 0; i < size && i < ranking.Count; i++)
			{
				list[i] = ranking[i].getParticipant();
			}
			return list;
		}

		List<BSEventMgtAthleteSource> sources = _round.getSources();
		for (int s = 0; s < sources.Count; s++)
		{
			BSEventMgtAction action = sources[s].getSourceActionObject();
			if (action == null)
			{
				continue;
			}
			int srcStart = sources[s].getStartIndex(false);
			int destStart = sources[s].getStartIndex(true);
			int nb = sources[s].getNbRidersSet();
			if (nb < 0)
			{
				nb = sources[s].getNbPlayers(true);
			}
			for (int i = 0; i < nb; i++)
			{
				int dest = destStart + i;
				if (dest >= 0 && dest < size)
				{
					list[dest] = getParticipantAtOutput(action, srcStart + i);
				}
			}
		}

		if (_round.mustReseed() && !_round.reseedFromRanking())
		{
			bool fromTrialRank = _round.getReseedFromTrialRank();
			list.Sort(delegate (BSOrganizationEventParticipant a, BSOrganizationEventParticipant b)
			{
				if (a == b) return 0;
				if (a == null) return 1;
				if (b == null) return -1;
				return a.SeedCompareTo(b, fromTrialRank);
			});
		}
		return list;
	}

	/// <summary>
	/// The athlete leaving an action at output position _position (0-based): the seeding's
	/// participant of that seed, the ranking of a round with sessions or of a round ranked on its
	/// total score, or else the heat and place that BSEventMgtAction_round.getHeatAndRankForOutputSeed
	/// gives (winners first, heats ordered by seed). Empty places give null.
	/// </summary>
	protected BSOrganizationEventParticipant getParticipantAtOutput(BSEventMgtAction _action, int _position)
	{
		if (_position < 0)
		{
			return null;
		}

		if (_action.isSeeding())
		{
			return (_position < __seeded.Count) ? __seeded[_position] : null;
		}

		BSEventMgtAction_round round = _action as BSEventMgtAction_round;
		if (round == null)
		{
			return null;
		}

		if (round.isRoundWithSessions())
		{
			List<BSEventMgtSessionParticipantResult> ranking = getRoundWithSessionsRanking(round);
			return (_position < ranking.Count) ? ranking[_position].getParticipant() : null;
		}

		if (round.useTotalScoreAsSeedingOut())
		{
			List<BSEventMgtHeatParticipant> ranking = getRoundRankingByScore(round);
			return (_position < ranking.Count) ? ranking[_position].getParticipant() : null;
		}

		int heatIndex = 0;
		int place = 0;
		if (!round.getHeatAndRankForOutputSeed(_position, ref heatIndex, ref place))
		{
			return null;
		}

		BSEventMgtHeat heat = __heats.findHeat(round.getId(), heatIndex);
		if (heat == null)
		{
			return null;
		}

		List<BSEventMgtHeatParticipant> result = heat.getResult();
		if (place < 0 || place >= result.Count || result[place] == null || result[place].isUserEmpty())
		{
			return null;
		}
		return result[place].getParticipant();
	}

	/// <summary>
	/// Every athlete of the round's heats, best first, compared on score across heats.
	/// </summary>
	protected List<BSEventMgtHeatParticipant> getRoundRankingByScore(BSEventMgtAction_round _round)
	{
		List<BSEventMgtHeatParticipant> list = new List<BSEventMgtHeatParticipant>();
		List<BSEventMgtHeat> heats = __heats.findAllHeatsForRound(_round.getId());
		for (int h = 0; h < heats.Count; h++)
		{
			List<BSEventMgtHeatParticipant> result = heats[h].getResult();
			for (int i = 0; i < result.Count; i++)
			{
				if (result[i] != null && !result[i].isUserEmpty())
				{
					list.Add(result[i]);
				}
			}
		}

		BSRaceModel.Sort sort = (_round.getRules_timing() != null) ? _round.getRules_timing().getRaceSort() : BSRaceModel.Sort.total;
		list.Sort(delegate (BSEventMgtHeatParticipant a, BSEventMgtHeatParticipant b) { return CompareResults(a, b, _round, sort); });
		return list;
	}

	/// <summary>
	/// Negative when _a did better. The judging, workout and bvaldador comparers rank the better
	/// participant higher; the timing one sorts the better first.
	/// </summary>
	protected static int CompareResults(BSEventMgtHeatParticipant _a, BSEventMgtHeatParticipant _b, BSEventMgtAction_round _round, BSRaceModel.Sort _sort)
	{
		if (_a == _b) return 0;
		if (_round.isTiming()) return _a.CompareTo_timing(_b, _sort);
		if (_round.isWorkout()) return -_a.CompareTo_workout(_b);
		if (_round.isBvaldador()) return -_a.CompareTo_bvaldador(_b);
		return -_a.CompareTo_scoring(_b);
	}

	/// <summary>
	/// Athletes sent to the ranking get their final rank: the source's start in the ranking plus their
	/// output position in the range (a no-show keeps the rank it was given). Then the rounds fed by
	/// this one are filled when they can be.
	/// </summary>
	protected void onRoundFinished(BSEventMgtAction_round _round)
	{
		List<BSEventMgtAthleteSource> destinations = _round.getDestinations();
		for (int d = 0; d < destinations.Count; d++)
		{
			if (!destinations[d].destinationIsRanking())
			{
				continue;
			}
			int srcStart = destinations[d].getStartIndex(false);
			int rankStart = destinations[d].getStartIndex(true) + 1;
			int nb = destinations[d].getNbRidersSet();
			for (int i = 0; i < nb; i++)
			{
				BSOrganizationEventParticipant participant = getParticipantAtOutput(_round, srcStart + i);
				if (participant != null && !participant.isUserEmpty() && !participant.getRankFromNoShow())
				{
					participant.setRank(rankStart + i, _round.getUniversalRoundId());
				}
			}
		}

		for (int d = 0; d < destinations.Count; d++)
		{
			if (!destinations[d].destinationIsRanking())
			{
				tryFillRound(destinations[d].getDestinationActionObject() as BSEventMgtAction_round);
			}
		}
	}

	/// <summary>
	/// Final ranks (ties share a rank), then the division's prize money and tour points by rank.
	/// </summary>
	protected void finalizeEvent()
	{
		__eventFinalized = true;
		if (__participants.getParticipantsOriginal() == null)
		{
			return;
		}

		__participants.updateEventFinalRank();

		if (__division != null)
		{
			List<BSOrganizationEventParticipant> participants = __participants.getParticipantsOriginal();
			for (int i = 0; i < participants.Count; i++)
			{
				participants[i].setPrizeMoney(0);
			}
			__participants.setPrizeMoneyAndTourPoints(__division.getPrizeMoneyValues(), __division.getTourPointsValues());
		}
	}


	//================== SESSIONS
	/// <summary>
	/// Ranking of a round with sessions over its sessions (up to _untilSession when given), best
	/// first. Results are added by the round's session calculation: scores or times (best N count,
	/// N from the calculation parameter, by default the runs to count of each session), or points
	/// per rank in the heat (calc 1) or in the whole session (calc 3) from the parameter's table
	/// (default: as many points as players, one less per rank).
	/// </summary>
	public List<BSEventMgtSessionParticipantResult> getRoundWithSessionsRanking(BSEventMgtAction_round _round, BSEventMgtAction_round _untilSession = null)
	{
		List<BSEventMgtSessionParticipantResult> results = new List<BSEventMgtSessionParticipantResult>();
		if (_round == null || !_round.isRoundWithSessions())
		{
			return results;
		}

		int calc = _round.getSessionCalc();
		bool rankBased = (calc == BSEventMgtAction_round.CALC_TYPE_RANK || calc == BSEventMgtAction_round.CALC_TYPE_ROUND_RANK);
		int nbSessions = _round.getNbSessions();

		int[] ptsPerRank = new int[0];
		int nbToCount = 0;
		if (rankBased)
		{
			ptsPerRank = ISString.SplitToInt(_round.getSessionCalcParam(), ',');
			if (ptsPerRank == null || ptsPerRank.Length == 0)
			{
				int nbPlayers = Math.Max(1, _round.getNbPlayers());
				ptsPerRank = new int[nbPlayers];
				for (int i = 0; i < nbPlayers; i++)
				{
					ptsPerRank[i] = nbPlayers - i;
				}
			}
			nbToCount = nbSessions;
		}
		else
		{
			nbToCount = ISString.ParseInt(_round.getSessionCalcParam(), 0);
			if (nbToCount <= 0)
			{
				nbToCount = (_round.getRules_judging() != null) ? nbSessions * _round.getRules_judging().getNbRunsToCount() : nbSessions;
			}
		}

		Dictionary<string, BSEventMgtSessionParticipantResult> byParticipant = new Dictionary<string, BSEventMgtSessionParticipantResult>();
		for (int s = 0; s < nbSessions; s++)
		{
			BSEventMgtAction_round session = _round.getSessionAtIndex(s);
			if (session == null)
			{
				continue;
			}

			List<BSEventMgtHeatParticipant> sessionRanking = null;
			if (calc == BSEventMgtAction_round.CALC_TYPE_ROUND_RANK)
			{
				sessionRanking = getRoundRankingByScore(session);
			}

			List<BSEventMgtHeat> heats = __heats.findAllHeatsForRound(session.getId());
			for (int h = 0; h < heats.Count; h++)
			{
				if (!heats[h].isFinished() && !heats[h].isActive())
				{
					continue;
				}
				List<BSEventMgtHeatParticipant> result = heats[h].getResult();
				for (int i = 0; i < result.Count; i++)
				{
					if (result[i] == null || result[i].isUserEmpty() || result[i].getParticipant() == null)
					{
						continue;
					}
					BSOrganizationEventParticipant participant = result[i].getParticipant();
					if (!byParticipant.ContainsKey(participant.getId()))
					{
						BSEventMgtSessionParticipantResult created = new BSEventMgtSessionParticipantResult(participant, calc, nbToCount, ptsPerRank, 1, null, _round.isTiming());
						byParticipant.Add(participant.getId(), created);
						results.Add(created);
					}

					if (sessionRanking != null)
					{
						int rankIndex = sessionRanking.IndexOf(result[i]);
						byParticipant[participant.getId()].addResult(s, (rankIndex >= 0 && rankIndex < ptsPerRank.Length) ? ptsPerRank[rankIndex] : 0);
					}
					else
					{
						byParticipant[participant.getId()].addResult(s, result[i]);
					}
				}
			}

			if (session == _untilSession)
			{
				break;
			}
		}

		if (_round.getSessionCalcDoubleHigh())
		{
			for (int i = 0; i < results.Count; i++)
			{
				results[i].doubleHighestScore();
			}
		}

		results.Sort(delegate (BSEventMgtSessionParticipantResult a, BSEventMgtSessionParticipantResult b) { return (a == b) ? 0 : b.CompareTo(a); });

		int rankToAdvance = _round.getRankToAdvance();
		for (int i = 0; i < results.Count; i++)
		{
			results[i].setRank(i + 1, (rankToAdvance >= 0) ? ((i <= rankToAdvance) ? 1 : 0) : -1);
		}
		return results;
	}


	//================== FIND
	/// <summary>
	/// With _populateUser, slots that only know their participant id get the participant object.
	/// </summary>
	public List<BSEventMgtHeat> findAllHeatsForRound(string _roundId, bool _populateUser = true)
	{
		List<BSEventMgtHeat> heats = __heats.findAllHeatsForRound(_roundId);
		if (_populateUser)
		{
			for (int h = 0; h < heats.Count; h++)
			{
				List<BSEventMgtHeatParticipant> slots = heats[h].getParticipants(false);
				for (int i = 0; i < slots.Count; i++)
				{
					if (slots[i] != null && slots[i].getParticipant() == null && !string.IsNullOrEmpty(slots[i].getParticipantId()))
					{
						BSOrganizationEventParticipant participant = findParticipantById(slots[i].getParticipantId());
						if (participant != null)
						{
							slots[i].setUser(participant);
						}
					}
				}
			}
		}
		return heats;
	}

	/// <summary>
	/// The first live round, else the first ready one (sessions, not the rounds holding them).
	/// </summary>
	public BSEventMgtAction_round findActiveRound()
	{
		List<BSEventMgtAction_round> rounds = __heatDraw.getAllRounds(true);
		for (int i = 0; i < rounds.Count; i++)
		{
			if (!rounds[i].isRoundWithSessions() && rounds[i].getStatus() == BSEventMgtHeat.STATUS_RUNNING)
			{
				return rounds[i];
			}
		}
		for (int i = 0; i < rounds.Count; i++)
		{
			if (!rounds[i].isRoundWithSessions() && rounds[i].getStatus() == BSEventMgtHeat.STATUS_READY)
			{
				return rounds[i];
			}
		}
		return null;
	}

	public BSEventMgtHeat findActiveHeatInRound(BSEventMgtAction_round _round)
	{
		if (_round == null)
		{
			return null;
		}
		return __heats.findActiveHeatInRound(_round);
	}

	public BSOrganizationEventParticipant findParticipant(string _userId)
	{
		if (__participants.getParticipantsOriginal() == null)
		{
			return null;
		}
		return __participants.findParticipant(_userId);
	}

	protected BSOrganizationEventParticipant findParticipantById(string _id)
	{
		List<BSOrganizationEventParticipant> participants = getParticipants(false);
		for (int i = 0; i < participants.Count; i++)
		{
			if (participants[i] != null && participants[i].getId() == _id)
			{
				return participants[i];
			}
		}
		return null;
	}

	public BSEventMgtHeatParticipant findHeatParticipant(string _heatId, int _index)
	{
		return __heats.findHeatParticipant(_heatId, _index);
	}

	public List<BSEventMgtHeat> findAllHeatsWithEventParticipant(string _participantId)
	{
		return __heats.findAllHeatsWithEventParticipant(_participantId);
	}

	public List<BSEventMgtHeat> findAllHeats()
	{
		return __heats.findAllHeats();
	}

	public List<BSEventMgtHeat> findAllActiveHeats(int _areaFilter, bool _addFinishedPending)
	{
		return __heats.findAllActiveHeats(_areaFilter, _addFinishedPending);
	}

	public List<BSEventMgtHeat> findAllHeatsFinishedPending(int _areaFilter)
	{
		return __heats.findAllHeatsFinishedPending(_areaFilter);
	}

	public List<BSEventMgtHeat> findAllHeatsFinished(int _areaFilter)
	{
		return __heats.findAllHeatsFinished(_areaFilter);
	}

	public BSEventMgtHeat findHeat(string _roundId, string _id)
	{
		return __heats.findHeat(_roundId, _id);
	}

	public BSEventMgtHeat findHeat(string _roundId, int _index)
	{
		return __heats.findHeat(_roundId, _index);
	}

	public BSEventMgtHeat findHeat(string _heatId)
	{
		return __heats.findHeat(_heatId);
	}

	public List<BSEventMgtAction> getHeatDrawActions()
	{
		return __heatDraw.getActions();
	}

	public List<BSEventMgtAction_round> getAllRounds(bool _sortReverse)
	{
		return __heatDraw.getAllRounds(_sortReverse);
	}

	public List<BSEventMgtAction_round> getRoundsForSchedule(int _day, int _area)
	{
		return __heatDraw.getRoundsForSchedule(_day, _area);
	}

	public BSEventMgtAction_round findRound(string _id)
	{
		return __heatDraw.findRound(_id);
	}


	//================== FEED
	public void addFeedEvent(BSEventMgtFeedEvent _event)
	{
		__feed.addFeedEvent(_event);
	}

	public List<BSEventMgtFeedEvent> getFeedEvents()
	{
		return __feed.getFeedEvents();
	}

	public List<BSEventMgtFeedEvent> getFeedEvents(int _afterIndex, int _filterType, string _idRound, int _heatIndex, int _riderIndex, int _waveIndex, bool _reverseOrder)
	{
		return __feed.getFeedEvents(_afterIndex, _filterType, _idRound, _heatIndex, _riderIndex, _waveIndex, _reverseOrder);
	}

	public BSEventMgtFeedEvent findFeedEvent(int _type, string _idDivision, string _idRound, int _heatIndex, int _riderIndex, int _runIndex)
	{
		return __feed.findFeedEvent(_type, _idDivision, _idRound, _heatIndex, _riderIndex, _runIndex);
	}

	public int getLastFeedIndex()
	{
		return __feed.getLastFeedIndex(getDivisionId());
	}


	//================== PARTICIPANTS
	public List<BSOrganizationEventParticipant> getParticipants(bool _onlyValid)
	{
		if (__participants.getParticipantsOriginal() == null)
		{
			return new List<BSOrganizationEventParticipant>();
		}
		return __participants.getParticipants(_onlyValid);
	}

	public BSOrganizationEventParticipant getWinner()
	{
		if (__participants.getParticipantsOriginal() == null)
		{
			return null;
		}
		return __participants.getWinner();
	}

	/// <summary>
	/// A slot of the heat's scoring type for the participant of _userId (empty for none); a judging
	/// slot without _jerseyColor takes the division's colour for its index.
	/// </summary>
	public BSEventMgtHeatParticipant createHeatParticipant(string _userId, BSEventMgtHeat _heat, int _index, string _jerseyColor, string _participant3rdPartyId)
	{
		BSOrganizationEventParticipant participant = string.IsNullOrEmpty(_userId) ? null : findParticipant(_userId);
		string participantId = (participant != null) ? participant.getId() : "";
		string thirdPartyId = (!string.IsNullOrEmpty(_participant3rdPartyId) || participant == null) ? _participant3rdPartyId : participant.get3rdPartyId();

		if (_heat.isJudging())
		{
			string color = _jerseyColor;
			if (string.IsNullOrEmpty(color) && __division != null)
			{
				color = __division.getJerseyColor(_index, _heat.getNbParticipants());
			}
			return __heats.createHeatParticipant_judging(_heat.getId(), _index, color, participantId, thirdPartyId);
		}
		if (_heat.isWorkout())
		{
			return __heats.createHeatParticipant_workout(_heat.getId(), _index, participantId, thirdPartyId);
		}
		if (_heat.isBvaldador())
		{
			return __heats.createHeatParticipant_bvaldador(_heat.getId(), _index, participantId, thirdPartyId);
		}
		return __heats.createHeatParticipant_timing(_heat.getId(), _index, participantId, thirdPartyId);
	}

	/// <summary>
	/// Best and average of the participant's validated judged runs over the division; false when he
	/// has none.
	/// </summary>
	public bool getParticipantBestAndAvgScores(string _idParticipant, ref float _bestScore, ref float _avgScore)
	{
		float best = 0f;
		float total = 0f;
		int nbRuns = 0;

		List<BSEventMgtHeat> heats = __heats.findAllHeatsWithEventParticipant(_idParticipant);
		for (int h = 0; h < heats.Count; h++)
		{
			BSEventMgtHeatParticipant heatParticipant = heats[h].findParticipant(_idParticipant);
			if (heatParticipant == null || heatParticipant.isJudgingEmpty())
			{
				continue;
			}
			List<BSEventMgtHeatRun> runs = heatParticipant.getJudging().getRuns(true);
			for (int r = 0; r < runs.Count; r++)
			{
				float score = runs[r].getScore();
				if (score > best)
				{
					best = score;
				}
				total += score;
				nbRuns++;
			}
		}

		if (nbRuns == 0)
		{
			return false;
		}
		_bestScore = best;
		_avgScore = total / nbRuns;
		return true;
	}

	/// <summary>
	/// Won every heat he rode (at least one), in a draw where that can happen.
	/// </summary>
	public bool isFlawless(BSOrganizationEventParticipant _participant)
	{
		int nbHeats = 0;
		return isFlawless(_participant, ref nbHeats);
	}

	protected bool isFlawless(BSOrganizationEventParticipant _participant, ref int _nbHeats)
	{
		_nbHeats = 0;
		if (_participant == null || _participant.isUserEmpty() || !__heatDraw.canBeFlawless())
		{
			return false;
		}

		// the heat results set the ranks of the slots
		List<BSEventMgtHeat> heats = __heats.findAllHeatsWithEventParticipant(_participant.getId());
		for (int i = 0; i < heats.Count; i++)
		{
			heats[i].getResult();
		}
		return __heats.participantWonAllHeats(_participant, ref _nbHeats) && _nbHeats > 0;
	}


	//================== STORIES / DATA LOG
	protected List<BSEventMgtHeat> getFinishedHeatsByDate()
	{
		List<BSEventMgtHeat> heats = __heats.findAllHeatsFinished();
		heats.Sort(delegate (BSEventMgtHeat a, BSEventMgtHeat b) { return a.getFinishDate().CompareTo(b.getFinishDate()); });
		return heats;
	}

	protected DateTime getLogDate(DateTime _date)
	{
		if (__playback != new DateTime())
		{
			return __playback;
		}
		return (_date != new DateTime()) ? _date : DateTime.UtcNow;
	}

	/// <summary>
	/// Stories of the finished heats and, once the competition is over, of the flawless athletes.
	/// </summary>
	public List<BSEventStory> detectEventStories()
	{
		List<BSEventStory> stories = new List<BSEventStory>();
		if (__division == null)
		{
			return stories;
		}

		DateTime last = new DateTime();
		List<BSEventMgtHeat> heats = getFinishedHeatsByDate();
		for (int i = 0; i < heats.Count; i++)
		{
			heats[i].detectStories(stories, __division, heats[i].getFinishDate());
			last = heats[i].getFinishDate();
		}

		if (isEventFinished())
		{
			List<BSOrganizationEventParticipant> participants = getParticipants(true);
			for (int i = 0; i < participants.Count; i++)
			{
				int nbHeats = 0;
				if (isFlawless(participants[i], ref nbHeats))
				{
					stories.Add(BSEventStory.EventParticipant_flawless(__division, last, participants[i], nbHeats));
				}
			}
		}
		return stories;
	}

	/// <summary>
	/// Built from the current state: one entry set per finished heat, in finish order, then one per
	/// participant once the competition is over.
	/// </summary>
	public List<BSDataLog> getDataLog()
	{
		__dataLogger.reset();
		if (__event == null || __division == null)
		{
			return __dataLogger.getLog();
		}
		__dataLogger.init(__event, __division);

		DateTime last = new DateTime();
		List<BSEventMgtHeat> heats = getFinishedHeatsByDate();
		for (int i = 0; i < heats.Count; i++)
		{
			__dataLogger.heatFinished(getLogDate(heats[i].getFinishDate()), heats[i]);
			last = heats[i].getFinishDate();
		}

		if (isEventFinished())
		{
			List<BSOrganizationEventParticipant> participants = getParticipants(true);
			for (int i = 0; i < participants.Count; i++)
			{
				__dataLogger.eventFinished(getLogDate(last), participants[i], participants.Count, isFlawless(participants[i]) ? 1 : 0);
			}
		}
		return __dataLogger.getLog();
	}
}
