/*
 * Client side of the judging link, driven by the manager. connect first resets any earlier
 * session, stores the identity it will announce, registers Mirror handlers for each server message
 * and then starts connecting. Once the connection is up, onConnected sends the identification, and
 * the server's judge id answer, together with the heat-set flag, decides getStatus. Incoming
 * server messages become named events for the callbacks kept by the base class, and the
 * sendMessage_ helpers send only while connected. On disconnect the session is reset and the
 * manager restarts discovery, which reconnects with the stored identity.
 */
using System.Collections;
using System.Collections.Generic;
using Mirror;
using UnityEngine;

public class BSJudgingNetworkClient : BSJudgingNetworkInterface
{
    /// <summary>
    /// Event names passed to callCallbacks and used as keys when callers register with addCallback.
    /// </summary>
    public const string EVENT_SERVER_DISCONNECTED = "server_disconnected";
    public const string EVENT_SERVER_JUDGE_ON = "server_judge_on";
    public const string EVENT_SERVER_JUDGE_OFF = "server_judge_off";
    public const string EVENT_SERVER_HEAT_SET = "server_heat_set";
    public const string EVENT_SERVER_STOP = "server_stop";
    public const string EVENT_SERVER_NEW_EVENT = "server_new_event";
    public const string EVENT_SERVER_RECORDING_START = "server_recording_start";
    public const string EVENT_SERVER_RECORDING_STOP = "server_recording_stop";

    /// <summary>
    /// Values returned by getStatus, in the order a session moves through them: not connected,
    /// connected without a judge id, holding an id, and running a heat.
    /// </summary>
    public const int STATUS_OFFLINE = 0;
    public const int STATUS_ONLINE = 1;
    public const int STATUS_JUDGE = 2;
    public const int STATUS_RUNNING = 3;

    /// <summary>
    /// Client role sent in the identification; the server-side connection record compares it to
    /// tell judges, priority, replay and other roles apart.
    /// </summary>
    public const int TYPE_MANAGER = 0;
    public const int TYPE_JUDGE = 1;
    public const int TYPE_PBP = 2;
    public const int TYPE_PRIORITY = 3;
    public const int TYPE_GFX = 4;
    public const int TYPE_COMMENTATOR = 5;
    public const int TYPE_BEACH_COMMENTATOR = 6;
    public const int TYPE_REPLAY_RECORDER = 7;
    public const int TYPE_REPLAY_CTRL = 8;
    public const int TYPE_PRIORITY_LED = 9;
    public const int TYPE_REPLAY_VIEWER = 10;
    public const int TYPE_LIVE_STREAMING = 11;

    /// <summary>
    /// Negative so they cannot clash with the single roles, which run from 0 to 11.
    /// </summary>
    public const int TYPE_GROUP_PRIORITY = -1;
    public const int TYPE_GROUP_REPLAY = -2;

    /// <summary>
    /// Identity announced to the server; reset leaves these fields alone, so reconnect can reuse
    /// them after a disconnect.
    /// </summary>
    protected string __name = "";
    protected int __port;
    protected int __type = TYPE_JUDGE;
    protected int __judgeIndex;
    protected string __ipAddress = "";
    /// <summary>
    /// Id assigned by the server through BSServerMsgJudgeId; -1 means none has been assigned yet.
    /// </summary>
    protected int __clientId = -1;
    /// <summary>
    /// Set when a heat is set; cleared when the server withdraws the judge id, and on reset.
    /// </summary>
    protected bool __running = false;
    /// <summary>
    /// The server's verdict on whether this app version matches its own.
    /// </summary>
    protected bool __versionOk = false;

    public BSJudgingNetworkClient(BSJudgingNetworkMgr _mgr) : base(_mgr)
    {

    }

    public override string getType()
    {
        return TYPE_CLIENT;
    }

    protected override void disconnect()
    {
        NetworkClient.Disconnect();
    }

