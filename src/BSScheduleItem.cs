/*
 * Represents one entry of an event schedule: a start, break, finish, whole round or single heat.
 * Each entry has a time, an optional duration and, for rounds and heats, the round action it
 * belongs to. The static Create helpers build each kind with the id that getOrder later parses. A
 * start gets "0", a finish "-1", rounds and breaks their order number, and heats the round id plus
 * "_" and the heat index. A round item takes its duration from its round action, and
 * splitRoundToHeats turns it into evenly spaced heat items.
 */
using System.Collections.Generic;

using UnityEngine;

public class BSScheduleItem : BSObject
{
	public enum Type
	{
		start,
		pause,
		finish,
		round,
		heat
	};

	protected Type __type;
	protected int __time; //the schedule time
	protected BSEventMgtAction_round __round; //only round & heat
	/// <summary>
	/// -1 means no stored duration; round items built by CreateRound keep -1 and report the round's
	/// total duration instead.
	/// </summary>
	protected int __duration = -1; //duration of this item
	protected int __heatNumber = -1;

	public const string OBJECT_TYPE = "ScheduleItem";

    // --------------------------------------------------------------------------------------------------
    public BSScheduleItem()
		: base()
	{
	}

	public BSScheduleItem(string _id, Type _type, int _time, BSEventMgtAction_round _round = null, int _heatNumber = -1, int _duration = -1)
		: base(_id)
	{
		__type = _type;
		__time = _time;
		__round = _round;
		__heatNumber = _heatNumber;
		__duration = _duration;
	}

	public BSScheduleItem(string _id, Type _type, int _time, int _duration = -1)
		: base(_id)
	{
		__type = _type;
		__time = _time;
		__duration = _duration;
	}

	// --------------------------------------------------------------------------------------------------
	public BSScheduleItem(JSONObject _json)
		: base(_json)
	{
	}

	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
	}

	public override JSONObject exportToJSON()
	{
		return base.exportToJSON();
	}
	// --------------------------------------------------------------------------------------------------

	public override string getObjectType() { return OBJECT_TYPE; }

	// ------------------------------------------------------------------
	
	public bool isRound() { return __type == Type.round; }
	public bool isHeat() { return __type == Type.heat; }
	public bool isStart() { return __type == Type.start; }
	public bool isBreak() { return __type == Type.pause; }
	public bool isEnd() { return __type == Type.finish; }

	public int getTime() { return __time; }
	public int getDuration()
	{
		// Only round items defer to the round action; heat items carry their own share, set by
		// splitRoundToHeats.
		if (__type == Type.round && __round != null) { return __round.getTotalDuration(); }
		return __duration;
	}
	public int getHeatIndex() { return __heatNumber;  }
	/// <summary>
	/// Parses the id with 0 as the fallback; heat ids contain "_" and are not plain integers.
	/// </summary>
	public int getOrder() { return ISString.ParseInt(__id, 0, false); }

	public bool canEditDuration()
	{
		if (isBreak() || isStart()) { return true; }
		// Breaks and starts are always editable; other items only when linked to a round whose
		// heat duration is 0, so finish items never are.
		return __round != null && __round.getHeatDuration() == 0;
	}

	public BSEventMgtAction_round getRound() { return __round; }

	public List<BSScheduleItem> splitRoundToHeats()
	{
		List<BSScheduleItem> heats = new List<BSScheduleItem>();
		if (__round != null)
		{
			int nbHeats = __round.getNbHeats();
			if (nbHeats > 0)
			{
				// Example: a duration of 100 over 3 heats gives 33.3, rounded to 33, so heats
				// start at offsets 0, 33 and 66 and together cover 99, not 100.
				int heatDuration = Mathf.RoundToInt((float)getDuration() / (float)nbHeats);
				for (int h = 0; h < nbHeats; h++)
				{
					// Each heat keeps the same round action and its index h, which getHeatIndex
					// returns.
					BSScheduleItem heat = CreateHeat(__id + "_" + h.ToString(), ISUtils.IncrementTime(__time, heatDuration * h), heatDuration, __round, h);
					heats.Add(heat);
				}
			}
		}
		// Empty when the item has no round or the round has no heats.
		return heats;
	}

	// ------------------------------------------------------------------
	public static BSScheduleItem CreateStart(int _time, int _duration)
	{
		return new BSScheduleItem("0", Type.start, _time, _duration);
	}

	public static BSScheduleItem CreateRound(int _time, int _order, BSEventMgtAction_round _round)
	{
		// Side effect: the round action is given its schedule position here, so a null round
		// throws before any item is built.
		_round.setScheduleOrder(_order);
		return new BSScheduleItem(_order.ToString(), Type.round, _time, _round, -1, -1);
	}

	public static BSScheduleItem CreateHeat(string _id, int _time, int _duration, BSEventMgtAction_round _round, int _heatNumber)
	{
		return new BSScheduleItem(_id, Type.heat, _time, _round, _heatNumber, _duration);
	}

	public static BSScheduleItem CreateEnd(int _time)
	{
		return new BSScheduleItem("-1", Type.finish, _time, -1);
	}

	public static BSScheduleItem CreateBreak(int _time, int _duration, int _order)
	{
		return new BSScheduleItem(_order.ToString(), Type.pause, _time, _duration);
	}
}
