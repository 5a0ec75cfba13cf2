/*
 * UI controller for the graphics app. It creates and initialises a BSGFXApp bound to itself, adds
 * the judge graphics screen controller after the base ones, and routes every judging page request,
 * whatever its type, to the single judge graphics page.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSGFXAppUI : BSAdminAppUI {

    public const string SCREEN_NAME_PAGE_JUDGE_GFX        = "page_judge_gfx";

    protected override string getAppType() {
        return APP_TYPE_GFX;
    }

    protected override ISApplication createApplication() {
        BSGFXApp app = new BSGFXApp();
        app.setUIController(this);
        app.init();
        return app;
    }

    protected override void createScreenControllers() {
        base.createScreenControllers();
        
        addScreenController(new BSJudgeGfxController(getApp(), this));
    }

    public BSGFXApp getApp() {
        return __app as BSGFXApp;
    }

    public void showPage_judgeGfx(Dictionary<string, object> _params = null) {
        showScreen(SCREEN_NAME_PAGE_JUDGE_GFX, _params, true, false, false, false, true);
    }

    public override void showPageJudging(int _type, Dictionary<string, object> _params) {
        showPage_judgeGfx(_params);
    }
}
