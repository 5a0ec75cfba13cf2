/*
 * Shows the scores of one heat in the selected round. Opening reads the heat index parameter,
 * writes it back to the current screen's params, takes the round name as the topbar title and the
 * round id from the UI controller, then reloads. Each reload requests the heat by selected event,
 * division, round id and index. reloadContent_back marks the reload done first, then passes the
 * heat to the view only while the view is initialized.
 */
using System.Collections.Generic;

public class BSEventHeatScoresController : BSAppScreenPageContentCtrl
{
	public const string PARAM_HEAT_INDEX = "heat_index";

	protected string __shortName;
	protected string __roundId;
	protected string __roundName;
	/// <summary>
	/// Position of the heat within the round; 0 when the parameter is absent.
	/// </summary>
	protected int __heatIndex = 0;

	//------ Init

	public BSEventHeatScoresController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}
	protected BSEventHeatScoresView getView() { return __view as BSEventHeatScoresView; }
	public override string getTopbarTitle() { return __shortName; }
	public override string getScreenCode() { return "page_event_heat_scores"; }

	protected void initFromParams(Dictionary<string, object> _params)
	{
		int heatIndex = _params.ContainsKey(PARAM_HEAT_INDEX) ? (int)_params[PARAM_HEAT_INDEX] : 0;
		updateParams(heatIndex);
	}

	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_HEAT_INDEX, __heatIndex);
	}

	protected void updateParams(int _heatIndex)
	{
		__heatIndex = _heatIndex;
		updateHistoryParams();
	}

	//------ Open/Reload

	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		initFromParams(_params);

		__shortName = getUICtrl().getSelectedRoundName();

		// get selected round info
		__roundId = getUICtrl().getSelectedRoundId();

		initHeaders();
		getView().showScreen();
		__app.onScreenOpened(getScreenCode());
		reloadContent();
	}

	protected override void reloadContentRaw(bool _manualReload = false)
	{
		getApp().heat_get(getUICtrl().getSelectedEvent(), 
								getUICtrl().getSelectedEventDivision(), 
								__roundId,
								__heatIndex,
								_manualReload, reloadContent_back);
	}

	protected void reloadContent_back(BSEventMgtHeat _heat)
	{
		reloadDone();
		if (!isViewInit())
			return;

		getView().setHeat(getUICtrl().getSelectedEvent(), _heat);
		getView().repositionItems();
	}
}
