/*
 * Persists event data as JSON under the persistent data folder. Each event has its own directory
 * holding info.json, a "<division>.json" with heat draw and participants, and a
 * "<division>_feed.json" with one feed event per line. A root last.txt names the last event
 * opened. Event and feed backups may then ask the exporter to refresh results for the current
 * heats. Loads read the files back and return null when data is absent. The constructor hands the
 * manager to the exporter singleton if it exists.
 */
using System;
using System.Collections.Generic;
using System.IO;
using UnityEngine;

public class BSOrganizerEventMgr : BSEventMgr
{
	////////////////////	PUBLIC FUNCTIONS

	public BSOrganizerEventMgr(BSApp _app) : base(_app)
	{
		if(BSOrganizerEventExporter.Instance != null)
		{
			BSOrganizerEventExporter.Instance.init(this);
		}
	}

	////////////////////	PRIVATE FUNCTIONS

	protected string pathToRoot()
		{ return Application.persistentDataPath + "/event_data/"; }

	protected string pathToEvent(string _idEvent)
		{ return ISUtils.MakePathSafe(pathToRoot() + _idEvent + "/"); }

	/// <summary>
	/// GetDirectoryName on a path ending in "/" returns that folder without the trailing slash,
	/// e.g. ".../event_data/E1/" gives ".../event_data/E1". The folder is created, then the
	/// platform separator is appended again.
	/// </summary>
	protected string createPathToEvent(string _idEvent)
	{
		string path = Path.GetDirectoryName(pathToEvent(_idEvent));
		ISUtils.CreateDirectory(path);

		char _sep = Path.DirectorySeparatorChar;

		return path + _sep;
	}

	protected string createPathToLastEvent()
	{
		// Same trim-create-append pattern for the root folder, which then receives last.txt.
		string root = Path.GetDirectoryName(pathToRoot());
		ISUtils.CreateDirectory(root);

		char _sep = Path.DirectorySeparatorChar;

		return root + _sep + "last.txt";
	}

	protected string createPathToEventInfo(string _idEvent)
		{ return ISUtils.MakePathSafe(createPathToEvent(_idEvent)) + "info.json"; }

	protected string createPathToDivisionInfo(string _idEvent, string _idDivision)
		{ return ISUtils.MakePathSafe(createPathToEvent(_idEvent) + _idDivision + ".json"); }

	protected string createPathToDivisionFeed(string _idEvent, string _idDivision)
		{ return ISUtils.MakePathSafe(createPathToEvent(_idEvent) + _idDivision + "_feed.json"); }

	public override void backupEvent(BSEvent _event)
	{
		if(_event == null) { return; }

		string path = createPathToEventInfo(_event.getId());
		// The whole event, including its divisions, goes into info.json, overwriting the previous
		// copy.
		JSONObject js = _event.exportToJSONWithDivisions();

		ISUtils.WriteJSON(path, js);
		Debug.Log("Event " + _event.getId() + " save to: " + path);

		backupEventResultsXML();
	}

	public override void backupDivision(string _idEvent, string _idDivision, BSHeatDrawData _heatDraw, List<BSOrganizationEventParticipant> _participants, List<BSEventMgtFeedEvent> _feedEvents)
	{
		string path = createPathToDivisionInfo(_idEvent, _idDivision);

		JSONObject js = new JSONObject();
		js.AddField("heat_draw", _heatDraw.exportToJSON());

		JSONObject jsParticipants = new JSONObject(JSONObject.Type.ARRAY);
		for(int i=0; i<_participants.Count; i++)
		{
			jsParticipants.Add(_participants[i].exportToJSON());
		}

		js.AddField("participants", jsParticipants);

		ISUtils.WriteJSON(path, js);
		// Saving a division also rewrites its whole feed file.
		backupFeed(_idEvent, _idDivision, _feedEvents);
	}

	public override void backupFeed(string _idEvent, string _idDivision, List<BSEventMgtFeedEvent> _feedEvents)
	{
		string path = createPathToDivisionFeed(_idEvent, _idDivision);

		List<JSONObject> list = new List<JSONObject>();
		for(int i=0; i<_feedEvents.Count; i++)
		{
			list.Add(_feedEvents[i].exportToJSON());
		}
		// The whole feed is rewritten one JSON object per line; the single-event overload below
		// appends one line instead.
		ISUtils.WriteJSONLines(path, list);

		backupEventResultsXML();
	}

