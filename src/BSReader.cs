/*
 * Defines the connection life cycle shared by input readers. It tracks a status that moves between
 * offline, connecting, online and disconnecting, a retry budget, and events for lines, messages
 * and connection changes. Subclasses implement connection_start and drive the status through
 * setConnectionStatus, tryReconnection and destroy. Every event is handed to
 * ISEventProcessor.QueueEvent instead of being invoked directly.
 */
using System;
using UnityEngine;
using System.Net.Sockets;

/**
 * @brief BSReader é abstract class for implementating any type of input. The class can
 * call an action when a new line is read.
 */

/**
 * BSReader
 */
public abstract class BSReader
{
    public enum ConnectionStatus
    {
        offline,
        online,
        connecting,
        disconnecting
    }

    //---------------------------------------------------------
    // Members
    //---------------------------------------------------------
    protected bool __autoReconnect = true;
    /// <summary>
    /// Starts as offline, the first enum member, until a subclass changes it.
    /// </summary>
    protected ConnectionStatus __status;

    // Reconnections attempts
    protected int __connectionRetryAttempts;
    /// <summary>
    /// __connectionRetryAttempts counts down toward zero from __connectionRetryAttemptsMax, and
    /// subclasses refill it on each start.
    /// </summary>
    protected int __connectionRetryAttemptsMax;
    protected float __connectionRetryDelay;

    //---------------------------------------------------------
    // Events
    //---------------------------------------------------------
    public event Action<string> OnNewLine;
    public event Action OnConnect;
    public event Action OnDisconnect;
    public event Action OnConnectionChanged;

    public event Action<BSTimingMessage> OnNewMessage;

    protected abstract void connection_start();
    
    //---------------------------------------------------------
    // Connection
    //---------------------------------------------------------
    protected void setConnectionStatus(ConnectionStatus _status) {
        // Only real transitions are logged and raise OnConnectionChanged, so repeated calls with
        // the same status are silent.
        if (__status != _status) {
            __status = _status;
            Debug.LogError("Connnection status:"+_status.ToString());
            if (OnConnectionChanged != null) {
                ISEventProcessor.QueueEvent(OnConnectionChanged);
            }
        }
    }

    protected void tryReconnection (Action _callback) {
        // Retries only while still connecting. A disconnect() during the wait, or an exhausted
        // budget, ends in destroy with no restart. Example: with 5 attempts, the callback runs at
        // most 5 more times, one delay apart.
        if (__connectionRetryAttempts > 0 && __status == ConnectionStatus.connecting) {
            __connectionRetryAttempts--;
            ISUtils.DelayCall(_callback, __connectionRetryDelay);
        }
        else {
            destroy ();
        }
    }

    public void disconnect() {
        // Only marks the reader as disconnecting; subclasses notice the status and call destroy
        // themselves.
        if (__status != ConnectionStatus.offline) {
            setConnectionStatus (ConnectionStatus.disconnecting);
        }
    }

    public bool isOnline() {
        return (__status == ConnectionStatus.online);
    }

    public bool isOffline() {
        return (__status == ConnectionStatus.offline);
    }

    public bool isDisconnecting() {
        return (__status == ConnectionStatus.disconnecting);
    }

    public bool isConnecting() {
        return (__status == ConnectionStatus.connecting);
    }

    //-------------------------------------------------------------
    // Gettter
    //-------------------------------------------------------------
    public ConnectionStatus getStatus() {
        return __status;
    }

    //---------------------------------------------------------
    // Callbacks
    //---------------------------------------------------------
    protected virtual void processLine(string _line) {
        callOnNewLine(_line);
    }

    protected virtual void clearConnection() {}

    //---------------------------------------------------------
    // LIFE CYCLE
    //---------------------------------------------------------
    public virtual void reset() {}

    public virtual void initFromHeat (BSEventMgtHeatMgrScoring_timing _heatTiming) {}

    protected void destroy (bool _tryToReconnect = false) {
        // Runs subclass cleanup, then sets offline, then queues OnDisconnect, and only after that
        // restarts. The restart happens only when the caller asks for it and __autoReconnect is
        // set.
        clearConnection();
        setConnectionStatus (ConnectionStatus.offline);
        callOnDisconnect();

        if (_tryToReconnect && __autoReconnect) {
            connection_start();
        }
    }

    protected void callOnNewLine(string _line) {
        if (OnNewLine != null) {
            ISEventProcessor.QueueEvent(OnNewLine, _line);
        }
    }

    protected void callOnDisconnect() {
        if (OnDisconnect != null) {
            ISEventProcessor.QueueEvent(OnDisconnect);
        }
    }

    protected void callOnConnect() {
        if (OnConnect != null) {
            ISEventProcessor.QueueEvent(OnConnect);
        }
    }

    protected void callOnNewMessage(BSTimingMessage _msg) {
        if (OnNewMessage != null) {
            ISEventProcessor.QueueEvent(OnNewMessage, _msg);
        }
    }

    protected virtual bool testConnection() {
        // By default reports no connection; BSFileReader overrides this.
        return false;
    }
}
