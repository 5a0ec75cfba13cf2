//-----------------------------------------------------------------------
// RACE MODEL CONTROLLER
// Holds an instance of model and connects to one reader (local or network)
// Takes care of the communication with the reader and the model
//-----------------------------------------------------------------------
using UnityEngine;

/// <summary>
/// Network variant of the reader-based controller: createReader builds a BSTimingReader, and
/// startReader connects it to the host using retry settings from BSAppConfig.
/// </summary>
public class BSRaceModelCtrl_network : BSRaceModelCtrl_reader
{
    /// <summary>
    /// new hides the base constant; getObjectType is overridden so that calls through the base type
    /// still return this value.
    /// </summary>
    public new const string OBJECT_TYPE = "RaceModelCtrl_network";

    /// <summary>
    /// Default host, used unless setHost runs before startReader reads these fields.
    /// </summary>
    protected string        __hostIp = "127.0.0.1";
    protected int           __hostPort = 50000;

    //---------------------------------------------
    // INIT
    //---------------------------------------------
    public BSRaceModelCtrl_network() : base()
    {
    }

    //---------------------------------------------
    public override string getObjectType()
    {
        return OBJECT_TYPE;
    }
    public override TimingControllerType getTimingType()
    {
        return TimingControllerType.network;
    }

    //---------------------------------------------
    protected override void createReader()
    {
        __timingReader = new BSTimingReader();
    }
    /// <summary>
    /// The cast uses as, so this relies on createReader having built a BSTimingReader. Host and
    /// port are read here, at start time, not when setHost is called.
    /// </summary>
    protected override void startReader()
    {
        (__timingReader as BSTimingReader).connectToTCPServer(__hostIp, __hostPort, BSAppConfig.RACE_CONNECTION_WAIT_RETRY, BSAppConfig.RACE_CONNECTION_NB_ATTEMPTS, BSAppConfig.RACE_CONNECTION_AUTO_RECONNECT);
    }

    //---------------------------------------------
    public void setHost(string _ip, int _port)
    {
        __hostIp = _ip;
        __hostPort = _port;
    }
}
