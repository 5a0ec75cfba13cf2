// Stand-in for the Firebase SDK for Unity, app and remote config (Firebase, Firebase.RemoteConfig). Plain stand-in: dependencies are always available; remote config holds no values beyond
// defaults (the code sets none), so fetching succeeds and the app's own version and maintenance settings stay in force.
using System;
using System.Collections.Generic;
using System.Threading.Tasks;

namespace Firebase
{
	public enum DependencyStatus { Available }

	public class FirebaseApp
	{
		public static Task<DependencyStatus> CheckAndFixDependenciesAsync()
		{
			return Task.FromResult(DependencyStatus.Available);
		}
	}
}

namespace Firebase.RemoteConfig
{
	public enum LastFetchStatus { Success, Failure, Pending }
	public enum FetchFailureReason { Throttled, Error }

	public struct ConfigValue
	{
		public string StringValue { get; set; }
	}

	public class ConfigInfo
	{
		public LastFetchStatus LastFetchStatus { get; set; } = LastFetchStatus.Pending;
		public DateTime FetchTime { get; set; }
		public FetchFailureReason LastFetchFailureReason { get; }
		public DateTime ThrottledEndTime { get; }
	}

	public static class FirebaseRemoteConfig
	{
		static readonly Dictionary<string, string> __defaults = new Dictionary<string, string>();

		public static ConfigInfo Info { get; } = new ConfigInfo();
		public static IEnumerable<string> Keys { get { return __defaults.Keys; } }

		public static ConfigValue GetValue(string _key)
		{
			return new ConfigValue { StringValue = __defaults.TryGetValue(_key, out string v) ? v : "" };
		}

		public static Task FetchAsync(TimeSpan _cacheExpiration)
		{
			Info.LastFetchStatus = LastFetchStatus.Success;
			Info.FetchTime = DateTime.Now;
			return Task.CompletedTask;
		}

		public static bool ActivateFetched() { return true; }
	}
}
