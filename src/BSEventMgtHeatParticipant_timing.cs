/*
 * Holds a timing result for one participant: a status code, a lap count and a total time. These
 * are read from and written back to JSON under "rank_status", "nb_laps" and "total_time".
 * CompareTo orders two results by time alone or by laps then time, and status decides first when
 * the two statuses fall outside the comparable range.
 */
using System;

public class BSEventMgtHeatParticipant_timing : BSEventMgtHeatParticipantScoring {

	protected int __nbLaps;
	protected float __time;
	/// <summary>
	/// reset and a missing "rank_status" key both give -1, and CompareTo treats any status of -1 or
	/// above as comparable.
	/// </summary>
	protected int __status = -1;

	//	creation / destruction

	public BSEventMgtHeatParticipant_timing() : base() {
	}

	public BSEventMgtHeatParticipant_timing(JSONObject _json) : base(_json) {
	}

	public override bool isTiming() {
		return true;
	}

	//	import / export

	public override void initFromJSON(JSONObject _json) {

		__status = ISAWS.GetValueFromJSONToInt(_json, "rank_status", -1);
		__nbLaps = ISAWS.GetValueFromJSONToInt(_json, "nb_laps", 0);
		__time = ISAWS.GetValueFromJSONToFloat(_json, "total_time", 0f);
	}

	public override JSONObject exportToJSON(JSONObject _json) {

		_json = base.exportToJSON(_json);
		_json.AddField("rank_status", __status);
		_json.AddField("nb_laps", __nbLaps);
		// The time is written as a string, and initFromJSON reads it back through the float
		// helper.
		_json.AddField("total_time", __time.ToString());
		return _json;
	}

	//	main

	public override void reset() {
		__status = -1;
		__nbLaps = 0;
		__time = 0f;
	}

	public void setInfo( int _status, float _time, int _nbLaps) {
		__status = _status;
		__time = _time;
		__nbLaps = _nbLaps;
	}

	public int getStatus() {
		return __status;
	}

	public int getNbLaps() {
		return __nbLaps;
	}

	public float getTime() {
		return __time;
	}

	/// <summary>
	/// A negative result puts this item first. If both statuses are at least -1, or they are equal,
	/// the sort mode decides; otherwise the higher status comes first. In fastest mode a zero time
	/// goes after any non-zero time, so 0 against 12.5 returns 1. In the other mode more laps come
	/// first, so 5 laps at 60 beat 4 laps at 50, and the lower time breaks equal laps.
	/// </summary>
	public int CompareTo( BSEventMgtHeatParticipant_timing _bItem, BSRaceModel.Sort _sort) {
		if ( _bItem == null) {
			return 1;
		}
		if ( System.Object.ReferenceEquals( this, _bItem)) {
			return 0;
		}

		int myStatus = getStatus();
		int otherStatus = _bItem.getStatus();

		if ( (myStatus >= -1 && otherStatus >= -1) || myStatus == otherStatus) {

			if ( _sort == BSRaceModel.Sort.fastest) {

				float myTime = getTime();
				float otherTime = _bItem.getTime();

				if ( myTime == otherTime) {
					return 0;
				}
				if ( otherTime == 0) {
					return -1;
				}
				if ( myTime == 0) {
					return 1;
				}
				return myTime.CompareTo( otherTime);
			}
			else {

				int myNbLaps = getNbLaps();
				int otherNbLaps = _bItem.getNbLaps();

				if ( myNbLaps == otherNbLaps) {

					float myTime = getTime();
					float otherTime = _bItem.getTime();

					if ( myTime == otherTime) {
						return 0;
					}
					return myTime.CompareTo( otherTime);
				}
				return otherNbLaps.CompareTo( myNbLaps);
			}
		}
		return otherStatus.CompareTo( myStatus);
	}
}
