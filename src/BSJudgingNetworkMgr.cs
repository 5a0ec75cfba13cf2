/*
 * Unity component that owns the single judging client and server and the discovery component. The
 * head judge calls startHeadJudge to run the server on m_port and broadcast its presence. A judge
 * calls discoverHeadJudge, which stores the identity, listens for the broadcast and connects
 * through startJudge once onServerDiscovered fires, or just re-identifies if already connected.
 * When the client drops, discoverHeadJudgeAfterDisconnect listens again and points the existing
 * client at the address it finds.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Networking;

public class BSJudgingNetworkMgr : MonoBehaviour
{
    /// <summary>
    /// Port given to the server on start and stored by the client on connect.
    /// </summary>
    public int m_port = 4444;

    public const float CLIENT_PING_TIME = -1f;
    public const short MSG_ID_SCORE_ASK = 801;
    public const short MSG_ID_SCORE_SET = 802;

    public BSJudgingNetworkDiscovery m_discovery;

    protected BSJudgingNetworkClient __client;
    protected BSJudgingNetworkServer __server;

    /// <summary>
    /// Identity kept between discoverHeadJudge and the discovery callback, which runs later.
    /// </summary>
    protected string __clientName = "";
    protected int __clientType = -1;
    protected int __clientJudgeIndex = -1;

    protected void log(string _text)
    {
        Debug.Log("[NetworkMgr] " + _text);
    }

    /// <summary>
    /// Creates the server once and reuses it; starting and broadcasting happen only when it is not
    /// already active, so a second call does nothing while it runs.
    /// </summary>
    public void startHeadJudge()
    {
        if (__server == null)
        {
            __server = new BSJudgingNetworkServer(this);
        }
        if (!__server.isActive())
        {
            __server.start(m_port);
            log("Server started to broadcast on port " + m_port);
            m_discovery.startServer();
        }
    }

    /// <summary>
    /// Stops the client, then after a 3 second wait only calls the callback; starting the client
    /// again is left to the callback.
    /// </summary>
    public void resetAndRestartClient(System.Action _callback)
    {
        if (__client != null)
        {
            __client.stop();
        }
        StartCoroutine(resetAndRestartClientRaw(_callback));
    }
    protected IEnumerator resetAndRestartClientRaw(System.Action _callback)
    {
        yield return new WaitForSeconds(3);
        _callback();
    }


    /// <summary>
    /// Stops the server and, after 3 seconds, starts it and its broadcast again before calling the
    /// callback.
    /// </summary>
    public void resetAndRestartHeadJudge(System.Action _callback)
    {
        if (__server != null)
        {
            __server.stop();
        }
        StartCoroutine(resetAndRestartHeadJudgeRaw(_callback));
    }

    protected IEnumerator resetAndRestartHeadJudgeRaw(System.Action _callback)
    {
        yield return new WaitForSeconds(3);
        startHeadJudge();
        _callback();
    }

    /// <summary>
    /// Compares against the identity last passed to discoverHeadJudge.
    /// </summary>
    public bool isSameJudgeInfo(string _name, int _type, int _judgeIndex)
    {
        if(__clientName != _name)
        {
            return false;
        }
        if (__clientType != _type)
        {
            return false;
        }
        if (__clientJudgeIndex != _judgeIndex)
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// Example: a judge at index 2 calling this while offline starts listening; when a broadcast
    /// arrives, onServerDiscovered connects with the stored name, type 1 and index 2.
    /// </summary>
    public void discoverHeadJudge(string _name, int _type = BSJudgingNetworkClient.TYPE_JUDGE, int _judgeIndex = -1)
    {
        __clientName = _name;
        __clientType = _type;
        __clientJudgeIndex = _judgeIndex;

        bool _isActive = false;
        if (__client != null)
        {
            _isActive = __client.isActive();
        }
        if (!_isActive)
        {
            log("Client " + __clientName + " (type=" + __clientType + ", index=" + __clientJudgeIndex + " looking for a server...");
            m_discovery.startClient(onServerDiscovered);
        }
        else
        {
            log("Client is already connected so we're going to reidentify ourselves directly!");
            __client.reIdentify(_name, _type, _judgeIndex);
        }
    }

    /// <summary>
    /// Discovery is stopped before connecting so further broadcasts are not handled.
    /// </summary>
    public void onServerDiscovered(string _address)
    {
        m_discovery.stop();
        log("Client has found the server at " + _address);
        startJudge(_address, __clientName, __clientType, __clientJudgeIndex);
    }

    /// <summary>
    /// Skips starting when discovery is already running.
    /// </summary>
    public void discoverHeadJudgeAfterDisconnect()
    {
        if(!m_discovery.running)
        {
            log("Client has been disconnected so we restart the discovery to find our server!");
            m_discovery.startClient(onServerDiscoveredAfterDisconnect);
        }
    }

    /// <summary>
    /// Expects the client to exist, which holds when this is reached from the client's disconnect
    /// handler.
    /// </summary>
    public void onServerDiscoveredAfterDisconnect(string _address)
    {
        m_discovery.stop();
        log("The server has been found at " + _address);
        __client.changeServerAddress(_address);
    }

    public void startJudge(string _serverIp, string _name, int _type = BSJudgingNetworkClient.TYPE_JUDGE, int _judgeIndex = -1)
    {
        if (__client == null)
        {
            __client = new BSJudgingNetworkClient(this);
        }

        log("Let's connect to the server!");
        __client.connect(_serverIp, m_port, _name, _type, _judgeIndex);
    }

    /// <summary>
    /// 0 equals STATUS_OFFLINE when no client has been created.
    /// </summary>
    public int getStatusAsJudge()
    {
        if(__client == null)
        {
            return 0;
        }
        return __client.getStatus();
    }

    public bool getJudgeVersionOk()
    {
        if (__client == null)
        {
            return false;
        }
        return __client.getVersionOk();
    }

    public BSJudgingNetworkServer getHeadJudge()
    {
        return __server;
    }

    /// <summary>
    /// Creates the client on first request, so callers can register callbacks before connecting.
    /// </summary>
    public BSJudgingNetworkClient getJudge()
    {
        if (__client == null)
        {
            __client = new BSJudgingNetworkClient(this);
        }
        return __client;
    }

    public bool isHeadJudgeActive()
    {
        if(__server == null)
        {
            return false;
        }
        return __server.isActive();
    }

    /// <summary>
    /// Does nothing unless the server is running; otherwise ends judging with the given status
    /// values and stops broadcasting.
    /// </summary>
    public void stopHeadJudge(int _status, int _subStatus, string _statusContent)
    {
        if (__server != null && __server.isActive())
        {
            __server.stopJudging(_status, _subStatus, _statusContent);
            m_discovery.stop();
        }
    }
}
