// Stand-in for the MiniJSON library (namespace MiniJSON): Json.Serialize, as ISString.SerializeToJSON
// calls it, handing the work to Newtonsoft.Json (compact, culture-invariant).
using Newtonsoft.Json;

namespace MiniJSON
{
	public static class Json
	{
		public static string Serialize(object _obj) { return JsonConvert.SerializeObject(_obj, Formatting.None); }
	}
}
