/*
 * Base for race controllers that take data from a BSReader. Subclasses create the reader in
 * createReader, which the constructor calls, and connect it in startReader. start links this
 * controller and the reader through a BSTimingProcessor_raceMgr before connecting. The status
 * queries and reset are passed on to the reader.
 */
using UnityEngine;
using UnityEngine.Networking;
using System.Net.Sockets;

/**
 * BSRaceModelCtrl_reader
 */
public abstract class BSRaceModelCtrl_reader : BSRaceModelCtrl
{
    protected BSReader __timingReader;
    protected BSTimingProcessor_raceMgr __timingProcessor;

    protected abstract void createReader();
    protected abstract void startReader();

    public BSRaceModelCtrl_reader() : base() {
        createReader();
    }

    //---------------------------------------------------------
    // Server start / stop
    //---------------------------------------------------------
    public override void start() {
        // Start the timing connection
        __timingProcessor = new BSTimingProcessor_raceMgr(this, __timingReader);
        // The processor is built before startReader, so it exists before the reader can go online.
        startReader();
    }

    public override void stop() {
        // Close the communications
        if (__timingReader != null) {
            // disconnect only moves the reader to the disconnecting status; the reader finishes
            // closing on its own.
            __timingReader.disconnect();
        }
    }

    //---------------------------------------------------------
    // Connection status
    //---------------------------------------------------------
    public override bool isOnline() {
        return (__timingReader != null && __timingReader.isOnline());
    }

    public override bool isOffline() {
        // With no reader, the controller counts as offline.
        return (__timingReader == null || __timingReader.isOffline());
    }

    public override bool isConnecting() {
        return (__timingReader != null && __timingReader.isConnecting());
    }

    public override bool isDisconnecting() {
        return (__timingReader != null && __timingReader.isDisconnecting());
    }

    //---------------------------------------------------------
    // Other
    //---------------------------------------------------------
    public BSReader getReader() {
        return __timingReader;
    }

    public override bool reset() {
        if (__timingReader != null) {
            // Reader state is cleared before the model, so both start the next session empty.
            __timingReader.reset();
        }
        return base.reset();
    }

    public void initFromHeat (BSEventMgtHeatMgrScoring_timing _heatTiming) {
        // Passes heat settings, such as the lap count used for finish detection, to the reader.
        __timingReader.initFromHeat(_heatTiming);
    }
}
