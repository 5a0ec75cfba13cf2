/*
 * Stores the admin app's judge, race-server, file-path and country settings under fixed string
 * keys through the getString, getInt, setString and setInt calls inherited from BSCacheMgr. Each
 * setting is a get/set pair on one key, and booleans are written as the ints 1 and 0. resetValues
 * runs the base reset and then writes a starting value for most settings; the timing system and
 * trackside path keys are not written there.
 */
using UnityEngine;

public class BSAdminCacheMgr : BSCacheMgr {

	/// <summary>
	/// Each key string names the stored entry; changing one makes its accessors read and write a
	/// different entry than before.
	/// </summary>
	public const string CACHE_KEY_JUDGE_NAME				= "judge_name";
	public const string CACHE_KEY_JUDGE_TYPE				= "judge_type";
	public const string CACHE_KEY_JUDGE_INDEX				= "judge_index";
	public const string CACHE_KEY_JUDGE_BEACH_LAYOUT		= "judge_beach_layout";	
	public const string CACHE_KEY_JUDGE_CONFIG_AUTO_VALIDATION	= "judge_auto_validation";
	public const string CACHE_KEY_JUDGE_CONFIG_AUTO_START_NEXT	= "judge_auto_start_next";
	public const string CACHE_KEY_JUDGE_CONFIG_AUTO_PRINT		= "judge_auto_print";
	public const string CACHE_KEY_JUDGE_CONFIG_PRINT_COPIES		= "judge_print_copies";
	public const string CACHE_KEY_JUDGE_CONFIG_PLAY_HORN		= "judge_play_horn";
	public const string CACHE_KEY_RACE_TIMING_SYSTEM		= "race_timing_system";
	public const string CACHE_KEY_RACE_SERVER_IP			= "race_server_ip";
	public const string CACHE_KEY_RACE_SERVER_PORT			= "race_server_port";
	public const string CACHE_KEY_RACE_TRACKSIDE_PATH		= "race_trackside_path";
	public const string CACHE_KEY_PATH_EXPORT_PARTICIPANTS	= "path_export_participants";
	public const string CACHE_KEY_PATH_IMPORT_RESULTS		= "path_import_results";
	public const string CACHE_KEY_DEFAULT_COUNTRY			= "default_country";
	
	// ------------------------------------------------
	// initialization
	// ------------------------------------------------
	protected override void resetValues() {
		// Runs before the writes below, so the values set here are the last ones this reset
		// writes.
		base.resetValues();

		setJudgeName("judge");
		setJudgeType(1);
		setJudgeIndex(0);
		setJudgeBeachLayout("feed");
		setJudgeAutoValidation(true);
		setJudgeAutoStartNext(false);
		setJudgeAutoPrint(true);
		setJudgePrintCopies(3);
		setRaceServerPort(50000);
		setRaceServerIP("127.0.0.1");
		// Both file paths start at Unity's per-app writable folder,
		// Application.persistentDataPath.
		setPathExportParticipants(Application.persistentDataPath);
		setPathImportResults(Application.persistentDataPath);
		setPlayHorn(false);
		setDefaultCountry("");
	}

	// ------------------------------------------------
	// get/set
	// ------------------------------------------------
	public string getDefaultCountry() { return getString(CACHE_KEY_DEFAULT_COUNTRY, ""); }
	public void setDefaultCountry(string _value) { setString(CACHE_KEY_DEFAULT_COUNTRY, _value); }

	public string getPathImportResults() { return getString(CACHE_KEY_PATH_IMPORT_RESULTS, ""); }
	public void setPathImportResults(string _value) { setString(CACHE_KEY_PATH_IMPORT_RESULTS, _value); }

	public string getRaceTimingSystem() { return getString(CACHE_KEY_RACE_TIMING_SYSTEM, ""); }
	public void setRaceTimingSystem(string _value) { setString(CACHE_KEY_RACE_TIMING_SYSTEM, _value); }
	public string getRaceTracksidePath() { return getString(CACHE_KEY_RACE_TRACKSIDE_PATH, ""); }
	public void setRaceTracksidePath(string _value) { setString(CACHE_KEY_RACE_TRACKSIDE_PATH, _value); }

