/*
 * Turns each polled snapshot of a results XML file into timing messages. processContent parses the
 * root element, session id, class name and person entries, then compares the session and class
 * with the ones being tracked. A change finishes the active race, and a new valid session starts
 * only if no racer is past lap 1. While a session is active, detectNewLaps keeps lap history per
 * racer. newLap then emits competitor info, passings, and a one-time finish message once the
 * heat's lap count is reached. Laps with no positive time are skipped and shift later lap numbers
 * down.
 */
using System;
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

/**
 * Reader for the XML results file written by Trackside v12.
 */
public class BSTracksideXMLReader : BSFileReader
{
    // Errors
    protected const string ERROR_OK = "ok";
    protected const string ERROR_BAD_XML = "bad_xml";

    // Constants
    protected const string XML_ROOT_NAME = "EventXML";
    protected const string XML_PATH_SESSIONID = "session/sessionid";
    protected const string XML_PATH_CLASSNAME = "classinfo/classname";
    protected const string XML_PATH_PERSON = "person";

    // Race info
    protected int __nbLapsToDo = -1;
    protected string __sessionId = "";
    protected string __className = "";

    protected bool __nbLapsToDoReached;
    /// <summary>
    /// Stored entries per racer number, in arrival order; only the last entry's lap number is
    /// compared.
    /// </summary>
    protected Dictionary<string, List<BSTracksideXMLParticipant>> __participants = new Dictionary<string, List<BSTracksideXMLParticipant>>();
    /// <summary>
    /// Per racer, how many laps without a positive time were skipped; this is subtracted from later
    /// lap numbers.
    /// </summary>
    protected Dictionary<string, int> __lapsToSkip = new Dictionary<string, int>();
    protected bool __active;

    public override void reset() {
        // Leaves __nbLapsToDo untouched, so a heat lap count survives a reset.
        __active = false;
        __sessionId = "";
        __className = "";
        __nbLapsToDoReached = false;
        __participants.Clear();
        __lapsToSkip.Clear();
    }

    public override void initFromHeat(BSEventMgtHeatMgrScoring_timing _heatTiming) {
        // Get the number of laps to do from the heat
        if(_heatTiming != null) {
            // Sets the lap count that triggers the finish message and rearms it, leaving the
            // session state alone.
            __nbLapsToDo = _heatTiming.getNbLaps();
        } else {
            __nbLapsToDo = -1;
        }
        __nbLapsToDoReached = false;
    }

    //---------------------------------------------------------
    // Content processing
    //---------------------------------------------------------
    protected override void processContent(string _content) {
        base.processContent(_content);

        // Parse content file for getting the data
        string sessionId = "";
        string className = "";
        List<BSTracksideXMLParticipant> participants = new List<BSTracksideXMLParticipant>();
        string errorMsg = getRaceStatusFromXml (_content, ref sessionId, ref className, ref participants);

        // Error?
        if (errorMsg == ERROR_OK) {
            // Session changed we must flag the end of a race
            if(__sessionId != sessionId || __className != className) {
                // Any change of session id or class, including a switch to empty values, first
                // ends an active race.
                if(__active) {
                    finishRace();
                }

                // Check if the new content is valid
                bool isValidSession = IsSessionValid(sessionId, className);
                // The highest lap number among all entries, or 0 when there are none.
                int lapNumber = GetLapNumber(participants);

                // If the new session is valid and is the case of the beginning of a race (lapsdone<=1) > start the race
                if(isValidSession && lapNumber <= 1) {
                    // Starting only at lap 1 or below avoids joining a race already under way.
                    // Example: entries at laps 1, 1 and 0 start a race; any entry at lap 2 means
                    // the start was missed.
                    startRace(sessionId, className);
                    detectNewLaps(participants);
                }
                // Otherwise we missing the start of the race...
                else {
                    Debug.LogError("TRACKSIDE: We missing the beginning of session " 
                                    + sessionId + " with " + participants.Count + " with " + lapNumber + " laps done!!!");
                    // The missed session is still stored, so later snapshots of it match as the
                    // same session. They are then ignored because __active stays false, and only a
                    // different session can start a race.
                    __sessionId = sessionId;
                    __className = className;
                }
            }
            // Same session
            else if(__active) {
                detectNewLaps(participants);
            }
        }

        // Error message
        else {
            // Empty or unparsable content is only logged, and the tracked state is kept.
            Debug.LogError("Trackside Error: " + errorMsg);
        }
    }

