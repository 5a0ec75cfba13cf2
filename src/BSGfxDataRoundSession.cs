/*
 * Represents one session of a round read from XML: id, name, a numeric status, and seeded
 * participants from "session_participant" elements. addUser hands a user to every seed, and each
 * seed keeps it only on an id match. Status 0 or 1 is future, 2 to 4 active and 5 past; any other
 * value falls in none.
 */
using UnityEngine;
using System.Collections.Generic;
using System.Xml;

public class BSGfxDataRoundSession
{
	
	
	protected string __id = "";
	protected string __name = "";
	
	protected int __status;
	
	protected List<BSGfxDataSessionSeed> __participants = new List<BSGfxDataSessionSeed>();

	public BSGfxDataRoundSession()
	{

	}
	
	public BSGfxDataRoundSession(XmlElement _elm)
	{
		loadFromXML(_elm);
	}
	
	protected void loadFromXML(XmlElement _xml)
	{
		__id = ISXmlUtils.GetAttribute(_xml, "id", "");
		__name = ISXmlUtils.GetAttribute(_xml, "name", "");
		
		__status = ISXmlUtils.GetAttributeToInt(_xml, "status", 0);
		
		// Matches descendants at any depth, in document order.
		XmlNodeList nodesParticipants = _xml.GetElementsByTagName("session_participant"); 
		for (int i = 0; i < nodesParticipants.Count; i++)
		{
			XmlElement elem = (XmlElement) nodesParticipants.Item(i);
			if (elem != null)
			{
				BSGfxDataSessionSeed participant = new BSGfxDataSessionSeed(elem);
				__participants.Add(participant);
			}
		}
	}

	public void addUser(BSGfxDataUser _user)
	{
		// Every seed sees the user, and each seed keeps it only if the ids match.
		for (int i = 0; i < __participants.Count; i++)
		{
			__participants[i].addUser(_user);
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
	
	public List<BSGfxDataSessionSeed> getParticipants()
	{
		return __participants;
	}


}
