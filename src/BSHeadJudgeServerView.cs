/*
 * Displays the devices connected to the head judge server in two panels: a list panel with one
 * clickable item per client and per judge connection, and a device panel of status lights. The
 * controller feeds it connection lists through addClients, addJudges and updateStatus, and a
 * clicked item is passed back to the controller with the connection it was built from. The add
 * methods rebuild their list from scratch, while updateStatus recomputes every light from the
 * given list on each call. Only one of the two panels is shown at a time, switched by the view
 * buttons.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Class describing the head judge page listing the connected judging devices
/// </summary>
public class BSHeadJudgeServerView : BSAppScreenPageView {

    /// <summary>
    /// Color names passed to setColor: every light starts each updateStatus pass as COLOR_OFFLINE,
    /// and active connections switch theirs to COLOR_ONLINE or, when the app version differs,
    /// COLOR_WRONG_VERSION.
    /// </summary>
    public const string COLOR_ONLINE = "status_running";
    public const string COLOR_OFFLINE = "status_timer_over";
    public const string COLOR_WRONG_VERSION = "status_paused";

    public GameObject m_listView;
    public GameObject m_deviceView;
    public ISUIVerticalLayout m_clientList;
    public ISUIVerticalLayout m_judgeList;
    /// <summary>
    /// Indexed by the connection's getJudgeIndex(); a connection whose index falls outside this
    /// array lights nothing.
    /// </summary>
    public BSImgStatus[] m_statusJudges;
    public BSImgStatus m_statusPbp;
    public BSImgStatus m_statusPriority;
    public BSImgStatus m_statusPriorityLED;
    public BSImgStatus m_statusAnnouncer;
    public BSImgStatus m_statusGFX;
    /// <summary>
    /// Replay lights are also indexed by judge index, with the same bounds check as m_statusJudges.
    /// </summary>
    public BSImgStatus[] m_statusReplayRecorder;
    public BSImgStatus[] m_statusReplayOperator;
    public BSText m_info;

    protected List<BSJudgingNetworkConnection> __clients = new List<BSJudgingNetworkConnection>();
    protected List<BSJudgingNetworkConnection> __judges = new List<BSJudgingNetworkConnection>();
    /// <summary>
    /// Judge list items in the order they were added; cleared together with the judge layout in
    /// resetJudges.
    /// </summary>
    protected List<BSListItem_networkJudge> __judgesItems = new List<BSListItem_networkJudge>();

    protected BSHeadJudgeServerController getCtrl() {
        return __ctrl as BSHeadJudgeServerController;
    }

    protected override void cleanUp() {
        resetClients();
        resetJudges();
    }

    protected void resetClients() {
        m_clientList.emptyLayout(true);
        __clients.Clear();
    }

    protected void resetJudges() {
        m_judgeList.emptyLayout(true);
        __judgesItems.Clear();
        __judges.Clear();
    }

    public void open() {
        showScreen();
    }

    public void addNetworkClient(BSJudgingNetworkConnection _client) {
        // Creates the item under the client list; if creation returns null, nothing is added and
        // no click handler exists.
        GameObject obj = __uiCtrl.createGameObject("list_item_network_client", ISUIController.PrefabType.ListItem, m_clientList.gameObject);
        if (obj != null) {
            RectTransform t = obj.GetComponent<RectTransform>();
            // Only an item with a RectTransform is placed in the vertical layout; the click wiring
            // below still runs without it.
            if (t != null) {
                m_clientList.addItem(t);
            }
            BSListItem_networkClient l = obj.GetComponent<BSListItem_networkClient>();
            if (l != null) {
                l.setItem(_client);
                // The lambda captures _client, so each item reports its own connection when
                // clicked, not the last one added.
                l.onClick.AddListener(() => {
                    onClientClicked(_client);
                });
            }
        }
    }

    public void onClientClicked(BSJudgingNetworkConnection _judge) {
        getCtrl().onClientClicked(_judge);
    }

    public void addNetworkJudge(BSJudgingNetworkConnection _judge) {
        GameObject obj = __uiCtrl.createGameObject("list_item_network_judge", ISUIController.PrefabType.ListItem, m_judgeList.gameObject);
        if (obj != null) {
            RectTransform t = obj.GetComponent<RectTransform>();
            if (t != null) {
                m_judgeList.addItem(t);
            }
            BSListItem_networkJudge l = obj.GetComponent<BSListItem_networkJudge>();
            if (l != null) {
                l.setItem(_judge);
                l.onClick.AddListener(() => {
                    onJudgeClicked(_judge);
                });
                __judgesItems.Add(l);
            }
        }
    }

    /// <summary>
    /// Resets first, so each call replaces the judge list rather than appending; null entries are
    /// skipped. Example: [A, null, B] yields two items, A then B.
    /// </summary>
    public void addJudges(List<BSJudgingNetworkConnection> _list) {
        resetJudges();
        for (int i = 0; i < _list.Count; i++) {
            if (_list[i] != null) {
                addNetworkJudge(_list[i]);
            }
        }
    }

    public void addClients(List<BSJudgingNetworkConnection> _list) {
        resetClients();
        for (int i = 0; i < _list.Count; i++) {
            if (_list[i] != null) {
                addNetworkClient(_list[i]);
            }
        }
    }

    public void updateStatus(List<BSJudgingNetworkConnection> _list) {
        // All lights are set offline first, so a device that is missing from _list, inactive or of
        // an unhandled type stays offline after this call.
        for (int k = 0; k < m_statusJudges.Length; k++) {
            m_statusJudges[k].setColor(COLOR_OFFLINE);
        }
        m_statusPbp.setColor(COLOR_OFFLINE);
        m_statusPriority.setColor(COLOR_OFFLINE);
        m_statusPriorityLED.setColor(COLOR_OFFLINE);
        m_statusAnnouncer.setColor(COLOR_OFFLINE);
        m_statusGFX.setColor(COLOR_OFFLINE);
        for (int k = 0; k < m_statusReplayRecorder.Length; k++) {
            m_statusReplayRecorder[k].setColor(COLOR_OFFLINE);
        }
        for (int k = 0; k < m_statusReplayOperator.Length; k++) {
            m_statusReplayOperator[k].setColor(COLOR_OFFLINE);
        }
        for (int i = 0; i < _list.Count; i++) {
            // Inactive connections are skipped. A connection counts as matching only when
            // getVersion() equals BSAppConfig.APP_VERSION exactly.
            if (_list[i].isActive()) {
                int type = _list[i].getType();
                int index = _list[i].getJudgeIndex();
                bool version = _list[i].getVersion() == BSAppConfig.APP_VERSION;
                if (type == BSJudgingNetworkClient.TYPE_JUDGE) {
                    // Example: with three judge lights, index 2 lights m_statusJudges[2], while
                    // index 3 or -1 changes nothing. If two active connections map to the same
                    // light, the later one in _list decides its color.
                    if (index >= 0 && index < m_statusJudges.Length) {
                        m_statusJudges[index].setColor(version ? COLOR_ONLINE : COLOR_WRONG_VERSION);
                    }
                } else if (type == BSJudgingNetworkClient.TYPE_PBP) {
                    m_statusPbp.setColor(version ? COLOR_ONLINE : COLOR_WRONG_VERSION);
                } else if (type == BSJudgingNetworkClient.TYPE_PRIORITY) {
                    m_statusPriority.setColor(version ? COLOR_ONLINE : COLOR_WRONG_VERSION);
                } else if (type == BSJudgingNetworkClient.TYPE_PRIORITY_LED) {
                    m_statusPriorityLED.setColor(version ? COLOR_ONLINE : COLOR_WRONG_VERSION);
                } else if (type == BSJudgingNetworkClient.TYPE_BEACH_COMMENTATOR) {
                    m_statusAnnouncer.setColor(version ? COLOR_ONLINE : COLOR_WRONG_VERSION);
                } else if (type == BSJudgingNetworkClient.TYPE_GFX) {
                    m_statusGFX.setColor(version ? COLOR_ONLINE : COLOR_WRONG_VERSION);
                } else if (type == BSJudgingNetworkClient.TYPE_REPLAY_CTRL) {
                    // TYPE_REPLAY_CTRL connections drive the operator lights and
                    // TYPE_REPLAY_RECORDER connections drive the recorder lights, each by judge
                    // index.
                    if (index >= 0 && index < m_statusReplayOperator.Length) {
                        m_statusReplayOperator[index].setColor(version ? COLOR_ONLINE : COLOR_WRONG_VERSION);
                    }
                } else if (type == BSJudgingNetworkClient.TYPE_REPLAY_RECORDER) {
                    if (index >=0 && index < m_statusReplayRecorder.Length) {
                        m_statusReplayRecorder[index].setColor(version ? COLOR_ONLINE : COLOR_WRONG_VERSION);
                    }
                }
            }
        }
    }

    public void onJudgeClicked(BSJudgingNetworkConnection _client) {
        getCtrl().onJudgeClicked(_client);
    }

    public void onBtnViewAdvanced() {
        // Advanced shows the list panel and hides the device panel; onBtnViewNormal does the
        // reverse, so exactly one panel is active after either call.
        m_listView.SetActive(true);
        m_deviceView.SetActive(false);
    }

    public void onBtnViewNormal() {
        m_listView.SetActive(false);
        m_deviceView.SetActive(true);
    }

    public void setInfo(int _version) {
        string str = BSAppUI.FormatVersionNumber(_version);
        m_info.setText(str, false);
    }
}
