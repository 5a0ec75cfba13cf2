/*
 * Screen controller for the judge GFX page, built on the judging action page base. Opening it
 * loads the refresh time, green colour, cached event id and AWS client from the app into the view.
 * It then forces the view to the stopped state and reports the screen as opened. saveEventId
 * writes the event id back to the app cache, so the next open pre-fills it.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSJudgeGfxController : BSOrganizerAppJudgingActionPageController
{
    public BSJudgeGfxController(BSApp _app, BSAppUI _uiCtrl)
        : base(_app, _uiCtrl)
    { }

    protected BSJudgeGfxView getView()
    {
        return __view as BSJudgeGfxView;
    }
    protected BSGFXAppUI getUICtrl()
    {
        return __uiCtrl as BSGFXAppUI;
    }
    protected BSGFXApp getApp()
    {
        return __app as BSGFXApp;
    }

    public override string getScreenCode()
    {
		return "page_judge_gfx";
    }

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initHeaders();
        getView().open();
        float refresh = getApp().getRefreshTime();
        Color green = getApp().getGreenColor();
        string sEvent = getApp().cache_getEventId();
        getView().setConfiguration(refresh, green, sEvent, getApp().getAws());

        getView().setStatus(BSGfxMgr.AdminState.stopped);

        //execute ready event
        __app.onScreenOpened(getScreenCode());
    }

    public void saveEventId(string _id)
    {
        getApp().cache_setEventId(_id);
    }
}
