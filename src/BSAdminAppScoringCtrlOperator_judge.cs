/*
 * Drives the judge-operator version of the admin scoring screen by reading the current and
 * required judge counts from its widget. The judge count is used both for the base class's
 * judge-count override and for starting a heat. When too few judges are present, a confirmation
 * popup decides whether the heat starts.
 */
using UnityEngine;

//! \brief Admin app scoring screen judge operator controller

//-----------------------------------------------------
public class BSAdminAppScoringCtrlOperator_judge
						: BSAdminAppScoringCtrlOperator
{
	//-----------------------------------------------------
	public BSAdminAppScoringCtrlOperator_judge(BSAdminAppScoringWidget_judgeOperator _widget
											, BSAdminApp _app
											, BSAdminAppUI _uiCtrl
											)
					: base(_widget, _app, _uiCtrl)
	{
	}

	//-----------------------------------------------------
	protected BSAdminAppScoringWidget_judgeOperator getWidget(){
		// The constructor only accepts a BSAdminAppScoringWidget_judgeOperator, so this cast
		// recovers that concrete type for the getNbJudges calls below.
		return __widget as BSAdminAppScoringWidget_judgeOperator;
	}

	//-----------------------------------------------------
	protected override int getNbJudgesOverride(){
		int nbJudges = 0;
		int nbRequiredJudges = 0;

		// The required count is read only because getNbJudges fills both refs; only the present
		// count is returned.
		getWidget().getNbJudges(ref nbJudges, ref nbRequiredJudges);

		return nbJudges;
	}

	//-----------------------------------------------------
	public override void startHeat(int _param = 0){
		// Duration and judge count are read before any popup, so the confirmation lambda starts
		// the heat with the values captured at button press.
		int heatDuration = __heat.getDuration();

		int nbJudges = 0;
		int nbRequiredJudges = 0;

		getWidget().getNbJudges(ref nbJudges, ref nbRequiredJudges);

		if(nbJudges < nbRequiredJudges){
			// The localized text receives nbJudges with "%v", then "%r" is replaced by the
			// required count, e.g. 2 and 3.
			string msg = ISLocalization.LocalizeAndReplace("headjudge_scoring_ask_nbjudges_content", nbJudges.ToString(), "%v").Replace("%r", nbRequiredJudges.ToString());
			// Declining the popup leaves the heat unstarted; only a true answer calls
			// startHeatRaw.
			getUICtrl().popupQuestion("headjudge_scoring_ask_nbjudges_title", msg, (bool _answer) => { if(_answer){startHeatRaw(heatDuration, nbJudges);} });
		}else{
			startHeatRaw(heatDuration, nbJudges);
		}
	}
}
