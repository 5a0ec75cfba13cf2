/*
 * Live race status panel bound to a BSRaceModelCtrl, showing the flag, the elapsed and remaining
 * time, the lap count and the connection state. initContent resets every label, subscribes
 * onModelChanged to the controller's OnChange and draws the first state; OnDestroy removes that
 * subscription. Connection events update only the connection button. Other events, and a refresh
 * that schedules itself every 0.5 s, redraw the status. The connection button passes the current
 * connected-or-connecting state to a callback set by the owner.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BSDivItem_raceStatus : BSDivItem {

    public const string PREFAB_NAME = "div_race_status";
    /// <summary>
    /// Placeholder shown for any value that is missing or zero.
    /// </summary>
    protected const string EMPTY_VALUE = "--";

    public BSText m_timer;
    public BSText m_laps;
    public BSText m_flag;
    public BSTextButton m_connection;

    protected Action<bool> __manageConnectionCallback;

    /// <summary>
    /// Cancels the pending autoRefresh and removes the handler, so the controller no longer calls
    /// into this destroyed component.
    /// </summary>
    public new void OnDestroy() {

        // Call parent
        base.CancelInvoke();

        // Unregister
        BSRaceModelCtrl _ctrl = getCtrl();
        if (_ctrl == null) {
            return;
        }
        _ctrl.OnChange -= onModelChanged;
    }

    protected override void initContent() {

        // Reset
        reset();

        // Observe
        BSRaceModelCtrl _ctrl = getCtrl();
        if (_ctrl == null) {
            return;
        }
        // The handler is attached after reset, so the first event draws over the placeholders.
        _ctrl.OnChange += onModelChanged;

        // Init data
        refreshStatus(_ctrl);
        setConnectionStatus(_ctrl.getConnectionStatus());
    }

    public void setManageConnectionCallback(Action<bool> _callback) {
        __manageConnectionCallback = _callback;
    }

    public void onModelChanged(int _eventType, string _p1) {
        BSRaceModelCtrl _ctrl = getCtrl();
        if (_ctrl == null) {
            return;
        }
        if (_eventType == BSRaceModelCtrl.EVENT_TYPE_CONNECTION) {
            setConnectionStatus(_ctrl.getConnectionStatus());
        } else {
            refreshStatus(_ctrl);
        }
    }

    protected void refreshStatus(BSRaceModelCtrl _ctrl) {

        // Object can be destroyed
        if (this == null) {
            return;
        }

        // Call parent
        base.CancelInvoke();

        // === === === === === === === === === === === === === === === ===

        // Update flag
        if (m_flag != null) {
            string _flag = _ctrl.getFlag();
            if (string.IsNullOrEmpty(_flag)) {
                m_flag.setText(EMPTY_VALUE);
            } else {
                // A flag value x gives the text key "common_racestatus_x" and the style
                // "raceflag_x"; an empty flag shows the placeholder.
                m_flag.setText("common_racestatus_" + _flag, true);
                m_flag.setStyle("raceflag_" + _flag);
            }
        }

        // Time
        if (m_timer != null) {
            float _elapsed = _ctrl.getTimeElapsed();
            float _togo = _ctrl.getTimeToGo();
            string _txt = "";
            // Both times shown gives "elapsed | to go", one time positive shows only that one, and
            // neither shows "--".
            if (_elapsed > 0) {
                _txt = BSRaceModel.OutputTime(_elapsed, false, true);
            }
            if (_togo > 0) {
                if (!string.IsNullOrEmpty(_txt)) {
                    _txt += " | ";
                }
                _txt += BSRaceModel.OutputTime(_togo, false, true);
            }
            if (_txt == "") {
                _txt = EMPTY_VALUE;
            }
            m_timer.setText(_txt);
        }

        // Amount of laps
        if (m_laps != null) {
            int _curLap = _ctrl.getCurrentLap();
            if (_curLap > 0) {
                // The %v in the localized text is replaced by the current lap, and "/total" is
                // appended only when the total is positive; lap 3 of 10 gives that text followed
                // by "/10".
                string _lapTxt = ISLocalization.LocalizeAndReplace("stact_event_live_race_status_lap", _curLap, "%v");
                int _totalLaps = _ctrl.getNbLapsToDo();
                if (_totalLaps > 0) {
                    _lapTxt = _lapTxt + "/" + _totalLaps;
                }
                m_laps.setText(_lapTxt);
            } else {
                m_laps.setText(EMPTY_VALUE);
            }
        }

        // Auto refresh as long as data arrives
        base.Invoke("autoRefresh", 0.5f);
    }

    public void autoRefresh() {
        BSRaceModelCtrl _ctrl = getCtrl();
        if (_ctrl == null) {
            return;
        }
        refreshStatus(_ctrl);
    }

    protected void reset() {
        if (m_timer != null) {
            m_timer.setText(EMPTY_VALUE);
        }
        if (m_laps != null) {
            m_laps.setText(EMPTY_VALUE);
        }
        if (m_flag != null) {
            m_flag.setText(EMPTY_VALUE);
        }
        setConnectionStatus(BSReader.ConnectionStatus.offline);
    }

    /// <summary>
    /// Any status other than online or connecting shows the offline style and label.
    /// </summary>
    protected void setConnectionStatus(BSReader.ConnectionStatus _status) {
        if (m_connection == null) {
            return;
        }
        string _style = "connection_offline";
        string _label = "common_connection_status_offline";
        if (_status == BSReader.ConnectionStatus.online) {
            _style = "connection_online";
            _label = "common_connection_status_online";
        } else if (_status == BSReader.ConnectionStatus.connecting) {
            _style = "connection_connecting";
            _label = "common_connection_status_connecting";
        }
        m_connection.setText(_label, true);
        m_connection.changeColor(_style);
    }

    protected BSRaceModelCtrl getCtrl() {
        return __item as BSRaceModelCtrl;
    }

    public void onBtnConnection() {
        BSRaceModelCtrl _ctrl = getCtrl();
        if (_ctrl == null) {
            return;
        }
        if (__manageConnectionCallback == null) {
            return;
        }
        // A connection in progress counts as connected, so the callback receives true while
        // connecting.
        bool _isConnected = _ctrl.isOnline() || _ctrl.isConnecting();
        __manageConnectionCallback(_isConnected);
    }

}
