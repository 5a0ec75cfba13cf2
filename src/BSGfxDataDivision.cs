/*
 * Holds one competition's parsed data. The constructor reads the name, the round-with-session
 * entries and the heats from an XML element into dictionaries keyed by id. Users are attached
 * afterwards through addUser, which stores each user once and passes it down to every heat and
 * round. The find methods scan these dictionaries for the first active or matching entry, and the
 * getters build fresh lists filtered by heat status or sorted by user name. Users reach heats and
 * rounds only when added, so loading must come before any addUser call for those objects to see
 * the user.
 */
using System.Collections.Generic;
using UnityEngine;
using System.Xml;
using System;

public class BSGfxDataDivision {

	protected string										__name = "";
	
	protected Dictionary<string, BSGfxDataHeat>				__heats = new Dictionary<string, BSGfxDataHeat>();
	protected Dictionary<string, BSGfxDataUser>				__users = new Dictionary<string, BSGfxDataUser>();
	protected Dictionary<string, BSGfxDataRoundWithSession>	__roundWithSessions = new Dictionary<string, BSGfxDataRoundWithSession>();

	//--------------------------------------------
	public BSGfxDataDivision() {
	}

	public BSGfxDataDivision(XmlElement _elm) {
		loadFromXML(_elm);
	}

	protected void loadFromXML(XmlElement _xml) {
		__name = ISXmlUtils.GetAttribute(_xml, "competition", "");

		// Rounds with sessions
		XmlNodeList sessionsRounds = _xml.GetElementsByTagName("round_session");
		// GetElementsByTagName matches descendants at any depth, so every round_session element in
		// the subtree is loaded; a repeated id makes Dictionary.Add throw and stops the load.
		for(int i = 0; i < sessionsRounds.Count; i++) {
			XmlElement roundNode = (XmlElement)(sessionsRounds.Item(i));
			if(roundNode != null) {
				BSGfxDataRoundWithSession round = new BSGfxDataRoundWithSession(roundNode);
				__roundWithSessions.Add(round.getId(), round);
			}
		}

		// Heats
		XmlNodeList heats = _xml.GetElementsByTagName("heat");
		// Any heat element below this one is read, even one nested inside a round_session element;
		// a duplicate heat id throws from Dictionary.Add.
		for(int i = 0; i < heats.Count; i++) {
			XmlElement heatNode = (XmlElement)(heats.Item(i));
			if(heatNode != null) {
				// Store data
				BSGfxDataHeat heat = new BSGfxDataHeat(heatNode);
				__heats.Add(heat.getId(), heat);
			}
		}
	}

	//--------------------------------------------
	public string getName() {
		return __name;
	}

	public void addUser(BSGfxDataUser _user) {
		string id = _user.getId();
		
		// A user whose id is already stored is ignored entirely, so it is not forwarded to heats
		// or rounds a second time.
		if(!__users.ContainsKey(id)) {
			__users.Add(id, _user);

			foreach(KeyValuePair<string, BSGfxDataHeat> item in __heats) {
				item.Value.addUser(_user);
			}

			foreach(KeyValuePair<string, BSGfxDataRoundWithSession> item in __roundWithSessions) {
				item.Value.addUser(_user);
			}
		}
	}

	/// <summary>
	/// Returns the first round reporting isActive in dictionary enumeration order, or null; with
	/// several active rounds the choice follows that order, not any field of the round.
	/// </summary>
	public BSGfxDataRoundWithSession findActiveRoundWithSessions() {
		foreach(KeyValuePair<string, BSGfxDataRoundWithSession> item in __roundWithSessions) {
			if(item.Value.isActive()) {
				return item.Value;
			}
		}

		return null;
	}

	/// <summary>
	/// Scans the keys linearly instead of using the dictionary lookup; the result is the same, with
	/// null when the id is absent.
	/// </summary>
	public BSGfxDataRoundWithSession findRoundWithSessions(string _id) {
		foreach(KeyValuePair<string, BSGfxDataRoundWithSession> item in __roundWithSessions) {
			if(item.Key == _id) {
				return item.Value;
			}
		}

		return null;
	}


	public BSGfxDataRoundSession findActiveSession() {

		foreach(KeyValuePair<string, BSGfxDataRoundWithSession> item in __roundWithSessions) {
			BSGfxDataRoundSession session = item.Value.findActiveSession();
			if(session != null) {
				return session;
			}
		}


		return null;
	}

	/// <summary>
	/// Only heats whose area equals _area can match; with the default of 1, a heat loaded with area
	/// 2 is never returned here.
	/// </summary>
	public BSGfxDataHeat findActiveHeat(int _area = 1) {
		foreach(KeyValuePair<string, BSGfxDataHeat> item in __heats) {
			if(item.Value.isActive(_area)) {
				return item.Value;
			}
		}

		return null;
	}

	public BSGfxDataHeat findHeat(string _id) {
		foreach(KeyValuePair<string, BSGfxDataHeat> item in __heats) {
			if(item.Value.getId() == _id) {
				return item.Value;
			}
		}

		return null;
	}


	public BSGfxDataUser findRider(string _id) {
		if(__users.ContainsKey(_id)) {
			return __users[_id];
		}

		return null;
	}

	

	/// <summary>
	/// true keeps heats that are ready or waiting, false keeps only finished ones; running, paused
	/// or timer-over heats appear in neither list.
	/// </summary>
	public List<BSGfxDataHeat> getHeats(bool _future) {
		List<BSGfxDataHeat> result = new List<BSGfxDataHeat>();

		foreach(KeyValuePair<string, BSGfxDataHeat> item in __heats) {
			bool add = false;

			if(_future) {
				add = item.Value.isFuture();
			} else {
				add = item.Value.isPast();
			}

			if(add) {
				result.Add(item.Value);
			}
		}

		return result;
	}

	/// <summary>
	/// Collects each user's getRealId value, not the dictionary key that came from getId, so the
	/// two kinds of id may differ.
	/// </summary>
	public List<string> getUserIds() {
		List<string> result = new List<string>();

		foreach(KeyValuePair<string, BSGfxDataUser> item in __users) {
			result.Add(item.Value.getRealId());
		}

		return result;
	}

	/// <summary>
	/// Sorting uses string.CompareTo on names, which compares with the current culture; pass false
	/// to keep dictionary order.
	/// </summary>
	public List<BSGfxDataUser> getUsers(bool _sort = true) {
		List<BSGfxDataUser> result = new List<BSGfxDataUser>();

		foreach(KeyValuePair<string, BSGfxDataUser> item in __users) {
			result.Add(item.Value);
		}

		if(_sort) {
			result.Sort((BSGfxDataUser a, BSGfxDataUser b) => {
				return a.getName().CompareTo(b.getName());
			});
		}

		return result;
	}
}
