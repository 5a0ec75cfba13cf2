/*
 * Shows one tour division's ranking one stop at a time and lets an admin edit a participant's
 * points for the shown stop. The division id and stop index come from parameters or the selected
 * division and are kept in the screen history. A reload fetches the division, resets the header
 * and requests the ranking. afterReload then takes the stop id list from the first participant and
 * shows the stop at __currentStopIndex, clamped into range. After a points change is saved, the
 * ranking reloads after a fixed delay and scrolls the edited user into view.
 */
using UnityEngine;
using System.Collections.Generic;
using System;

public class BSTourRankingController : BSAdminAppScreenTourPageController
{
		#region properties

        /// <summary>
        /// Seconds waited after a successful points edit before the ranking is reloaded.
        /// </summary>
        protected const float WAIT_SECONDS = 5.0f;

		public const string PARAM_DIVISION_ID = "id_division";
		public const string PARAM_STOP_INDEX = "stop_index";

		protected BSTourDivision __item;
		
		/// <summary>
		/// -1 means no stop has been chosen yet; loadStopAt turns it into 0, the first stop.
		/// </summary>
		protected int __currentStopIndex = -1;

		/// <summary>
		/// Stop ids in index order, taken from the first ranked participant; this list is empty
		/// until a non-empty ranking arrives.
		/// </summary>
		protected List<string> __stopIds = new List<string>();

        /// <summary>
        /// User id whose row should be scrolled into view after the next ranking load; a points
        /// edit sets it, and it is cleared once the list has been searched.
        /// </summary>
        protected string __reloadOnId = "";
		
		#endregion properties

		#region init
		public BSTourRankingController(BSApp _app, BSAppUI _uiCtrl):base(_app, _uiCtrl){}
	

		protected BSTourRankingView getView()
		{
			return (BSTourRankingView)__view;
		}

		public override string getScreenCode()
		{
			
			return "page_tour_ranking";
		}

		protected void initFromParams(Dictionary<string, object> _params)
		{
			string divisionId = _params.ContainsKey(PARAM_DIVISION_ID) ? _params[PARAM_DIVISION_ID] as string : getUICtrl().getSelectedTourDivision();
			// A direct cast, so any value stored under this key must be a boxed int.
			int stopIndex = _params.ContainsKey(PARAM_STOP_INDEX) ? (int)(_params[PARAM_STOP_INDEX]) : -1;

			updateParams(divisionId, stopIndex);
		}

		protected void updateHistoryParams()
		{
			getUICtrl().updateCurrentScreenParamsValue(PARAM_DIVISION_ID, __id);
			getUICtrl().updateCurrentScreenParamsValue(PARAM_STOP_INDEX, __currentStopIndex);
		}

		protected void updateParams(string _divisionId, int _stopIndex)
		{
			__id = _divisionId;
			__currentStopIndex = _stopIndex;
			getUICtrl().setSelectedTourDivision(__id, false);
			updateHistoryParams();
		}
		#endregion init

		#region open

		protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload=false)
		{
				initFromParams(_params);
				initHeaders();

				getUICtrl().showTopBarTitleBtn(onTopBarChangeDivision);
				getView().open();
				
				__app.onScreenOpened( getScreenCode(), __id );
				getView().showHeader(false);
				checkIfEmptyThenLoad(_fromReload);
		}

		protected override void reloadContentRaw(bool _manualReload=false)
		{
			getApp().tour_getDivisionInfo(__id, reloadContent_back, false);
		}
		#endregion open

		#region reload

        protected void reloadContent_back(BSTourDivision _item)
		{
			reloadDone();
			if(!isViewInit()) return;

			__item = _item;
			// A null division returns before initHeader, leaving the header and list as they were.
			if(__item == null)
			{
				return;
			}
			getUICtrl().setTopBarTitle(__item.getDivisionName());
			getUICtrl().setSelectedTour(__item.getTourId());
			initHeader();
			loadRanking();
		}

		protected void initHeader()
		{
			getView().showHeader(false);

			int nbStopsToCount = __item.getNbStopsToCount();
			getView().setNbStopsToCount(nbStopsToCount);
			__stopIds.Clear();
			getView().enableBtns(false, false);
			getView().setEvent("", "");

			getView().showHeader(true);
		}

		protected void loadRanking()
		{
			startLoading();

			//to avoid new / old nb of stops in different columns
			getView().emptyList();
			getApp().tour_getRanking(__id, true, reloadContent_back<BSTourDivisionParticipant>, -1, -1);
		}

		protected override void afterReload<T>(List<T> _items)
		{
            // An empty ranking leaves __stopIds empty and the header in its reset state, with no
            // event text and both buttons disabled.
            if (_items.Count > 0)
            {
                string selectId = "";
                if(!ISString.IsEmpty(__reloadOnId))
                {
                    for (int i = 0; i < _items.Count; i++)
                    {
                        BSTourDivisionParticipant participant = _items[i] as BSTourDivisionParticipant;
                        // Rows are matched on user id, but the view is asked to reveal the
                        // participant's own id, which is found here.
                        if( participant != null && participant.getIdUser() == __reloadOnId )
                        {
                            selectId = participant.getId();
                            break;
                        }
                    }
                    __reloadOnId = "";
                }
                
                BSTourDivisionParticipant tourDivParticipant = _items[0] as BSTourDivisionParticipant;
                // Only the first participant's stop list is read, and it serves for every row.
                __stopIds = tourDivParticipant.getStops();
                loadStopAt(__currentStopIndex, selectId);
            }
		}

		protected void loadStopAt(int _index, string _makeVisible="")
		{
			if( __stopIds.Count == 0 )
			{
				return;
			}
			// Clamping example: with 3 stops, index -1 becomes 0 and index 5 becomes 2;
			// updateParams then stores the clamped value in the history.
			if(_index < 0) _index = 0;
			if(_index >=  __stopIds.Count) _index = __stopIds.Count -1;

			updateParams(__id, _index);
			// Previous is enabled only above index 0 and Next only below the last index, so the
			// buttons stay in range; index 1 of 3 stops shows the label "2 / 3".
			getView().enableBtns( __currentStopIndex > 0, __currentStopIndex < __stopIds.Count -1);
			getView().setEvent( ( __currentStopIndex +1).ToString() + " / " +  __stopIds.Count.ToString(), getEventName());
			getView().activateEvent(__stopIds[__currentStopIndex]);
			
			if(!ISString.IsEmpty(_makeVisible))
			{
				getView().makeItemVisible(_makeVisible);
			}
		}

		protected string getEventName()
		{
			string eventStr = getSelectedEventId();
			return BSApp.GetObjectName("event:" + eventStr);
			
		}

		protected string getSelectedEventId()
		{
			if(__currentStopIndex >= __stopIds.Count) return "";

			if(__currentStopIndex < 0) return "";
			string tourStopId = __stopIds[__currentStopIndex];
			// Strips the division id prefix, then everything through the first underscore if the
			// rest starts with a digit, then every "_" plus sport code. For example, with __id
			// "d1" and sport "ts", "d1_3_ev9_ts" becomes "3_ev9_ts", then "ev9_ts", then "ev9".
			tourStopId = tourStopId.Replace(__id + "_","");
			if(tourStopId.Length > 0 && char.IsDigit(tourStopId, 0))
			{
				tourStopId = tourStopId.Substring(tourStopId.IndexOf("_") + 1);
			}

			string sport = __item.getDivisionSportCode();
			
			tourStopId = tourStopId.Replace("_" + sport, "");
			return tourStopId;
		}
		#endregion reload	
		#region events

		public override void subMenuClicked(string _divisionId)
		{
			base.subMenuClicked(_divisionId);
			// Choosing another division from the sub menu resets the stop index to -1, so the
			// ranking reopens on the first stop.
			updateParams(__id, -1);
			initHeader();
			resetScrollPosition(false);
			loadRanking();
		}
		

		public void onBtnPrevious()
		{
			loadStopAt(__currentStopIndex - 1);
		}

		public void onBtnNext()
		{
			loadStopAt(__currentStopIndex + 1);
		}

		public void onBtnEvent()
		{
			string id = getSelectedEventId();
			getUICtrl().showPage_event_admin(true, id, true);
		}
		#endregion events

		#region items

		protected override void onItemClickedRaw(BSObject _item, bool _saveHistory=true)
		{
			// Finished divisions are read-only here: clicks on their rows do nothing.
			if(_item == null || __item.isFinished())
			{
				return;
			}

			BSTourDivisionParticipant participant = _item as BSTourDivisionParticipant;
			if(participant != null)
			{
				// Points are read and later written for the stop currently shown.
				string tourStopId = __stopIds[__currentStopIndex];
				int points = participant.getPointsForStop(tourStopId);
				getUICtrl().popupInputInt("tour_ranking_popup_edit_title", "tour_ranking_popup_edit_form_input", "tour_ranking_popup_edit_form_todo", points, false, (_ok, _newPoints) =>{
					// Nothing is sent when the input is cancelled or the value is unchanged; a
					// change still needs a second confirmation.
					if(_ok && _newPoints != points)
					{
						getUICtrl().popupQuestion("tour_ranking_popup_edit_title", "tour_ranking_popup_edit_confirm", (bool _confirm)=>{
							if(_confirm)
							{
								getApp().tour_editPoints(__id, tourStopId, participant.getIdUser(), _newPoints, (int _error)=>{
									if(_error == 0)
									{
										startLoading();
                                        getUICtrl().setLoadingStatus("tour_ranking_popup_edit_loading_refresh", ()=>{
                                            // After the wait, the edited user's id is recorded so
                                            // afterReload can scroll to that row, and then the
                                            // content reloads.
                                            ISUIController.WaitSeconds(WAIT_SECONDS, ()=>{
                                                __reloadOnId = participant.getIdUser();
                                                reloadContent(true);
                                            });
                                        }, true);
									}
									else
									{
										getUICtrl().popupInformation("tour_ranking_popup_edit_title", "tour_ranking_popup_edit_error", null);
									}
								});
							}
						});
					}
				});
			}
		}
		#endregion items
}
