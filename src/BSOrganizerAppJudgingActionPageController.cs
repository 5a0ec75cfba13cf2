using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// class used to manage RIDERS JUDGING from HEAD JUDGE (screenshot and input)
/// this is the COMMON part of multiple screens
/// </summary>
public abstract class BSOrganizerAppJudgingActionPageController : BSOrganizerAppJudgingPageController
{
    /// <summary>
    /// Operator screens follow the heats opened by the head judge and keep one scoring widget for
    /// each.
    /// </summary>
    public BSOrganizerAppJudgingActionPageController(BSApp _app,
       BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    //get the view
    protected BSOrganizerAppJudgingActionPageView getView()
    {
        return __view as BSOrganizerAppJudgingActionPageView;
    }

    /// <summary>
    /// The view is opened before the client is set so the server status widget exists when it gets
    /// it.
    /// </summary>
    protected virtual void openView()
    {
        initHeaders("");

        //open the view
        BSOrganizerAppJudgingActionPageView view = getView();
        view.open();
        view.setClient(getJudge());

        __app.onScreenOpened(getScreenCode());
    }

    //call the server to reload the heat (_params['scoring'] is not NULL when a round/heat has changed)
    public virtual void tryReloadHeat(Dictionary<string, object> _params = null)
    {
        if (_params == null)
        {
            _params = __lastParams;
        }
        else if (!_params.ContainsKey("scoring"))
        {
            _params = __lastParams;
        }

        onMsgHeatSet(_params);
    }

    protected void setUpNetworkCallbacks()
    {
        // Callbacks are only registered once the view exists, since the handlers drive it.
        if (isViewInit())
        {
            addJudgeCallback("server_heat_set", onMsgHeatSet);
            addJudgeCallback("server_stop", onMsgStop);
            addJudgeCallback("server_new_event", onMsgNewEvent);
            addJudgeCallback("server_judge_off", onMsgOff);

            addJudgeCallback("server_recording_start", onMsgRecordingStart);
            addJudgeCallback("server_recording_stop", onMsgRecordingStop);
        }
    }

    public virtual void onMsgRecordingStart(Dictionary<string, object> _params)
    {
        
    }

    public virtual void onMsgRecordingStop(Dictionary<string, object> _params)
    {
        
    }

    public virtual void onMsgOff(Dictionary<string, object> _params)
    {
        getUICtrl().showPage_judgeClientFromJudging();
    }

    public virtual void onMsgNewEvent(Dictionary<string, object> _params)
    {
        // Expects an "event" key; a missing key throws, while a value of the wrong type is
        // ignored.
        BSEventMgtFeedEvent feed = _params["event"] as BSEventMgtFeedEvent;
        if (feed != null)
        {
            List<BSAdminAppScoringWidget> widgets = getScoringWidgets();

            for (int i = 0; i < widgets.Count; ++i)
            {
                widgets[i].onMsgNewEvent(feed);
            }
        }
    }

    protected virtual bool isJudge()
    {
        return false;
    }

    /*
	 * Change the content of the number of heats opened
	 * 
	 * _params : 
	 * - scoring : BSEventMgtHeat
	 */
    public virtual void onMsgHeatSet(Dictionary<string, object> _params)
    {
        if (_params == null)
        {
            return;
        }

        if (!_params.ContainsKey("scoring"))
        {
            return;
        }

        // Stored before updating so tryReloadHeat and the heat lookups can replay the latest
        // state.
        __lastParams = _params;

        //update timer textfield
        getApp().refreshUIConfigFromParams(_params, isJudge());

        //manage all scores views
        List<Dictionary<string, object>> scorings = _params["scoring"] as List<Dictionary<string, object>>;

        for (int i = 0; i < scorings.Count; ++i)
        {
            setScoringOperator(i, scorings[i]);
        }

        //remove the extra items
        getView().removeExtraScoringWidgetsAfterIndex(scorings.Count);
    }

    /*
	 * From the last parameters, give all the HEATS SCORING OPENED
	 */
    protected List<Dictionary<string, object>> getHeatsOpened()
    {
        if (__lastParams == null)
        {
            return null;
        }

        if (!__lastParams.ContainsKey("scoring"))
        {
            return null;
        }

        return __lastParams["scoring"] as List<Dictionary<string, object>>;
    }

    /*
	 * From the last parameters, give all the scoring params with _heatId, and returns null when not found
	 */
    protected Dictionary<string, object> findHeatInParams(string _heatId)
    {
        List<Dictionary<string, object>> opened = getHeatsOpened();
        if (opened == null)
        {
            return null;
        }
        for (int i = 0; i < opened.Count; ++i)
        {
            if (opened[i].ContainsKey("heat"))
            {
                BSEventMgtHeat heat = opened[i]["heat"] as BSEventMgtHeat;
                if (heat != null && heat.getId() == _heatId)
                {
                    return opened[i];
                }
            }
        }

        return null;
    }

    //Open the scoring pannel of that heat operator mode for this Juge
    protected void setScoringOperator(int _index, Dictionary<string, object> _params)
    {
        //info
        string sDivision = _params["division_name"] as string;
        string sRound = _params["round_id"] as string;
        string sRoundName = _params["round_name"] as string;
        BSEventMgtHeat heat = _params["heat"] as BSEventMgtHeat;

        //talk to view
        BSAdminAppScoringWidget widget = getScoringWidgetAtIndex(_index);
        if(widget == null)
        {
            //create a widget first
            bool inverse = heat != null ? heat.inverseRunParticipants() : false;
            getView().createScoringWidgets(inverse);

            widget = getScoringWidgetAtIndex(_index);
        }

        if (widget != null)
        {
            widget.getScoring().setIdEvent(_params["event_id"] as string);
            widget.setHeat(sDivision,
                sRound,
                sRoundName,
                heat
                );
        }
    }

    //get all the current scoring widgets
    protected List<BSAdminAppScoringWidget> getScoringWidgets()
    {
        return getView().getScoringWidgets();
    }

    //get the scoring widget by index
    protected BSAdminAppScoringWidget getScoringWidgetAtIndex(int _index)
    {
        return getView().getScoringWidgetAtIndex(_index);
    }

    //get the scoring widget by id
    protected BSAdminAppScoringWidget getScoringWidget(string _heatId = "")
    {
        if (!isViewInit())
        {
            return null;
        }

        List<BSAdminAppScoringWidget> widgets = getView().getScoringWidgets();

        if (!ISString.IsEmpty(_heatId))
        {
            for (int i = 0; i < widgets.Count; ++i)
            {
                // Widgets are matched on their scoring's heat id, so each widget must have a
                // scoring.
                if (widgets[i].getScoring().getIdHeat() == _heatId)
                {
                    return widgets[i];
                }
            }
        }
        else if (widgets.Count > 0)
        {
            return widgets[0];
        }

        return null;
    }

    protected BSAdminAppScoringCtrl getScoring(string _heatId)
    {
        // Returns null when the matching widget is not an operator widget.
        BSAdminAppScoringWidget_operator widget = getScoringWidget(_heatId) as BSAdminAppScoringWidget_operator;

        if (widget != null)
        {
            return widget.getScoring();
        }

        return null;
    }
}
