/*
 * Server-side record of one client connection, keyed by the Mirror connection id. The server fills
 * in the client's announced name, role, judge index and version with identify, and assigns an id
 * with setClientId, which also reports the id and a version check back to the client. sendMessage
 * refuses to send while the record is marked inactive. getName gives a display label that falls
 * back to the network address until the client has identified.
 */
using Mirror;
using UnityEngine;

public class BSJudgingNetworkConnection : BSObject
{
    public const string OBJECT_TYPE = "BSJudgingNetworkConnection";

    protected string __name;
    protected int __type;
    protected int __judgeIndex;
    /// <summary>
    /// -1 until setClientId runs; isValid treats any non-negative id as assigned.
    /// </summary>
    protected int __clientId = -1;
    /// <summary>
    /// Starts true; setActive lets the record be kept while its client is offline, and sendMessage
    /// checks it.
    /// </summary>
    protected bool __isActive = true;
    protected NetworkConnection __connection;
    protected int __version;
    protected string __ipAddress = "";

    public BSJudgingNetworkConnection(NetworkConnection _connection) : base(_connection.connectionId.ToString())
    {
        setConnection(_connection);
    }

    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

    /// <summary>
    /// A client counts as identified once it has sent a non-empty name.
    /// </summary>
    public bool isIdentified()
    {
        return !string.IsNullOrEmpty(__name);
    }

    public void identify(string _name, int _type, int _judgeIndex, int _version)
    {
        __name = _name;
        __type = _type;
        __judgeIndex = _judgeIndex;
        __version = _version;
    }

    public int getType()
    {
        return __type;
    }

    /// <summary>
    /// Matches on role and judge index only, ignoring the name; the three-argument overload also
    /// compares the name.
    /// </summary>
    public bool equals(int _type, int _judgeIndex)
    {
        if(__type != _type)
        {
            return false;
        }
        if(__judgeIndex != _judgeIndex)
        {
            return false;
        }
        return true;
    }

    public bool equals(string _name, int _type, int _judgeIndex)
    {
        if (__name != _name)
        {
            return false;
        }
        if (__type != _type)
        {
            return false;
        }
        if (__judgeIndex != _judgeIndex)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Unidentified clients show their address; judges and replay controllers get a 1-based index
    /// prefix, e.g. judge index 0 named North gives "1. North".
    /// </summary>
    public string getName()
    {
        if (string.IsNullOrEmpty(__name))
        {
            return __connection.address;
        }
        else if (isJudge() || isReplayOperator())
        {
            return (__judgeIndex + 1) + ". " + __name;
        }
        return __name;
    }

    /// <summary>
    /// Reference comparison against the wrapped Mirror connection.
    /// </summary>
    public bool equals(NetworkConnection _connection)
    {
        if(__connection == _connection)
        {
            return true;
        }
        return false;
    }

    /// <summary>
    /// Replacing the connection also refreshes the stored address, so both refer to the same
    /// connection.
    /// </summary>
    public void setConnection(NetworkConnection _connection)
    {
        __connection = _connection;
        __ipAddress = _connection.address;
    }

    public int getConnectionId()
    {
        return __connection.connectionId;
    }

    public bool isActive()
    {
        return __isActive;
    }

    public void setActive(bool _active)
    {
        __isActive = _active;
    }
    public bool isValid()
    {
        return __clientId >= 0;
    }
    public bool isJudge()
    {
        return __type == BSJudgingNetworkClient.TYPE_JUDGE;
    }

    public bool isPriority()
    {
        return __type == BSJudgingNetworkClient.TYPE_PRIORITY;
    }
    public bool isReplayOperator()
    {
        return __type == BSJudgingNetworkClient.TYPE_REPLAY_CTRL;
    }

    public bool isPbp()
    {
        return __type == BSJudgingNetworkClient.TYPE_PBP;
    }

    public bool isReplayRecorder()
    {
        return __type == BSJudgingNetworkClient.TYPE_REPLAY_RECORDER;
    }

    public int getVersion()
    {
        return __version;
    }

    public int getJudgeIndex()
    {
        return __judgeIndex;
    }

    public int getClientId()
    {
        return __clientId;
    }

    /// <summary>
    /// versionOk is true only when the client reported exactly this app's version; a client on a
    /// different version still gets its id.
    /// </summary>
    public void setClientId(int _id)
    {
        __clientId = _id;
        BSServerMsgJudgeId _msg = new BSServerMsgJudgeId();
        _msg.id = __clientId;
        _msg.versionOk = __version == BSAppConfig.APP_VERSION;
        sendMessage(_msg);
    }

    /// <summary>
    /// Sends to the wrapped connection by id; an inactive record logs an error and sends nothing.
    /// </summary>
    public void sendMessage<T>(T _msg) where T : IMessageBase
    {
        if(!__isActive)
        {
            Debug.LogError("Can't send message to client " + getId() + " because he's offline!");
            return;
        }
        NetworkServer.SendToClient<T>(getConnectionId(), _msg);
    }
}