	public override void backupFeed(string _idDivision, BSEventMgtFeedEvent _event)
	{
		// The file is chosen from the manager's current __event id, since no event id is passed.
		ISUtils.AppendJSON(createPathToDivisionFeed(__event.getId(), _idDivision), _event.exportToJSON());

		backupEventResultsXML();
	}

	public void backupEventResultsXML()
	{
		// A refresh is requested only when GFX is active, the head judge is active, the exporter
		// exists, and a heat scored in slot 0 exists in competition area 1. The slot 1 heat is
		// passed without a null check.
		if(!__event.isGFXActive()) { return; }
		if(!BSAdminAppUI.GetInstance().isHeadJudgeActive()) { return; }
		if(BSOrganizerEventExporter.Instance == null) { return; }
		BSEventMgtHeat currentHeat = BSAdminAppUI.GetInstance().getCurrentHeatScored(0);
		if(currentHeat == null) { return; }
		if(currentHeat.getCompetitionArea() != 1) { return; }
		BSEventMgtHeat currentHeat2 = BSAdminAppUI.GetInstance().getCurrentHeatScored(1);
		BSOrganizerEventExporter.Instance.askForRefresh(currentHeat, currentHeat2);
	}

	public override void setLastEventOpened(string _idEvent)
		{ ISUtils.WriteAllText(createPathToLastEvent(), _idEvent); }

	public override BSEvent getLastEventOpened()
	{
		string idEvent = ISUtils.ReadText(createPathToLastEvent());
		// A null or empty id from last.txt means no last event, so null is returned without
		// loading.
		if(!String.IsNullOrEmpty(idEvent))
		{
			return loadEventFromBackUp(idEvent);
		}
		return null;
	}

	public override BSEvent loadEventFromBackUp(string _id)
	{
		string path = createPathToEventInfo(_id);
		JSONObject eventJS = ISUtils.ReadJSON(path);
		BSEvent e = null;
		// A missing read or a JSON null both leave e null.
		if(eventJS != null && !eventJS.IsNull)
		{
			e = new BSEvent(eventJS);
		}
		return e;
	}

	protected JSONObject loadDivisionInfo(string _idEvent, string _idDivision)
	{
		string path = createPathToDivisionInfo(_idEvent, _idDivision);

		JSONObject divJS = ISUtils.ReadJSON(path);
		if(divJS == null) { return null; }
		if(divJS.IsNull) { return null; }

		return divJS;
	}

	public override BSHeatDrawData loadDivisionHeatDrawFromBackUp(string _idEvent, string _idDivision)
	{
		JSONObject divJS = loadDivisionInfo(_idEvent, _idDivision);
		if(divJS == null) { return null; }

		// A division file without this field yields null, not an empty draw.
		if(!divJS.HasField("heat_draw")) { return null; }
		
		return new BSHeatDrawData(divJS.GetField("heat_draw"));
	}

	public override List<BSOrganizationEventParticipant> loadDivisionParticipantsFromBackUp(string _idEvent, string _idDivision)
	{
		JSONObject divJS = loadDivisionInfo(_idEvent, _idDivision);
		if(divJS == null) { return null; }

		if(!divJS.HasField("participants")) { return null; }
		
		return BSRepository.JsonToList<BSOrganizationEventParticipant>(divJS.GetField("participants"));
	}

	public override List<BSEventMgtFeedEvent> loadDivisionFeedFromBackUp(string _idEvent, string _idDivision)
	{
		string feedPath = createPathToDivisionFeed(_idEvent, _idDivision);
		List<JSONObject> lines = ISUtils.ReadJSONLines(feedPath);

		List<BSEventMgtFeedEvent> _feedEvents = new List<BSEventMgtFeedEvent>();
		// One feed event is built per parsed line, in file order.
		for(int i=0; i<lines.Count; i++)
		{
			_feedEvents.Add(new BSEventMgtFeedEvent(lines[i]));
		}

		return _feedEvents;
	}
}
