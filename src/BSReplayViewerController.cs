/*
 * Page controller for the event, heat and run browser. It keeps the current event, heat and run
 * ids, asks the app for folder listings, and hands each list plus its selection to the view.
 * Opening the page builds all three lists and starts the view's periodic refresh, which calls
 * refresh so new folders and files appear while the current run keeps its highlight. Selecting an
 * event resets heat and run, and selecting a heat resets the run, so the lower lists are rebuilt
 * from the new choice.
 */
using System.Collections.Generic;

using UnityEngine;
using UnityEngine.Events;



public class BSReplayViewerController : BSAppReplayViewerPageCtrl
{
    /// <summary>
    /// An empty string means nothing is selected. The refresh methods then fall back to the first
    /// event and the first heat listed.
    /// </summary>
    protected string __currentEvent = "";
    protected string __currentHeat = "";
    protected string __currentRun = "";
    protected string __currentFavorite = "";

    public BSReplayViewerController(BSReplayViewerApp _app, BSReplayViewerAppUI _uiCtrl)
        : base(_app, _uiCtrl)
    {

    }

    protected BSReplayViewerView getView()
    {
        return __view as BSReplayViewerView;
    }

    public override string getScreenCode()
    {
        return BSReplayViewerAppUI.SCREEN_NAME_PAGE_REPLAY_VIEWER;
    }

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        getView().showScreen();

        // The run list is built with an empty selection, so no run is highlighted right after
        // opening.
        refreshLists();

        // From here the view calls refresh about every two seconds.
        getView().startRefreshing();

        __app.onScreenOpened(getScreenCode(), "");
    }

    public void refresh()
    {
        // Passes the current run so the rebuilt run list keeps its highlight. Events and heats
        // keep theirs through the current fields.
        refreshLists(__currentRun);
    }

    protected void refreshLists(string _run="")
    {
        refreshLists_events();
        refreshLists_heats();
        refreshLists_runs(_run);
    }

    protected void refreshLists_events()
    {
        List<string> _events = getApp().getEvents();


        if (string.IsNullOrEmpty(__currentEvent) && _events.Count > 0)
        {
            __currentEvent = _events[0];
        }

        getView().refreshEvents(_events, __currentEvent);
    }

    protected void refreshLists_heats(bool _restoreScroll=true)
    {
        Dictionary<string, string> _heats = getApp().getHeatsForEvent(__currentEvent);

        // The first entry enumerated from the dictionary becomes the default heat; the loop stops
        // after one pass.
        if (string.IsNullOrEmpty(__currentHeat) && _heats.Count > 0)
        {
            foreach(KeyValuePair<string,string> kvp in _heats)
            {
                __currentHeat = kvp.Key;
                break;
            }
        }

        getView().refreshHeats(_heats, __currentHeat, _restoreScroll);
    }

    protected void refreshLists_runs(string _selection="", bool _restoreScroll=true)
    {
        List<string> _runs = getApp().getRunsForHeat(__currentEvent, __currentHeat);

        // The selection overwrites the current run, so a call with the default empty string clears
        // it.
        __currentRun = _selection;

        getView().refreshRuns(_runs, __currentRun, _restoreScroll);
    }

    public void onEventSelected(string _id)
    {
        // Picking the event that is already current does nothing, which keeps the heat and run
        // chosen within it.
        if (_id == __currentEvent)
        {
            return;
        }
        
        // Heat and run are cleared so refreshLists_heats falls back to the first heat of the new
        // event. Both lists are rebuilt without restoring their scroll.
        __currentEvent = _id;

        __currentHeat = "";
        __currentRun = "";

        refreshLists_heats(false);

        refreshLists_runs("", false);
    }

    public void onHeatSelected(string _id)
    {
        if (_id == __currentHeat)
        {
            return;
        }

        __currentHeat = _id;

        __currentRun = "";

        // Only moves the highlight between existing rows; the heat list itself is not rebuilt.
        getView().selectHeat(__currentHeat);

        refreshLists_runs("", false);
    }

    /// <summary>
    /// There is no check against the current run, so clicking the selected run opens its video
    /// again. The config's load-first flag is passed to the player.
    /// </summary>
    public void onRunSelected(string _id)
    {
        bool _loadFirst = getApp().getLoadFirst();

        __currentRun = _id;
        getView().selectRun(__currentRun);

        string _path = getApp().getPathToRunVideo(__currentEvent, __currentHeat, __currentRun);

        getView().playVideo(_path, _loadFirst);
    }

}
