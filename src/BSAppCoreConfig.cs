/*
 * Reads the version and maintenance entries from a config dictionary, keeps the results as flags
 * and uses them to decide whether the app may be entered. init has to run first; before that the
 * getters return 0 or false and canAccessApp returns true.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSAppCoreConfig
{
	// KEYS
	protected const string CORE_CONFIG_VERSION = "core_version";
	protected const string CORE_CONFIG_MAINTENANCE = "core_maintenance";

	protected int __versionOnline;
	protected bool __versionNewIsAvailable;
	protected bool __versionMustUpdate;

	protected bool __isMaintenance;

	/// <summary>
	/// A missing or null entry leaves its fields untouched, so a later call never clears flags set
	/// earlier.
	/// </summary>
	public virtual void init(Dictionary<string, JSONObject> _data)
	{
		// VERSION
		if (_data.ContainsKey(CORE_CONFIG_VERSION) && _data[CORE_CONFIG_VERSION] != null)
		{
			// Get version number
			__versionOnline = ISAWS.GetValueFromJSONToInt(_data[CORE_CONFIG_VERSION], "version");

			// Check if update required
			if (BSAppConfig.APP_VERSION < __versionOnline)
			{
				__versionNewIsAvailable = true;
				// Only read when the online version is newer: with APP_VERSION 0 and an online
				// version of 3, the update is flagged as available and must_update decides whether
				// it is forced.
				__versionMustUpdate = ISAWS.GetValueFromJSONToInt(_data[CORE_CONFIG_VERSION], "must_update") == 1;
			}
		}

		// MAINTENANCE
		if (_data.ContainsKey(CORE_CONFIG_MAINTENANCE) && _data[CORE_CONFIG_MAINTENANCE] != null)
		{
			__isMaintenance = ISAWS.GetValueFromJSONToInt(_data[CORE_CONFIG_MAINTENANCE], "maintenance") == 1;
		}
	}

	public int getOnlineVersionNumber() { return __versionOnline; }

	public bool versionNewIsAvailable() { return __versionNewIsAvailable; }
	public bool versionMustUpdate() { return __versionMustUpdate; }

	public bool isMaintenance() { return __isMaintenance; }

	/// <summary>
	/// Maintenance and a forced update each block access on their own.
	/// </summary>
	public bool canAccessApp() 
	{
		// Maintenance
		if (__isMaintenance)
			return false;

		// Force update
		if (__versionMustUpdate)
			return false;

		return true;
	}
}
