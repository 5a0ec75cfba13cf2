/*
 * Renders one day's schedule for one area as two columns of blocks scaled by duration. Rounds are
 * first expanded into their heat items. Each block is 3 units per minute, at least 30, and blocks
 * fill the left column until the next would pass 1260, then continue on the right. renderContent
 * needs day, area, event and schedule; if any is missing it reports 0 pages.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSScreenshotScreen_schedule : BSScreenshotScreen {
	public const string ID = "schedule";

	protected const float SCALE_PIXEL_PER_MINUTE = 3;
	protected const float SCHEDULE_ITEM_MIN_HEIGHT = 30;
	protected const float SCHEDULE_PAGE_MAX_SIZE = 1260;

	protected const string PARAM_EVENT = "event";
	protected const string PARAM_SCHEDULE = "schedule";
	protected const string PARAM_DAY = "day";
	protected const string PARAM_AREA = "area";

	public BSText m_title;
	public BSText m_info;
	public ISUIVerticalLayout m_left;
	public ISUIVerticalLayout m_right;
	
	public override string getId () {
		return ID;
	}
	
	public override void renderContent (Dictionary<string, object> _params, Action<int> _callback) {
		// A missing day or area becomes -1, which leads to the empty callback below.
		int day = (_params.ContainsKey (PARAM_DAY) ? (int)_params [PARAM_DAY] : -1);
		int area = (_params.ContainsKey (PARAM_AREA) ? (int)_params [PARAM_AREA] : -1);
		BSEvent evt = (_params.ContainsKey (PARAM_EVENT) ? _params [PARAM_EVENT] as BSEvent : null);
		List<BSScheduleItem> schedule = (_params.ContainsKey (PARAM_SCHEDULE) ? _params [PARAM_SCHEDULE] as List<BSScheduleItem> : null);
		if (day == -1 || area == -1 || evt == null || schedule == null) {
			ISEventProcessor.QueueEvent (_callback, 0);
			return;
		}
		setTitle (evt, day, area);
		buildSchedule (evt, schedule);
		ISEventProcessor.QueueEvent (_callback, 1);
	}

	protected void setTitle (BSEvent _event, int _day, int _area) {
		string title = BSDateTime.FormatEventDayTitle(_event, _day);
		// The area suffix is added only when the event has more than one area.
		if (_event.getNbAreas () > 1) {
			title += " - " + ISLocalization.LocalizeAndReplace("event_schedule_selection_area_number", _area);
		}
		m_title.setText (title);
		string info = _event.getName ();
		string interval = BSDateTime.FormatEventDateInterval (_event);
		if (!ISString.IsEmpty (interval)) {
			info += " - " + interval;
		}
		m_info.setText (info);
	}

	protected List<BSScheduleItem> expandScheduleWithHeats (List<BSScheduleItem> _schedule) {
		List<BSScheduleItem> ret = new List<BSScheduleItem>();
		for (int i = 0; i < _schedule.Count; ++i) {
			// Each round is replaced in place by its heat items, so order is kept.
			if (_schedule [i].isRound ()) {
				var heatList = _schedule [i].splitRoundToHeats ();
				Debug.LogError ("Add range:"+heatList.Count);
				ret.AddRange (heatList);
			} else {
				ret.Add (_schedule [i]);
			}
		}
		return ret;
	}

	protected void buildSchedule (BSEvent _event, List<BSScheduleItem> _schedule) {
		emptySchedule ();
		List<BSScheduleItem> schedule = expandScheduleWithHeats (_schedule);
		// isLeft and size track the current column and the height used in it.
		bool isLeft = true;
		float size = 0;
		for (int i = 0; i < schedule.Count; ++i) {
			int duration = 0;
			string titleStr = "";
			string contentStr = "";
			if (schedule [i].isStart ()) {
				titleStr = ISLocalization.Localize ("admin_screenshot_schedule_item_title_checkin");
				duration = schedule [i].getDuration ();
			} else if (schedule [i].isBreak ()) {
				titleStr = ISLocalization.Localize ("admin_screenshot_schedule_item_title_break");
				duration = schedule [i].getDuration ();
			} else if (schedule [i].isEnd ()) {
				titleStr = ISLocalization.Localize ("admin_screenshot_schedule_item_title_end");
				// The end item has a fixed duration of 10 minutes, which gives a height of 30.
				duration = Mathf.RoundToInt (10);
			} else if (schedule [i].isHeat ()) {
				BSEventMgtAction_round round = schedule [i].getRound ();
				// A heat item without a round keeps duration 0 and is not drawn.
				if (round != null) {
					duration = schedule [i].getDuration ();
					string divisionId = round.getEventId ();
					titleStr = _event.getDivisionName (divisionId);
					contentStr = BSEventMgtHeat.BuildFullName (schedule [i].getHeatIndex (), round);
				}
			}
			// Items with no positive duration get no block.
			if (duration > 0) {
				float height = CalculateItemHeight (duration);
				// With 1200 used and a 90-high block, 1290 passes 1260, so drawing moves to the
				// right column and starts again from 0. isLeft is never set back to true, so every
				// later block goes right.
				if (size + height > SCHEDULE_PAGE_MAX_SIZE) {
					isLeft = false;
					size = 0;
				}
				// The size grows only by what createScheduleItem reports, which is 0 when the
				// widget or its script was not created.
				size += createScheduleItem (schedule [i].getTime (), titleStr, contentStr, height, isLeft);
			}
		}
	}

	protected void emptySchedule () {
		m_left.emptyLayout (true);
		m_right.emptyLayout (true);
	}

	public static Dictionary<string, object> MakeParams (int _day, int _area, BSEvent _event, List<BSScheduleItem> _schedule) {
		Dictionary<string, object> ret = new Dictionary<string, object> ();
		ret.Add (PARAM_DAY, _day);
		ret.Add (PARAM_AREA, _area);
		ret.Add (PARAM_EVENT, _event);
		ret.Add (PARAM_SCHEDULE, _schedule);
		return ret;
	}

	protected static float CalculateItemHeight (int _duration) {
		// 25 minutes gives 75; 5 minutes gives 15, which is raised to 30.
		float height = _duration * SCALE_PIXEL_PER_MINUTE;
		if (height < SCHEDULE_ITEM_MIN_HEIGHT) {
			height = SCHEDULE_ITEM_MIN_HEIGHT;
		}
		return height;
	}

	protected float createScheduleItem (int _time, string _division, string _heat, float _height, bool _left = true) {
		// The flag picks which of the two layouts receives the block.
		ISUIVerticalLayout layout = (_left ? m_left : m_right);
		GameObject item = createNewItem ("widget_screenshot_schedule_item", layout, _height);
		if (item != null) {
			BSScreenshotScheduleItem scheduleItem = item.GetComponent<BSScreenshotScheduleItem> ();
			if (scheduleItem != null) {
				scheduleItem.setInfo (_time, _division, _heat);
				return _height;
			}
		}
		return 0;
	}

	protected GameObject createNewItem (string _prefabName, ISUIVerticalLayout _layout, float _forceHeight = -1) {
		// Works like the single-layout helper on the draw screen, but the target layout is passed
		// in so either column can be filled.
		GameObject item = ISUIController.Instance.createGameObject (_prefabName, ISUIController.PrefabType.Widget, _layout.gameObject);
		if (item != null) {
			if (_forceHeight > 0) {
				item.GetComponent<RectTransform>().SetSizeWithCurrentAnchors (RectTransform.Axis.Vertical, _forceHeight);
			}
			_layout.addItem (item);
		}
		return item;
	}
}
