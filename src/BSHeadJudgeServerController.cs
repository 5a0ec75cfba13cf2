/*
 * Head-judge device page. It starts the server, rebuilds the client and judge lists on every
 * connection event, promotes a clicked client to judge and demotes a clicked judge.
 */
using System.Collections.Generic;

public class BSHeadJudgeServerController : BSOrganizerAppJudgingPageController
{
	//------------------------------------
	
	public BSHeadJudgeServerController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}

	protected BSHeadJudgeServerView getView() => __view as BSHeadJudgeServerView;
	
	public override string getScreenCode() => "page_headjudge_server";

	//------------------------------------
	// Open.
	//------------------------------------
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initHeaders("");
		
		// The server is started before callbacks are registered and getHeadJudge is used below.
		getMgr().startHeadJudge();
		
		addHeadJudgeCallback("client_identified",
			onServerListChanged
		);
		addHeadJudgeCallback("client_disconnected",
			onServerListChanged
		);
		addHeadJudgeCallback("judge_disconnected",
			onServerListChanged
		);
		addHeadJudgeCallback("judge_connected",
			onServerListChanged
		);
		addHeadJudgeCallback("judge_changed",
			onServerListChanged
		);
		
		getHeadJudge().setAutoConnect(true);

		// Lists are filled before the view opens and switches to its normal view.
		reloadLists();

		getView().open();
		getView().onBtnViewNormal();

		initInfo();

		__app.onScreenOpened(getScreenCode());
	}
	
	protected void initInfo()
	{
		// The info area shows the app version.
		getView().setInfo(BSAppConfig.APP_VERSION);
	}
	
	//------------------------------------
	
	protected void reloadLists()
	{
		// Each reload rebuilds both lists and the judge statuses from the head judge's current
		// state.
		getView().addClients(getHeadJudge().getClients());
		getView().addJudges(getHeadJudge().getJudges());
		getView().updateStatus(getHeadJudge().getJudges());
	}
	
	//------------------------------------
	
	public void onServerListChanged(Dictionary<string, object> _params)
	{
		reloadLists();
	}

	public void onClientClicked(BSJudgingNetworkConnection _client)
	{
		// Lists reload even when promotion fails, so the view matches the server, and the popup
		// appears only on failure.
		bool ok = getHeadJudge().setClientAsJudge(_client);
		reloadLists();
		if (!ok)
		{
			getUICtrl().popupInformation("headjudge_server_add_error_title", "headjudge_server_add_error_content");
		}
	}
	public void onJudgeClicked(BSJudgingNetworkConnection _judge)
	{
		getHeadJudge().removeClientAsJudge(_judge);
		reloadLists();
	}
}
