/*
 * Controls the replay-camera judging screen. On open it takes the app's camera index plus one,
 * shows the view with the judge client, sets status 0 and registers network callbacks. Connect
 * announces this client as "Cam N" and sets status 1. The view polls until the manager reports 3,
 * which gives status 2. Recording start and stop messages act only when their camera equals this
 * controller's. They drive the first replay-recorder widget to start, to stop and save under a
 * name built from the heat, or to discard when the heat isn't found.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSJudgeReplayController : BSOrganizerAppJudgingActionPageController
{
    ////////////////////	PROTECTED MEMBERS

    protected int __status;
    /// <summary>
    /// One-based camera number. With no scene parameter the app's camera is 1, so this becomes 2
    /// and the judge name is "Cam 2".
    /// </summary>
    protected int __camera = 1;

    ////////////////////	FUNCTIONS
    
    public BSJudgeReplayController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {
    }

    ////////////////////	PROTECTED GETTERS

    protected BSJudgeReplayView getView()
    { return __view as BSJudgeReplayView; }

    protected BSReplayAdminApp getApp()
    { return __app as BSReplayAdminApp; }

    protected BSReplayAdminUI getUICtrl()
    { return __uiCtrl as BSReplayAdminUI; }

    ////////////////////	PUBLIC FUNCTIONS

    public override string getScreenCode() { return BSReplayAdminUI.SCREEN_NAME_PAGE_JUDGE_REPLAY; }

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        __camera = getApp().getCamera() + 1;

        openView();

        setStatus(0);
        
        setUpNetworkCallbacks();
    }

    protected override void openView()
    {
        initHeaders("");
        getView().open();
        getView().setClient(getJudge());
        __app.onScreenOpened(getScreenCode());
    }

    public int getCameraIndex()
    { return __camera; }

    protected void setStatus(int _status)
    {
        __status = _status;
        getView().changeStatus(__status);
    }

    public void refreshConnectingStatus()
    {
        int s = getMgr().getStatusAsJudge();

        getView().updateConnectingStatus(s);

        if (s == 3)
            setStatus(2);
    }

    public void onBtnConnect()
    {
        string name = "Cam " + __camera.ToString();
        // The discovery call gets the app's own index back (__camera - 1), while the name shows
        // the one-based number.
        getMgr().discoverHeadJudge(name, 7, __camera - 1);

        setStatus(1);
    }

    public override void onMsgRecordingStart(Dictionary<string, object> _params)
    {
		// The message's "camera" entry is unboxed as int, so it must hold a boxed int; messages
		// for other cameras are ignored.
		if((int)_params["camera"] == __camera)
        {
            BSAdminAppScoringWidget_replayRecorder _rR = getReplayRecorder();
            if (_rR != null)
            { _rR.startCapture(0); }
		}
    }

    /// <summary>
    /// Returns the first scoring widget that is a replay recorder, or null if none is.
    /// </summary>
    protected BSAdminAppScoringWidget_replayRecorder getReplayRecorder()
    {
        List<BSAdminAppScoringWidget> _lst = getScoringWidgets();
		for(int i=0; i<_lst.Count; i++)
		{
            BSAdminAppScoringWidget_replayRecorder _rR = _lst[i] as BSAdminAppScoringWidget_replayRecorder;
            if(_rR != null)
            { return _rR; }
        }
        return null;
    }

    public override void onMsgRecordingStop(Dictionary<string, object> _params)
    {
		if((int)_params["camera"] == __camera)
        {
            BSAdminAppScoringWidget_replayRecorder _rR = getReplayRecorder();
            if (_rR != null)
            { 
                string idHeat = _params["heat_id"] as string;
                int idRider = (int) _params["rider_index"];

                Dictionary<string, object> _heat = findHeatInParams(idHeat);
                if(_heat != null)
                {
                    string fileName = buildHeatFilePath(_heat);
                    BSEventMgtHeat h = _heat["heat"] as BSEventMgtHeat;

                    // A rider index ≥ 0 saves for that rider and -2 is passed through as is. Any
                    // other value, such as -1, makes no recorder call, so capture keeps running.
                    if (idRider >= 0)
                        _rR.stopCaptureAndSave(h, idRider, fileName);
                    else if (idRider == -2)
                        _rR.stopCaptureAndSave(h, -2, fileName);
                }
                else
                {
                    _rR.stopCaptureAndDiscard();
                }
            }
		}
    }

    /// <summary>
    /// Builds a name from the heat params and turns every "/" into "-" so the result stays one path
    /// segment. Example: round_id "r1", division "Open", round "Final", heat index 0 give "r1__Open
    /// - Final__heat_1".
    /// </summary>
    protected string buildHeatFilePath(Dictionary<string, object> _params)
    {
		string divisionName = _params["division_name"] as string;
		string roundId      = _params["round_id"] as string;
		string roundName    = _params["round_name"] as string;
		BSEventMgtHeat h    = _params["heat"] as BSEventMgtHeat;
        return (roundId + "__" + divisionName + " - " + roundName + "__heat_" + (h.getIndexInRound() + 1).ToString()).Replace("/", "-");
    }
}
