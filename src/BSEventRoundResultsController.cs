/*
 * Shows session results for the round selected in the UI and lets the user cycle which data column
 * is displayed. Opening takes the round from the UI, builds the top bar title, defaults the column
 * to "total" and reloads. A reload empties the list and fetches results for the selected event,
 * division and round. Processing inspects the results to build the available column keys, resets
 * the selection if its key is no longer offered, and the view is then told the column.
 * getDataLabel turns a column key into display text, preferring judging run category names.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSEventRoundResultsController : BSAdminAppScreenPageListCtrl
{
	//--------------------------------------------------	
	// Variables
	//--------------------------------------------------
	protected string __shortName;
	protected string __selectedData = "";
	protected List<string> __dataAvailable = new List<string>();

	//--------------------------------------------------	
	// Init
	//--------------------------------------------------
	public BSEventRoundResultsController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}
	protected BSEventRoundResultsView getView() { return __view as BSEventRoundResultsView; }

	public override string getScreenCode() { return "page_event_round_results"; }

	public override string getTopbarTitle() { return __shortName; }

	//--------------------------------------------------	
	// Reload
	//--------------------------------------------------
	protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
	{
		BSEventMgtAction_round round = getUICtrl().getSelectedRoundObject();
		// Without a selected round the screen is not opened and no reload is requested.
		if( round == null )
		{
			Debug.LogError("[BSEventHeatsController] Current round is null!!");
			return;
		}

		__shortName = round.getRoundName() + " - " + ISLocalization.Localize("common_round_name_results");
		__id = round.getId();

		// The chosen column is kept across reopenings; only an empty value is set to "total".
		if( ISString.IsEmpty(__selectedData) ) __selectedData = "total";

		initHeaders();

		getView().open();
		
		__app.onScreenOpened(getScreenCode(), __id);

		reloadContent();
	}

	protected override void reloadContentRaw(bool _manualReload = false)
	{
		getView().emptyList();
		getApp().round_getSessionResults(getUICtrl().getSelectedEvent(), getUICtrl().getSelectedEventDivision(), __id, _manualReload, reloadContent_back);
	}

	public void refresh()
	{
		if(!isViewInit()) return;
		// The scroll offset is read before the reload request and written back right after it is
		// issued.
		float scrollY = getView().getScrollPosition();
		reloadContentRaw();
		getView().setScrollPosition(scrollY);
	}

	protected override void afterReload<T>(List<T> _items) 
	{
		getView().changeDataType(__selectedData);
		getView().startRefresh();
	}

	protected override List<T> processItems<T>(List<T> _items)
	{
		// STATS
		int nbScoresToCount = 0;
		// The number of counted scores, and further down the calc mode, are taken from the first
		// result only. An empty list leaves both at 0, so only "total" is offered.
		if( _items.Count > 0 ) nbScoresToCount = (_items[0] as BSEventMgtSessionParticipantResult).getNbScoresToCount() ;

		bool isAdvancing = false;
		for(int i = 0; i < _items.Count; i++)
		{
			// Any result with an advance status other than -1 marks the round as advancing, which
			// enables need_2.
			if( (_items[i] as BSEventMgtSessionParticipantResult).getAdvanceStatus() != -1 )
			{ 
				isAdvancing = true;
				break;
			}
		}

		bool showNeed = false;
		for(int i = 0; i < _items.Count; i++)
		{
			if( (_items[i] as BSEventMgtSessionParticipantResult).getNeed1() > 0 )
			{ 
				showNeed = true;
				break;
			}
		}

		int calc = 0;
		if( _items.Count > 0 ) calc = (_items[0] as BSEventMgtSessionParticipantResult).getCalc();
		
		initDataAvailable(nbScoresToCount, isAdvancing, showNeed, calc);


		// selected data
		if( !__dataAvailable.Contains(__selectedData) )
		{
			// A previously chosen key such as result_3 that no longer exists falls back to
			// "total".
			__selectedData = "total";
		}

		getView().addHeader();

		return _items;
	}

	//--------------------------------------------------	
	// Events
	//--------------------------------------------------
	protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
	{
		BSEventMgtSessionParticipantResult result = _item as BSEventMgtSessionParticipantResult;
		if( result != null )
		{
			BSUser user = result.getUser();
			if( user != null ) getUICtrl().showPage_user_home(user);
		}
    }

    public string getSelectedData() {
        return __selectedData;
    }

    protected void initDataAvailable(int _nbScoresToCount, bool _isAdvancing, bool _showNeed, int _calc)
	{
		__dataAvailable.Clear();

		// total
		__dataAvailable.Add("total");

		// results and/or session
		for(int i = 0; i < _nbScoresToCount; i++)
		{
			string prefix = "result_";
			// Example: with 2 counted scores and calc 1 or 3, the keys are session_0 and
			// session_1. Any other calc gives result_0 and result_1.
			if( _calc == 1 || _calc == 3) prefix = "session_";
			__dataAvailable.Add(prefix+i.ToString());
		}

		// need
		if( _showNeed )
		{
			__dataAvailable.Add("need_1");
			// need_2 is offered only together with need_1, so advancing alone adds no need column.
			if( _isAdvancing ) __dataAvailable.Add("need_2");
		}
	}

	public void onBtnChangeDataType()
	{
		// Cycles to the next key and wraps after the last one. For example, with total, result_0
		// and need_1 and need_1 selected, index 2 becomes 3 and wraps to 0, back to total.
		int index = ISUtils.FindInArray(__dataAvailable, __selectedData);
		index++;
		if( index >= __dataAvailable.Count ) index = 0;

		__selectedData = __dataAvailable[index];

		getView().changeDataType(__selectedData);
	}

	public string getDataLabel(string _type)
	{
		// Column keys map onto localization keys by this fixed prefix.
		string label = "common_round_result_data_"+_type;

		string str = "";
		if( label.StartsWith("common_round_result_data_result_") || label.StartsWith("common_round_result_data_session_") )
		{
			string startStr = label.StartsWith("common_round_result_data_result_") ? "common_round_result_data_result_" : "common_round_result_data_session_";

			// Example: type "result_1" leaves "1" after the prefix is removed, so the run index is
			// 1.
			int runIndex = ISString.ParseInt(label.Replace(startStr, ""));

			BSEventMgtAction_round round = getUICtrl().getSelectedRoundObject();

			// In judging rounds a run can have its own category name, which takes precedence over
			// the generic label.
			if( round != null && round.isJudging() )
			{
				BSEventMgtScoringRules_judging rulesJudging = round.getRules_judging();
				if( rulesJudging != null ) str = rulesJudging.getRunCategoryName(runIndex);
			}

			// The fallback uses the prefix itself as a localization template, with %v replaced by
			// the 1-based run number, so run index 1 shows as 2.
			if( ISString.IsEmpty(str) ) str = ISLocalization.LocalizeAndReplace(startStr, runIndex+1, "%v");
		}
		else
		{
			// Other keys such as total, need_1 or need_2 are looked up directly as localization
			// keys.
			str = ISLocalization.Localize(label);
		}

		return str;
		
	}
}
