/*
 * Runs the judging server: it accepts Mirror connections, tracks which clients have identified
 * themselves, and promotes some of them to judge slots. Every connection seen is recorded in
 * __connections, and promoted ones are also held in __judges. The flow is start, then onConnected,
 * then onClientIdentification, then setClientAsJudge, which is called automatically when
 * auto-connect is on. Incoming client messages are checked against the sender's role and then
 * passed on as named callback events. Outgoing heat, feed and recording messages go to the judge
 * list, and stop notices go to every connection. Entries that are valid (judges) survive a
 * disconnect as inactive, so that a reconnecting client can be matched back to its slot.
 */
using System.Collections.Generic;
using Mirror;
using System;

public class BSJudgingNetworkServer : BSJudgingNetworkInterface
{
    /// <summary>
    /// Listeners receive one of three payloads: the connection under EVENT_PARAM_CLIENT, its
    /// connection id under EVENT_PARAM_ID, or the message's export dictionary.
    /// </summary>
    public const string EVENT_CLIENT_IDENTIFIED = "client_identified";
    public const string EVENT_CLIENT_DISCONNECTED = "client_disconnected";
    public const string EVENT_JUDGE_DISCONNECTED = "judge_disconnected";
    public const string EVENT_JUDGE_CONNECTED = "judge_connected";
    public const string EVENT_JUDGE_CHANGED = "judge_changed";
    public const string EVENT_JUDGE_SCORE_SET = "judge_score_set";
    public const string EVENT_JUDGE_TRICK_OVERALL_SET = "judge_trick_overall_set";
    public const string EVENT_JUDGE_TRICK_SCORES_SET = "judge_trick_scores_set";
    public const string EVENT_JUDGE_PRIORITY_SET = "judge_priority_set";
    public const string EVENT_JUDGE_INTERFERENCE_ADD = "judge_interference_add";
    public const string EVENT_JUDGE_INTERFERENCE_SET = "judge_interference_set";
    public const string EVENT_JUDGE_RECORDING_START = "judge_recording_start";
    public const string EVENT_JUDGE_RECORDING_STOP = "judge_recording_stop";
    public const string EVENT_JUDGE_FEEDEVENT_ADD = "judge_feedevent_add";

    public const string EVENT_PARAM_CLIENT = "client";
    public const string EVENT_PARAM_ID = "id";

    /// <summary>
    /// When true, a client that identifies itself for the first time is promoted to a judge slot
    /// straight away.
    /// </summary>
    protected bool __autoConnectClients;
    /// <summary>
    /// Holds the promoted connections; a connection's position in this list is what
    /// setClientAsJudge stores as its client id.
    /// </summary>
    protected List<BSJudgingNetworkConnection> __judges = new List<BSJudgingNetworkConnection>();
    /// <summary>
    /// Holds every connection seen, including ones that have not identified yet and valid ones that
    /// are currently disconnected.
    /// </summary>
    protected List<BSJudgingNetworkConnection> __connections = new List<BSJudgingNetworkConnection>();

    public BSJudgingNetworkServer(BSJudgingNetworkMgr _mgr) : base(_mgr)
    {
    }

    public override string getType()
    {
        return BSJudgingNetworkInterface.TYPE_SERVER;
    }

    /// <summary>
    /// Only the bookkeeping lists are cleared; the network listener is shut down separately by
    /// disconnect.
    /// </summary>
    protected override void reset()
    {
        __judges.Clear();
        __connections.Clear();
    }

    protected override void disconnect()
    {
        NetworkServer.Shutdown();
    }

    public override bool isActive()
    {
        return NetworkServer.active;
    }

