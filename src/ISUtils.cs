/*
 * Static helpers for collections, files, JSON and CSV data, URLs, value merging, colours, mesh
 * tangents, processes and timers, with no shared state between calls. The file helpers catch
 * exceptions themselves and return an empty array, an empty string, null or false, or log an
 * error, so callers test the result instead of catching. The JSON and CSV readers and writers are
 * layered on ReadAllLines and WriteAllText, so they fail quietly in the same way. The Merge
 * methods fold a remote string value into a local field passed by ref and return the kept value as
 * a string.
 */
using System;
using System.Collections.Generic;
using System.Diagnostics;
using System.Globalization;
using System.IO;
using System.Threading;
using UnityEngine;

public class ISUtils
{
	/// <summary>
	/// Platforms for GetSocialMediaRootUrl; Web has no root, so its id is opened unchanged.
	/// </summary>
	public enum SocialMedia
	{
		Facebook,
		Instagram,
		Twitter,
		YouTube,
		Web
	}

	protected const string APP_URL_PREFIX_IOS = "http://itunes.apple.com/app/id";

	protected const string APP_URL_PREFIX_ANDROID = "market://details?id=";

	protected const string APP_URL_PREFIX_AMAZON = "https://www.amazon.com/gp/mas/dl/android?p=";

	protected const string YOUTUBE_URL = "https://www.youtube.com/watch?v=";

	protected const string SOCIAL_MEDIA_LINK_FACEBOOK = "https://www.facebook.com/";

	protected const string SOCIAL_MEDIA_LINK_INSTAGRAM = "https://www.instagram.com/";

	protected const string SOCIAL_MEDIA_LINK_TWITTER = "https://twitter.com/";

	protected const string SOCIAL_MEDIA_LINK_YOUTUBE = "https://www.youtube.com/user/";

	/// <summary>
	/// Compares with Mathf.Round, so 2.5 gives true and 3.0 gives false.
	/// </summary>
	public static bool NumberHasDecimal(float _number)
	{
		return _number != Mathf.Round(_number);
	}

	public static string GenerateGUID()
	{
		return Guid.NewGuid().ToString();
	}

	/// <summary>
	/// Null dictionary or missing key both give null, so a stored null value cannot be told apart
	/// from a missing key.
	/// </summary>
	public static object FindInDictionary(Dictionary<string, object> _list, string _key)
	{
		if (_list == null)
		{
			return null;
		}
		if (!_list.ContainsKey(_key))
		{
			return null;
		}
		return _list[_key];
	}

	/// <summary>
	/// Walks the dictionary's enumeration order and returns the key at that position; an index that
	/// is negative or past the end returns _default.
	/// </summary>
	public static string GetAt(Dictionary<string, string> _object, int _index, string _default = "")
	{
		if (_object == null)
		{
			return _default;
		}
		int num = 0;
		foreach (KeyValuePair<string, string> item in _object)
		{
			if (_index == num)
			{
				return item.Key;
			}
			num++;
		}
		return _default;
	}

	/// <summary>
	/// Same positional walk as GetAt, but returns the value instead of the key.
	/// </summary>
	public static int GetValueAt(Dictionary<string, int> _object, int _index, int _default = 0)
	{
		if (_object == null)
		{
			return _default;
		}
		int num = 0;
		foreach (KeyValuePair<string, int> item in _object)
		{
			if (_index == num)
			{
				return item.Value;
			}
			num++;
		}
		return _default;
	}

	public static bool ArrayContains(string[] _array, string _toSearch)
	{
		for (int i = 0; i < _array.Length; i++)
		{
			if (_array[i] == _toSearch)
			{
				return true;
			}
		}
		return false;
	}

	/// <summary>
	/// Returns the first index whose element Equals the target, or -1 when none does.
	/// </summary>
	public static int FindInArray<T>(List<T> _list, T _toSearch)
	{
		for (int i = 0; i < _list.Count; i++)
		{
			if (_list[i].Equals(_toSearch))
			{
				return i;
			}
		}
		return -1;
	}

	/// <summary>
	/// Each element is cast directly, so an element of another type throws InvalidCastException.
	/// </summary>
	public static List<T> ConvertArray<T>(List<object> _list)
	{
		List<T> list = new List<T>();
		for (int i = 0; i < _list.Count; i++)
		{
			list.Add((T)_list[i]);
		}
		return list;
	}

