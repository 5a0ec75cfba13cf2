/*
 * Holds one run of a heat participant as read from a run element: its index, label, score, crowd
 * score and count, times and a whammy flag, with a reference back to the participant that created
 * it.
 */
using UnityEngine;
using System.Xml;

public class BSGfxDataHeatParticipantRun {

	protected int										__index;
	protected string									__label = "";
	protected float										__score;
	protected float										__fanScore;
	protected int										__fanNumber;
	protected float										__time;
	protected float										__timePenalty;
	protected bool										__hasWhammy;

	protected BSGfxDataHeatParticipant					__participant;

	//--------------------------------------------

	public BSGfxDataHeatParticipantRun() {
	}

	/// <summary>
	/// The participant's loader passes itself here, so getParticipant leads from a run back to its
	/// owner.
	/// </summary>
	public BSGfxDataHeatParticipantRun(BSGfxDataHeatParticipant _participant, XmlElement _elm) {
		__participant = _participant;
		loadFromXML(_elm);
	}

	protected void loadFromXML(XmlElement _xml) {
		__label				= ISXmlUtils.GetAttribute(_xml, "label", "");
		__index			= ISXmlUtils.GetAttributeToInt(_xml, "index", 0);
		__score			= ISXmlUtils.GetAttributeToFloat(_xml, "score", 0);
		__fanScore		= ISXmlUtils.GetAttributeToFloat(_xml, "fanscore", 0);
		__fanNumber		= ISXmlUtils.GetAttributeToInt(_xml, "fannumber", 0);
		__time			= ISXmlUtils.GetAttributeToFloat(_xml, "time", 0);
		__timePenalty	= ISXmlUtils.GetAttributeToFloat(_xml, "timepenalty", 0);
		// Only an attribute value of exactly 1 sets the flag that hasWammy reports.
		__hasWhammy		= ISXmlUtils.GetAttributeToInt(_xml, "whammy", 0) == 1;
	}

	//--------------------------------------------
	public string getLabel() {
		return __label;
	}

	public int getIndex() {
		return __index;
	}

	public float getScore() {
		return __score;
	}

	public bool hasWammy() {
		return __hasWhammy;
	}

	public BSGfxDataHeatParticipant getParticipant() {
		return __participant;
	}

	public float getCrowdScore() {
		return __fanScore;
	}
}
