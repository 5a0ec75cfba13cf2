/*
 * A seeded session participant holding a seed number and participant id from XML attributes, plus
 * the user attached by addUser on an exact id match. getName falls back to the raw id until a user
 * is attached.
 */
using UnityEngine;
using System.Xml;

public class BSGfxDataSessionSeed
{
	protected string __idParticipant = "";
	protected int __seed;
	protected BSGfxDataUser __user;
	
	
	public BSGfxDataSessionSeed()
	{

	}
	
	public BSGfxDataSessionSeed(XmlElement _elm)
	{
		loadFromXML(_elm);
	}
	
	protected void loadFromXML(XmlElement _xml)
	{
		// Defaults to 0 when the attribute is missing.
		__seed = ISXmlUtils.GetAttributeToInt(_xml, "seed", 0);
		__idParticipant = ISXmlUtils.GetAttribute(_xml, "id", "");
	}

	public void addUser(BSGfxDataUser _user)
	{
		if (_user.getId() == __idParticipant) __user = _user;
	}

	public int getSeed()
	{
		return __seed;
	}

	public string getName()
	{
		if (__user != null) return __user.getName();
		return __idParticipant;
	}

	public BSGfxDataUser getUser()
	{
		return __user;
	}

}