    //---------------------------------------------------------
    // Start | Finish race
    //---------------------------------------------------------
    protected void startRace(string _sessionId, string _className) {
        Debug.LogError("TRACKSIDE: start race: session=" + _sessionId + ", class=" + _className);

        // Init info
        __active = true;
        __sessionId = _sessionId;
        __className = _className;
        // History is cleared so the new session's lap numbers are compared from zero.
        __participants.Clear();
        __lapsToSkip.Clear();

        // Race start
        BSTimingMessage msg = BSTimingMessage.CreateRaceStart(0, -1, -1);
        callOnNewMessage(msg);
    }

    protected void detectNewLaps(List<BSTracksideXMLParticipant> _participants) {
        // For each participant check if we have new lap
        for (int i = 0; i < _participants.Count; i++) {

            // If the id doesn't exits we create an array
            string participantId = _participants[i].getId();
            // The first sighting of a number also sets its skip count to zero.
            if (__participants.ContainsKey(participantId) == false) {
                __participants.Add (participantId, new List<BSTracksideXMLParticipant>());
                __lapsToSkip.Add(participantId, 0);
            }

            // Compare number of lap
            int lastLapDone = 0;
            if(__participants[participantId].Count > 0) {
                // Entries whose lap number did not increase are never stored, so the last entry
                // holds the highest lap seen.
                lastLapDone = __participants[participantId][__participants[participantId].Count-1].getLapNumber();
            }

            // New lap for participan
            if (_participants[i].getLapNumber() > lastLapDone) {
                // A jump, for example from lap 2 to lap 5, gives a single newLap call; the laps in
                // between are not generated.
                newLap(participantId, _participants[i]);
            }
        }
    }

    protected void newLap(string _id, BSTracksideXMLParticipant _participant) {
        // Save participant info
        __participants[_id].Add(_participant);

        // Compute the number of laps
        int nbLaps = _participant.getLapNumber();

        // First lap > create a competitor info
        if (nbLaps == 1) {
            // Competitor info is sent only when the XML lap number is 1, so a racer first seen at
            // a higher lap gets passings without an info message.
            Debug.LogError("TRACKSIDE: first detection of this competitor #" + _participant.getId());
            // Add the racer info message
            BSTimingMessage msgCompetitorInfo = BSTimingMessage.CreateCompetitorInfo(_participant.getId(), 
                                                                                    _participant.getFirstName(), 
                                                                                    _participant.getLastName(), 
                                                                                    _participant.getTransponder(), 
                                                                                    _participant.getClass());
            callOnNewMessage(msgCompetitorInfo);
        }

        // Test the lap time
        float lapTime = _participant.getLapTime();
        // A lap time of 0 or less is not sent; it raises the skip count instead.
        if (lapTime <= 0) {
            Debug.LogError("TRACKSIDE: lap is 00, we skip but add a lap number to skip");
            __lapsToSkip[_id] ++;
        } else {
            // Remove the number of lap to skip
            nbLaps -= __lapsToSkip[_id];

            // Example with a target of 2 laps: XML lap 1 has time 0 and is skipped, lap 2 becomes
            // 1, and lap 3 becomes 2. Lap 3 triggers the finish message before its passing.
            if (nbLaps > 0) {
                // Detect the race end
                if (__nbLapsToDo > 0 && nbLaps >= __nbLapsToDo && __nbLapsToDoReached == false) {
                    Debug.LogError("TRACKSIDE: checkered flag!");

                    // Latched so the finish message is sent once; only reset and initFromHeat
                    // clear it.
                    __nbLapsToDoReached = true;

                    // Prepare the end of the race
                    BSTimingMessage msgFinish = BSTimingMessage.CreateRaceFinish();
                    callOnNewMessage(msgFinish);
                }
                Debug.LogError("TRACKSIDE: new lap > " + _participant.ToString());
                Debug.LogError("Lap time = " + lapTime);

                // Otherwise send the lap
                BSTimingMessage msg = BSTimingMessage.CreatePassing(_participant.getId(), _participant.getLapTimeStr(), -1);
                // The passing carries the lap-time text from the XML rather than the parsed float.
                callOnNewMessage(msg);
            }
            else {
                Debug.LogError("TRACKSIDE: ERROR: Lap number is 0?!?");
            }
        }

        
    }

