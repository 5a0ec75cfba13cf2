/*
 * A list row summarizing a tour division: its name, a status line styled by state, stops done
 * against total stops, how many stops count, and the participant count. setItem stores the
 * division and fills every cell through initContent.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_tourDivisionInfo:BSListItem
{
    //--------------------------
    // CONSTANTS
    //--------------------------
    public const string PREFAB_NAME = "list_item_tour_division_info";

    //--------------------------
    // PUBLIC MEMBERS
    //--------------------------
    public BSText m_name;
    public BSText m_statusContent;
    public BSText m_stops;
    public BSText m_stopsCount;
    public BSText m_participants;
    //--------------------------
    // PROTECTED MEMBERS
    //--------------------------
    protected BSTourDivision __division;
    //--------------------------
    // GETTERS / SETTERS
    //--------------------------
    public override void setItem<T>(T _object)
    {
        __division = _object as BSTourDivision;
        initContent();
    }

    public override BSObject getItem()
    {
        return __division;
    }
    //--------------------------
    // METHODS
    //--------------------------
    protected void initContent() 
    {
        // Name
        m_name.setText(__division.getDivisionName(), false);

        // Status
        int status = __division.getStatus();
        string statusContent = "";
        string statusStyle = "white";
        // Status 3 shows the winner congratulation, or the plain "over" text when no winner name
        // is set. Status 2 uses the live style and text. Any other value shows "on hold" in white.
        if(status == 3)
        {
            // find the winner name
            string winName = __division.getStatusContent();
            if(!string.IsNullOrEmpty(winName)) 
                statusContent = ISLocalization.LocalizeAndReplace("list_item_event_status_congratulations", winName);
            else
                statusContent = ISLocalization.Localize("stact_common_tour_status_detailed_over");
        }
        else if(status == 2)
        {
            statusStyle = "event_status_live";
            statusContent = ISLocalization.Localize("stact_common_tour_status_detailed_live");
        }
        else
        {
            statusContent = ISLocalization.Localize("stact_common_tour_status_detailed_onhold");
        }
        m_statusContent.setStyle(statusStyle);
        m_statusContent.setText(statusContent, false);

        // Nb stops
        int nbStopsDone = __division.getNbStopsDone();
        int nbStops = __division.getNbStops();
        // For example, 2 stops done out of 5 shows "2 / 5".
        m_stops.setText(nbStopsDone + " / " + nbStops, false);

        // Nb stops count
        int nbStopCount = __division.getNbStopsToCount();
        // Only counts above 1 use the plural key, so 0 and 1 both read as singular.
        string key = nbStopCount > 1 ? "stact_tour_home_tour_division_nb_stops_count" : "stact_tour_home_tour_division_nb_stop_count";
        m_stopsCount.setTextAndReplace(key, nbStopCount.ToString());

        // Nb participants
        int nbPart = __division.getNbParticipants();
        // The same rule applies here: 0 or 1 participant uses the singular key.
        key = nbPart > 1 ? "stact_tour_home_tour_division_nb_participants" : "stact_tour_home_tour_division_nb_participant";
        m_participants.setTextAndReplace(key, nbPart.ToString());
    }
}
