/*
 * Drives the admin form screen that adds a stop to a tour division. Opening reads the division
 * from the screen parameters, writes it back into the screen history and shows the view. It then
 * fetches the division's events and, after that, the rewards, and builds a stop tied to the
 * division's id. If either list comes back empty, the load ends with an information popup whose
 * callback moves to the admin events page or the reward list. Submitting sends the form values to
 * tour_addStop and returns to the previous screen on error code 0.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BSTourDivisionStopAddController:BSAdminAppScreenPageFormCtrl
{
		#region properties

		public const string PARAM_TOURDIVISION = "tour_division";

		protected BSTourDivision __tourDivision;
		#endregion properties

		#region init

		public BSTourDivisionStopAddController(BSApp _app, BSAppUI _uiCtrl):base(_app, _uiCtrl){}
	

		public override string getScreenCode()
		{
			return "page_tour_division_stop_add";
		}

		protected void initFromParams(Dictionary<string, object> _params)
		{
			// A missing key or a value of another type yields null, and later steps call methods
			// on __tourDivision, so opening needs this parameter.
			BSTourDivision tourDivision = _params.ContainsKey(PARAM_TOURDIVISION) ? _params[PARAM_TOURDIVISION] as BSTourDivision : null;

			updateParams(tourDivision);
		}

		protected void updateHistoryParams()
		{
			getUICtrl().updateCurrentScreenParamsValue(PARAM_TOURDIVISION, __tourDivision);
		}

		protected void updateParams(BSTourDivision _tourDivision)
		{
			__tourDivision = _tourDivision;
			updateHistoryParams();
		}
		#endregion init

		#region open

		protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload=false)
		{
			initFromParams(_params);
			initHeaders();
			getView().showScreen();
			__app.onScreenOpened( getScreenCode(), "" );
			loadItem();
		}

		protected void loadItem()
		{
			loadAdditionalData((Dictionary<string, object> _moreData)=>{
				// An existing __item is reused and only re-pointed at the current division;
				// otherwise a new stop is created with the division's id.
				if( __item == null )
				{
					__item = new BSTourDivisionStop(__tourDivision.getId());
				}
				else
				{
					(__item as BSTourDivisionStop).setTourDivisionId(__tourDivision.getId());
				}
				getView().initForObject(__item, true, _moreData);
			});
		}

		protected void loadAdditionalData(Action<Dictionary<string, object>> _callback)
		{
			Dictionary<string, object> moreParams = new Dictionary<string, object>();

			// The rewards request is nested inside this callback, so it runs only after a
			// non-empty division list; moreParams collects both lists under fixed keys passed to
			// initForObject.
			getApp().admin_getListOfDivisions(__tourDivision.getSport(), __tourDivision.getDivisionId(), (Dictionary<string, string> _divisions)=>{

				if( _divisions.Count == 0 )
				{
					getUICtrl().popupInformation("tour_division_stop_add_popup_nodivision_title", "tour_division_stop_add_popup_nodivision_content", ()=>{
						getUICtrl().showPage_adminEvents(true);
					}, "", true);
					return;
				}

				moreParams.Add("tourdivisionstop_events", _divisions);

				getApp().admin_getListOfRewards((Dictionary<string, string> _rewards)=>{
					if( _rewards.Count == 0 )
					{
						getUICtrl().popupInformation("tour_division_stop_add_popup_norewards_title", "tour_division_stop_add_popup_norewards_content", ()=>{
							getUICtrl().showPage_org_reward_list();
						}, "", true);
						return;
					}
					moreParams.Add("tourdivisionstop_rewards", _rewards);
					ISEventProcessor.QueueEvent(_callback, moreParams);
				}, 1);
			});
		}
		#endregion open

		#region apply

		protected override void applyChanges(Dictionary<string, string> _values)
		{
			getApp().tour_addStop(_values, (int _error) =>{
				if(_error == 0)
				{
					gotoPreviousScreen();
				}
				else
				{
					getUICtrl().popupInformation("org_tpl_division_add_popup_error_title", "org_tpl_division_add_popup_error_content", null, "", true);
				}
			});
		}
		#endregion apply
}
