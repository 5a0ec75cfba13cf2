/*
 * Race controller fed by a polled results file. It creates a BSTracksideXMLReader and, on start,
 * points it at the path given to setPath, using the read delay, retry delay, retry count and
 * auto-reconnect flag from BSAppConfig.
 */
using System;
using UnityEngine;
using UnityEngine.Networking;

/**
 * BSRaceModelCtrl_file
 */
public class BSRaceModelCtrl_file : BSRaceModelCtrl_reader
{
    public new const string OBJECT_TYPE = "RaceModelCtrl_file";

    // Setup
    protected string __path = "";

    public BSRaceModelCtrl_file() : base() {}

    //---------------------------------------------------------
    // Object type
    //---------------------------------------------------------
    public override string getObjectType() {
        return OBJECT_TYPE;
    }

    //---------------------------------------------------------
    // Server start / stop
    //---------------------------------------------------------
    public override TimingControllerType getTimingType() {
        return TimingControllerType.file;
    }

    /// <summary>
    /// Called from the base constructor, so the reader exists as soon as the object does.
    /// </summary>
    protected override void createReader() {
        __timingReader = new BSTracksideXMLReader();
    }

    /// <summary>
    /// setPath must be called before start, because the path is read only here, when the reader
    /// connects.
    /// </summary>
    protected override void startReader() {
        (__timingReader as BSTracksideXMLReader).connectToFile(__path, 
                                                                BSAppConfig.RACE_FILE_READ_DELAY, 
                                                                BSAppConfig.RACE_CONNECTION_WAIT_RETRY, 
                                                                BSAppConfig.RACE_CONNECTION_NB_ATTEMPTS, 
                                                                BSAppConfig.RACE_CONNECTION_AUTO_RECONNECT);
    }

    //---------------------------------------------------------
    // Other
    //---------------------------------------------------------
    public void setPath(string _path) {
        // Does not affect a reader that is already connected.
        __path = _path;
    }
}
