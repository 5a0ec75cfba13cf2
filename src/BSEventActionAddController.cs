/*
 * Drives a screen that builds a new action from a template and adds it to the event, with one
 * extra action per session. Opening reads id, template, scoring type and default judge count from
 * the params, stores them in fields and writes them back to the screen history. initForm then
 * builds __item from those fields and binds the view to it. On submit, applyChanges saves the item
 * and asks whether to add another. A yes with a chosen template reruns updateParams and initForm
 * on the same screen; any other answer returns to the previous screen.
 */
using System.Collections.Generic;

public class BSEventActionAddController : BSAdminAppScreenPageFormCtrl
{
	public const string PARAM_ID = "id";
	public const string PARAM_SCORING_TYPE = "scoring_type";
	public const string PARAM_DEFAULT_NB_JUDGES = "nb_judges";
	public const string PARAM_TEMPLATE = "template";

	protected BSEventMgtScoringRules.ScoringType __scoringType;
	protected string __id = "";
	protected string __templateId = "";
	/// <summary>
	/// Stays -1 when no default judge count was passed, and is handed to CreateFromTemplate as is.
	/// </summary>
	protected int __defaultNbJudges = -1;

	public BSEventActionAddController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
	{
		
	}
	
	public override string getScreenCode()
	{
		return "page_eventaction_add";
	}
		
	protected void initFromParams(Dictionary<string,object> _params)
	{
		string id = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : "";
		string template = _params.ContainsKey(PARAM_TEMPLATE) ? _params[PARAM_TEMPLATE] as string : "";
		// A missing scoring type falls back to the enum's default value; a present one is unboxed
		// by direct cast, so the param must hold that exact enum type, and likewise the judge
		// count must be a boxed int.
		BSEventMgtScoringRules.ScoringType scoring = _params.ContainsKey(PARAM_SCORING_TYPE) ? (BSEventMgtScoringRules.ScoringType)_params[PARAM_SCORING_TYPE] : default(BSEventMgtScoringRules.ScoringType);
		int nbJudges = _params.ContainsKey(PARAM_DEFAULT_NB_JUDGES) ? (int)_params[PARAM_DEFAULT_NB_JUDGES] : -1;
		
		// Goes through updateParams so the history copy is written along with the fields.
		updateParams(id, template, scoring, nbJudges);
	}
	
	/// <summary>
	/// Writes the fields back into the current screen's params, so a reload or history return
	/// reopens with the same values, including a template picked in the add-more loop.
	/// </summary>
	protected void updateHistoryParams()
	{
		getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_TEMPLATE, __templateId);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_SCORING_TYPE, __scoringType);
		getUICtrl().updateCurrentScreenParamsValue(PARAM_DEFAULT_NB_JUDGES, __defaultNbJudges);
	}
	
	protected void updateParams(string _id, string _templateId, BSEventMgtScoringRules.ScoringType _scoringType, int _nbJudges = -1)
	{
		__id = _id;
		__templateId = _templateId;
		__scoringType = _scoringType;
		__defaultNbJudges = _nbJudges;
		
		updateHistoryParams();
	}
		
	
	protected override void openRaw(Dictionary<string,object> _params=null, bool _fromReload=false)
	{
		//get & init params
		initFromParams(_params);
		
		//init header
		initHeaders("");
		
		//create screen
		getView().showScreen();
		
		//init form
		initForm();

		//update the tracker
		__app.onScreenOpened(getScreenCode(), "");
	}	
	
	/// <summary>
	/// Must run after updateParams, since it reads the template id, id, scoring type and judge
	/// count fields; each call replaces __item with a fresh object.
	/// </summary>
	protected void initForm()
	{
		//find template
		__template = BSRoundTemplate.FindTemplate(__templateId);
		
		//create round settings
		__item = BSRoundTemplate.CreateFromTemplate(__id, __scoringType, __defaultNbJudges, __template);
		
		//and init the form for it
		getView().initForObject(__item);
	}

	protected override void applyChanges(Dictionary<string,string> _values)
	{
		//apply changes to the object
		saveCurrentAction(_values);
		

		//ask if want to add more
		getUICtrl().popupQuestion(
			"eventaction_add_question_addmore_title",
			"eventaction_add_question_addmore_content",
			(bool _ok) => {

				if(_ok)
				{
					//"choose template" popup
					getUICtrl().popupInputDropDown(
						"eventaction_list_popup_choose_template",
						BSRoundTemplate.CreateFieldDescriptor(__scoringType, __templateId),
						(bool _okTemplate, string _template) => {
					
							if(_okTemplate)
							{
								//restart form
								updateParams(__id, _template, __scoringType, __defaultNbJudges);
								initForm();
							}
							else{
							
								//back to the list of actions
								gotoPreviousScreen();
							}
						}, false);
				}
				else{
				
					//back to the list of actions
					gotoPreviousScreen();
				}
			
			}
		);
	}
	
	protected void saveCurrentAction(Dictionary<string,string> _values)
	{
	
		// Form values are applied before the action is added, so the stored action and its session
		// count reflect what was submitted.
		__item.setValues(_values);
		
		//add the action to the event
		getApp().heatMgr_addAction(__item as BSEventMgtAction);
		
		BSEventMgtAction_round round = __item as BSEventMgtAction_round;
		
		//add sessions if needed
		int nbSessions = round.getNbSessions();
		// With 3 sessions, the round is added first, then sessions 0, 1 and 2, four actions in
		// all; zero or a negative count adds none.
		if(nbSessions > 0)
		{
			for(int i=0; i<nbSessions; i++)
			{
				BSEventMgtAction_round currSessionRound = BSEventMgtAction_round.CreateSession(round, i);
			
				//add the action to the event
				getApp().heatMgr_addAction(currSessionRound);
			}
		}
	}
}