    protected void finishRace() {
        // Leaves __nbLapsToDo and __nbLapsToDoReached as they are.
        Debug.Log("TRACKSIDE: race finished");

        // Init info
        __active = false;
        __sessionId = "";
        __className = "";
        __participants.Clear();
        __lapsToSkip.Clear();

        // Race over
        BSTimingMessage msg = BSTimingMessage.CreateRaceOver();
        callOnNewMessage(msg);
    }

    //--------------------------------------------------------
    // Detect session valid
    //--------------------------------------------------------
    protected static bool IsSessionValid(string _sessionId, string _className) {
        // Both the session id and the class must be non-empty.
        if (ISString.IsEmpty(_sessionId) == false && ISString.IsEmpty(_className) == false) {
            return true;
        }
        return false;
    }

    protected static int GetLapNumber(List<BSTracksideXMLParticipant> _participants) {
        int lastLapDone = 0;
        for (int i = 0; i < _participants.Count; i++) {
            int nbLaps = _participants[i].getLapNumber();
            if (nbLaps > lastLapDone) {
                lastLapDone = nbLaps;
            }
        }
        return lastLapDone;
    }

    //--------------------------------------------------------
    // Process race status
    //--------------------------------------------------------
    protected string getRaceStatusFromXml(string _content, ref string _sessionId, ref string _className, ref List<BSTracksideXMLParticipant> _participants) {
        // No error
        string errorMsg = ERROR_OK;

        // Get root node
        XmlNode rootNode = getRootNode(_content);

        // Error parsing the XML file
        if (rootNode != null) {
            _sessionId = getSessionId(rootNode);
            _className = getClassName(rootNode);

            // Only person elements directly under the root are read, and entries without a number
            // are dropped.
            XmlNodeList persons = rootNode.SelectNodes(XML_PATH_PERSON);
            for (int i = 0; i < persons.Count; i++) {
                BSTracksideXMLParticipant peron = new BSTracksideXMLParticipant(persons.Item(i));
                if (peron.isValid()) {
                    _participants.Add(peron);
                }
            }

        } else {
            errorMsg = ERROR_BAD_XML;
        }
        return errorMsg;
    }

    protected string getSessionId(XmlNode _rootNode) {
        return ISXmlUtils.GetNodeValue(_rootNode, XML_PATH_SESSIONID);
    }

    protected string getClassName(XmlNode _rootNode) {
        return ISXmlUtils.GetNodeValue(_rootNode, XML_PATH_CLASSNAME);
    }

    //--------------------------------------------------------
    // Root node
    //--------------------------------------------------------
    protected XmlNode getRootNode(string _content) {
        // Empty content gives null, which the caller reports as bad_xml.
        if (ISString.IsEmpty(_content)) {
            return null;
        }
        XmlDocument xmlDoc = new XmlDocument();
        // With no resolver, external resources referenced by the XML are not loaded.
        xmlDoc.XmlResolver = null;
        try {
            xmlDoc.LoadXml (_content);
            XmlNodeList listNodeEvent = xmlDoc.GetElementsByTagName (XML_ROOT_NAME);
            // Exactly one EventXML element must exist anywhere in the document; none or several
            // give null.
            if (listNodeEvent.Count == 1) {
                return listNodeEvent.Item(0);
            }
            return null;
        }
        catch(Exception e) {
            Debug.LogError("Error while parsing the XML data");
            Debug.LogError (e);
            return null;
        }
    }

   
}
