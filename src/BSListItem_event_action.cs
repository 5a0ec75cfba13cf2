/*
 * Fills a list row for one event management action, which is either a round or a seeding step.
 * setItem writes the name. For a round it then writes the heat summary, the duration or timing
 * details, the sessions and a colored round marker. For a seeding step it writes the player count
 * and duration instead. It finishes with the output text. updateStatus then picks one status key
 * and one color from the source, destination and session checks, and applies them to the text and,
 * if present, the color image.
 */
using System;
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_event_action : BSListItem {
    /*
     * Text item displayed in BSList for a BSEventMgtStep
     *  - Config/Action name
     *  - "Heat counts" or "start time"
     *  - Riders count or output count
     */

    public const string PREFAB_NAME = "list_item_event_action";

    // from prefab
    public BSText m_name;
    public BSText m_info;
    public BSText m_moreInfo;
    public BSText m_riders;
    public GameObject m_round;
    public Image m_roundColor;
    public BSText m_subEvent;

    public BSText m_statusOutput;
    public BSImg m_statusColor;

    protected BSEventMgtAction __item;

    public override void setItem<T>(T _object) {
        __item = _object as BSEventMgtAction;

        string name = __item.getInternalName();
        m_name.setText(name, false);

        if (__item.isRound()) {
            BSEventMgtAction_round origin = __item as BSEventMgtAction_round;
            
            int nbHeats = origin.getNbHeats();
            int riderDemand = origin.getNbParticipantsPerHeat();
            int totalPlayers = origin.getNbPlayers();
            
            // Zero heats keep the no-details key, one heat uses the singular key and more use the
            // plural key. The template may use %h for heats, %v for riders per heat and %r for
            // total players.
            string defaultKey = "common_eventaction_info_heat_nodetails";
            if (nbHeats > 0) {
                defaultKey = nbHeats == 1 ? "common_eventaction_info_heat" : "common_eventaction_info_heats";
            }
            string msg_info = ISLocalization.Localize(defaultKey, "");
            msg_info = msg_info.Replace("%h", nbHeats.ToString());
            msg_info = msg_info.Replace("%v", riderDemand.ToString());
            msg_info = msg_info.Replace("%r", totalPlayers.ToString());
            m_info.setText(msg_info, false);

            int totalMin = origin.getTotalDuration();
            string moreinfo="";
            // A positive total duration takes priority over timing details. For example, 90
            // minutes with 15-minute heats uses the heat-duration key, with the formatted 90
            // minutes in %v and 15 in %h. With no heat duration, the total-duration key is used.
            if (totalMin > 0) {
                int heatDuration = origin.getHeatDuration();
                defaultKey = heatDuration > 0 ? "common_eventaction_info_heat_duration" : "common_eventaction_info_total_duration";
                moreinfo = ISLocalization.LocalizeAndReplace(defaultKey, ISString.FormatTimeFromMinutes(totalMin), "%v");
                moreinfo = moreinfo.Replace("%h", heatDuration.ToString());
            } else if (origin.isTiming()) {
                BSEventMgtScoringRules_timing.Type type = origin.getRules_timing().getRaceType();
                int nbLaps = origin.getRules_timing().getNbLaps();
                moreinfo = ISLocalization.Localize("common_race_type_" + type.ToString(), "");
                if (nbLaps > 0) {
                    string laps_str = nbLaps > 1 ? "common_eventaction_nb_laps" : "common_eventaction_nb_lap";
                    moreinfo += ", " + ISLocalization.LocalizeAndReplace(laps_str, nbLaps, "%v");
                }
            }
            int sessions = origin.getNbSessions();
            // The session count gets a ", " in front only when earlier text exists.
            if (sessions > 0) {
                if (!ISString.IsEmpty(moreinfo)) { moreinfo += ", "; }
                moreinfo += ISLocalization.LocalizeAndReplace("common_eventaction_info_session", sessions, "%v");
            }
            m_moreInfo.setText(moreinfo, false);

            m_round.SetActive(true);
            string sub_event = origin.getSubEvent();
            string roundColor = "status_paused";
            // Session rounds always get the ready color, even when the sub-event is trial or
            // repechage. Other rounds default to the paused color.
            if (origin.isSession()) {
                roundColor = "status_ready";
            } else if (sub_event == "trial") {
                roundColor = "status_timer_over";
            } else if (sub_event == "repechage") {
                roundColor = "status_waiting";
            }
            m_roundColor.color = ISStylesheet.GetColor(roundColor);
            string roundName = origin.getRoundName();
            m_subEvent.setText(roundName, false);

        } else {
            m_round.SetActive(false);

            // Every action that is not a round is cast to a seeding action.
            BSEventMgtAction_seeding origin = (__item as BSEventMgtAction_seeding);           
            int totalPlayers = origin.getNbPlayers();
            string msg_info = ISLocalization.LocalizeAndReplace("common_eventaction_info_seeding", totalPlayers.ToString(), "%v");
            m_info.setText(msg_info, false);

            int totalMin = origin.getDurationUntilEnd();
            string moreinfo = "";
            if (totalMin > 0) {
                moreinfo = ISLocalization.LocalizeAndReplace("common_eventaction_info_seeding_duration", ISString.FormatTimeFromMinutes(totalMin), "%v");
            }
            m_moreInfo.setText(moreinfo, false);
        }

        m_riders.setText(__item.resultOutputToString(), false);
        updateStatus();

    }

    protected void updateStatus() {
        string srcStatus = __item.getSrcStatus();
        string dstStatus = __item.getDestStatus();

        string errorColor = "raceflag_green";
        string errorStr = "heatmgr_error_ok";
        // Source problems are ignored for seeding steps. A "nosource" source gives the incoming
        // key, and any other value v gives "heatmgr_error_v". The destination is checked only when
        // the source passed, giving "heatmgr_error_output_v".
        if (srcStatus != "ok" && !__item.isSeeding()) {
            errorColor = "txt_error";
            errorStr = srcStatus == "nosource" ? "heatmgr_error_nosource_in" : "heatmgr_error_" + srcStatus;
        } else if (dstStatus != "ok") {
            errorColor = "txt_error";
            errorStr = dstStatus == "nosource" ? "heatmgr_error_nosource_out" : "heatmgr_error_output_" + dstStatus;
        }

        // Session checks run last and replace any earlier result, so a session mismatch shows even
        // when source and destination are ok.
        if (__item.isSession()) {
            if ((__item as BSEventMgtAction_round).isErrorWithSessionParticipants()) {
                errorColor = "txt_error";
                errorStr = "heatmgr_error_session_participants_dont_match";
            }
        } else if ( __item.isRoundWithSessions() ) {
            if ((__item as BSEventMgtAction_round).isErrorWithSessions()) {
                errorColor = "txt_error";
                errorStr = "heatmgr_error_session_participants_not_same";
            }
        }

        // The same color name styles the text and tints the optional image. The message is passed
        // as a key with the flag true.
        m_statusOutput.setStyle(errorColor);
        m_statusOutput.setText(errorStr, true);

        if (m_statusColor != null) {
            m_statusColor.setColor(errorColor);
        }

    }

    // we need to return the objectId for BSList system
    public override BSObject getItem() {
        return __item; 
    }
}
