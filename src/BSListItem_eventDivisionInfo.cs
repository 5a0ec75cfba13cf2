/*
 * Fills a compact division row from a BSEventDivision: the division name and a status line styled
 * by status, the prize money, and the tour that the main stop belongs to. setItem stores the
 * division, and initContent builds every field at once.
 */
using System;
using UnityEngine;

/* This is a slimer version of BSListItem_division. Used for the event homepage */
public class BSListItem_eventDivisionInfo : BSListItem {

    public const string PREFAB_NAME = "list_item_division_info";

    // status
    public BSText m_status; // will be status name
    public BSText m_statusContent; // will display if there is active race, nb participants etc.

    // award text field
    public BSText m_prizeMoney;

    // tour points text field
    public BSText m_tourPoints;
    public BSText m_tourName; // #stop

    protected BSEventDivision __division;

    public override void setItem<T>(T _object) {
        __division = _object as BSEventDivision;
        initContent();
    }

    // we need to return the objectId for BSList system
    public override BSObject getItem() {
        return __division;   
    }

    protected void initContent() {

        // status color / object selection
        int status = __division.getStatus();
        int subStatus = __division.getSubStatus();
        string statusContent = __division.getStatusContent();
        BSOrganizationEvent.Status statusObj;
        string statusString = "";

        // Status 4 maps to over with a congratulation text. Status 3 maps to live, or to on hold
        // when the sub-status is 2. Anything else maps to upcoming with a rider count. The multi
        // key is used only above one rider, so 0 and 1 both use the single key.
        if (status == 4) {
            statusObj = BSOrganizationEvent.Status.over;
            statusString = ISLocalization.LocalizeAndReplace("list_item_event_status_congratulations", statusContent, "%v");
        } else if (status == 3) {
            statusObj = subStatus == 2 ? BSOrganizationEvent.Status.onhold : BSOrganizationEvent.Status.live;
            statusString = statusContent;
        } else {
            int nbRiders = __division.getNbParticipants();
            string activeRaces_str = nbRiders > 1 ? "stact_event_home_division_registration_nb_multi" : "stact_event_home_division_registration_nb_single";
            statusObj = BSOrganizationEvent.Status.upcoming;
            statusString = ISLocalization.LocalizeAndReplace(activeRaces_str, nbRiders.ToString(), "%v");
        }

        string divisionName = __division.getDivisionName();
        string textColor = "white";
        // Live and on-hold rows get a colored style and the localized status name in front. For
        // example, status 3 with sub-status 2 gives the style "event_status_onhold" and the text
        // "<on hold name>. <status content>". Other rows stay white.
        if (statusObj == BSOrganizationEvent.Status.live || statusObj == BSOrganizationEvent.Status.onhold) {
            textColor = "event_status_" + statusObj.ToString();
            statusString = ISLocalization.Localize("stact_common_event_status_" + statusObj.ToString(), "") + ". " + statusString;
        }

        // m_status shows the division name, and both texts share one style.
        m_status.setText(divisionName, false);
        m_statusContent.setText(statusString, false);

        m_status.setStyle(textColor);
        m_statusContent.setStyle(textColor);

       

        // prize money
        int prize = __division.getPrizeMoney();
        string prizeString = "";
        // A prize of 500 gives "$500 USD"; zero or less clears the field.
        if (prize > 0) {
            prizeString = "$" + prize + " USD";
        }
        m_prizeMoney.setText(prizeString, false);

        BSTourDivisionStop stop = __division.getMainTourStop();
        if (stop != null) {
            string tourId = stop.getTourId();
            // stop name is "Event name #Index"
            string stopNumber = " #" + stop.getStopIndex();

            // The tour points field is cleared in both branches.
            m_tourPoints.empty();
            // The tour name is looked up with the "tour:" key, and stop index 3 appends " #3".
            m_tourName.setText(BSApp.GetObjectName("tour:" + tourId) + stopNumber, false);
        } else {
            m_tourPoints.empty();
            m_tourName.empty();
        }
    }

}