    public void onDisconnected(NetworkConnection _conn, DisconnectMessage _msg)
    {
        // A disconnect from a connection that was never recorded is ignored and fires no event.
        int indexConn = findConnectionIndex(_conn);
        if (indexConn >= 0) {
            BSJudgingNetworkConnection connection = __connections[indexConn];
            string eventName = "";
            // A valid connection stays in the list, marked inactive, so that its slot can be
            // reattached later. Any other connection is dropped from the list entirely.
            if (connection.isValid()){
                log("Judge with id=" + connection.getConnectionId() + " got disconnected!");
                connection.setActive(false);
                eventName = EVENT_JUDGE_DISCONNECTED;
            }else{
                log("Client with id=" + connection.getConnectionId() + " got disconnected!");
                __connections.Remove(connection);
                eventName = EVENT_CLIENT_DISCONNECTED;
            }

            Dictionary<string, object> _params = new Dictionary<string, object>();
            _params.Add(EVENT_PARAM_ID, connection.getConnectionId());
            callCallbacks(eventName, _params);
        }
    }

    public void onConnected(NetworkConnection _conn, ConnectMessage _msg)
    {
        // Connections are matched by their Mirror connection. A match reuses the existing entry
        // and fires EVENT_JUDGE_CONNECTED with that entry.
        int indexConn = findConnectionIndex(_conn);
        if (indexConn >= 0)
        {
            log("This client was already connected at index " + indexConn);
            BSJudgingNetworkConnection conn = __connections[indexConn];
            conn.setActive(true);
            conn.setConnection(_conn);

            Dictionary<string, object> _params = new Dictionary<string, object>();
            _params.Add(EVENT_PARAM_CLIENT, conn);
            callCallbacks(EVENT_JUDGE_CONNECTED, _params);
        }
        else
        {
            // A new entry starts unidentified and fires no event; it only becomes visible to
            // listeners once identification arrives.
            BSJudgingNetworkConnection conn = new BSJudgingNetworkConnection(_conn);
            __connections.Add(conn);
            log("A new client is trying to connect with ID = " + conn.getId());
        }
        
    }

    public void start(int _port)
    {
        log("creating server with port = " + _port);
        // Clearing the lists first means that restarting the server forgets every earlier client
        // and judge.
        reset();
        try
        {
            // If Listen or any registration throws, the handlers after it stay unregistered; the
            // error is only logged and the method returns normally.
            NetworkServer.Listen(_port);
            NetworkServer.RegisterHandler<ConnectMessage>(onConnected);
            NetworkServer.RegisterHandler<DisconnectMessage>(onDisconnected);
            NetworkServer.RegisterHandler<BSClientMsgIdentification>(onClientIdentification);
            NetworkServer.RegisterHandler<BSClientMsgScoreSet>(onClientScoreSet);
            NetworkServer.RegisterHandler<BSClientMsgTrickOverallSet>(onClientTrickOverallSet);
            NetworkServer.RegisterHandler<BSClientMsgTrickScoresSet>(onClientTrickScoresSet);
            NetworkServer.RegisterHandler<BSClientMsgPrioritySet>(onClientPrioritySet);
            NetworkServer.RegisterHandler<BSClientMsgPing>(onClientPing);
            NetworkServer.RegisterHandler<BSClientMsgStop>(onClientStop);
            NetworkServer.RegisterHandler<BSClientMsgInterferenceAdd>(onClientInterferenceAdd);
            NetworkServer.RegisterHandler<BSClientMsgInterferenceSet>(onClientInterferenceSet);
            NetworkServer.RegisterHandler<BSClientMsgRecordingStart>(onClientRecordingStart);
            NetworkServer.RegisterHandler<BSClientMsgRecordingStop>(onClientRecordingStop);
            // Feed events coming from clients use the server's own BSServerMsgNewEvent type, and
            // onClientFeedEventAdd accepts them only from play-by-play clients.
            NetworkServer.RegisterHandler<BSServerMsgNewEvent>(onClientFeedEventAdd);

        }
        catch(Exception ex)
        {
            UnityEngine.Debug.LogError("Error while starting the server!!!!");
            UnityEngine.Debug.LogError("Error: " + ex.ToString());
        }
    }

