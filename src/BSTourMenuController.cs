/*
 * Shows the admin menu screen for one tour. The tour id comes from the "id" parameter or the
 * selected tour, is recorded as selected and in history, and is then used to load the tour info.
 * reloadContent_back stores the tour, makes it the app's selected tour, selects its first division
 * or clears the selection, and sets the title and a Delete button. It then adds menu entries: edit
 * always, and lock or unlock unless the tour is a test. Both lock and unlock edit is_private
 * through changeEventVisibility; unlocking first requires image checks for the tour and its
 * organization.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSTourMenuController:BSAdminAppScreenPageListCtrl
{
		#region properties

		public const string PARAM_ID = "id";
     		protected BSTour __item;
		#endregion properties

		#region init


		public BSTourMenuController(BSApp _app, BSAppUI _uiCtrl):base(_app, _uiCtrl){}
	

		protected BSTourMenuView getView()
		{
			return (BSTourMenuView)__view;
		}


		public override string getScreenCode()
		{
			return "page_tour_menu";
		}

	
		protected void initFromParams(Dictionary<string, object> _params)
		{
			string id = _params.ContainsKey(PARAM_ID) ? _params[PARAM_ID] as string : getUICtrl().getSelectedTourId();
			updateParams(id);
		}

		protected void updateHistoryParams()
		{
			getUICtrl().updateCurrentScreenParamsValue(PARAM_ID, __id);
		}

		protected void updateParams(string _id)
		{
			__id = _id;
			getUICtrl().setSelectedTour(__id);
			updateHistoryParams();
		}
		#endregion init

		#region open

		protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload=false)
		{
			initFromParams(_params);
			initHeaders();
			getView().showScreen();
			__app.onScreenOpened( getScreenCode(), __id );
			reloadContent(_fromReload);
		}
		#endregion open

		#region reload

		protected override void reloadContentRaw(bool _manualReload=false)
		{
			// Unlike the divisions screen, the tour info goes straight to reloadContent_back,
			// which does both the selection bookkeeping and the menu building.
			getApp().tour_getInfo(__id, reloadContent_back);
		}
		#endregion reload

		#region items

		protected override void onItemClickedRaw(BSObject _item, bool _saveHistory=true)
		{
			if(_item.getObjectType() == "TourDivision")
			{
				getUICtrl().showPage_tourDivision_edit( _item as BSTourDivision);
			}
		}

		#endregion items

		#region open_back

		protected void reloadContent_back(BSTour _item)
		{
			reloadDone();
			if(!isViewInit()) return;

			if(_item == null)
			{
				getUICtrl().gotoPreviousScreen();
				return;
			}
			__item = _item;
			getApp().setSelectedTour(__item);
			List<BSTourDivision> divisions = _item.getDivisions();
			if(divisions.Count > 0)
			{
				getUICtrl().setSelectedTourDivision(divisions[0].getId(), false);
			}
			else
			{
				getUICtrl().setSelectedTourDivision("", true);
			}
			getUICtrl().setTopBarTitle( __item.getName() );
			getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.Delete, onMenuDelete);

			getView().addMenu("tour_menu_btn_edit", BSListItem_menu.MenuIcon.edit, onMenuEdit);
			// Test tours get no lock entry; a private tour is offered unlock with the locked icon,
			// and a public one lock with the unlocked icon.
			if( ! __item.getIsTest() )
			{
				if(__item.getIsPrivate())
				{
					getView().addMenu("event_menu_btn_unlock", BSListItem_menu.MenuIcon.locked, onMenuUnlock);
				}
				else
				{
					getView().addMenu("event_menu_btn_lock", BSListItem_menu.MenuIcon.unlocked, onMenuLock);
				}
			}
		}

		public void onMenuUnlock()
		{
			// The tour check must pass, then the organization check, before the tour is made
			// public; a failed check ends the chain here.
			getUICtrl().checkImgForEvent(__item.getId(), (bool _eventOk) =>{
				if(_eventOk)
				{
					getUICtrl().checkImgForOrganizer(__item.getOrganizationId(), (bool _orgOk) =>{
						if(_orgOk)
						{
							changeEventVisibility(false);
						}
					});
				}
			}, BSImg.S3Entity.tour);
		}

		public void onMenuLock()
		{
			changeEventVisibility(true);
		}

		protected void changeEventVisibility(bool _isPrivate)
		{
			Dictionary<string, string > changes = new Dictionary<string, string>();
			changes.Add("is_private", _isPrivate ? "1" : "0");
			getApp().admin_editEvent(__item.getId(), changes, (int _errorCode)=>{
				// The reload runs for any error code; no error is reported to the user here.
				reloadContent(true);
			}, true);
		}

		public void onMenuEdit()
		{
			getUICtrl().showPage_event_adminEdit(true, "");
		}

		public void onMenuAddDivision()
		{
			getUICtrl().showPage_division_addMulti(__item, null, true);
		}

		public void onMenuDelete()
		{
			getUICtrl().popupQuestion("event_menu_delete_confirm_title", "event_menu_delete_confirm_content", (bool _ok) =>{
				if(_ok)
				{
					getApp().admin_deleteEvent(__id, (int _error) =>{
						if(_error == 0)
						{
							getUICtrl().showPage_adminTours();
							return;
						}
						
						// Error -3 gets its own message key about divisions; any other non-zero
						// code gets the generic message.
						if(_error == -3)
						{
							getUICtrl().popupInformation("event_menu_popup_error_title", "event_menu_delete_popup_error_content_divisions", null, "", true);
							return;
						}

						getUICtrl().popupInformation("event_menu_popup_error_title", "event_menu_delete_popup_error_content_other", null, "", true);
					}, true);
				}
			});
		}
		#endregion open_back
}
