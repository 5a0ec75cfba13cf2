using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Bottom base class to manage the judging named ORGANISER (all server related things)
/// Add here any functions related to the headjudge that can be called by any screen in the organiser application
/// </summary>
public abstract class BSOrganizerAppJudgingPageController : BSAppScreenPageCtrl
{
    protected Dictionary<string, System.Action<Dictionary<string, object>>> __clientCallbacks = new Dictionary<string, System.Action<Dictionary<string, object>>>();
    protected Dictionary<string, System.Action<Dictionary<string, object>>> __serverCallbacks = new Dictionary<string, System.Action<Dictionary<string, object>>>();

    public BSOrganizerAppJudgingPageController(BSApp _app,
    BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    //get the ui controller
    protected BSAdminAppUI getUICtrl()
    {
        return __uiCtrl as BSAdminAppUI;
    }

    //get the app to get data
    protected BSAdminApp getApp()
    {
        return __app as BSAdminApp;
    }

    //override base class to remove the callbacks if exist
    protected override void cleanUp()
    {
        //remove head judge callback
        BSJudgingNetworkServer server = getHeadJudge();
        if (server != null)
        {
            server.removeCallbacks(__serverCallbacks);
        }
        __serverCallbacks.Clear();

        //remove judge callback
        BSJudgingNetworkClient client = getJudge();
        if (client != null)
        {
            client.removeCallbacks(__clientCallbacks);
        }
        __clientCallbacks.Clear();
    }

    /// <summary>
    /// The callback is remembered even when there is no head judge yet, so cleanUp always has the
    /// full list.
    /// </summary>
    protected void addHeadJudgeCallback(string _event, System.Action<Dictionary<string, object>> _callback)
    {
        if (getHeadJudge() != null)
        {
            getHeadJudge().addCallback(_event, _callback);
        }

        if (!__serverCallbacks.ContainsKey(_event))
        {
            __serverCallbacks.Add(_event, _callback);
        }
        else
        {
            __serverCallbacks[_event] = _callback;
        }
    }

    /// <summary>
    /// Unlike the head judge version, a callback is only remembered when a judge client exists.
    /// </summary>
    protected void addJudgeCallback(string _event, System.Action<Dictionary<string, object>> _callback)
    {
        if (getJudge() != null)
        {
            getJudge().addCallback(_event, _callback);

            if (!__clientCallbacks.ContainsKey(_event))
            {
                __clientCallbacks.Add(_event, _callback);
            }
            else
            {
                __clientCallbacks[_event] = _callback;
            }
        }
    }

    //get the mgr referencing server and client
    protected BSJudgingNetworkMgr getMgr()
    {
        return getApp().getJudgingMgr();
    }

    //get the server to ask something
    public BSJudgingNetworkServer getHeadJudge()
    {
        if (getMgr() != null)
        {
            return getMgr().getHeadJudge();
        }

        return null;
    }

    protected BSJudgingNetworkClient getJudge()
    {
        if (getMgr() != null)
        {
            return getMgr().getJudge();
        }

        return null;
    }

    /*
	 * Stop callback from the head judge
	 * Show a popup then go back to the previous screen
	 * 
	 * _params : 
	 */
    public virtual void onMsgStop(Dictionary<string, object> _params)
    {
        //show a popup
        getUICtrl().popupInformation("judge_scoring_headjudge_stop_title", "judge_scoring_headjudge_stop_content",
            () =>
            {
                //close if still here
                getUICtrl().gotoPreviousScreen("");
            });
    }
}