    public void onClientIdentification(NetworkConnection _conn, BSClientMsgIdentification _msg)
    {
        log("A client is identifiying himself => " + _msg.name + ", type? " + _msg.type + ", judgeIndex = " + _msg.judgeIndex);
        
        BSJudgingNetworkConnection conn = findConnection(_conn);
        if (conn != null)
        {
            log("We found the connection");
            // There are three cases. A first-time identifier may be merged into an older entry
            // with the same name, type and judge index. An already identified client may come back
            // with a new role. Otherwise the client is simply identified.
            bool wasClientAlreadyIdentified = conn.isIdentified();
            bool doesSomebodyElseHadTimeToTakeHisPlace = false;
            if (!wasClientAlreadyIdentified)
            {
                log("He's not already known to us...");
                BSJudgingNetworkConnection conn_duplicate = findConnection(
                    _msg.name,
                    _msg.type,
                    _msg.judgeIndex);
                // Merging lets a reconnecting client take back its old entry, and therefore its
                // judge slot: the fresh entry is discarded and the old one takes the new network
                // connection.
                if (conn_duplicate != null)
                {
                    log("But we found the same name, type, judge index! We merge them!");
                    __connections.Remove(conn);
                    conn_duplicate.setActive(true);
                    conn_duplicate.setConnection(_conn);
                    wasClientAlreadyIdentified = conn_duplicate.isIdentified();
                    conn = conn_duplicate;
                }
            }
            else
            {
                log("He know that guy... is he the same?");
                // A different type or judge index on a known connection counts as a new identity,
                // so the connection will lose its judge slot below.
                if (!conn.equals(_msg.type, _msg.judgeIndex))
                {
                    log("he's not the same guy!!!");
                    wasClientAlreadyIdentified = false;
                    doesSomebodyElseHadTimeToTakeHisPlace = true;
                }
            }
            // The event name is fixed before identify runs. A merged entry that was already
            // identified, or an unchanged re-identification, gives EVENT_JUDGE_CHANGED; every
            // other case gives EVENT_CLIENT_IDENTIFIED.
            string eventName = wasClientAlreadyIdentified ? EVENT_JUDGE_CHANGED : EVENT_CLIENT_IDENTIFIED;

            conn.identify(
                _msg.name,
                _msg.type,
                _msg.judgeIndex,
                _msg.version);

            if (wasClientAlreadyIdentified)
            {
                conn.setClientId(conn.getClientId());
            }
            else
            {
                if (doesSomebodyElseHadTimeToTakeHisPlace)
                {
                    log("We remove him as a judge");
                    // Listeners first receive EVENT_JUDGE_DISCONNECTED for the old role, then
                    // EVENT_CLIENT_IDENTIFIED for the new one.
                    removeClientAsJudge(conn);
                    Dictionary<string, object> _params = new Dictionary<string, object>();
                    _params.Add(EVENT_PARAM_ID, conn.getConnectionId());
                    callCallbacks(EVENT_JUDGE_DISCONNECTED, _params);// notifies listeners that he's not judging anymore
                }
                
            }

            Dictionary<string, object> _params2 = new Dictionary<string, object>();
            _params2.Add(EVENT_PARAM_CLIENT, conn);
            callCallbacks(eventName, _params2);

            // Auto-promotion is skipped for a client that changed role, so it stays an ordinary
            // client until it is promoted explicitly.
            if (eventName == EVENT_CLIENT_IDENTIFIED && __autoConnectClients && !doesSomebodyElseHadTimeToTakeHisPlace)
            {
                log("We add this client in our judge list");
                setClientAsJudge(conn);
            }
        }
        else
        {
            log("Error: we don't have the related connection! why? should we create it now?");
        }
    }

    public void setAutoConnect(bool _auto)
    {
        __autoConnectClients = _auto;
    }

    /// <summary>
    /// This returns the first match in list order, or null when no entry has that name, type and
    /// judge index.
    /// </summary>
    protected BSJudgingNetworkConnection findConnection(string _name, int _type, int _judgeIndex)
    {
        for (int i = 0; i < __connections.Count; i++)
        {
            if (__connections[i].equals(_name, _type, _judgeIndex))
            {
                return __connections[i];
            }
        }
        return null;
    }

