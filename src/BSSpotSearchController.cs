/*
 * Searches surf spots and returns the chosen one. The parameters supply an optional top bar title,
 * a callback function and a fallback screen; all three are stored and written back to history. The
 * list reloads from the search field: an empty field gives an empty list without any request,
 * otherwise the app searches by that text. A clicked spot goes to the callback if one was given,
 * or else opens the callback screen with the spot under the key spot.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSSpotSearchController : BSAppScreenPageListCtrl
{
    public const string PARAM_TITLE = "title";
    public const string PARAM_CALLBACK = "callback";            // Screen to open on 'Ok'
    public const string PARAM_CALLBACK_FUNC = "callback_func";  // Function to execute on 'Ok'

    protected Action<ISSurfAtlasSpot> __callback = null;
    protected string __topBarTitle = "";
    protected string __callbackScreen = "";

    public BSSpotSearchController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }
    protected BSSpotSearchView getView()
    {
        return __view as BSSpotSearchView;
    }

    public override string getScreenCode()
    {
        return "page_spot_search";
    }

    public override string getTopbarTitle()
    {
        // An empty or missing title keeps the base class's title.
        if (string.IsNullOrEmpty(__topBarTitle) == false)
        {
            return __topBarTitle;
        }

        return base.getTopbarTitle();
    }

    //--------------------------------------------------------------------------
    // PARAMS
    protected void initFromParams(Dictionary<string, object> _params)
    {
        // A value of any type other than Action<ISSurfAtlasSpot> reads as null, which sends clicks
        // to the callback screen instead.
        Action<ISSurfAtlasSpot> callback = _params.ContainsKey(PARAM_CALLBACK_FUNC) ? _params[PARAM_CALLBACK_FUNC] as Action<ISSurfAtlasSpot> : null;
        string callbackScreen = _params.ContainsKey(PARAM_CALLBACK) ? _params[PARAM_CALLBACK] as string : "";
        string title = _params.ContainsKey(PARAM_TITLE) ? _params[PARAM_TITLE] as string : "";

        updateParams(callback, callbackScreen, title);
    }

    protected void updateHistoryParams()
    {
        // The delegate itself is stored in the history entry alongside the strings.
        getUICtrl().updateCurrentScreenParamsValue(PARAM_CALLBACK_FUNC, __callback);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_CALLBACK, __callbackScreen);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_TITLE, __topBarTitle);
    }

    protected void updateParams(Action<ISSurfAtlasSpot> _callbackFunc, string _callback, string _title)
    {
        __callback = _callbackFunc;
        __callbackScreen = _callback;
        __topBarTitle = _title;

        updateHistoryParams();
    }

    //--------------------------------------------------------------------------
    // OPEN
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initFromParams(_params);
        initHeaders();

        getView().open();

        __app.onScreenOpened(getScreenCode());

        reloadContent(_fromReload);
    }

    //--------------------------------------------------------------------------
    // RELOAD
    protected override void reloadContentRaw(bool _manualReload = false)
    {
        string search = getView().getSearchValue();
        // An empty or null search completes the reload immediately with an empty list.
        if (string.IsNullOrEmpty(search))
        {
            // no search by default for now
            reloadContent_back(new List<ISSurfAtlasSpot>());
        }
        else
        {
            getApp().spot_search(search, reloadContent_back);
        }
    }

    //--------------------------------------------------------------------------
    public void onItemClicked(BSSpot _item)
    {
        // The callback takes priority; the screen is used only when no callback was passed.
        if (__callback != null)
        {
            __callback(_item.getSpot());
        }
        else
        {
            Dictionary<string, object> parameters = new Dictionary<string, object>();
            parameters.Add("spot", _item.getSpot());
            getUICtrl().showScreen(__callbackScreen, parameters, true, false, false, false, true);
        }
    }
}
