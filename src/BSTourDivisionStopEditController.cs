/*
 * Drives the admin form for editing an existing tour division stop. The stop arrives as the "item"
 * screen parameter and is written back into the screen history. Opening shows the view and fetches
 * the rewards list, and fills the form with the stop and rewards only when that list is non-empty.
 * An empty list shows an information popup that leads to the reward list instead. Saving sends the
 * form values to tour_editStop with the stop's id and goes back on error code 0, or shows an error
 * popup otherwise.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BSTourDivisionStopEditController:BSAdminAppScreenPageFormCtrl
{
		#region properties

		public const string PARAM_ITEM = "item";

		#endregion properties

		#region init

		public BSTourDivisionStopEditController(BSApp _app, BSAppUI _uiCtrl):base(_app, _uiCtrl){}
	

		public override string getScreenCode()
		{
			return "page_tour_division_stop_edit";
		}

		protected void initFromParams(Dictionary<string, object> _params)
		{
			// A missing key or a non-stop value leaves __item null, while applyChanges later calls
			// __item.getId().
			BSTourDivisionStop item = _params.ContainsKey(PARAM_ITEM) ? _params[PARAM_ITEM] as BSTourDivisionStop : null;

			updateParams(item);
		}

		protected void updateHistoryParams()
		{
			getUICtrl().updateCurrentScreenParamsValue(PARAM_ITEM, __item);
		}

		protected void updateParams(BSTourDivisionStop _item)
		{
			__item = _item;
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
				getView().initForObject(__item, true, _moreData);
			});
		}

		protected void loadAdditionalData(Action<Dictionary<string, object>> _callback)
		{
			Dictionary<string, object> moreParams = new Dictionary<string, object>();

			getApp().admin_getListOfRewards((Dictionary<string, string> _rewards)=>{
				if( _rewards.Count == 0 )
				{
					getUICtrl().popupInformation("tour_division_stop_add_popup_norewards_title", "tour_division_stop_add_popup_norewards_content", ()=>{
						getUICtrl().showPage_org_reward_list();
					}, "", true);
					return;
				}
				// Unlike the add screen, no division list is fetched, so moreParams carries only
				// the rewards.
				moreParams.Add("tourdivisionstop_rewards", _rewards);
				ISEventProcessor.QueueEvent(_callback, moreParams);
			}, 1);
		}
		#endregion open

		#region apply

		protected override void applyChanges(Dictionary<string, string> _values)
		{
			getApp().tour_editStop(__item.getId(), _values, (int _error) =>{
				
				if(_error == 0)
				{
					gotoPreviousScreen();
				}
				else
				{
					getUICtrl().popupInformation("tour_division_stop_edit_popup_error_title", "tour_division_stop_edit_popup_error_content", null, "", true);
				}
			});
		}
		#endregion apply
}