	public string getPathExportParticipants() { return getString(CACHE_KEY_PATH_EXPORT_PARTICIPANTS, ""); }
	public void setPathExportParticipants(string _value) { setString(CACHE_KEY_PATH_EXPORT_PARTICIPANTS, _value); }

	public string getJudgeName() { return getString(CACHE_KEY_JUDGE_NAME, ""); }
	public void setJudgeName(string _value) { setString(CACHE_KEY_JUDGE_NAME, _value); }

	/// <summary>
	/// Judge type is a plain int; reset writes 1 while the getter passes 0 as its second argument.
	/// </summary>
	public int getJudgeType() { return getInt(CACHE_KEY_JUDGE_TYPE, 0); }
	public void setJudgeType(int _value) { setInt(CACHE_KEY_JUDGE_TYPE, _value); }

	/// <summary>
	/// Booleans round-trip through ints: the setter writes 1 or 0 and the getter yields true only
	/// for a stored 1, so any other int, say 2, reads as false. This getter passes 1 as its second
	/// argument, unlike the other flag getters, which pass 0.
	/// </summary>
	public bool getJudgeAutoValidation() { return getInt(CACHE_KEY_JUDGE_CONFIG_AUTO_VALIDATION, 1) == 1; }
	public void setJudgeAutoValidation(bool _value) { setInt(CACHE_KEY_JUDGE_CONFIG_AUTO_VALIDATION, (_value) ? 1 : 0); }

	public bool getJudgeAutoStartNext() { return getInt(CACHE_KEY_JUDGE_CONFIG_AUTO_START_NEXT, 0) == 1; }
	public void setJudgeAutoStartNext(bool _value) { setInt(CACHE_KEY_JUDGE_CONFIG_AUTO_START_NEXT, (_value) ? 1 : 0); }

	public bool getPlayHorn() { return getInt(CACHE_KEY_JUDGE_CONFIG_PLAY_HORN, 0) == 1; }
	public void setPlayHorn(bool _value) { setInt(CACHE_KEY_JUDGE_CONFIG_PLAY_HORN, (_value) ? 1 : 0); }

	/// <summary>
	/// Reset writes true for auto print, while this getter passes 0 as its second argument.
	/// </summary>
	public bool getJudgeAutoPrint() { return getInt(CACHE_KEY_JUDGE_CONFIG_AUTO_PRINT, 0) == 1; }
	public void setJudgeAutoPrint(bool _value) { setInt(CACHE_KEY_JUDGE_CONFIG_AUTO_PRINT, (_value) ? 1 : 0); }
	/// <summary>
	/// The copy count is stored without a range check, so zero or negative values are kept as
	/// given.
	/// </summary>
	public void setJudgePrintCopies(int _copies) { setInt(CACHE_KEY_JUDGE_CONFIG_PRINT_COPIES, _copies); }
	public int getJudgePrintCopies() { return getInt(CACHE_KEY_JUDGE_CONFIG_PRINT_COPIES, 3); }

	public int getJudgeIndex() { return getInt(CACHE_KEY_JUDGE_INDEX, 0); }
	public void setJudgeIndex(int _value) { setInt(CACHE_KEY_JUDGE_INDEX, _value); }

	public string getJudgeBeachLayout() { return getString(CACHE_KEY_JUDGE_BEACH_LAYOUT, "feed"); }
	public void setJudgeBeachLayout(string _value) { setString(CACHE_KEY_JUDGE_BEACH_LAYOUT, _value); }
	
	public int getRaceServerPort() { return getInt(CACHE_KEY_RACE_SERVER_PORT, 50000); }
	public void setRaceServerPort(int _value) { setInt(CACHE_KEY_RACE_SERVER_PORT, _value); }

	public string getRaceServerIP() { return getString(CACHE_KEY_RACE_SERVER_IP, "127.0.0.1"); }
	public void setRaceServerIP(string _value) { setString(CACHE_KEY_RACE_SERVER_IP, _value); }
}