    /// <summary>
    /// Clears the session flags, removes each handler registered by connect and shuts the Mirror
    /// client down; the stored name, role, index, address, port and the registered callbacks
    /// survive.
    /// </summary>
    protected override void reset()
    {
        __clientId = -1;
        __running = false;
        __versionOk = false;
        NetworkClient.UnregisterHandler<ConnectMessage>();
        NetworkClient.UnregisterHandler<DisconnectMessage>();
        NetworkClient.UnregisterHandler<BSServerMsgOnError>();
        NetworkClient.UnregisterHandler<BSServerMsgJudgeId>();
        NetworkClient.UnregisterHandler<BSServerMsgHeatSet>();
        NetworkClient.UnregisterHandler<BSServerMsgStop>();
        NetworkClient.UnregisterHandler<BSServerMsgNewEvent>();
        NetworkClient.UnregisterHandler<BSClientMsgRecordingStart>();
        NetworkClient.UnregisterHandler<BSClientMsgRecordingStop>();
        NetworkClient.Disconnect();
        NetworkClient.Shutdown();
    }

    public override bool isActive()
    {
        return NetworkClient.isConnected;
    }

    /// <summary>
    /// Runs when the Mirror connection is up; the server only learns who this client is from the
    /// identification sent here.
    /// </summary>
    public void onConnected(NetworkConnection _conn, ConnectMessage _msg)
    {
        log("2: client connected");
        identifyToServer();
    }

    /// <summary>
    /// Listeners hear about the drop first, then the session is torn down and the manager starts
    /// looking for the server again, which ends in changeServerAddress and a reconnect with the
    /// kept identity.
    /// </summary>
    public void onDisconnected(NetworkConnection _conn, DisconnectMessage _msg)
    {
        log("client disconnected");
        callCallbacks(EVENT_SERVER_DISCONNECTED);
        reset();
        __mgr.discoverHeadJudgeAfterDisconnect();
    }

    /// <summary>
    /// Coroutine: resets, waits one second, then reconnects with the stored identity.
    /// </summary>
    protected IEnumerator resetAndRestart()
    {
        Debug.LogError("Reset...");
        reset();
        Debug.LogError("Wait...");
        yield return new WaitForSeconds(1);
        Debug.LogError("Reconnect...");
        reconnect();
    }

    protected void onError(NetworkConnection _conn, BSServerMsgOnError _msg)
    {
        Debug.LogError("On network error: " + _msg);
    }

    /// <summary>
    /// Used after rediscovery: the server may come back at a new address, so only the address is
    /// replaced before reconnecting.
    /// </summary>
    public void changeServerAddress(string _address)
    {
        __ipAddress = _address;
        reconnect();
    }

    public void reconnect()
    {
        connect(__ipAddress, __port, __name, __type, __judgeIndex);
    }

    /// <summary>
    /// reset comes first so handlers and flags from an earlier session are gone before new ones are
    /// registered; NetworkClient is used through static members, so every call here acts on one
    /// shared client.
    /// </summary>
    public void connect(string _serverIp, int _port, string _name, int _type = TYPE_JUDGE, int _judgeId = 0)
    {
        reset();

        __name = _name;
        __type = _type;
        __judgeIndex = _judgeId;
        __ipAddress = _serverIp;
        __port = _port;

        log("0: creating client...");
        // Handlers are in place before Connect so that the ConnectMessage reaches onConnected.
        NetworkClient.RegisterHandler<ConnectMessage>(onConnected);
        NetworkClient.RegisterHandler<DisconnectMessage>(onDisconnected);
        NetworkClient.RegisterHandler<BSServerMsgOnError>(onError);
        NetworkClient.RegisterHandler<BSServerMsgJudgeId>(onServerJudgeId);
        NetworkClient.RegisterHandler<BSServerMsgHeatSet>(onServerHeatSet);
        NetworkClient.RegisterHandler<BSServerMsgStop>(onServerStop);
        NetworkClient.RegisterHandler<BSServerMsgNewEvent>(onServerNewEvent);
        NetworkClient.RegisterHandler<BSClientMsgRecordingStart>(onServerRecordingStart);
        NetworkClient.RegisterHandler<BSClientMsgRecordingStop>(onServerRecordingStop);

        log("1: connecting client...");
        NetworkClient.Connect(_serverIp);
    }

    /// <summary>
    /// Changes the announced identity on a live connection without reconnecting; the server's next
    /// BSServerMsgJudgeId reply updates the status.
    /// </summary>
    public void reIdentify(string _name, int _type = TYPE_JUDGE, int _judgeId = 0)
    {
        __name = _name;
        __type = _type;
        __judgeIndex = _judgeId;

        identifyToServer();
    }

