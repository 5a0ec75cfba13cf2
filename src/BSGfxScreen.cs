/*
 * Base class for one graphics screen inside a template. It holds the screen's identity, layout and
 * page size set in the inspector, plus a string option map edited by the user. Subclasses list
 * their editable options and fill themselves from the data model in generateContent; the base
 * version fills nothing and reports failure. Typed getters read options with fallbacks between
 * paired keys, and extractPage cuts a list down to the page chosen by the page option.
 */
using UnityEngine;
using System.Collections.Generic;
using UnityEngine.SceneManagement;
using System;
using Firebase.Analytics;


/*
 * Coordonate data with the UI
 */

public class BSGfxScreen : MonoBehaviour {

	public const string OPTION_AREA 				= "area";
	public const string OPTION_PAGE 				= "page";
	public const string OPTION_HEAT_FUTURE 			= "heat_future";
	public const string OPTION_HEAT_PAST 			= "heat_past";
	public const string OPTION_RIDER				= "rider";
	public const string OPTION_RIDER_RESULT_HEAT	= "rider_result_heat";
	public const string OPTION_RIDER_RESULT_SESSION	= "rider_result_session";
	public const string OPTION_RIDER_SCORE			= "rider_score";
	public const string OPTION_RIDER_SCORE_CROWD	= "rider_score_crowd";
	public const string OPTION_CUSTOM_FILE			= "custom_file";

	public enum Id {
		scoring,
		heat_presentation,
		location,
		live,
		replay,
		info,
		rider_profile,
		rider_result,
		rider_score,
		session_leaderboard,
		session_seeding,
		stact_download,
		stact_crowdscore_howto,
		heat_stats
	}
	public enum Layout {
		full_screen,
		small_horizontal,
		small_vertical
	}
	public enum Heat {
		none = -1,
		active,
		active_b,
		previous,
		next
	}







	public Id m_id;
	public Layout m_layout;
	public string m_name = "";
	public string m_description = "";
	public Heat m_variation = Heat.active;
	public int m_pageSize = 1;
	public KeyCode m_shortcut = KeyCode.None;

	protected int __index = 0;
	protected Dictionary<string, string> __options = new Dictionary<string, string>();







	public void show(bool _show) {
		gameObject.SetActive(_show);
	}

	public bool isVisible() {
		return gameObject.activeSelf;
	}
	public void setIndex(int _index) {
		__index = _index;
	}

	/// <summary>
	/// Rebuilds the map with exactly the keys the subclass declares, each set to an empty string;
	/// keys added earlier through setOptions are dropped. A key listed twice makes Add throw.
	/// </summary>
	public void resetOptions() {
		__options.Clear();

		List<string> optionsToEdit = getOptionsToEdit();
		for (int i = 0; i < optionsToEdit.Count; i++) {
			__options.Add(optionsToEdit[i], "");
		}
	}
	public int getIndex() {
		return __index;
	}
	public virtual bool generateContent(BSGfxDataModel _model) {
		return false;
	}
	public virtual List<string> getOptionsToEdit() {
		return new List<string>();
	}
	public Dictionary<string, string> getOptions() {
		return __options;
	}
	/// <summary>
	/// Merges rather than replaces: the given keys are set or added, and keys absent from _options
	/// keep their current values.
	/// </summary>
	public void setOptions(Dictionary<string, string> _options) {
		foreach (KeyValuePair<string, string> entry in _options) {
			if (__options.ContainsKey(entry.Key)) {
				__options[entry.Key] = entry.Value;
			} else {
				__options.Add(entry.Key, entry.Value);
			}
		}
	}




	public int getOption_area() {
		return ISString.ParseInt(getOption(OPTION_AREA, ""), 1, false);
	}

	public int getOption_page() {
		return ISString.ParseInt(getOption(OPTION_PAGE, ""), 0, false);
	}

	/// <summary>
	/// A non-empty future heat wins over a past heat; the rider result and rider score getters use
	/// the same fallback between their two keys.
	/// </summary>
	public string getOption_selectedHeat() {
		string heat = getOption(OPTION_HEAT_FUTURE);
		if (ISString.IsEmpty(heat)) {
			heat = getOption(OPTION_HEAT_PAST);
		}
		return heat;
	}

	public string getOption_selectedRider() {
		return getOption(OPTION_RIDER);
	}

	public string getOption_selectedCustomFile() {
		return getOption(OPTION_CUSTOM_FILE);
	}

	public string getOption_selectedRiderResult() {
		string rider = getOption(OPTION_RIDER_RESULT_HEAT);
		if (ISString.IsEmpty(rider)) {
			rider = getOption(OPTION_RIDER_RESULT_SESSION);
		}
		return rider;
	}

	public string getOption_selectedRiderScore() {
		string rider = getOption(OPTION_RIDER_SCORE);
		if (ISString.IsEmpty(rider)) {
			rider = getOption(OPTION_RIDER_SCORE_CROWD);
		}
		return rider;
	}




	public string getOption(string _key, string _default = "") {
		if (__options.ContainsKey(_key)) {
			return __options[_key];
		}
		return _default;
	}



	/// <summary>
	/// Lists no longer than m_pageSize are returned whole. Otherwise the page index steps back
	/// until the page starts inside the list, so a page past the end shows the last page. With 7
	/// items, size 3 and page 5, the start goes 15, 12, 9, 6, giving only item 6; page 1 gives
	/// items 3 to 5.
	/// </summary>
	protected List<T> extractPage<T>(List<T> _list) {
		if (_list.Count == 0) {
			return _list;
		}
		int page = getOption_page();
		int size = m_pageSize;

		if (_list.Count <= size) {// no need to paginate
			return _list;
		}
		int i = page * size;
		while (i >= _list.Count) {
			page--;
			i = page * size;
		}
		int end = i + size;
		if (end > _list.Count) {
			end = _list.Count;
		}
		return _list.GetRange(i, end - i);
	}
}