    protected BSJudgingNetworkConnection findConnection(NetworkConnection _connection)
    {
        int i = findConnectionIndex(_connection);
        if (i >= 0)
        {
            return __connections[i];
        }
        return null;
    }

    protected int findConnectionIndex(NetworkConnection _connection)
    {
        for (int i=0; i<__connections.Count; i++)
        {
            if (__connections[i].equals(_connection))
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// A client already in the list keeps its place, gets its client id reassigned to that index,
    /// and the method returns true. A new client is appended only if canAddJudge allows it. On
    /// rejection the method returns false and leaves the client id untouched.
    /// </summary>
    public bool setClientAsJudge(BSJudgingNetworkConnection _client)
    {
        bool to_return = true;
        int judgeIndex = findJudgeIndex(_client);
        if (judgeIndex == -1)
        {
            if (canAddJudge(_client.getType(), _client.getJudgeIndex())) {
                __judges.Add(_client);
                // The client id stored below is the position in __judges at the time of the call;
                // for example, the third judge added gets id 2.
                judgeIndex = __judges.Count - 1;
            }
            else
            {
                to_return = false;
            }
               
        }
        if (judgeIndex != -1)
        {
            log("we're adding a new judge!");
            _client.setClientId(judgeIndex);
        }
        return to_return;
    }

    /// <summary>
    /// Commentators, beach commentators, replay recorders and judges are never limited. Replay
    /// controllers are limited to one per judge index: with a controller at index 2 already
    /// present, another at index 2 is refused but one at index 3 is accepted. Every other type is
    /// limited to one slot.
    /// </summary>
    protected bool canAddJudge(int _type, int _judgeIndex){
        
        if(_type == BSJudgingNetworkClient.TYPE_BEACH_COMMENTATOR ||
            _type == BSJudgingNetworkClient.TYPE_COMMENTATOR ||
            _type == BSJudgingNetworkClient.TYPE_REPLAY_RECORDER ||
            _type == BSJudgingNetworkClient.TYPE_JUDGE){// bypass all judges for those clients
            return true;
        }
        for (int i=0; i < __judges.Count; i++)
        {
            if(__judges[i] != null && __judges[i].getType() == _type){
                if(_type == BSJudgingNetworkClient.TYPE_REPLAY_CTRL){
                     if(__judges[i].getJudgeIndex() == _judgeIndex){
                         // there is already a slot with this type + judge index
                         return false;
                     }
                }else{
                    // there is already a slot with this type
                    return false;
                }
            }
        }

        return true;
    }

    /// <summary>
    /// The client leaves the judge list whether or not it was in it. A connected client keeps its
    /// connection with client id -1, while a disconnected one is also removed from __connections,
    /// so no trace of it remains.
    /// </summary>
    public void removeClientAsJudge(BSJudgingNetworkConnection _client)
    {
        int judgeIndex = findJudgeIndex(_client);
        if (judgeIndex >= 0)
        {
            __judges.RemoveAt(judgeIndex);
        }
        if (_client.isActive())
        {
            _client.setClientId(-1);
        }
        else {
            __connections.Remove(_client);
        }
    }

    protected int findJudgeIndex(BSJudgingNetworkConnection _connection)
    {
        for (int i=0; i < __judges.Count; i++)
        {
            if (__judges[i] == _connection){
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// The result holds clients that have identified but are not valid, which are the candidates
    /// the server can still promote.
    /// </summary>
    public List<BSJudgingNetworkConnection> getClients()
    {
        List<BSJudgingNetworkConnection> to_return = new List<BSJudgingNetworkConnection>();
        for (int i = 0; i < __connections.Count; i++)
        {
            if (__connections[i].isIdentified() && !__connections[i].isValid()){// not already judge but still connected
                to_return.Add(__connections[i]);
            } 
        }
        return to_return;
    }

    /// <summary>
    /// The live list is returned rather than a copy, so changes made by the caller alter the
    /// server's judge slots.
    /// </summary>
    public List<BSJudgingNetworkConnection> getJudges()
    {
        return __judges;
    }

    /// <summary>
    /// The judge list can also hold commentators and replay clients, so only entries whose isJudge
    /// is true are counted.
    /// </summary>
    public int getNbJudgesConnected()
    {
        int to_return = 0;
        for (int i = 0; i < __judges.Count; i++)
        {
            if (__judges[i].isJudge()){
                to_return++;
            } 
        }
        return to_return;
    }

    public void sendMessage_heatSet(
        System.Collections.Generic.List<BSAdminAppScoringCtrl> _operators,
        BSAppUIConfig _uiConfig,
        BSJudgingNetworkConnection _filter=null)
    {
        // Setting a heat and updating a heat send the same message, so this method simply
        // forwards.
        sendMessage_heatUpdate(_operators, _uiConfig, _filter);
    }

    public void sendMessage_newEvent(BSEventMgtFeedEvent _event)
    {
        BSServerMsgNewEvent message = new BSServerMsgNewEvent(_event);
        // Every judge-list entry receives the event, whatever its type.
        for (int i=0; i<__judges.Count; i++)
        {
            if (__judges[i] != null){
                __judges[i].sendMessage<BSServerMsgNewEvent>(message);
            }
        }
    }

    public void sendMessage_recordingStart(int _camera)
    {
        BSClientMsgRecordingStart message = new BSClientMsgRecordingStart(_camera);
        for (int i = 0; i < __judges.Count; i++)
        {
            // Only replay recorders in the judge list receive recording commands; other roles and
            // clients that have not been promoted are skipped.
            if (__judges[i] != null && __judges[i].isReplayRecorder())
            {
                __judges[i].sendMessage<BSClientMsgRecordingStart>(message);
            }
        }
    }

    public void sendMessage_recordingStop(int _camera, string _heatId, int _riderIndex)
    {
        BSClientMsgRecordingStop message = new BSClientMsgRecordingStop(_camera, _heatId, _riderIndex);
        for (int i = 0; i < __judges.Count; i++)
        {
            if (__judges[i] != null && __judges[i].isReplayRecorder())
            {
                __judges[i].sendMessage<BSClientMsgRecordingStop>(message);
            }
        }
    }

    protected void sendMessage_heatUpdate(
        System.Collections.Generic.List<BSAdminAppScoringCtrl> _operators,
        BSAppUIConfig _uiConfig, 
        BSJudgingNetworkConnection _filter=null)
    {
        // One message object is built and its judge index is overwritten before each send, so
        // every recipient sees its own index. A non-null filter limits delivery to that single
        // connection, and only if it is in the judge list.
        BSServerMsgHeatSet message = new BSServerMsgHeatSet(_operators, _uiConfig);
        for (int i = 0; i < __judges.Count; i++)
        {
            if (__judges[i] != null)
            {
                message.__judgeIndex = __judges[i].getJudgeIndex();
                bool allowed = true;
                if (_filter != null)
                {
                    allowed = (_filter == __judges[i]);
                }
                if (allowed)
                {
                    __judges[i].sendMessage<BSServerMsgHeatSet>(message);
                }

            }
        }
    }

    public void onClientInterferenceAdd(NetworkConnection _conn, BSClientMsgInterferenceAdd _msg)
    {
        // Messages from unknown connections are dropped. Score and interference messages also need
        // a sender that is both a judge and valid; otherwise nothing is raised.
        if (findConnection(_conn) is BSJudgingNetworkConnection _client
            && _client.isJudge()
            && _client.isValid())
        {
            callCallbacks(EVENT_JUDGE_INTERFERENCE_ADD, _msg.export());
        }
    }

    public void onClientInterferenceSet(NetworkConnection _conn, BSClientMsgInterferenceSet _msg)
    {
        if (findConnection(_conn) is BSJudgingNetworkConnection _client
            && _client.isJudge()
            && _client.isValid())
        {
            callCallbacks(EVENT_JUDGE_INTERFERENCE_SET, _msg.export());
        }
    }

    public void onClientScoreSet(NetworkConnection _conn, BSClientMsgScoreSet _msg)
    {
        if (findConnection(_conn) is BSJudgingNetworkConnection _client
            && _client.isJudge()
            && _client.isValid())
        {
            callCallbacks(EVENT_JUDGE_SCORE_SET, _msg.export());
        }
    }

    public void onClientTrickOverallSet(NetworkConnection _conn, BSClientMsgTrickOverallSet _msg)
    {
        if (findConnection(_conn) is BSJudgingNetworkConnection _client
            && _client.isJudge()
            && _client.isValid())
        {
            callCallbacks(EVENT_JUDGE_TRICK_OVERALL_SET, _msg.export());
        }
    }

    public void onClientTrickScoresSet(NetworkConnection _conn, BSClientMsgTrickScoresSet _msg)
    {
        if (findConnection(_conn) is BSJudgingNetworkConnection _client
            && _client.isJudge()
            && _client.isValid())
        {
            callCallbacks(EVENT_JUDGE_TRICK_SCORES_SET, _msg.export());
        }
    }

    public void onClientPrioritySet(NetworkConnection _conn, BSClientMsgPrioritySet _msg)
    {
        // Priority updates only check the priority role, so a priority client does not need to be
        // a valid judge.
        if (findConnection(_conn) is BSJudgingNetworkConnection _client
            && _client.isPriority())
        {
            callCallbacks(EVENT_JUDGE_PRIORITY_SET, _msg.export());
        }
    }

    public void onClientRecordingStart(NetworkConnection _conn, BSClientMsgRecordingStart _msg)
    {
        // Recording commands are accepted from replay operators only and raised with the message's
        // fields as parameters.
        if (findConnection(_conn) is BSJudgingNetworkConnection _client
            && _client.isReplayOperator())
        {
            callCallbacks(EVENT_JUDGE_RECORDING_START, _msg.export());
        }
    }

    public void onClientRecordingStop(NetworkConnection _conn, BSClientMsgRecordingStop _msg)
    {
        if (findConnection(_conn) is BSJudgingNetworkConnection _client
            && _client.isReplayOperator())
        {
            callCallbacks(EVENT_JUDGE_RECORDING_STOP, _msg.export());
        }
    }

    public void onClientFeedEventAdd(NetworkConnection _conn, BSServerMsgNewEvent _msg)
    {
        // Only play-by-play clients may add feed events; the callback receives the event parsed
        // back from its JSON.
        if (findConnection(_conn) is BSJudgingNetworkConnection _client
            && _client.isPbp())
        {
            callCallbacks(EVENT_JUDGE_FEEDEVENT_ADD, _msg.export());
        }
    }

    /// <summary>
    /// Pings need no handling; receiving them is all that is required.
    /// </summary>
    public void onClientPing(NetworkConnection _conn, BSClientMsgPing _msg)
    {
    }

    public void onClientStop(NetworkConnection _conn, BSClientMsgStop _msg)
    {
        log("A client wants to stop...");
        BSJudgingNetworkConnection conn = findConnection(_conn);
        if (conn != null)
        {
            log("fine, we found him, we kill him => " + conn.getName());
            // A disconnected entry that asks to stop is also removed from __connections. A
            // connected one stays known with client id -1 but loses its judge slot.
            removeClientAsJudge(conn);
        }
    }

    public void stopJudging(int _status, int _subStatus, string _statusContent)
    {
        BSServerMsgStop message = new BSServerMsgStop(_status, _subStatus, _statusContent);
        // The stop notice goes to every recorded connection, including clients that are
        // unidentified or not promoted.
        for (int i = 0; i < __connections.Count; i++)
        {
            if (__connections[i] != null)
            {
                __connections[i].sendMessage<BSServerMsgStop>(message);
            }
        }
    }
}
