/*
 * Fills a list row for an event-like object: an event, a tour, or a user result for either one.
 * setItem casts the incoming object into __item according to its type string. It then runs the
 * setters for the type icon, organizer picture, name, dates, status and location in that order,
 * and each of them reads __item. Location comes from getEvent, which is null for anything that is
 * not a BSEvent, so those rows hide the flag and the place. GetEventStatus is a separate static
 * helper that builds a status sentence from raw values and does not touch the row.
 */
using System;
using UnityEngine;

public class BSListItem_event : BSListItem {

    /*
     * Text item displayed in BSList for a BSEvent
     *  - Status icon
     *  - "EVENT NAME"
     *  - "DATE START - END"
     *  - Flag + Location
     *  - Organizer picture
     */

    public const string PREFAB_NAME = "list_item_event";

    public GameObject m_warningIcon;
    public GameObject m_eventType;

    public BSImgStatus m_status;
    public BSText m_name;
    public BSText m_info;
    public BSImgCountry m_flag;
    public BSText m_txtLocation;
    public BSImg m_organizer;

    protected BSOrganizationEvent __item;

    public override void setItem<T>(T _object) {

        // An unknown type string logs an error and returns before any setter runs. In that case
        // __item and the widgets keep their previous contents.
        BSObject obj = _object as BSObject;
        if (obj.getObjectType() == "Event") {
            __item = obj as BSEvent;
        } else if( obj.getObjectType()=="EventUserResult" ) {
            __item = obj as BSEventUserResult;
        } else if (obj.getObjectType() == "TourUserResult") {
            __item = obj as BSTourUserResult;
        } else if (obj.getObjectType() == "Tour") {
            __item = obj as BSTour;
        } else {
            Debug.LogError("Error with object with type = " + obj.getObjectType());
            return;
        }

        setEventType();
        setOrganizer();
        setName();
        setDates();
        setStatus();
        setLocation();
	}

    protected virtual void setEventType() {
        if (m_eventType != null) {
            if (!__item.isTour()) {
                // Non-tour items are events or event user results, both BSEvent, so this cast holds.
                int eventType = (__item as BSEvent).getEventType();
                m_eventType.SetActive(true);
                // The event type number is passed as a string, so type 2 selects the child named
                // "2". Tours hide the whole holder instead.
                ISUnityUtils.ShowChildWithName(m_eventType, eventType.ToString());
            } else {
                m_eventType.SetActive(false);
            }
        }
    }

    protected virtual void setOrganizer() {
        if (m_organizer != null) {
            m_organizer.loadFromS3(__item.getOrganizationId(), BSImg.S3Image.profile, BSImg.S3Entity.organizer);
        }
    }

    protected virtual void setName() {
        m_name.setText(__item.getName(), false);
    }

    protected virtual void setLocation() {
        
        // Location shows only for a BSEvent that is not a test and has a spot id above zero.
        // Tours, test events and spot id 0 all take the hide branch.
        bool hasLocation = false;
        if (getEvent() != null) {
            hasLocation = !__item.getIsTest() && getEvent().getSpotId() > 0;
        }

        if (hasLocation) {
            if (m_flag != null) {
                m_flag.gameObject.SetActive(true);
                m_flag.setCountry(getEvent().getLocationCountryCode());
            }

            if (m_txtLocation != null) {
                m_txtLocation.gameObject.SetActive(true);
                m_txtLocation.setText(getEvent().getLocationFullName(), false);
            }
        } else {
            if (m_flag != null) {
                // The shown path turns these back on for a reused row.
                m_flag.gameObject.SetActive(false);
            }

            if (m_txtLocation != null) {
                m_txtLocation.gameObject.SetActive(false);
            }
        }
    }

    protected virtual void setDates() {
        if (m_info != null) {
            string dates = BSDateTime.FormatEventDateInterval(__item);
            m_info.setText(dates, false);
        }
    }

    protected virtual void setStatus() {
        int status = __item.getStatus();
        int subStatus = __item.getSubStatus();
        if (m_status != null) {
            m_status.setStatus(status, subStatus);
        }

        // When the warning icon exists, a finished status with the pending sub-status shows the
        // warning in place of the status image. Any other pair hides the warning and shows the
        // image again.
        if (m_warningIcon != null) {
            bool processingError = __item.getStatus() == BSDelegationStatus.STATUS_FINISHED && __item.getSubStatus() == BSDelegationStatus.STATUS_SUB_FINISHED_PENDING;
            m_warningIcon.SetActive(processingError);
            if (m_status != null) {
                m_status.gameObject.SetActive(!processingError);
            }
        }

    }

    /// <summary>
    /// A status with no matching case returns the empty string. For registration, _statusContent is
    /// parsed as a date, falling back to the default DateTime. In the waiting period it is a
    /// date-time for the next-call and will-start sub-statuses, and a localization key otherwise.
    /// For finished, it goes unchanged into the congratulation text.
    /// </summary>
    public static string GetEventStatus(int _status, int _subStatus, string _statusContent) {
        string content = "";
        switch (_status) {
            case BSDelegationStatus.STATUS_DRAFT:
            content = ISLocalization.Localize("list_item_event_status_draft", "");
            break;
            case BSDelegationStatus.STATUS_REGISTRATION:
            DateTime statusDate = ISString.ParseDate(_statusContent, default(DateTime));
            if (_subStatus == BSDelegationStatus.STATUS_SUB_REGISTRATION_WAIT) {
                content = ISLocalization.LocalizeAndReplace("list_item_event_status_registration_wait", BSDateTime.FormatDate(statusDate, true), "%d");
            } else {
                content = ISLocalization.LocalizeAndReplace("list_item_event_status_registration_open", BSDateTime.FormatDate(statusDate, true), "%d");
            }
            break;
            case BSDelegationStatus.STATUS_PREPARATION:
            content = ISLocalization.Localize("list_item_event_status_preparation", "");
            break;
            case BSDelegationStatus.STATUS_WAITINGPERIOD:
            if (_subStatus == BSDelegationStatus.STATUS_SUB_WAITINGPERIOD_NEXTCALL) {
                DateTime date = ISString.ParseDate(_statusContent, default(DateTime));
                content = ISLocalization.LocalizeAndReplace("list_item_event_status_next_call", BSDateTime.FormatDateAndTime(date), "%t");
            } else if (_subStatus == BSDelegationStatus.STATUS_SUB_WAITINGPERIOD_WILLSTART) {
                DateTime date = ISString.ParseDate(_statusContent, default(DateTime));
                content = ISLocalization.LocalizeAndReplace("list_item_event_status_will_start", BSDateTime.FormatDateAndTime(date), "%t");
            } else {
                string value = ISLocalization.Localize(_statusContent, "");
                content = ISLocalization.LocalizeAndReplace("list_item_event_status_running", value, "%v");
            }
            break;
            case BSDelegationStatus.STATUS_FINISHED:
            content = ISLocalization.LocalizeAndReplace("list_item_event_status_congratulations", _statusContent, "%v");
            break;
        }
        return content;
    }

    protected virtual void setTourInfo() {

    }

    protected BSEvent getEvent() {
        return __item as BSEvent;
    }

    public override BSObject getItem() {
        return __item;
    }
}
