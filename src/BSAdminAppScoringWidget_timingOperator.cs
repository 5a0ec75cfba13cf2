/*
 * Operator widget that reads live race timing from an external system, over the network or from a
 * file, and feeds it into scoring. It also lists the ranking for the current division. Awake
 * restores the cached timing system, shows the matching connection form and creates a reader. The
 * connect button rebuilds and starts that reader, and stop tears it down. The reader feeds a race
 * feed builder, whose new events pass through processEventFromTiming into scoring, while the list
 * is redrawn from the heat's own timing controller according to its change events.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSAdminAppScoringWidget_timingOperator : BSAdminAppScoringWidget_operator
{
    public const string PREFAB_NAME = "scoringwidget_timing_operator";

    public enum TimingSystem
    {
        mylaps_orbits,
        mylaps_trackside_v12,
        motosponder,
        westhold,
        tagheuer_elite_v3,
    }

    public override Type getWidgetType()
    {
        return Type.timingOperator;
    }

    // 
    // UI
    // 
    public BSTextButton m_status;
    public GameObject m_btnConnect;
    public GameObject m_btnDisconnect;

    public ISDropdown m_selectionMode;

    public GameObject m_formRMonitor;
    public GameObject m_formTrackside;
    public BSFormField_text m_formIp;
    public BSFormField_text m_formPort;
    public BSText m_formTracksidePath;

    protected BSDivItem_raceStatus __raceStatus;
    protected BSListItem_separatorLabel __warningLbl;
    protected BSListItem_raceHeader __header;
    /// <summary>
    /// Data column shown in the header and rows; it is set to total_time in Awake and cycles with
    /// onBtnChangeDataType.
    /// </summary>
    protected string __selectedData = "";

    // 
    // INSTANCE
    // 
    protected bool __manualChange = false; // Do not trigger callback when value is changed from code
    protected BSRaceFeedBuilder __raceFeedBuilder = new BSRaceFeedBuilder();
    /// <summary>
    /// Timing controller of the current heat's scoring; it is rebound on each new heat and drives
    /// the list.
    /// </summary>
    protected BSRaceModelCtrl __raceMgr;
    protected BSTimingProcessor_log __raceLog;
    /// <summary>
    /// Reader for the external timing source; it is null while disconnected and recreated by
    /// initMgr.
    /// </summary>
    protected BSRaceModelCtrl_reader __raceReader;
    protected BSRaceModelCtrl.TimingSystem __timingSystem;

    protected override BSAdminAppScoringCtrl createScoring()
    {
        return new BSAdminAppScoringCtrlOperator(this, BSAdminApp.Instance, BSAdminAppUI.GetInstance());
    }

    public override bool isTiming()
    {
        return true;
    }

    public override void Awake()
    {
        base.Awake();

        // Subscribed once, so events built from the reader's data reach scoring through
        // processEventFromTiming.
        __raceFeedBuilder.OnNewEvent += processEventFromTiming;

        __selectedData = "total_time";

        Dictionary<string, string> options = ISString.EnumToOptions<BSRaceModelCtrl.TimingSystem>("common_timing_system_");
        string tSys = BSAdminApp.Instance.cache_getRaceTimingSystem();
        __timingSystem = BSRaceModelCtrl.StringToTimingSystem(tSys);
        initSelectionModeOptions(options, __timingSystem.ToString());
        // Forced, so the connection form is shown even though the system has not changed.
        onChangeSelectionMode(__timingSystem.ToString(), true);

        initMgr();
    }

    public override void reset()
    {
        base.reset();

        stop();
    }

    public void processEventFromTiming(BSEventMgtFeedEvent _event)
    {
        // When the event has finished the heat status, the event-finished check runs after the
        // event is applied.
        getScoring().processEventAndRefresh(_event);
        if (_event.isHeatStatusFinished())
        {
            getScoring().testForEventFinished();
        }
    }

    public override void refreshView(bool _newHeat)
    {
        base.refreshView(_newHeat);
        if (!isViewInit())
        {
            return;
        }

        if (_newHeat)
        {
            // Setup event to automatically detect incoming events
            __raceFeedBuilder.init(getScoring().getHeat());

            // Reset existing ctrl
            if (__raceReader != null)
            {
                __raceReader.reset();
            }

            // External timing
            if (__raceMgr != null)
            {
                // Detaching from the previous heat's controller first keeps onModelChanged from
                // firing for an old heat, or firing twice.
                __raceMgr.OnChange -= onModelChanged;
            }
            __raceMgr = getScoring().getTiming().getCtrl();
            __raceMgr.OnChange += onModelChanged;
            
            // Clear and redraw UI
            if (__raceReader != null)
            {
                // A reader that already exists is seeded again from the new heat's timing.
                __raceReader.initFromHeat(__scoring.getTiming());
            }
            // The list is rebuilt from scratch: status div first, then classes and ranking.
            resetUI();
            refreshClasses();
            refreshRanking();
        }
    }

    public void onBtnConnect()
    {
        if (__raceReader != null)
        {
            // An existing reader is stopped first, so initMgr below always builds a fresh one for
            // the current timing system.
            stop();
        }
        initMgr();

        // network
        if (__raceReader.timingTypeIsNetwork())
        {
            string ip = m_formIp.getValue();
            int port = ISString.ParseInt(m_formPort.getValue());
            // The entered host is cached, so the form is refilled with it next time.
            BSAdminApp.Instance.cache_setRaceServerIP(ip);
            BSAdminApp.Instance.cache_setRaceServerPort(port);
            (__raceReader as BSRaceModelCtrl_network).setHost(ip, port);
        }
        // file
        else if (__raceReader.timingTypeIsFile())
        {
            // The file path comes from the cache, where onTracksidePath stores it.
            string path = BSAdminApp.Instance.cache_getRaceTracksidePath();
            (__raceReader as BSRaceModelCtrl_file).setPath(path);
        }
        __raceReader.reset();

        __raceReader.start();
    }
    public void onBtnDisconnect()
    {
        stop();
    }

    public void stop()
    {
        // Returns at once when there is no reader. Otherwise it stops the reader, detaches it from
        // the status callback and the feed builder, drops the reader and the log, and shows
        // offline when the view exists.
        if (__raceReader == null)
        {
            return;
        }

        __raceReader.stop();
        __raceReader.OnChange -= onModelNetworkChanged;
        __raceFeedBuilder.clearRaceCtrl(__raceReader);

        __raceLog = null;
        __raceReader = null;

        if (isViewInit())
        {
            setConnectionStatus(BSReader.ConnectionStatus.offline);
        }
    }

    protected void initMgr()
    {
        // Creates a reader only when none exists, choosing file or network from the timing system;
        // an existing reader is only reset. A new reader is seeded from the heat timing only once
        // a heat controller is bound. It is then hooked to a log, the feed builder and the
        // connection status callback.
        if (__raceReader == null)
        {
            BSRaceModelCtrl.TimingControllerType _controllerType = BSRaceModelCtrl.GetControllerTypeFromTimingSystem(__timingSystem);
            if (_controllerType == BSRaceModelCtrl.TimingControllerType.file)
            {
                __raceReader = new BSRaceModelCtrl_file();
            }
            else if (_controllerType == BSRaceModelCtrl.TimingControllerType.network)
            {
                __raceReader = new BSRaceModelCtrl_network();
            }

            if (__raceReader != null && __raceMgr != null)
            {
                __raceReader.initFromHeat(__scoring.getTiming());
            }

            __raceLog = new BSTimingProcessor_log(__raceReader.getReader(), "timing_log");
            __raceFeedBuilder.setRaceCtrl(__raceReader);
            __raceReader.OnChange += onModelNetworkChanged;
        }
        else
        {
            __raceReader.reset();
        }
    }

    public BSRaceModelCtrl_reader getRaceModelCtrl()
    {
        // Creates the reader first if there is none.
        initMgr();
        return __raceReader;
    }

    protected void resetUI()
    {
        emptyList();

        addDiv_raceStatus(__raceMgr);
    }

    public void onModelNetworkChanged(int _eventType, string _p1)
    {
        if (!isViewInit())
        {
            return;
        }

        // Only event type 6 is handled here; it copies the reader's connection state into the
        // status button.
        if (_eventType == 6 && __raceReader != null)
        {
            setConnectionStatus(__raceReader.getConnectionStatus());
        }
    }

    public void onModelChanged(int _eventType, string _p1)
    {
        if (!isViewInit())
        {
            return;
        }

        // An active heat controller hides the warning; otherwise the warning text follows the
        // controller's connection state.
        if (__raceMgr.isActive())
        {
            displayWarning(false);
        }
        else
        {
            refreshConnectionWarning(__raceMgr.getConnectionStatus());
        }

        // Type 2 refreshes classes, 4 refreshes classes and ranking, 3 refreshes the racer whose
        // id is in _p1, and 7 refreshes the ranking. Any other type is logged.
        if (_eventType == 2)
        {
            refreshClasses();
        }
        else if (_eventType == 4)
        {
            refreshClasses();
            refreshRanking();
        }
        else if (_eventType == 3)
        {
            BSRaceParticipant racer = __raceMgr.findParticipant(_p1);
            if (racer != null)
            {
                // Racers outside the division being shown are not drawn.
                if (racer.getClassId() == getCurrentClass())
                {
                    refreshRacer(racer);
                }
                else
                {
                    Debug.LogError("Can't find racer: " + racer.getClassId() + " vs " + getCurrentClass());
                }
            }
        }
        else if (_eventType == 7)
        {
            refreshRanking();
        }
        else
        {
            Debug.LogError("TYPE = " + _eventType + ", p1=" + _p1);
        }
    }

    protected void refreshRanking()
    {
        List<BSRaceParticipant> racers = __raceMgr.getRanking(getCurrentClass());
        // An empty ranking rebuilds the list, which leaves the status div and the header with no
        // rows.
        if (racers.Count == 0)
        {
            Debug.LogError("No ranking for class = " + getCurrentClass());
            resetUI();
        }
        refreshRanking(racers);
    }

    protected virtual string getCurrentClass()
    {
        return getScoring().getIdDivision();
    }

    public string getSelectedData()
    {
        return __selectedData;
    }

    /// <summary>
    /// Empty here; subclasses override it.
    /// </summary>
    protected virtual void refreshClasses()
    {
    }

    protected void reloadList()
    {
        resetUI();

        if (!__raceMgr.isActive())
        {
            refreshConnectionWarning(__raceMgr.getConnectionStatus());
            return;
        }

        refreshRanking();
    }

    protected void refreshConnectionWarning(BSReader.ConnectionStatus _status)
    {
        if (!isViewInit())
        {
            return;
        }

        bool showWarning = false;
        string warningKey = "";

        // The warning shows only while the heat controller is inactive. Its key follows the
        // connection status, and anything other than online or connecting is treated as offline.
        if (!__raceMgr.isActive())
        {
            showWarning = true;
            if (_status == BSReader.ConnectionStatus.online)
            {
                warningKey = "stact_event_live_race_warning_status_online";
            }
            else if (_status == BSReader.ConnectionStatus.connecting)
            {
                warningKey = "stact_event_live_race_warning_status_connecting";
            }
            else
            {
                warningKey = "stact_event_live_race_warning_status_offline";
            }
        }

        displayWarning(showWarning, warningKey);
    }

    // 
    // UI
    // 
    public virtual void onBtnConnection(bool _isOnline)
    {
        // Overload
    }

    public virtual void onBtnWarning()
    {
        // Passes true when the heat controller is online or connecting.
        onBtnConnection(__raceMgr.isOnline() || __raceMgr.isConnecting());
    }

    public void onBtnChangeDataType()
    {
        // Moves to the next data type and wraps to the first: with three types, index 2 becomes 3
        // and wraps to 0.
        int index = ISUtils.FindInArray(BSRaceParticipant.DATA_TYPES, __selectedData);
        index += 1;
        if (index >= BSRaceParticipant.DATA_TYPES.Count)
        {
            index = 0;
        }
        __selectedData = BSRaceParticipant.DATA_TYPES[index];

        changeDataType(__selectedData);
    }

    public void onChangeSelectionMode(string _code, bool _force = false)
    {
        BSRaceModelCtrl.TimingSystem newTimingSystem = BSRaceModelCtrl.StringToTimingSystem(_code);
        // Acts only on a real change or when forced, and stores the choice in the cache.
        if (__timingSystem != newTimingSystem || _force)
        {
            __timingSystem = newTimingSystem;
            BSAdminApp.Instance.cache_setRaceTimingSystem(__timingSystem.ToString());

            Debug.LogError("Timing system: " + _code);
            // Trackside v12 uses the file path form; every other system uses the IP and port form.
            // Both forms reset the status to offline.
            if (BSRaceModelCtrl.TimingSystemIsTracksideV12(__timingSystem))
            {
                string path = BSAdminApp.Instance.cache_getRaceTracksidePath();
                initConnectionForm_trackside(path);
            }
            else
            {
                string ip = BSAdminApp.Instance.cache_getRaceServerIP();
                int port = BSAdminApp.Instance.cache_getRaceServerPort();
                initConnectionForm_rMonitor(ip, port);
            }
        }
    }

    public void onTracksidePath()
    {
        // On confirm, the chosen xml file path is cached and shown in the trackside form.
        BSFileExplorer.OpenFileWindow(BSAdminApp.Instance.cache_getRaceTracksidePath(), (_ok, _finalPath) =>
        {
            if (_ok)
            {
                Debug.LogError(_finalPath);
                BSAdminApp.Instance.cache_setRaceTracksidePath(_finalPath);
                initConnectionForm_trackside(_finalPath);
            }
        }, new string[] { "xml" });
    }

    protected void initSelectionModeOptions(Dictionary<string, string> _options, string _default)
    {
        // The flag makes onSelectionModeChanged ignore the change events raised while the dropdown
        // is filled and set.
        __manualChange = true;
        m_selectionMode.initOptions(_options);
        m_selectionMode.setValue(_default);
        __manualChange = false;
    }

    public void onSelectionModeChanged(int _index)
    {
        if (__manualChange)
        {
            return;
        }
        onChangeSelectionMode(m_selectionMode.getValue());
    }

    public void OnDestroy()
    {
        // Stops the reader when the widget is destroyed.
        stop();
    }

    // 
    // UIlist - TOOLBOX
    // 
    protected void emptyList()
    {
        // The cached status, warning and header references are cleared along with the list, so the
        // add methods create them again.
        if (m_layout != null)
        {
            m_layout.emptyLayout();
        }
        __items.Clear();
        __raceStatus = null;
        __warningLbl = null;
        __header = null;
    }

    protected void addDiv_raceStatus(BSRaceModelCtrl _ctrl)
    {
        // Added only once per list; its connection button calls onBtnConnection.
        if (__raceStatus == null)
        {
            __raceStatus = addDivItem(_ctrl, "div_race_status") as BSDivItem_raceStatus;
            __raceStatus.setManageConnectionCallback(onBtnConnection);
        }
    }

    protected void displayWarning(bool _show, string _txt = "")
    {
        // Showing again reuses the existing label; hiding removes it from the layout.
        if (_show)
        {
            if (__warningLbl != null)
            {
                __warningLbl.setLabel(_txt);
            }
            else
            {
                __warningLbl = addWarningEmpty(_txt, true, onBtnWarning);
            }
        }
        else
        {
            if (__warningLbl != null)
            {
                removeItem(__warningLbl.GetComponent<RectTransform>());
                __warningLbl = null;
            }
        }
    }

    protected void refreshRacer(BSRaceParticipant _racer)
    {
        // An existing row is refreshed in place; a missing one is appended, after making sure the
        // header exists.
        BSListItem item = findItem(_racer);
        if (item != null)
        {
            BSListItem_raceParticipant li = item as BSListItem_raceParticipant;
            if (li != null)
            {
                li.refresh();
            }
        }
        else
        {
            addHeader();
            addRacer(_racer);
        }
    }

    protected void refreshRanking(List<BSRaceParticipant> _racers)
    {
        // Create clean list of items
        List<RectTransform> content = new List<RectTransform>();

        // Rider status
        if (__raceStatus != null)
        {
            content.Add(__raceStatus.GetComponent<RectTransform>());
        }

        // header
        addHeader();
        content.Add(__header.GetComponent<RectTransform>());

        // Racers
        for (int i = 0; i < _racers.Count; i++)
        {
            // Check if instance exists
            BSListItem li = findItem(_racers[i]);
            if (li == null)
            {
                li = addRacer(_racers[i]);
            }
            else
            {
                (li as BSListItem_raceParticipant).refresh();
            }
            content.Add(li.GetComponent<RectTransform>());
        }

        m_layout.reorganizeItems(content);
    }

    protected void addHeader()
    {
        // Created once per list, with the label for the current data type.
        if (__header == null)
        {
            string per = getSelectedData();
            __header = addSeparatorRankingHeader($"common_race_data_{per}") as BSListItem_raceHeader;

            if (__header != null)
            {
                __header.setOnBtnDataTypeCallback(onBtnChangeDataType);
            }
        }
    }

    protected BSListItem addRacer(BSRaceParticipant _racer)
    {
        BSListItem_raceParticipant item = addItem(_racer, "list_item_race_participant") as BSListItem_raceParticipant;
        item.setOnBtnDataTypeCallback(onBtnChangeDataType);
        item.setDataType(getSelectedData());
        return item;
    }

    protected void changeDataType(string _type)
    {
        if (__header != null)
        {
            __header.setLabel($"common_race_data_{_type}");
        }

        // Updates every participant row in the list and skips other kinds of item.
        for (int i = 0; i < __items.Count; i++)
        {
            BSListItem_raceParticipant li = __items[i] as BSListItem_raceParticipant;
            if (li != null)
            {
                li.setDataType(_type);
            }
        }
    }

    protected void initConnectionForm_rMonitor(string _ip, int _port)
    {
        m_formRMonitor.SetActive(true);
        m_formTrackside.SetActive(false);
        m_formIp.setValue(_ip);
        m_formPort.setValue(_port.ToString());
        setConnectionStatus(BSReader.ConnectionStatus.offline);
    }

    protected void initConnectionForm_trackside(string _path)
    {
        m_formRMonitor.SetActive(false);
        m_formTrackside.SetActive(true);
        m_formTracksidePath.setText(_path);
        setConnectionStatus(BSReader.ConnectionStatus.offline);
    }

    protected void setConnectionStatus(BSReader.ConnectionStatus _status)
    {
        if (m_status == null)
        {
            return;
        }

        // Online and connecting count as connected. Only then is the disconnect button shown and
        // the timing system dropdown disabled, so the system cannot change while a reader runs.
        string bgColor = "connection_offline";
        string txtKey = "common_connection_status_offline";
        bool offline = true;
        if (_status == BSReader.ConnectionStatus.online)
        {
            bgColor = "connection_online";
            txtKey = "common_connection_status_online";
            offline = false;
        }
        else if (_status == BSReader.ConnectionStatus.connecting)
        {
            bgColor = "connection_connecting";
            txtKey = "common_connection_status_connecting";
            offline = false;
        }

        m_status.setText(txtKey);
        m_status.changeColor(bgColor);

        m_btnConnect.SetActive(offline);
        m_btnDisconnect.SetActive(!offline);

        m_selectionMode.enabled = offline;
    }
}
