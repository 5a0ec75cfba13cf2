/*
 * Extends the participant result with heat-specific fields read from a rank element: index in the
 * heat, bid, colour, times, crowd score, penalties, free-form stats and the list of runs.
 * loadFromXML lets the base class read its part first, then adds these fields. It gathers every
 * stats_ attribute into a dictionary and creates one run object per run element, each pointing
 * back to this participant.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;

public class BSGfxDataHeatParticipant : BSGfxDataParticipantResult {

	protected int										__indexInHeat;
	protected string									__bidNumber = "";
	protected string									__color = "";
	protected float										__time;
	protected float										__timePenalty;
	protected string									__priority = "";
	protected float										__fanScore;
	protected int										__fanNumber;
	protected int										__nbInterferences;
	protected int										__deductions;
	protected Dictionary<string, float>					__stats = new Dictionary<string, float>();

	protected List<BSGfxDataHeatParticipantRun>			__runs = new List<BSGfxDataHeatParticipantRun>();

	//--------------------------------------------
	public BSGfxDataHeatParticipant() : base() {
	}

	public BSGfxDataHeatParticipant(XmlElement _elm) : base(_elm) {
	}

	protected override void loadFromXML(XmlElement _xml) {
		base.loadFromXML(_xml);

		__indexInHeat	= ISXmlUtils.GetAttributeToInt(_xml, "index", 0);
		__bidNumber		= ISXmlUtils.GetAttribute(_xml, "bid", "");
		__color			= ISXmlUtils.GetAttribute(_xml, "color", "");
		__time			= ISXmlUtils.GetAttributeToFloat(_xml, "time", 0);
		__timePenalty	= ISXmlUtils.GetAttributeToFloat(_xml, "timepenalty", 0);
		__priority		= ISXmlUtils.GetAttribute(_xml, "priority", "");
		__fanScore		= ISXmlUtils.GetAttributeToFloat(_xml, "fanscore", 0);
		__fanNumber		= ISXmlUtils.GetAttributeToInt(_xml, "fannumber", 0);
		__nbInterferences= ISXmlUtils.GetAttributeToInt(_xml, "interferences", 0);
		__deductions	= ISXmlUtils.GetAttributeToInt(_xml, "deductions", 0);


		// Stats
		__stats.Clear();

		// Each attribute whose name begins with stats_ becomes a stat keyed by the rest of the
		// name, e.g. stats_speed="12.5" is stored as speed with 12.5; a key already present keeps
		// its first value.
		for(int i = 0; i < _xml.Attributes.Count; i++) {
			string attribute = _xml.Attributes.Item(i).Name;
			string data = _xml.Attributes.Item(i).InnerText;

			if(attribute.StartsWith("stats_")) {
				string stat = attribute.Replace("stats_", "");
				float val = ISString.ParseFloat(data);
				if(!__stats.ContainsKey(stat)) {
					__stats.Add(stat, val);
				}
			}
		}


		// Runs
		XmlNodeList runNodes = _xml.GetElementsByTagName("run");
		// run elements at any depth below the rank element are collected, and each becomes a run
		// that holds a reference to this participant.
		for(int i = 0; i < runNodes.Count; i++) {
			XmlElement runNode = (XmlElement)(runNodes.Item(i));
			if(runNode != null) {
				BSGfxDataHeatParticipantRun run = new BSGfxDataHeatParticipantRun(this, runNode);
				__runs.Add(run);
			}
		}
	}

	//--------------------------------------------

	public string getPriority() {
		// The value PS is reported as an empty priority; any other value is returned unchanged.
		if(__priority == "PS") {
			return "";
		}
		return __priority;
	}

	public override string getColor() {
		// An explicit colour attribute is formatted by BSDelegationRules.FormatJerseyColor. When
		// it is empty, the user's primary colour is returned unformatted, or the empty value
		// itself when no user is linked.
		string result = __color;
		if(ISString.IsEmpty(result)) {
			if(__user != null) {
				result = __user.getColorPrimary();
			}
			return result;
		}

		return BSDelegationRules.FormatJerseyColor(result);
	}

	public float getBestCrowdScore() {
		return __fanScore;
	}

	public int getIndexInHeat() {
		return __indexInHeat;
	}

	

	public int getNbInterferences() {
		return __nbInterferences;
	}

	public int getDeductions() {
		return __deductions;
	}

	/// <summary>
	/// Counts only interferences and deductions; the time penalty field plays no part.
	/// </summary>
	public bool hasPenalties() {
		return __nbInterferences > 0 || __deductions > 0;
	}

	public List<BSGfxDataHeatParticipantRun> getRuns() {
		return __runs;
	}

	public BSGfxDataHeatParticipantRun findRunWithIndex(int _index) {
		for(int i = 0; i < __runs.Count; i++) {
			if(__runs[i].getIndex() == _index) {
				return __runs[i];
			}
		}

		return null;
	}

	/// <summary>
	/// The live dictionary is returned, not a copy.
	/// </summary>
	public Dictionary<string, float> getStats() {
		return __stats;
	}
}
