/*
 * A ranking row for a session round that also reads an "advance" attribute through the overridden
 * loadFromXML, which the base constructor calls.
 */
using UnityEngine;
using System.Xml;

public class BSGfxDataSessionParticipant : BSGfxDataParticipantResult
{
	/// <summary>
	/// Field initializers run before the base constructor calls loadFromXML, so this default does
	/// not overwrite the loaded value.
	/// </summary>
	protected int __advance = -1;
	
	public BSGfxDataSessionParticipant() : base()
	{
		
	}
	
	public BSGfxDataSessionParticipant(XmlElement _elm) : base(_elm)
	{
		
	}
	
	protected override void loadFromXML(XmlElement _xml)
	{
		base.loadFromXML(_xml);
		__advance = ISXmlUtils.GetAttributeToInt(_xml, "advance", -1);
	}

	public bool isAdvancing()
	{
		// Any value other than 0 counts as advancing, including the default -1 used when the
		// attribute is missing.
		return __advance != 0;
	}
}