    /// <summary>
    /// Checks run from the weakest state to the strongest. Example: connected, judge id 3 received,
    /// no heat set yet gives STATUS_JUDGE (2); after a heat-set message it gives STATUS_RUNNING
    /// (3).
    /// </summary>
    public int getStatus()
    {
        if (!isActive())
        {
            return STATUS_OFFLINE;
        }
        if(__clientId == -1)
        {
            return STATUS_ONLINE;
        }
        if (!__running)
        {
            return STATUS_JUDGE;
        }
        return STATUS_RUNNING;
    }

    public bool getVersionOk()
    {
        return __versionOk;
    }

    /// <summary>
    /// Sends name, role, judge index and app version; the server's version comparison comes back in
    /// BSServerMsgJudgeId.versionOk.
    /// </summary>
    protected void identifyToServer()
    {
        BSClientMsgIdentification _response = new BSClientMsgIdentification();
        _response.name = __name;
        _response.type = __type;
        _response.judgeIndex = __judgeIndex;
        _response.version = BSAppConfig.APP_VERSION;
        log("3: let's identify ourselves to the server");
        sendMessage(_response);
    }

    /// <summary>
    /// A non-negative id means the server accepted this client as a judge; a negative one withdraws
    /// it and also clears the running state, so getStatus cannot stay at STATUS_RUNNING.
    /// </summary>
    public void onServerJudgeId(NetworkConnection _conn, BSServerMsgJudgeId _msg)
    {
        __clientId = _msg.id;
        __versionOk = _msg.versionOk;
        if (__clientId >= 0)
        {
            log("4: we're identified as a judge!");
        }
        else
        {
            __running = false;
            log("we're not a judge anymore...");
        }
        // Listeners get JUDGE_ON for an id of 0 or more and JUDGE_OFF otherwise, with an empty
        // parameter dictionary.
        string _cbType = __clientId >= 0 ? EVENT_SERVER_JUDGE_ON : EVENT_SERVER_JUDGE_OFF;
        callCallbacks(_cbType);
    }

    /// <summary>
    /// Marks the client as running so getStatus reports STATUS_RUNNING, and passes the message
    /// fields to listeners.
    /// </summary>
    public void onServerHeatSet(NetworkConnection _conn, BSServerMsgHeatSet _msg)
    {
        __running = true;
        callCallbacks(EVENT_SERVER_HEAT_SET, _msg.export());
    }

    /// <summary>
    /// Listeners are queued before the connection is closed; the queued events carry the exported
    /// data with them.
    /// </summary>
    public void onServerStop(NetworkConnection _conn, BSServerMsgStop _msg)
    {
        callCallbacks(EVENT_SERVER_STOP, _msg.export());
        disconnect();
        reset();
    }

    /// <summary>
    /// This and the recording handlers only forward the exported fields and change no client state.
    /// </summary>
    public void onServerNewEvent(NetworkConnection _conn, BSServerMsgNewEvent _msg)
    {
        callCallbacks(EVENT_SERVER_NEW_EVENT, _msg.export());
    }

    public void onServerRecordingStart(NetworkConnection _conn, BSClientMsgRecordingStart _msg)
    {
        callCallbacks(EVENT_SERVER_RECORDING_START, _msg.export());
    }

    public void onServerRecordingStop(NetworkConnection _conn, BSClientMsgRecordingStop _msg)
    {
        callCallbacks(EVENT_SERVER_RECORDING_STOP, _msg.export());
    }

    /// <summary>
    /// Each sendMessage_ helper copies its arguments into a message object and hands it to
    /// sendMessage; nothing is buffered, so calls made while disconnected are not sent.
    /// </summary>
    public void sendMessage_scoreSet(string _heatId, int _riderIndex, int _waveIndex, int _judgeIndex, float _score)
    {
        BSClientMsgScoreSet _msg = new BSClientMsgScoreSet();
        _msg.heatId = _heatId;
        _msg.riderIndex = _riderIndex;
        _msg.waveIndex = _waveIndex;
        _msg.judgeIndex = _judgeIndex;
        _msg.score = _score;
        sendMessage(_msg);
    }

