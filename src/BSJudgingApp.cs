/*
 * Judging application that picks its config and cache managers. On start it routes either straight
 * to a judge client page or to event crew selection, based on launcher scene parameters. It also
 * builds a judge id string from the same parameters and holds the judging network manager supplied
 * by the UI.
 */
using UnityEngine;
using UnityEngine.Networking;
using UnityEngine.SceneManagement;
using UnityEngine.UI;

public class BSJudgingApp : BSAdminApp
{
    public const string SCENE_PARAM_JUDGE_TYPE = "judging_type";
    public const string SCENE_PARAM_JUDGE_NAME = "judging_name";
    public const string SCENE_PARAM_JUDGE_INDEX = "judging_index";

    protected BSJudgingNetworkMgr __judgingMgr;

    protected override ISAppConfigMgr createConfigMgr()
    {
        return new BSOrganizerAppConfig();
    }

    protected override BSCacheMgr createCacheMgr()
    {
        return new BSJudgingCacheMgr();
    }
    protected BSJudgingCacheMgr getCacheMgr()
    {
        return __cacheMgr as BSJudgingCacheMgr;
    }
    protected BSJudgingAppUI getUICtrl()
    {
        return __uiCtrl as BSJudgingAppUI;
    }

	public override void executeDeepLinkAction()
	{
		// deep link action must be executed after start.
		// (login page need to be open)
	}

    public override void start()
    {
		Debug.Log("[BSJudgingApp] START");
		showHomeAfterLogin();
    }

	/// <summary>
	/// Used by the UI controller as its app type.
	/// </summary>
	public string getJudgeId()
	{
		// Both this and showHomeAfterLogin need the type parameter present and a non-empty name;
		// otherwise the id is plain "judge".
		if (BSLauncherApp.SceneHasParam(SCENE_PARAM_JUDGE_TYPE))
		{
			string competitionName = BSLauncherApp.GetSceneParam(SCENE_PARAM_JUDGE_NAME,"");
			int judgeType = BSLauncherApp.GetSceneParamToInt(SCENE_PARAM_JUDGE_TYPE,0);
			int judgeIndex = BSLauncherApp.GetSceneParamToInt(SCENE_PARAM_JUDGE_INDEX, 0);

			if (!string.IsNullOrEmpty(competitionName))
			{
				// For example, type 1 with index 0 gives "judge_1", and type 8 with index 2 gives
				// "replay_ctrl_3". An unlisted type 5 with index 2 gives "judge_5_2", keeping the
				// index zero-based.
				if (judgeType == 1)
				{
					return "judge_" + (judgeIndex+1);
				}
				else if (judgeType == 6)
				{
					return "beach_announcer";
				}
				else if (judgeType == 2)
				{
					return "pbp";
				}
                else if (judgeType == 3)
                {
                    return "priority";
                }
                else if (judgeType == 8)
                {
                    return "replay_ctrl_" + (judgeIndex + 1);
                }
                else
                {
                    return "judge_" + judgeType + "_" + judgeIndex;
				}
			}
		}
		return "judge";
	}

    protected override void showHomeAfterLogin()
	{
		if (BSLauncherApp.SceneHasParam(SCENE_PARAM_JUDGE_TYPE))
		{
			string competitionName = BSLauncherApp.GetSceneParam(SCENE_PARAM_JUDGE_NAME,"");
			int judgeType = BSLauncherApp.GetSceneParamToInt(SCENE_PARAM_JUDGE_TYPE,0);
			int judgeIndex = BSLauncherApp.GetSceneParamToInt(SCENE_PARAM_JUDGE_INDEX, 0);

			if (!string.IsNullOrEmpty(competitionName))
			{
				getUICtrl().showPage_judgeClient(competitionName, judgeType, judgeIndex);
				// The splash screen is hidden on both routes.
				hideSplashscreen(true);
				return;
			}
		}

        getUICtrl().openEventCrewSelection();
        hideSplashscreen(true);
    }

    public void initJudgingMgr(BSJudgingNetworkMgr _mgr)
    {
        // Must be set before eventStatusChanged runs with an event, because that method reads the
        // manager without a null check.
        __judgingMgr = _mgr;
    }

	public override BSJudgingNetworkMgr getJudgingMgr()
	{
		return __judgingMgr;
	}


	protected override void eventStatusChanged(BSEvent _event)
	{
        if (_event == null)
        {
            return;
        }

		if (__judgingMgr.isHeadJudgeActive() == true)
		{
            _event.isRunning();
        }
	}
}
