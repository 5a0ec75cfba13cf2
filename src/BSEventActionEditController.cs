using System.Collections.Generic;

/// <summary>
/// Edits an action of the heat draw (a round or a seeding) in place. With "links" the form shows
/// only the action's output routing, and saving goes on to the next action, one after the other
/// (sessions skipped), until the last one, marking each as linked. With "page" the form opens on
/// that page of the action.
/// </summary>
public class BSEventActionEditController : BSAdminAppScreenPageFormCtrl
{
	public const string PARAM_ACTION = "action";
	public const string PARAM_LINKS = "links";
	public const string PARAM_PAGE = "page";

	protected BSEventMgtAction __action;
	protected bool __links = false;
	protected string __page = "";

	public BSEventActionEditController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
	}

	public override string getScreenCode()
	{
		return "page_eventaction_edit";
	}

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		__action = _params.ContainsKey(PARAM_ACTION) ? _params[PARAM_ACTION] as BSEventMgtAction : null;
		__links = _params.ContainsKey(PARAM_LINKS) ? (bool)_params[PARAM_LINKS] : false;
		__page = _params.ContainsKey(PARAM_PAGE) ? (_params[PARAM_PAGE] as string) : "";
		// The links mode is the links page of the form.
		if (__links)
		{
			__page = BSEventMgtAction.PAGE_LINKS;
		}

		initHeaders("");
		getView().showScreen();

		if (__action == null)
		{
			UnityEngine.Debug.LogError("[BSEventActionEditController] No action to edit");
			return;
		}

		__template = null;
		__item = __action;
		getView().initForObject(__item, __page);

		__app.onScreenOpened(getScreenCode(), __action.getId());
	}

	/// <summary>
	/// The values are already in the action (onSubmit); the draw's links are rebuilt from them.
	/// </summary>
	protected override void applyChanges(Dictionary<string, string> _values)
	{
		string eventId = __action.getEventId();

		BSEventMgtAction_round round = __action as BSEventMgtAction_round;
		if (round != null)
		{
			round.refreshSessions();
		}

		if (__links && __action.getCreationStatus() < BSEventMgtAction.CREATION_STATUS_LINK_OK)
		{
			__action.setCreationStatus(BSEventMgtAction.CREATION_STATUS_LINK_OK);
		}
		getApp().heatMgr_refreshLinks(eventId);

		if (__links && ReopenOnNext(getUICtrl(), getApp().heatMgr_getActionAfterOrder(eventId, __action.getCreationOrder(), false, true, false)))
		{
			return;
		}

		gotoPreviousScreen();
	}

	/// <summary>
	/// Reopens the current screen, in links mode, on the next action of the links pass; false when
	/// there is none. Also used by BSEventActionEditSeedingController.
	/// </summary>
	public static bool ReopenOnNext(ISUIController _uiCtrl, BSEventMgtAction _next)
	{
		if (_next == null)
		{
			return false;
		}
		Dictionary<string, object> nextParams = new Dictionary<string, object>();
		nextParams.Add(PARAM_ACTION, _next);
		nextParams.Add(PARAM_LINKS, true);
		_uiCtrl.reloadCurrentScreen(nextParams);
		return true;
	}
}