	/// <summary>
	/// The end index is clamped to the list size: for Count 5, index 3 and num 4 the end becomes 5
	/// and items 3 and 4 are returned.
	/// </summary>
	public static List<T> GetRange<T>(List<T> _list, int _index, int _num)
	{
		List<T> list = new List<T>();
		if (_list == null)
		{
			return list;
		}
		int num = _index + _num;
		if (num > _list.Count)
		{
			num = _list.Count;
		}
		while (_index < num)
		{
			list.Add(_list[_index]);
			_index++;
		}
		return list;
	}

	/// <summary>
	/// Shallow copy: the new list holds the same references.
	/// </summary>
	public static List<string> CopyList(List<string> _list)
	{
		List<string> list = new List<string>();
		for (int i = 0; i < _list.Count; i++)
		{
			list.Add(_list[i]);
		}
		return list;
	}

	public static List<T> CopyList<T>(List<T> _list)
	{
		List<T> list = new List<T>();
		for (int i = 0; i < _list.Count; i++)
		{
			list.Add(_list[i]);
		}
		return list;
	}

	/// <summary>
	/// Unlike most helpers here, a null source returns null rather than an empty dictionary.
	/// </summary>
	public static Dictionary<string, string> CopyDictionnary(Dictionary<string, string> _source)
	{
		if (_source == null)
		{
			return null;
		}
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> item in _source)
		{
			dictionary.Add(item.Key, item.Value);
		}
		return dictionary;
	}

	/// <summary>
	/// Mutates and returns _dic itself; existing keys are replaced only when _overrideIfExists is
	/// true.
	/// </summary>
	public static Dictionary<string, string> AppendDictionnary(Dictionary<string, string> _dic, Dictionary<string, string> _toAppend, bool _overrideIfExists = true)
	{
		foreach (KeyValuePair<string, string> item in _toAppend)
		{
			if (_dic.ContainsKey(item.Key))
			{
				if (_overrideIfExists)
				{
					_dic[item.Key] = item.Value;
				}
			}
			else
			{
				_dic.Add(item.Key, item.Value);
			}
		}
		return _dic;
	}

	/// <summary>
	/// Reports only keys present in both dictionaries whose values differ, mapped to the new value;
	/// keys added in _new or dropped from it are not reported.
	/// </summary>
	public static Dictionary<string, string> FindChanges(Dictionary<string, string> _origin, Dictionary<string, string> _new)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		foreach (KeyValuePair<string, string> item in _origin)
		{
			if (_new.ContainsKey(item.Key))
			{
				string text = _new[item.Key];
				if (text != item.Value)
				{
					dictionary.Add(item.Key, text);
				}
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Sums 0 through _number inclusive, so 4 gives 10 and any negative input gives 0.
	/// </summary>
	public static int CalculateSumToNumber(int _number)
	{
		int num = 0;
		for (int i = 0; i <= _number; i++)
		{
			num += i;
		}
		return num;
	}

	public static int[] CreateArray(int _size, int _default = 0)
	{
		int[] array = new int[_size];
		for (int i = 0; i < _size; i++)
		{
			array[i] = _default;
		}
		return array;
	}

	public static bool[] CreateArray(int _size, bool _default = false)
	{
		bool[] array = new bool[_size];
		for (int i = 0; i < _size; i++)
		{
			array[i] = _default;
		}
		return array;
	}

	public static float[] CreateArray(int _size, float _default = 0f)
	{
		float[] array = new float[_size];
		for (int i = 0; i < _size; i++)
		{
			array[i] = _default;
		}
		return array;
	}

	public static string[] CreateArray(int _size, string _default = "")
	{
		string[] array = new string[_size];
		for (int i = 0; i < _size; i++)
		{
			array[i] = _default;
		}
		return array;
	}

	public static List<float> CreateList(int _size, float _default = 0f)
	{
		List<float> list = new List<float>();
		for (int i = 0; i < _size; i++)
		{
			list.Add(_default);
		}
		return list;
	}

	public static List<string> CreateList(int _size, string _default = "")
	{
		List<string> list = new List<string>();
		for (int i = 0; i < _size; i++)
		{
			list.Add(_default);
		}
		return list;
	}

	public static bool FileExists(string _path)
	{
		return File.Exists(_path);
	}

	/// <summary>
	/// Rows are joined with "\n" and no trailing newline; each row is serialized by
	/// ISString.Serialize using the separator.
	/// </summary>
	public static void WriteCSV(string _path, List<List<string>> _csv, char _separator = '\t')
	{
		string text = "";
		for (int i = 0; i < _csv.Count; i++)
		{
			if (i > 0)
			{
				text += "\n";
			}
			text += ISString.Serialize(_csv[i], _separator);
		}
		WriteAllText(_path, text);
	}

	public static void WriteJSON(string _path, JSONObject _json)
	{
		string content = _json.Print(_pretty: true);
		WriteAllText(_path, content);
	}

	/// <summary>
	/// One compact JSON object per line, with no trailing newline, matching what ReadJSONLines and
	/// AppendJSON expect.
	/// </summary>
	public static void WriteJSONLines(string _path, List<JSONObject> _json)
	{
		string text = "";
		for (int i = 0; i < _json.Count; i++)
		{
			if (i > 0)
			{
				text += "\n";
			}
			text += _json[i].Print();
		}
		WriteAllText(_path, text);
	}

	public static void JSONToCSV(string _path, List<JSONObject> _json, char _separator = '\t', List<string> _header = null)
	{
		// Counts lines written so far, so a newline goes before every line except the first,
		// whether or not a header was written.
		string _content = "";
		int num = 0;
		if (_header != null)
		{
			for (int i = 0; i < _header.Count; i++)
			{
				if (i > 0)
				{
					_content += _separator.ToString();
				}
				// Header cells are wrapped in double quotes; data cells from the per-object
				// overload are not.
				_content = _content + "\"" + _header[i] + "\"";
			}
			num++;
		}
		for (int j = 0; j < _json.Count; j++)
		{
			if (num > 0)
			{
				_content += "\n";
			}
			_content += JSONToCSV(_json[j], _separator);
			num++;
		}
		WriteAllText(_path, _content);
	}

	/// <summary>
	/// Columns follow the object's own key order, which is not checked against any header.
	/// </summary>
	public static string JSONToCSV(JSONObject _json, char _separator = '\t')
	{
		string text = "";
		List<string> keys = _json.keys;
		for (int i = 0; i < keys.Count; i++)
		{
			if (i > 0)
			{
				text += _separator.ToString();
			}
			text += _json.GetField(keys[i]).ToString();
		}
		return text;
	}

	public static List<JSONObject> ReadJSONLines(string _file)
	{
		string[] array = ReadAllLines(_file);
		List<JSONObject> list = new List<JSONObject>();
		for (int i = 0; i < array.Length; i++)
		{
			// Blank lines are skipped, and lines that yield null or a null JSON value are dropped.
			if (!string.IsNullOrEmpty(array[i]))
			{
				JSONObject jSONObject = JSONObject.Create(array[i], -2, _bigNumbersAsStrings: false);
				if (jSONObject != null && !jSONObject.IsNull)
				{
					list.Add(jSONObject);
				}
			}
		}
		return list;
	}

	public static string[] ReadAllLines(string _file)
	{
		try
		{
			return File.ReadAllLines(_file);
		}
		catch (Exception)
		{
			// Any read failure, including a missing file, becomes an empty array, so ReadJSONLines
			// and ReadCSV return empty lists.
			return new string[0];
		}
	}

	public static string ReadText(string _file)
	{
		try
		{
			return File.ReadAllText(_file);
		}
		catch (Exception)
		{
			return "";
		}
	}

	/// <summary>
	/// Failures are logged rather than thrown, so every writer above that relies on this returns
	/// normally even when nothing was written.
	/// </summary>
	public static void WriteAllText(string _file, string _content)
	{
		try
		{
			File.WriteAllText(_file, _content);
		}
		catch (Exception)
		{
			UnityEngine.Debug.LogError("Error writing file to: " + _file);
		}
	}

	public static void AppendText(string _file, string _content)
	{
		try
		{
			File.AppendAllText(_file, _content);
		}
		catch (Exception)
		{
			UnityEngine.Debug.LogError("Error writing (append) file to: " + _file);
		}
	}

	public static void AppendJSON(string _file, JSONObject _json)
	{
		// The leading newline starts a new line after WriteJSONLines output; on an empty file it
		// leaves a blank first line that ReadJSONLines skips.
		string _content = "\n" + _json.Print();
		AppendText(_file, _content);
	}

	public static JSONObject ReadJSON(string _file)
	{
		try
		{
			return JSONObject.Create(File.ReadAllText(_file), -2, _bigNumbersAsStrings: false);
		}
		catch (Exception)
		{
			// Only exceptions raised while reading or creating become null; what Create returns
			// for invalid text depends on JSONObject.
			return null;
		}
	}

	/// <summary>
	/// Groups CSV rows into JSON arrays of at most _chunkSize objects; with 450 usable rows and the
	/// default size the result holds arrays of 200, 200 and 50.
	/// </summary>
	public static List<JSONObject> ReadCSVToJSON(string _file, List<string> _columns, int _nbLinesToSkip = 1, int _chunkSize = 200, int _nbColumnsToSkip = 1)
	{
		List<JSONObject> list = new List<JSONObject>();
		List<List<string>> list2 = ReadCSV(_file);
		JSONObject jSONObject = null;
		int num = 0;
		for (int i = _nbLinesToSkip; i < list2.Count; i++)
		{
			// Rows whose cell count differs from the column list are skipped without notice.
			if (list2[i].Count != _columns.Count)
			{
				continue;
			}
			JSONObject jSONObject2 = new JSONObject();
			// The first _nbColumnsToSkip cells are left out of each object.
			for (int j = _nbColumnsToSkip; j < _columns.Count; j++)
			{
				jSONObject2.AddField(_columns[j], list2[i][j]);
			}
			// A new array is started before the first row and whenever the current one is full;
			// the full one is stored first.
			if (jSONObject == null || num == _chunkSize)
			{
				if (jSONObject != null)
				{
					list.Add(jSONObject);
				}
				jSONObject = new JSONObject(JSONObject.Type.ARRAY);
				num = 0;
			}
			jSONObject.Add(jSONObject2);
			num++;
		}
		// The last, possibly partial, array is only added here.
		if (jSONObject != null)
		{
			list.Add(jSONObject);
		}
		return list;
	}

	public static List<List<string>> ReadCSV(string _file, int _nbLinesToSkip = 0)
	{
		return ISString.ToCSV(ReadAllLines(_file), _nbLinesToSkip, ISString.SPLIT_RE);
	}

	/// <summary>
	/// Returns bare file names, not full paths; a missing folder gives an empty list and other
	/// errors are logged.
	/// </summary>
	public static List<string> FolderListFiles(string _path, string _filter = "*.*", bool _sortNewest = false)
	{
		List<string> list = new List<string>();
		try
		{
			if (Directory.Exists(_path))
			{
				FileInfo[] files = new DirectoryInfo(_path).GetFiles(_filter);
				if (_sortNewest)
				{
					// Compares f2 with f1 to sort by creation time, newest first.
					Array.Sort(files, (FileInfo f1, FileInfo f2) => f2.CreationTime.CompareTo(f1.CreationTime));
				}
				FileInfo[] array = files;
				foreach (FileInfo fileInfo in array)
				{
					list.Add(fileInfo.Name);
				}
			}
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("Can't list files in folder: " + _path + " (error=" + ex.Message + ")");
		}
		return list;
	}

	public static List<string> FolderListDirectories(string _path, bool _sortNewest = false)
	{
		List<string> list = new List<string>();
		try
		{
			if (Directory.Exists(_path))
			{
				DirectoryInfo[] directories = new DirectoryInfo(_path).GetDirectories();
				if (_sortNewest)
				{
					Array.Sort(directories, (DirectoryInfo f1, DirectoryInfo f2) => f2.CreationTime.CompareTo(f1.CreationTime));
				}
				DirectoryInfo[] array = directories;
				foreach (DirectoryInfo directoryInfo in array)
				{
					list.Add(directoryInfo.Name);
				}
			}
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("Can't list directories in folder: " + _path + " (error=" + ex.Message + ")");
		}
		return list;
	}

	/// <summary>
	/// Same listing as FolderListDirectories without sorting.
	/// </summary>
	public static List<string> FolderListSubfolders(string _path)
	{
		List<string> list = new List<string>();
		try
		{
			if (Directory.Exists(_path))
			{
				DirectoryInfo[] directories = new DirectoryInfo(_path).GetDirectories();
				foreach (DirectoryInfo directoryInfo in directories)
				{
					list.Add(directoryInfo.Name);
				}
			}
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("Can't list sub folders in folder: " + _path + " (error=" + ex.Message + ")");
		}
		return list;
	}

	public static void OpenSocialMedia(SocialMedia _type, string _id)
	{
		OpenUrl(GetSocialMediaRootUrl(_type) + _id);
	}

	/// <summary>
	/// Web and any other value return an empty string.
	/// </summary>
	public static string GetSocialMediaRootUrl(SocialMedia _type)
	{
		switch (_type)
		{
			case SocialMedia.Facebook:
				return "https://www.facebook.com/";
			case SocialMedia.Instagram:
				return "https://www.instagram.com/";
			case SocialMedia.Twitter:
				return "https://twitter.com/";
			case SocialMedia.YouTube:
				return "https://www.youtube.com/user/";
			default:
				return "";
		}
	}

	public static void OpenUrl(string _url)
	{
		Application.OpenURL(_url);
	}

	/// <summary>
	/// Subject and body are URL-escaped; the address is inserted as given.
	/// </summary>
	public static void OpenMail(string _email, string _subject, string _body)
	{
		_subject = ISString.EscapeURL(_subject);
		_body = ISString.EscapeURL(_body);
		Application.OpenURL("mailto:" + _email + "?subject=" + _subject + "&body=" + _body);
	}

	public static void OpenYouTubeVideo(string _code)
	{
		OpenUrl("https://www.youtube.com/watch?v=" + _code);
	}

	/// <summary>
	/// Outside iOS and Android nothing opens and only a log line is written.
	/// </summary>
	public static void OpenStoreManageSubscription(string _sku, string _packageName)
	{
		string text = "";
		if (ISUnityUtils.IsIOS())
		{
			text = "https://apps.apple.com/account/subscriptions";
		}
		else if (ISUnityUtils.IsAndroid())
		{
			text = "https://play.google.com/store/account/subscriptions?sku=" + _sku + "&package=" + _packageName;
		}
		if (!ISString.IsEmpty(text))
		{
			OpenUrl(text);
		}
		else
		{
			UnityEngine.Debug.Log("Can't open manage subscription before neither iOS or Android");
		}
	}

	/// <summary>
	/// Keeps the local value unless it is null or empty, in which case the remote one is taken.
	/// </summary>
	public static string MergeStringLocal(ref string _local, string _remote)
	{
		if (string.IsNullOrEmpty(_local))
		{
			_local = _remote;
		}
		return _local;
	}

	/// <summary>
	/// The remote value wins unless it is null or empty.
	/// </summary>
	public static string MergeStringRemote(ref string _local, string _remote)
	{
		if (!string.IsNullOrEmpty(_remote))
		{
			_local = _remote;
		}
		return _local;
	}

	/// <summary>
	/// int.Parse throws on text that is not an integer, so the remote string must be numeric.
	/// </summary>
	public static string MergeMin(ref int _local, string _remote)
	{
		int num = int.Parse(_remote);
		if (num < _local)
		{
			_local = num;
		}
		return _local.ToString();
	}

	public static string MergeMax(ref int _local, string _remote)
	{
		int num = int.Parse(_remote);
		if (num > _local)
		{
			_local = num;
		}
		return _local.ToString();
	}

	/// <summary>
	/// Acts as a logical OR: remote "1" sets the flag, any other integer keeps the local value; the
	/// result is "1" or "0".
	/// </summary>
	public static string MergeMax(ref bool _local, string _remote)
	{
		if (int.Parse(_remote) == 1)
		{
			_local = true;
		}
		if (!_local)
		{
			return "0";
		}
		return "1";
	}

	/// <summary>
	/// DateTime.Parse and ToString both use the current culture, so the remote string must be in a
	/// format that culture accepts.
	/// </summary>
	public static string MergeMin(ref DateTime _local, string _remote)
	{
		DateTime dateTime = DateTime.Parse(_remote);
		if (dateTime < _local)
		{
			_local = dateTime;
		}
		return _local.ToString();
	}

	public static string MergeMax(ref DateTime _local, string _remote)
	{
		DateTime dateTime = DateTime.Parse(_remote);
		if (dateTime > _local)
		{
			_local = dateTime;
		}
		return _local.ToString();
	}

	public static bool IsOdd(int _number)
	{
		// A negative odd number gives -1 here, which is still non-zero, so it counts as odd.
		return _number % 2 != 0;
	}

	public static string CreateIOSAppUrl(string _appId)
	{
		return "http://itunes.apple.com/app/id" + _appId;
	}

	public static string CreateAndroidAppUrl(string _appId)
	{
		return "market://details?id=" + _appId;
	}

	public static string CreateAmazonAppUrl(string _appId)
	{
		return "https://www.amazon.com/gp/mas/dl/android?p=" + _appId;
	}

	/// <summary>
	/// Produces eight uppercase hex digits in RRGGBBAA order.
	/// </summary>
	public static string ColorToHex(Color32 _color)
	{
		return _color.r.ToString("X2") + _color.g.ToString("X2") + _color.b.ToString("X2") + _color.a.ToString("X2");
	}

	/// <summary>
	/// Reads only the first six hex digits and always sets alpha to 255, so the alpha written by
	/// ColorToHex is ignored; "#FF8000" gives (255, 128, 0, 255).
	/// </summary>
	public static Color HexToColor(string _hex)
	{
		if (_hex.Contains("#"))
		{
			_hex = _hex.Replace("#", "");
		}
		try
		{
			byte r = byte.Parse(_hex.Substring(0, 2), NumberStyles.HexNumber);
			byte g = byte.Parse(_hex.Substring(2, 2), NumberStyles.HexNumber);
			byte b = byte.Parse(_hex.Substring(4, 2), NumberStyles.HexNumber);
			return new Color32(r, g, b, byte.MaxValue);
		}
		catch
		{
			// Text too short or not hex falls back to black.
			return Color.black;
		}
	}

	/// <summary>
	/// Computes per-vertex tangents from positions, normals, UVs and triangles, and writes them
	/// back to the mesh.
	/// </summary>
	public static void TangentSolver(Mesh theMesh)
	{
		int vertexCount = theMesh.vertexCount;
		Vector3[] vertices = theMesh.vertices;
		Vector3[] normals = theMesh.normals;
		Vector2[] uv = theMesh.uv;
		int[] triangles = theMesh.triangles;
		int num = triangles.Length / 3;
		Vector4[] array = new Vector4[vertexCount];
		Vector3[] array2 = new Vector3[vertexCount];
		Vector3[] array3 = new Vector3[vertexCount];
		int num2 = 0;
		for (int i = 0; i < num; i++)
		{
			int num3 = triangles[num2];
			int num4 = triangles[num2 + 1];
			int num5 = triangles[num2 + 2];
			Vector3 vector = vertices[num3];
			Vector3 vector2 = vertices[num4];
			Vector3 vector3 = vertices[num5];
			Vector2 vector4 = uv[num3];
			Vector2 vector5 = uv[num4];
			Vector2 vector6 = uv[num5];
			// Edge vectors of the triangle from its first vertex, and the matching UV deltas.
			float num6 = vector2.x - vector.x;
			float num7 = vector3.x - vector.x;
			float num8 = vector2.y - vector.y;
			float num9 = vector3.y - vector.y;
			float num10 = vector2.z - vector.z;
			float num11 = vector3.z - vector.z;
			float num12 = vector5.x - vector4.x;
			float num13 = vector6.x - vector4.x;
			float num14 = vector5.y - vector4.y;
			float num15 = vector6.y - vector4.y;
			// Inverse of the UV determinant; it scales both the U-direction and V-direction
			// vectors computed next.
			float num16 = 1f / (num12 * num15 - num13 * num14);
			Vector3 lhs = new Vector3((num15 * num6 - num14 * num7) * num16, (num15 * num8 - num14 * num9) * num16, (num15 * num10 - num14 * num11) * num16);
			Vector3 lhs2 = new Vector3((num12 * num7 - num13 * num6) * num16, (num12 * num9 - num13 * num8) * num16, (num12 * num11 - num13 * num10) * num16);
			// Each triangle adds its U direction to all three of its vertices, so shared vertices
			// average over their triangles.
			array2[num3] += lhs;
			array2[num4] += lhs;
			array2[num5] += lhs;
			array3[num3] += lhs2;
			array3[num4] += lhs2;
			array3[num5] += lhs2;
			num2 += 3;
		}
		for (int j = 0; j < vertexCount; j++)
		{
			Vector3 inNormal = normals[j];
			Vector3 vector7 = array2[j];
			// Makes the summed tangent perpendicular to the normal and of unit length.
			Vector3.OrthoNormalize(ref inNormal, ref vector7);
			array[j].x = vector7.x;
			array[j].y = vector7.y;
			array[j].z = vector7.z;
			// w is -1 when normal × tangent points away from the summed V direction, marking
			// mirrored UVs, and 1 otherwise.
			array[j].w = ((!(Vector3.Dot(Vector3.Cross(inNormal, vector7), array3[j]) < 0f)) ? 1f : (-1f));
		}
		theMesh.tangents = array;
	}

	public static void EnsureFilePathExists(string _fileName)
	{
		FileInfo fileInfo = new FileInfo(_fileName);
		CreateDirectory(fileInfo.DirectoryName);
	}

	public static string ExtractPath(string _fileName)
	{
		FileInfo fileInfo = new FileInfo(_fileName);
		return fileInfo.DirectoryName;
	}

	public static string ExtractFilename(string _fileName)
	{
		FileInfo fileInfo = new FileInfo(_fileName);
		return fileInfo.Name;
	}

	/// <summary>
	/// FileMode.Create replaces any existing file; returns false and logs on any failure.
	/// </summary>
	public static bool ByteArrayToFile(string _fileName, byte[] _byteArray, bool _ensurePath = true)
	{
		try
		{
			if (_ensurePath)
			{
				EnsureFilePathExists(_fileName);
			}
			using (FileStream fileStream = new FileStream(_fileName, FileMode.Create, FileAccess.Write))
			{
				fileStream.Write(_byteArray, 0, _byteArray.Length);
				return true;
			}
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("Can't write file to: " + _fileName + " (error=" + ex.Message + ")");
			return false;
		}
	}

	public static byte[] FileToByteArray(string _fileName)
	{
		try
		{
			return File.ReadAllBytes(_fileName);
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("Can't read file " + _fileName + " (error=" + ex.Message + ")");
			return null;
		}
	}

	public static bool MoveFile(string _src, string _dest)
	{
		try
		{
			File.Move(_src, _dest);
			return true;
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("Can't move file to: " + _dest + " (error=" + ex.Message + ")");
			return false;
		}
	}

	/// <summary>
	/// With _deleteOrigin the source is removed after copying, which gives a move that can
	/// overwrite the destination.
	/// </summary>
	public static bool CopyFile(string _src, string _dest, bool _overwrite = true, bool _deleteOrigin = false)
	{
		try
		{
			File.Copy(_src, _dest, _overwrite);
			if (_deleteOrigin)
			{
				File.Delete(_src);
			}
			return true;
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("Can't copy file to: " + _dest + " (error=" + ex.Message + ")");
			return false;
		}
	}

	public static bool DeleteFile(string _path)
	{
		try
		{
			File.Delete(_path);
			return true;
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("Can't delete file " + _path + " (error=" + ex.Message + ")");
			return false;
		}
	}

	/// <summary>
	/// Replaces the seven listed characters with '-', so "a?b" becomes "a-b"; path separators are
	/// left alone.
	/// </summary>
	public static string MakePathSafe(string _path)
	{
		char[] array = new char[7]
		{
			'<',
			'>',
			'"',
			'|',
			'?',
			'*',
			'#'
		};
		for (int i = 0; i < array.Length; i++)
		{
			_path = _path.Replace(array[i], '-');
		}
		return _path;
	}

	public static bool CreateDirectory(string _path)
	{
		try
		{
			if (!Directory.Exists(_path))
			{
				Directory.CreateDirectory(_path);
			}
			return true;
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("Can't create directory: " + _path + " (error=" + ex.Message + ")");
			return false;
		}
	}

	/// <summary>
	/// Non-positive amounts give 0 and identical currencies return the amount unchanged; otherwise
	/// amount times rate is rounded.
	/// </summary>
	public static int ConvertCurrency(int _amount, string _currency, string _currencyOut)
	{
		if (_amount <= 0)
		{
			return 0;
		}
		if (_currency == _currencyOut)
		{
			return _amount;
		}
		float currencyRate = GetCurrencyRate(_currency, _currencyOut);
		return Mathf.RoundToInt((float)_amount * currencyRate);
	}

	/// <summary>
	/// Logs an error and returns 1 for every pair, so ConvertCurrency then returns the amount as it
	/// was.
	/// </summary>
	public static float GetCurrencyRate(string _currency, string _currencyOut)
	{
		UnityEngine.Debug.LogError("Can't find the currency rate for: " + _currency + " => " + _currencyOut);
		return 1f;
	}

	/// <summary>
	/// Runs on a new thread, so the caller is not held by WaitForExit.
	/// </summary>
	public static void LaunchExe(string _cmd, string _parameters)
	{
		new Thread((ThreadStart)delegate
		{
			LaunchExe_startProcess(_cmd, _parameters);
		}).Start();
	}

	protected static void LaunchExe_startProcess(string _cmd, string _parameters)
	{
		try
		{
			ProcessStartInfo startInfo = new ProcessStartInfo(_cmd, _parameters)
			{
				CreateNoWindow = true,
				UseShellExecute = false,
				RedirectStandardError = false,
				RedirectStandardOutput = false
			};
			Process process = Process.Start(startInfo);
			process.WaitForExit();
			process.Close();
		}
		catch (Exception ex)
		{
			UnityEngine.Debug.LogError("Error: " + ex);
			UnityEngine.Debug.LogError("Error: " + ex.Message);
			UnityEngine.Debug.LogError("Error: " + ex.ToString());
		}
	}

	/// <summary>
	/// Returns the first matching index, or -1 when there is none.
	/// </summary>
	public static int Find(string[] _array, string _value)
	{
		for (int i = 0; i < _array.Length; i++)
		{
			if (_array[i] == _value)
			{
				return i;
			}
		}
		return -1;
	}

	public static DateTime GetFileCreationTimeUtc(string _path)
	{
		return File.GetCreationTimeUtc(_path);
	}

	public static DateTime GetFileLastWriteTimeUtc(string _path)
	{
		return File.GetLastWriteTimeUtc(_path);
	}

	public static int GetFileSize(string _path)
	{
		FileInfo fileInfo = new FileInfo(_path);
		return (int)fileInfo.Length;
	}

	/// <summary>
	/// Builds the values 0.._indexMax-1 and returns every ascending combination of _nb of them; for
	/// 4 and 2 that is [0,1], [0,2], [0,3], [1,2], [1,3], [2,3].
	/// </summary>
	public static List<int[]> GenerateCombinationsForIndex(int _indexMax, int _nb)
	{
		List<int> list = new List<int>();
		for (int i = 0; i < _indexMax; i++)
		{
			list.Add(i);
		}
		List<int[]> list2 = new List<int[]>();
		int[] array = new int[_nb];
		GenerateCombinations(list, _nb, ref list2, ref array);
		return list2;
	}

	/// <summary>
	/// Recursive: _buf holds the current prefix, _index its length, and _start the first value
	/// still allowed.
	/// </summary>
	public static void GenerateCombinations(List<int> _values, int _nb, ref List<int[]> _output, ref int[] _buf, int _start = 0, int _end = -1, int _index = 0)
	{
		if (_end == -1)
		{
			_end = _values.Count - 1;
		}
		if (_index == _nb)
		{
			// _buf is overwritten by later branches, so each finished combination is copied before
			// it is stored.
			int[] array = new int[_nb];
			for (int i = 0; i < _buf.Length; i++)
			{
				array[i] = _buf[i];
			}
			_output.Add(array);
			return;
		}
		// Stops once fewer values remain than slots to fill, which prunes branches that cannot
		// complete.
		for (int j = _start; j <= _end && _end - j + 1 >= _nb - _index; j++)
		{
			_buf[_index] = _values[j];
			GenerateCombinations(_values, _nb, ref _output, ref _buf, j + 1, _end, _index + 1);
		}
	}

	/// <summary>
	/// Keys use _format and values the plain number: 1..3 with "00" gives "01"→"1", "02"→"2" and
	/// "03"→"3"; _inverse inserts them in descending order.
	/// </summary>
	public static Dictionary<string, string> CreateOptionsForInterval(int _start, int _end, string _format = "", bool _inverse = false)
	{
		Dictionary<string, string> dictionary = new Dictionary<string, string>();
		if (!_inverse)
		{
			for (int i = _start; i <= _end; i++)
			{
				dictionary.Add(i.ToString(_format), i.ToString());
			}
		}
		else
		{
			for (int num = _end; num >= _start; num--)
			{
				dictionary.Add(num.ToString(_format), num.ToString());
			}
		}
		return dictionary;
	}

	/// <summary>
	/// Euclid's algorithm by remainders: GCD(1920, 1080) goes 840, 240, 120, 0 and returns 120.
	/// </summary>
	public static int GCD(int _a, int _b)
	{
		while (_a != 0 && _b != 0)
		{
			if (_a > _b)
			{
				_a %= _b;
			}
			else
			{
				_b %= _a;
			}
		}
		if (_a == 0)
		{
			return _b;
		}
		return _a;
	}

	/// <summary>
	/// 1920×1080 gives "16:9"; an empty string means a divisor of zero or a ratio that is already
	/// fully reduced.
	/// </summary>
	public static string AspectRatio(int _width, int _height)
	{
		int num = GCD(_width, _height);
		if (num <= 0)
		{
			return "";
		}
		int num2 = _width / num;
		int num3 = _height / num;
		if (num2 == _width && num3 == _height)
		{
			return "";
		}
		return num2 + ":" + num3;
	}

	/// <summary>
	/// Treats _time as HHMM and adds _duration in minutes: 1045 + 30 gives 1115. Hours are not
	/// wrapped at 24, so 2350 + 20 gives 2410.
	/// </summary>
	public static int IncrementTime(int _time, int _duration)
	{
		int num = Mathf.FloorToInt((float)_time / 100f);
		int num2 = _time - num * 100 + _duration;
		int num3 = Mathf.FloorToInt((float)num2 / 60f);
		int num4 = num2 - num3 * 60;
		return (num + num3) * 100 + num4;
	}

	/// <summary>
	/// A one-shot timer, since its period is -1, that disposes itself after firing; the callback
	/// runs on a thread-pool thread, not Unity's main thread.
	/// </summary>
	public static void DelayCall(Action _callback, float _delaySec)
	{
		Timer delay = null;
		delay = new Timer(delegate
		{
			_callback();
			delay.Dispose();
		}, null, Mathf.RoundToInt(_delaySec * 1000f), -1);
	}
}
