/*
 * Holds one live video stream attached to an event, filled only from JSON. initFromJSON reads the
 * event id and area, the name, the stream and playback identifiers, the streamer and video status
 * codes and three date strings. Only the playback id and the stream key are exposed through
 * getters.
 */
using UnityEngine;

public class BSEventLiveVideo : BSObject {
	public const string OBJECT_TYPE = "EventLiveVideo";

	/// <summary>
	/// Streamer status codes compared with __streamerStatus; a missing streamer_status reads as 0,
	/// the not-available value.
	/// </summary>
	public const int STREAMER_STATUS_NOT_AVAILABLE = 0;
	public const int STREAMER_STATUS_CONNECTED = 1;
	public const int STREAMER_STATUS_DISCONNECTED = 2;

	/// <summary>
	/// Video status codes for __videoStatus, where 0 likewise means not available.
	/// </summary>
	public const int VIDEO_STATUS_NOT_AVAILABLE = 0;
	public const int VIDEO_STATUS_RECORDING = 1;
	public const int VIDEO_STATUS_ACTIVE = 2;
	public const int VIDEO_STATUS_IDLE = 3;
	public const int VIDEO_STATUS_COMPLETED = 4;

	protected string __idEvent = "";
	protected int __area;

	protected string __name = "";
	protected string __streamId = "";
	protected string __playbackId = "";
	protected string __playbackStreamKey = "";
	protected string __vodPlaybackId = "";

	protected int __streamerStatus;
	protected int __videoStatus;

	/// <summary>
	/// These placeholder strings apply only before loading; initFromJSON replaces a missing date
	/// with an empty string instead.
	/// </summary>
	protected string __dateCreationStr = "0000-00-00 00:00:00";
	protected string __videoStartStr = "0000-00-00 00:00:00";
	protected string __videoEndStr = "0000-00-00 00:00:00";

	public BSEventLiveVideo() {}

	public BSEventLiveVideo(JSONObject _json) : base(_json) {}

	// --------------------------------------------------------------
	override public void initFromJSON(JSONObject _json) {
		base.initFromJSON(_json);

		__idEvent = ISAWS.GetValueFromJSON(_json, "event_id", "");
		__area = ISAWS.GetValueFromJSONToInt(_json, "event_area", 0);

		__dateCreationStr = ISAWS.GetValueFromJSON(_json, "date_creation", "");

		__name = ISAWS.GetValueFromJSON(_json, "name", "");
		__streamId = ISAWS.GetValueFromJSON(_json, "stream_id", "");
		__playbackId = ISAWS.GetValueFromJSON(_json, "playback_id", "");
		__playbackStreamKey = ISAWS.GetValueFromJSON(_json, "playback_stream_key", "");
		__vodPlaybackId = ISAWS.GetValueFromJSON(_json, "vod_playback_id", "");

		__streamerStatus = ISAWS.GetValueFromJSONToInt(_json, "streamer_status", 0);
		__videoStatus = ISAWS.GetValueFromJSONToInt(_json, "video_status", 0);

		__videoStartStr = ISAWS.GetValueFromJSON(_json, "date_video_start", "");
		__videoEndStr = ISAWS.GetValueFromJSON(_json, "date_video_end", "");
	}

	// --------------------------------------------------------------
	override public string getObjectType() {
		return OBJECT_TYPE;
	}

	// --------------------------------------------------------------
	// getPlaybackId
	public string getPlaybackId() {
		return __playbackId;
	}

	// --------------------------------------------------------------
	// getStreamKey
	public string getStreamKey() {
		// Returns the value loaded from playback_stream_key.
		return __playbackStreamKey;
	}
}
