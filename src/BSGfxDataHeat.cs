/*
 * Represents one heat parsed from an XML element: its identity, round name, area, status and timer
 * fields, plus one participant for each rank element beneath it. Status codes from BSEventMgtHeat
 * drive isActive, isPast and isFuture, which the division uses to pick and filter heats. addUser
 * forwards a user to all participants so each can link its own user. The remaining time is stored
 * as a snapshot together with the time it was taken, and getTimeRemaining extrapolates from that
 * snapshot on each call.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class BSGfxDataHeat {

	protected int									__indexInRound;
	protected int									__number;
	protected string								__id = "";
	protected string								__round = "";
	/// <summary>
	/// The value 1 holds only for the empty constructor; loadFromXML writes 0 when the area
	/// attribute is missing, and isActive then matches only when called with 0.
	/// </summary>
	protected int									__area = 1;
	/// <summary>
	/// The value 2 holds only for the empty constructor; a missing nbrunscount attribute gives 0.
	/// </summary>
	protected int									__nbRunsToCount = 2;
	protected int                                   __status;
    protected float                                 __timeRemaining;
    protected System.DateTime                       __timeLastUpdate;

    protected List<string>							__runLabels = new List<string>();

	protected string								__crowdKey = "";
    protected bool 									__isTiming;
    protected BSApp.Sport							__sport;

    protected List<BSGfxDataHeatParticipant>		__participants = new List<BSGfxDataHeatParticipant>();


	//--------------------------------------------
	public BSGfxDataHeat() {
	}

	public BSGfxDataHeat(XmlElement _elm) {
		loadFromXML(_elm);
	}

	protected void loadFromXML(XmlElement _xml) {
		__id			= ISXmlUtils.GetAttribute(_xml, "id", "");
		__indexInRound	= ISXmlUtils.GetAttributeToInt(_xml, "index", 0);
		__number		= ISXmlUtils.GetAttributeToInt(_xml, "heatnumber", 0);
		__round			= ISXmlUtils.GetAttribute(_xml, "heatname", "");
		__area			= ISXmlUtils.GetAttributeToInt(_xml, "area", 0);
		__nbRunsToCount	= ISXmlUtils.GetAttributeToInt(_xml, "nbrunscount", 0);
		__status		= ISXmlUtils.GetAttributeToInt(_xml, "heatstatus", 0);
        __timeRemaining = ISXmlUtils.GetAttributeToFloat(_xml, "time_remaining", 0);
        // getTimeRemaining treats a default(DateTime) value here as no timer data and returns -1.
        __timeLastUpdate = ISXmlUtils.GetAttributeToDateTime(_xml, "time_now");

        // run_labels is a comma-separated attribute split into the label list.
        __runLabels		= ISString.DeserializeList(ISXmlUtils.GetAttribute(_xml, "run_labels", ""), ',');

		__crowdKey		= ISXmlUtils.GetAttribute(_xml, "crowd_key", "");
        // Only the exact value 1 counts as timing; any other number or a missing attribute gives
        // false.
        __isTiming      = ISXmlUtils.GetAttributeToInt(_xml, "is_timing", 0) == 1;
        __sport         = BSApp.StringToSport(ISXmlUtils.GetAttribute(_xml, "sport", ""));
		
		// participants
		XmlNodeList participantNodes = _xml.GetElementsByTagName("rank");
		// All rank elements beneath the heat are taken, at any depth, in document order;
		// getParticipants sorts copies of this list and never the list itself.
		for(int i = 0; i < participantNodes.Count; i++) {
			XmlElement participantNode = (XmlElement)(participantNodes.Item(i));
			if(participantNode != null) {
				BSGfxDataHeatParticipant participant = new BSGfxDataHeatParticipant(participantNode);
                
				__participants.Add(participant);
			}
		}
	}
	
	//--------------------------------------------
	public void addUser(BSGfxDataUser _user) {
		for(int i = 0; i < __participants.Count; i++) {
			__participants[i].addUser(_user);
		}
	}
    
    public string getId()
    {
        return __id;
    }

    public string getRound()
    {
        return __round;
    }

    public string getFullName()
    {
        return BSHeatStatus.CreateHeatFullName(getRound(), getIndexInRound(), isTiming(), " / ");
    }

    public string getHeatName()
    {
        return BSHeatStatus.CreateHeatName(getIndexInRound(), isTiming());
    }

    public int getIndexInRound() {
		return __indexInRound;
	}

	public int getArea() {
		return __area;
	}

    public int getStatus() {
        return __status;
    }
    public float getTimeRemaining() {
        if(__timeLastUpdate == default(System.DateTime)) {
            return -1;
        }

        // Elapsed seconds since the snapshot, taken modulo 3600 after converting the snapshot to
        // UTC. With 120 s stored and a snapshot 30 s old, the result is 90; a snapshot 3630 s old
        // also counts as 30 s.
        float deltaTimeSeconds = (float)(System.DateTime.UtcNow - __timeLastUpdate.ToUniversalTime()).TotalSeconds % 3600;
        // A snapshot stamped later than the local clock gives a negative delta, and the clamp
        // keeps the result from growing past the stored value.
        if(deltaTimeSeconds < 0) {
            deltaTimeSeconds = 0;
        }
        
        float timeRemaining = __timeRemaining - deltaTimeSeconds;
        // Once the countdown passes zero it stays at 0; only a missing snapshot yields -1.
        if(timeRemaining < 0) {
            timeRemaining = 0;
        }

        return timeRemaining;
    }

	public bool isActive(int _area = 1) {
		if(_area != __area) {
			return false;
		}

		// Running, paused and timer-over all count as active, so a paused heat can still be
		// returned by findActiveHeat.
		return (__status == BSEventMgtHeat.STATUS_RUNNING || __status == BSEventMgtHeat.STATUS_PAUSED || __status == BSEventMgtHeat.STATUS_TIMER_OVER);
	}

	public bool isPast() {
		return __status == BSEventMgtHeat.STATUS_FINISHED;
	}

	public bool isFuture() {
		return __status == BSEventMgtHeat.STATUS_READY || __status == BSEventMgtHeat.STATUS_WAITING;
	}

	

	/// <summary>
	/// Returns a new list that callers can reorder freely, sorted by rank or by index in heat; for
	/// example, ranks 3, 1, 2 come back as 1, 2, 3. List.Sort is not stable, so ties may come back
	/// in any order.
	/// </summary>
	public List<BSGfxDataHeatParticipant> getParticipants(bool _sortByRank = false) {
		List<BSGfxDataHeatParticipant> result = new List<BSGfxDataHeatParticipant>();
		for(int i = 0; i < __participants.Count; i++) {
			result.Add(__participants[i]);
		}

		if(_sortByRank) {
			result.Sort((BSGfxDataHeatParticipant a, BSGfxDataHeatParticipant b) => {
				return a.getRank().CompareTo(b.getRank());
			});
		} else {
			result.Sort((BSGfxDataHeatParticipant a, BSGfxDataHeatParticipant b) => {
				return a.getIndexInHeat().CompareTo(b.getIndexInHeat());
			});
		}

		return result;
	}

	/// <summary>
	/// Matches on getRealId, while findParticipant below matches on getIdParticipant; both return
	/// the first hit or null.
	/// </summary>
	public BSGfxDataHeatParticipant findParticipantFromRealId(string _id) {
		for(int i = 0; i < __participants.Count; i++) {
			if(__participants[i].getRealId() == _id) {
				return __participants[i];
			}
		}

		return null;
	}

	public BSGfxDataHeatParticipant findParticipant(string _id) {
		for(int i = 0; i < __participants.Count; i++) {
			if(__participants[i].getIdParticipant() == _id) {
				return __participants[i];
			}
		}

		return null;
	}

	
	public int getNbRunsToCount() {
		return __nbRunsToCount;
	}

	/// <summary>
	/// Returns the stored list itself, so changes made by the caller affect this heat.
	/// </summary>
	public List<string> getRunLabels() {
		return __runLabels;
	}

	public override string ToString() {
		return "heat " + __number + " / " + __round;
	}

	public string getCrowdKey() {
		return __crowdKey;
	}

	public bool isTiming() {
		return __isTiming;
	}

	public BSApp.Sport getSport() {
		return __sport;
	}
}
