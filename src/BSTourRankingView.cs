/*
 * Ranking list view whose header shows the counted-stops rule, the current stop's number and event
 * name, and previous and next buttons. Its button handlers only forward to the controller, and
 * activateEvent switches every row to show the result for a given stop.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSTourRankingView:BSAppScreenPageListView
{
		#region properties

		public GameObject m_header;
		public BSText m_rules;
		public BSText m_eventNumber;
		public BSTextButton m_eventName;
		public BSButton m_btnPrevious;
		public BSButton m_btnNext;
		#endregion properties

		#region init

		protected BSTourRankingController getCtrl() { return (BSTourRankingController)__ctrl; }

		protected override string getPrefabName()
        {
             	return "list_item_tour_participant_ranking";
        }	
		#endregion init

		#region header

		public void showHeader( bool _show )
		{
			m_header.SetActive(_show);
		}

		public void setNbStopsToCount( int _nbStops )
		{
			// One stop uses the singular text key and more than one the plural, with the count
			// replacing "%v"; zero or a negative count clears the rules text.
			if(_nbStops > 0)
			{
				string key = _nbStops > 1 ? "stact_tour_home_tour_division_nb_stops_count" : "stact_tour_home_tour_division_nb_stop_count";

				m_rules.setTextAndReplace(key, _nbStops.ToString(), "%v");
			}
			else 
			{
				m_rules.empty();
			}
		}

		public void enableBtns( bool _previous, bool _next)
		{
			m_btnPrevious.setEnabled( _previous );
			m_btnNext.setEnabled( _next );
		}

        public void setEvent(string _number, string _name)
        {
           m_eventNumber.setText( _number, false);
           m_eventName.setText( _name, false);
        }
		#endregion header

		#region events

		public void activateEvent( string _tourStopId)
		{
                // Each row is switched to display its result for the given stop id.
                for (int i = 0; i < __items.Count; i++)
                {    
                        (__items[i] as BSListItem_tourParticipantRanking).displayTourStopResult(_tourStopId);
                }
		}

		public void onBtnPrevious()
		{
			getCtrl().onBtnPrevious();
		}
		public void onBtnNext()
		{
			getCtrl().onBtnNext();
		}

		public void onBtnEvent()
		{
			getCtrl().onBtnEvent();
		}
		#endregion events
}
