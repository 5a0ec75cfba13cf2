/*
 * Page view with an event dropdown, heat and run list layouts, and a video player. It rebuilds the
 * lists from data the controller supplies, restoring each list's scroll position when asked. It
 * forwards dropdown changes and row clicks back to the controller. A self-rescheduling timer calls
 * the controller every two seconds so the listings follow the folders on disk.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.UI;
using UnityEngine.Events;



public class BSReplayViewerView : BSAppReplayViewerPageView
{
   
    public ISDropdown m_events;

    public ISUIVerticalLayout m_heats;
    public ISUIVerticalLayout m_runs;

    public BSVideoPlayer m_videoLeft;

    /// <summary>
    /// Set while refreshEvents sets the dropdown from code. onEventClicked ignores calls during
    /// that window, so a programmatic selection is not handled as a user choice.
    /// </summary>
    protected bool __manualSelection = false;

    /// <summary>
    /// Rows currently in each layout. These lists are cleared with the layout on every rebuild, so
    /// selectHeat and selectRun touch only live rows.
    /// </summary>
    protected List<BSListItem_heatFolder> __heats = new List<BSListItem_heatFolder>();
    protected List<BSListItem_runVideo> __runs = new List<BSListItem_runVideo>();

    protected BSReplayViewerController getCtrl()
    {
        return __ctrl as BSReplayViewerController;
    }

    public void startRefreshing()
    {
        // MonoBehaviour.Invoke looks the method up by name, so this string must match the refresh
        // method.
        Invoke("refresh", 2);
    }

    public void refresh()
    {
        getCtrl().refresh();
        // Rescheduling after each refresh repeats the cycle every two seconds.
        startRefreshing();
    }

    public void refreshEvents(List<string> _events, string _selection)
    {
        m_events.initOptions(_events, false);
        __manualSelection = true;
        m_events.setValue(_selection);
        __manualSelection = false;
    }

    public void refreshHeats(Dictionary<string,string> _heats, string _selection, bool _restoreScroll=true)
    {
        // Read before the layout is emptied, so the old position can be restored once the rows are
        // rebuilt.
        float _scrollValue = m_heats.getScrollValue(false);

        __heats.Clear();
        m_heats.emptyLayout(true);

        foreach(KeyValuePair<string,string> kvp in _heats)
        {
            addHeat(kvp.Key, kvp.Value);
        }

        // Highlighting runs after all rows exist, so the selected heat is found among the new
        // items.
        selectHeat(_selection);

        if(_restoreScroll)
        {
            m_heats.setScrollValue(_scrollValue);
        }

    }

    public void selectHeat(string _id)
    {
        for (int _i = 0; _i < __heats.Count; _i++)
        {
            __heats[_i].setActive(_id);

        }
    }

    protected void addHeat(string _id, string _name)
    {
        GameObject _go = createNewItem(BSListItem_heatFolder.PREFAB_NAME,
                                       ISUIController.PrefabType.ListItem,
                                       m_heats);

        if (_go != null)
        {
            BSListItem_heatFolder _item = _go.GetComponent<BSListItem_heatFolder>();
            // Rows whose prefab lacks a BSListItem_heatFolder component are not tracked and get no
            // click handler.
            if (_item != null)
            {
                _item.init(_id, _name);
                // The lambda captures this call's _id, so each row reports its own heat id.
                _item.onClick.AddListener(() => onHeatClicked(_id));
                __heats.Add(_item);
            }
        }
    }

    public void onHeatClicked(string _id)
    {
        getCtrl().onHeatSelected(_id);
    }

    public void refreshRuns(List<string> _runs, string _selection, bool _restoreScroll = true)
    {
        float _scrollValue = m_runs.getScrollValue(false);

        __runs.Clear();
        m_runs.emptyLayout(true);

        for (int _i = 0; _i < _runs.Count; _i++)
        {
            addRun(_runs[_i]);
        }

        // Same order as refreshHeats: rebuild all rows, highlight the selection, then restore
        // scroll if requested.
        selectRun(_selection);

        if (_restoreScroll)
        {
            m_runs.setScrollValue(_scrollValue);
        }

    }

    public void selectRun(string _id)
    {
        for (int _i = 0; _i < __runs.Count; _i++)
        {
            __runs[_i].setActive(_id);

        }
    }

    protected void addRun(string _id)
    {
        GameObject _go = createNewItem(BSListItem_runVideo.PREFAB_NAME,
                                       ISUIController.PrefabType.ListItem,
                                       m_runs);

        if (_go != null)
        {
            BSListItem_runVideo _item = _go.GetComponent<BSListItem_runVideo>();
            if (_item != null)
            {
                _item.init(_id);
                _item.onClick.AddListener(() => onRunClicked(_id));
                __runs.Add(_item);
            }
        }
    }

    public void onRunClicked(string _id)
    {
        getCtrl().onRunSelected(_id);
    }

    /// <summary>
    /// Reads the selected event back from the dropdown and forwards it, unless the change came from
    /// refreshEvents.
    /// </summary>
    public void onEventClicked(int _index)
    {
        if(!__manualSelection)
        {
            getCtrl().onEventSelected(m_events.getValue());
        }
    }

    public void playVideo(string _path, bool _loadFirst)
    {
        // Playback always goes to m_videoLeft, with the load-first flag forwarded unchanged.
        m_videoLeft.openVideoFile(_path, _loadFirst);
    }

}
