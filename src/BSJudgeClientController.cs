/*
 * Runs the page where a judging device looks for the head judge server and waits for a heat. Name,
 * type and judge index come from the screen params and are written back into the current screen's
 * params, so a reload reopens with the same identity. Opening registers the server message
 * callbacks, shows the step view and starts discovery. The first server_heat_set message then
 * moves to the judging page for that type.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Class for managing the UI of the page searching for the head judge
/// </summary>
public class BSJudgeClientController : BSOrganizerAppJudgingPageController {

    public const string PARAM_NAME = "name";
    public const string PARAM_TYPE = "type";
    public const string PARAM_INDEX = "judge_index";

    protected bool __isOpening = false;

    protected string __name = "";
    protected int __type = BSJudgingNetworkClient.TYPE_JUDGE;
    protected int __judgeIndex = -1;

    public BSJudgeClientController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {
    }

    protected BSJudgeClientView getView() {
        return __view as BSJudgeClientView;
    }

    /// <summary>
    /// Get the screen code
    /// </summary>
    /// <returns></returns>
    public override string getScreenCode() {
        return "page_judge_client";
    }

    protected void initFromParams(Dictionary<string, object> _params) {
        // Missing keys default to an empty name, type 0 and index 0, not to the fields' initial
        // values.
        string name = _params.ContainsKey(PARAM_NAME) ? _params[PARAM_NAME] as string : "";
        int type = _params.ContainsKey(PARAM_TYPE) ? (int)_params[PARAM_TYPE] : 0;
        int index = _params.ContainsKey(PARAM_INDEX) ? (int)_params[PARAM_INDEX] : 0;
        updateParams(name, type, index);
    }

    protected void updateHistoryParams() {
        getUICtrl().updateCurrentScreenParamsValue(PARAM_NAME, __name);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_TYPE, __type);
        getUICtrl().updateCurrentScreenParamsValue(PARAM_INDEX, __judgeIndex);
    }

    protected void updateParams(string _name, int _type, int _index) {
        __name = _name;
        __type = _type;
        __judgeIndex = _index;
        updateHistoryParams();
    }

    /// <summary>
    /// Open the view
    /// </summary>
    /// <param name="_params"></param>
    /// <param name="_fromReload"></param>
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false) {
        // Reset on every open, so the next server_heat_set can switch pages again.
        __isOpening = false;
        initFromParams(_params);
        int jStatus =  getMgr().getStatusAsJudge();
        // If already connected, go straight to the judging page
        if (getMgr().isSameJudgeInfo(__name, __type, __judgeIndex)) {
            // Only status 3 with the same name, type and index skips the search; any other status
            // still goes through discovery below.
            if (jStatus == 3) {
                getUICtrl().showPageJudging(__type, null);
                return;
            }
        }
        initHeaders("");
        addJudgeCallback("server_heat_set", onMsgHeatSet);
        addJudgeCallback("server_stop", onMsgStop);
        refreshStatus();
        getView().open();
        initInfo();
        __app.onScreenOpened(getScreenCode());
        getMgr().discoverHeadJudge(__name, __type, __judgeIndex);
    }

    protected void initInfo() {
        string versionStr = BSAppConfig.APP_VERSION.ToString();
        // Needs at least six digits. Example: 123456 gives "1.23.45" and build "6".
        string a = versionStr.Substring(0, 1) + "." + versionStr.Substring(1, 2) + "." + versionStr.Substring(3, 2);
        string b = versionStr.Substring(5, 1);
        getView().setInfo(a, b);
    }

    public void refreshStatus() {
        int jStatus = getMgr().getStatusAsJudge();
        bool versionOk = getMgr().getJudgeVersionOk();
        getView().updateStatus(jStatus, versionOk);
    }

    public void onMsgHeatSet(Dictionary<string, object> _params) {
        // Later heat messages are ignored once a switch has started, so the judging page opens
        // once per opening of this page.
        if (__isOpening) {
            return;
        }
        __isOpening = true;
        cleanUp();
        getUICtrl().showPageJudging(__type, _params);
    }

    public void onBtnRetry() {
        startLoading();
        // Loading stays shown until the client restart calls back; discovery runs again only after
        // that.
        getMgr().resetAndRestartClient(() => {
            stopLoading();
            getMgr().discoverHeadJudge(__name, __type, __judgeIndex);
        });
    }

    public void onBtnUpdate() {
        getApp().openUpdate();
    }
}
