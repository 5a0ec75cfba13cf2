// Stand-in for Firebase Analytics (Firebase.Analytics). Plain stand-in: screens and events are written to the log.
using System.Linq;

namespace Firebase.Analytics
{
	public class Parameter
	{
		readonly string __name;
		readonly object __value;
		public Parameter(string _name, string _value) { __name = _name; __value = _value; }
		public Parameter(string _name, double _value) { __name = _name; __value = _value; }
		public override string ToString() { return __name + "=" + __value; }
	}

	public static class FirebaseAnalytics
	{
		public const string EventSearch = "search";
		public const string EventShare = "share";
		public const string EventSelectContent = "select_content";
		public const string ParameterSearchTerm = "search_term";
		public const string ParameterContentType = "content_type";
		public const string ParameterItemId = "item_id";

		public static void SetCurrentScreen(string _screenName, string _screenClass)
		{
			// Only logs here and ignores _screenClass, whereas Firebase records the screen view
			// for Analytics.
			UnityEngine.Debug.Log("[Analytics] screen " + _screenName);
		}

		public static void LogEvent(string _name, params Parameter[] _parameters)
		{
			UnityEngine.Debug.Log("[Analytics] " + _name + " " + string.Join(", ", _parameters.Select(p => p.ToString())));
		}
	}
}
