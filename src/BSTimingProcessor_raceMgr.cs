/*
 * Feeds parsed timing messages into the race model. Each handled message type maps its named
 * params onto one model call. Line crossing and board result types match no case and are ignored.
 * A disconnect marks participants as not ready for laps, and connection changes are passed on to
 * the model. With a null model every handler does nothing.
 */
using UnityEngine;
using System;

/// <summary>
/// A class extending this pattern can suscribe to onNewMessage event of a timing client 
/// and do special stuff with the messag
/// </summary>
public class BSTimingProcessor_raceMgr : BSTimingProcessor {
	#region OBJECT API

	protected BSRaceModelCtrl __model;

	public BSTimingProcessor_raceMgr(BSRaceModelCtrl _model, BSReader _client) : base(_client) {
		__model = _model;
	}

    /// <summary>
    /// Nothing is done on connect; the model hears about the link through onConnectionChanged.
    /// </summary>
    protected override void onConnect() {
    }


	protected override void onDisconnect() {
		if(__model != null) {
			__model.setParticipantsReadyForLaps(false);
		}
	}

	protected override void onConnectionChanged() {
		if(__model != null) {
			__model.connectionChanged();
		}
	}

	protected override void onNewMessage(BSTimingMessage _msg) {
		if(__model == null) return;
		string type = _msg.getType();
        switch(type) {

			case BSTimingMessage.TYPE_HEARTBEAT:            // race status
				// A missing laps value gives 0 and a missing or empty time gives 0. The flag is
				// lowercased, so "GREEN" and "green" reach the model as the same value.
				__model.setStatus(_msg.getValueToInt(BSTimingMessage.PARAM_LAPS_TO_GO), 
					_msg.getValueToTime(BSTimingMessage.PARAM_TIME_TO_GO), 
					_msg.getValueToTime(BSTimingMessage.PARAM_RACE_TIME), 
					_msg.getValue(BSTimingMessage.PARAM_FLAG_STATUS).ToLower());
				break;
			case BSTimingMessage.TYPE_COMPETITOR_INFO:            // list of competitors; used to register competitors
				// Participants are keyed by registration number. The display name joins first and
				// last name with a space, so two empty names give " ".
				__model.addParticipant(_msg.getValue(BSTimingMessage.PARAM_REG_NUMBER), 
					_msg.getValue(BSTimingMessage.PARAM_FIRST_NAME) + " " + _msg.getValue(BSTimingMessage.PARAM_LAST_NAME),
					_msg.getValue(BSTimingMessage.PARAM_CLASS), 
					_msg.getValue(BSTimingMessage.PARAM_NATIONALITY), 
					_msg.getValue(BSTimingMessage.PARAM_TRANS_NUMBER));
				break;
			case BSTimingMessage.TYPE_COMPETITOR_DETAILS:            // competitor details
				__model.setParticipantMoreInfo(_msg.getValue(BSTimingMessage.PARAM_REG_NUMBER),  _msg.getValue(BSTimingMessage.PARAM_DATA));
				break;
			case BSTimingMessage.TYPE_RUN_INFO:       // general run info; used to mark the session
				__model.setName(_msg.getValue(BSTimingMessage.PARAM_DATA));
				break;
			case BSTimingMessage.TYPE_SETTING_INFO:     // name of track/Track Length
				// The key is uppercased, so "TrackName" matches too. Any key other than the two
				// checked here is ignored.
				string setting = _msg.getValue(BSTimingMessage.PARAM_KEY).ToUpper();
				if(setting == "TRACKNAME") {
					__model.setTrackName(_msg.getValue(BSTimingMessage.PARAM_DATA));
				} else if(setting == "TRACKLENGTH") {
					// Missing data gives a track length of 0.
					__model.setTrackLength(_msg.getValueToFloat(BSTimingMessage.PARAM_DATA));
				}
				break;
			case BSTimingMessage.TYPE_CLASS_INFO:       // class info; used to define classes
				__model.addClass(_msg.getValue(BSTimingMessage.PARAM_NUMBER), _msg.getValue(BSTimingMessage.PARAM_DATA));
				break;
			case BSTimingMessage.TYPE_RACE_INFO:       // race results
				__model.refreshParticipantTotalTime(_msg.getValue(BSTimingMessage.PARAM_REG_NUMBER), 
					_msg.getValueToInt(BSTimingMessage.PARAM_LAPS), 
					_msg.getValueToTime(BSTimingMessage.PARAM_TOTAL_TIME));
				break;
			case BSTimingMessage.TYPE_QUALIF_INFO:      // qualification results
				__model.refreshParticipantBestLap(_msg.getValue(BSTimingMessage.PARAM_REG_NUMBER), 
					_msg.getValueToInt(BSTimingMessage.PARAM_BEST_LAP), 
					_msg.getValueToTime(BSTimingMessage.PARAM_BEST_LAP_TIME));
				break;
			case BSTimingMessage.TYPE_INIT:     // session start and date
				// An init message marks a new session, so the model is reset; its time of day and
				// date are not read.
				__model.reset();
				break;
			case BSTimingMessage.TYPE_PASSING:    // passing
				// Only the lap time is used; the total time carried by a passing is ignored.
				__model.addLap(_msg.getValue(BSTimingMessage.PARAM_REG_NUMBER), 
					_msg.getValueToTime(BSTimingMessage.PARAM_LAP_TIME));
				break;
		}

		
	}
	#endregion // OBJECT API
}
