/*
 * Lists admin events or tours, depending on the __findTour flag, filtered as live, finished or
 * test. openRaw reads the filter and flag from the screen params and writes them back into the
 * history params and the view's filter buttons. reloadContent then asks the app for the matching
 * list, processItems sorts it, and afterReload adds an "add new" separator button. Clicking an
 * item opens the event or tour admin page, and a filter change goes through updateParams before
 * reloading.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSAdminEventsController : BSAdminAppScreenPageListCtrl
{
    /// <summary>
    /// Filter codes sent with the app's list request and matched against the view's filter buttons.
    /// </summary>
    public const string FILTER_LIVE = "live";
    public const string FILTER_FINISHED = "finished";
    public const string FILTER_TEST = "test";

    /// <summary>
    /// Keys in the screen params dictionary, read on open and written back so that history restores
    /// the same filter and mode.
    /// </summary>
    public const string PARAM_FILTER = "filter";
    public const string PARAM_TOUR = "tour";

    public BSAdminEventsController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    public override string getScreenCode()
    {
        return "page_admin_event_list";
    }

    //get the view
    protected BSAdminEventsView getView()
    {
        return __view as BSAdminEventsView;
    }

    #region TOUR

    /// <summary>
    /// When true, the screen loads and opens tours instead of events; a subclass may set it in its
    /// constructor.
    /// </summary>
    protected bool __findTour = false;
    #endregion

    #region PARAMS

    protected void initFromParams(Dictionary<string, object> _params)
    {
        // A missing key keeps the current value, so reopening without params keeps the previous
        // filter and mode. The tour value must be a boxed bool, or the cast throws.
        string filter = _params.ContainsKey(PARAM_FILTER) ? _params[PARAM_FILTER] as string : __filter;
        bool tour = _params.ContainsKey(PARAM_TOUR) ? (bool)_params[PARAM_TOUR] : __findTour;

        updateParams(filter, tour);
    }

    protected void updateHistoryParams()
    {
        getUICtrl().updateCurrentScreenParamsValue(PARAM_FILTER, __filter);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_TOUR, __findTour);
    }

    #endregion

    #region FILTER

    protected string __filter = FILTER_LIVE;

    /// <summary>
    /// Sets the state, highlights the matching filter button and stores both values in the history
    /// params; the caller reloads the content afterwards.
    /// </summary>
    protected void updateParams(string _filter, bool _findTour)
    {
        __filter = _filter;
        __findTour = _findTour;

        BSAdminEventsView view = getView();
        view.selectFilter(__filter);

        updateHistoryParams();
    }

    #endregion

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        // Params are read first so that reloadContent below uses the restored filter and mode.
        initFromParams(_params);

        initHeaders("");
        getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.Add, addNewEvent);
        
        BSAdminEventsView view = getView();
        view.open();

        __app.onScreenOpened(getScreenCode());

        reloadContent();
    }

    protected override void reloadContentRaw(bool _manualReload = false)
    {
        // Both branches pass the same generic callback, typed to the kind of object being loaded.
        if (__findTour)
        {
            getApp().admin_getListOfTours(reloadContent_back<BSTour>, __filter, false);
        }
        else
        {
            getApp().admin_getListOfEvents(reloadContent_back<BSEvent>, __filter, false);
        }
    }

    protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
    {
        if (!__findTour)
        {
            getUICtrl().showPage_event_admin(true, _item.getId());
        }
        else
        {
            getUICtrl().showPage_tour_admin(true, _item.getId());
        }
    }

    public void changeFilter(string _filter)
    {
        updateParams(_filter, __findTour);
        reloadContent();
    }

    /// <summary>
    /// Sorts in place with BSOrganizationEvent's comparison, so both events and tours go through
    /// that type; the same list instance is returned.
    /// </summary>
    protected override List<T> processItems<T>(List<T> _items)
    {
        //sort the items
        _items.Sort((T a, T b) =>
        {
            return (a as BSOrganizationEvent).CompareTo(b as BSOrganizationEvent);
        });

        return _items;
    }

    protected override void afterReload<T>(List<T> _items)
    {
        string labelId = __findTour ? "admin_event_list_add_new_label_tour" : "admin_event_list_add_new_label";

        //add separator button ADD NEW EVENT
        getView().addSeparatorButton(labelId, "admin_event_list_add_new_button",
            addNewEvent, true, true, null, true, "list_separator_button");
    }

    public void addNewEvent()
    {
        // Passes the tour mode and whether the test filter is the active one.
        getUICtrl().showPage_event_add(__findTour, __filter == FILTER_TEST);
    }
    
}