    /// <summary>
    /// Same fields as a score set but with an integer score.
    /// </summary>
    public void sendMessage_trickOverallSet(string _heatId, int _riderIndex, int _waveIndex, int _judgeIndex, int _score)
    {
        BSClientMsgTrickOverallSet _msg = new BSClientMsgTrickOverallSet();
        _msg.heatId = _heatId;
        _msg.riderIndex = _riderIndex;
        _msg.waveIndex = _waveIndex;
        _msg.judgeIndex = _judgeIndex;
        _msg.score = _score;
        sendMessage(_msg);
    }

    public void sendMessage_trickScoresSet(string _heatId, int _riderIndex, int _waveIndex, int _judgeIndex, string _scores)
    {
        BSClientMsgTrickScoresSet _msg = new BSClientMsgTrickScoresSet();
        _msg.heatId = _heatId;
        _msg.riderIndex = _riderIndex;
        _msg.waveIndex = _waveIndex;
        _msg.judgeIndex = _judgeIndex;
        _msg.scores = _scores;
        sendMessage(_msg);
    }

    /// <summary>
    /// The defaults describe an interference with no second rider: otherRider and otherWave -1,
    /// slots 0.
    /// </summary>
    public void sendMessage_interferenceAdd(string _heatId, int _riderIndex, int _waveIndex, int _judgeIndex, int _slot = 0, bool _isPriority = false, int _otherRider = -1, int _otherWave = -1, int _otherSlot = 0)
    {
        BSClientMsgInterferenceAdd _msg = new BSClientMsgInterferenceAdd();
        _msg.heatId = _heatId;
        _msg.riderIndex = _riderIndex;
        _msg.waveIndex = _waveIndex;
        _msg.judgeIndex = _judgeIndex;
        _msg.slot = _slot;
        _msg.isPriority = _isPriority;
        _msg.otherRider = _otherRider;
        _msg.otherWave = _otherWave;
        _msg.otherSlot = _otherSlot;
        sendMessage(_msg);
    }

    public void sendMessage_interferenceSet(string _heatId, int _riderIndex, int _waveIndex, int _judgeIndex, int _slot = 0, bool _confirm = true)
    {
        BSClientMsgInterferenceSet _msg = new BSClientMsgInterferenceSet();
        _msg.heatId = _heatId;
        _msg.riderIndex = _riderIndex;
        _msg.waveIndex = _waveIndex;
        _msg.judgeIndex = _judgeIndex;
        _msg.slot = _slot;
        _msg.confirm = _confirm;
        sendMessage(_msg);
    }

    public void sendMessage_prioritySet(string _heatId, string _priorities)
    {
        BSClientMsgPrioritySet _msg = new BSClientMsgPrioritySet();
        _msg.heatId = _heatId;
        _msg.priorities = _priorities;
        sendMessage(_msg);
    }

    /// <summary>
    /// Sends the feed event in the same message type the server uses for EVENT_SERVER_NEW_EVENT.
    /// </summary>
    public void sendMessage_feedEventAdd(BSEventMgtFeedEvent _event)
    {
        BSServerMsgNewEvent _msg = new BSServerMsgNewEvent(_event);
        sendMessage(_msg);
    }

    public void sendMessage_recordingStart(int _camera)
    {
        BSClientMsgRecordingStart _msg = new BSClientMsgRecordingStart();
        _msg.camera = _camera;
        sendMessage(_msg);
    }

    public void sendMessage_recordingStop(int _camera, string _heatId, int _riderIndex)
    {
        BSClientMsgRecordingStop _msg = new BSClientMsgRecordingStop();
        _msg.heatId = _heatId;
        _msg.camera = _camera;
        _msg.riderIndex = _riderIndex;
        sendMessage(_msg);
    }

    public void sendMessage_ping()
    {
        BSClientMsgPing _msg = new BSClientMsgPing();
        sendMessage(_msg);
    }

    public void sendMessage_stop()
    {
        BSClientMsgStop _msg = new BSClientMsgStop();
        log("Sending stop");
        sendMessage(_msg);
    }

    /// <summary>
    /// Sends on channel 0 only when connected; otherwise the message is discarded after an error
    /// log.
    /// </summary>
    protected void sendMessage<T>(T _msg) where T : IMessageBase
    {
        if (NetworkClient.isConnected)
        {
            NetworkClient.Send(_msg, 0);
        }
        else
        {
            Debug.LogError("Network is not connected!!");
        }
    }
}
