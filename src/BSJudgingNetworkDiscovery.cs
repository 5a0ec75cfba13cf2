/*
 * LAN discovery: the server broadcasts a fixed marker string, and a listening client passes the
 * sender's address from the first matching broadcast to its callback, once per startClient call.
 */
using UnityEngine;
using UnityEngine.Networking;

public class BSJudgingNetworkDiscovery : NetworkDiscovery
{
    protected const string DORRERIA_DATA = "dorreria";

    protected System.Action<string> __clientCallback;

    public void startServer()
    {
        broadcastData = DORRERIA_DATA;
        Initialize();
        StartAsServer();
    }

    /// <summary>
    /// If already listening, only the callback is replaced.
    /// </summary>
    public void startClient(System.Action<string> _callback)
    {
        __clientCallback = _callback;
        if(!isClient)
        {
            Initialize();
            StartAsClient();
        }
    }

    public void stop()
    {
        StopBroadcast();
    }

    public override void OnReceivedBroadcast(string _fromAddress, string _data)
    {
        _data = _data.Trim();
        if(_data.StartsWith(DORRERIA_DATA))
        {
            if (__clientCallback != null)
            {
                ISEventProcessor.QueueEvent(__clientCallback, _fromAddress);
                // Cleared so later broadcasts do not trigger the callback again.
                __clientCallback = null;
            }
        }
    }
}
