/*
 * UI root of the live streaming app. It builds the BSLiveStreamingApp, registers its page
 * controller and routes page requests to that page.
 */
using System.Collections.Generic;

public class BSLiveStreamingAppUI : BSAdminAppUI
{
    public const string SCREEN_NAME_PAGE_LIVE_STREAMING = "page_live_streaming";

    protected override string getAppType()
    {
        return APP_TYPE_LIVESTREAMING;
    }
    
    protected override ISApplication createApplication()
    {
        BSLiveStreamingApp _app = new BSLiveStreamingApp();
        _app.setUIController(this);
        _app.init();
        return _app;
    }

    protected override void createScreenControllers()
    {
        base.createScreenControllers();
        addScreenController(new BSLiveStreamingController(getApp(), this));
    }

    public BSLiveStreamingApp getApp()
    {
        return __app as BSLiveStreamingApp;
    }
    
    public void showPage_liveStreaming(Dictionary<string, object> _params = null) {
        showScreen(SCREEN_NAME_PAGE_LIVE_STREAMING, _params);
    }

    /// <summary>
    /// Any judging page request, whatever its type, opens the live streaming page with the same
    /// parameters.
    /// </summary>
    public override void showPageJudging(int _type, Dictionary<string, object> _params)
    {
        showPage_liveStreaming(_params);
    }
}
