/*
 * Lists the divisions of one tour on an admin list screen. The tour id comes from the "id_tour"
 * parameter or else the UI's selected tour, and it is stored as the selected tour and in the
 * screen history. Each reload fetches the tour info. reloadAfterTour then selects the first
 * division (or clears the selection) and sets the title. For an unfinished tour it also offers an
 * Add button, opening the multi-division add page at once when there are no divisions. Clicking a
 * division opens its edit page.
 */
using UnityEngine;
using System.Collections.Generic;

public class BSTourDivisionsController:BSAdminAppScreenPageListCtrl
{
		#region properties

		public const string PARAM_ID_TOUR = "id_tour";
     		protected BSTour __item;
		#endregion properties

		#region init

		public BSTourDivisionsController(BSApp _app, BSAppUI _uiCtrl):base(_app, _uiCtrl){}
	
        protected BSTourDivisionsView getView()
		{
			return (BSTourDivisionsView)__view;
		}

		public override string getScreenCode()
		{
			return "page_tour_divisions";
		}

		protected void initFromParams(Dictionary<string, object> _params)
		{
			// When the key exists but its value is not a string, id becomes null instead of
			// falling back to the selected tour.
			string id = _params.ContainsKey(PARAM_ID_TOUR) ? _params[PARAM_ID_TOUR] as string : getUICtrl().getSelectedTourId();

			updateParams(id);
		}

		protected void updateHistoryParams()
		{
			getUICtrl().updateCurrentScreenParamsValue(PARAM_ID_TOUR, __id);
		}

		protected void updateParams(string _eventId)
		{
			__id = _eventId;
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
			getApp().tour_getInfo(__id, reloadAfterTour);
		}

		protected void reloadAfterTour(BSTour _item)
		{
			reloadDone();
			// reloadDone runs before this check, so the loading state is cleared even when the
			// view is no longer initialised and the method returns early.
			if(!isViewInit()) return;

			if(_item == null)
			{
				// With no tour to show, the screen returns to the previous one.
				getUICtrl().gotoPreviousScreen();
				return;
			}
			__item = _item;
			
			List<BSTourDivision> divisions = _item.getDivisions();
            if(divisions.Count > 0)
            {
                getUICtrl().setSelectedTourDivision(divisions[0].getId(), false);
            }
            else
            {
                getUICtrl().setSelectedTourDivision("", true);
            }
			getUICtrl().setTopBarTitle(_item.getName());

			if(!_item.isFinished())
			{
				getUICtrl().initTopBarActionBtnWithCallback(BSTopBarController.BtnAction.Add, onBtnAdd, "right");
				if( divisions.Count == 0)
				{
					onBtnAdd();
				}
			}

			reloadContent_back(divisions);
		}

		public void onBtnAdd()
		{
			getUICtrl().showPage_division_addMulti(__item, null, true);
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
}
