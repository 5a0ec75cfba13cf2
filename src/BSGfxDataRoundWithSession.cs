/*
 * A round read from XML, with run labels from the comma-separated "run_labels" attribute, ranking
 * rows from "session_rank" elements and sessions from "session" elements. addUser forwards a user
 * to every ranking row and every session. The model uses getRanking and findParticipant to build
 * and resolve "round:" option keys.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class BSGfxDataRoundWithSession
{
	
	
	protected string __id = "";
	protected string __name = "";
	
	protected int __status;
	protected int __nbRuns;
	protected List<string> __runLabels = new List<string>();
	
	protected List<BSGfxDataSessionParticipant> __participants = new List<BSGfxDataSessionParticipant>();
	protected List<BSGfxDataRoundSession> __sessions = new List<BSGfxDataRoundSession>();

	public BSGfxDataRoundWithSession()
	{

	}
	
	public BSGfxDataRoundWithSession(XmlElement _elm)
	{
		loadFromXML(_elm);
	}
	
	protected void loadFromXML(XmlElement _xml)
	{
		__id = ISXmlUtils.GetAttribute(_xml, "id", "");
		__name = ISXmlUtils.GetAttribute(_xml, "name", "");
		
		__status = ISXmlUtils.GetAttributeToInt(_xml, "status", 0);
		__nbRuns = ISXmlUtils.GetAttributeToInt(_xml, "nb_runs", 0);
		string labels = ISXmlUtils.GetAttribute(_xml, "run_labels", "");
		// "Run 1,Run 2" becomes two labels; the model pads this list in place when it needs more
		// run labels.
		__runLabels = ISString.DeserializeList(labels, ',');
		
		// Both lookups search all descendants, so a session_rank element nested inside a session
		// element is collected here as well.
		XmlNodeList nodesParticipants = _xml.GetElementsByTagName("session_rank"); 
		for (int i = 0; i < nodesParticipants.Count; i++)
		{
			XmlElement elem = (XmlElement) nodesParticipants.Item(i);
			if (elem != null)
			{
				BSGfxDataSessionParticipant participant = new BSGfxDataSessionParticipant(elem);
				__participants.Add(participant);
			}
		}
		
		XmlNodeList nodesSessions = _xml.GetElementsByTagName("session");
		for (int i = 0; i < nodesSessions.Count; i++)
		{
			XmlElement elem = (XmlElement) nodesSessions.Item(i);
			if (elem != null)
			{
				BSGfxDataRoundSession session = new BSGfxDataRoundSession(elem);
				__sessions.Add(session);
			}
		}
	}

	public void addUser(BSGfxDataUser _user)
	{
		for (int i = 0; i < __participants.Count; i++)
		{
			__participants[i].addUser(_user);
		}
		for (int i = 0; i < __sessions.Count; i++)
		{
			__sessions[i].addUser(_user);
		}
	}

	public string getId()
	{
		return __id;
	}

	public string getName()
	{
		return __name;
	}

	public List<string> getRunLabels()
	{
		return __runLabels;
	}

	public int getNbRuns()
	{
		return __nbRuns;
	}

	public int getStatus()
	{
		return __status;
	}

	public bool isActive()
	{
		return __status == 2 || __status == 3 || __status == 4;
	}
	
	public bool isPast()
	{
		return __status == 5;
	}
	
	public bool isFuture()
	{
		return __status == 1 || __status == 0;
	}

	/// <summary>
	/// Returns the stored list itself, in XML order.
	/// </summary>
	public List<BSGfxDataSessionParticipant> getRanking()
	{
		return __participants;
	}

	public BSGfxDataSessionParticipant findParticipant(string _id)
	{
		for (int i = 0; i < __participants.Count; i++)
		{
			if (__participants[i].getIdParticipant() == _id) return __participants[i];
		}
		return null;
	}

	/// <summary>
	/// Returns the first active session in XML order, or null.
	/// </summary>
	public BSGfxDataRoundSession findActiveSession()
	{
		for (int i = 0; i < __sessions.Count; i++)
		{
			if (__sessions[i].isActive()) return __sessions[i];
		}
		return null;
	}
}
