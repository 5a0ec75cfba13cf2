/*
 * Static string helpers for a Unity program: blank tests, substring and split helpers, time and
 * date formatting and parsing, hashing, masking and fuzzy matching, plus Serialize/Deserialize
 * pairs that encode lists and dictionaries as delimited text. The pairs share default delimiters,
 * ',' for string and int lists, '|' for float lists, ']' after each dictionary entry and '['
 * between key and value, so text written by one overload reads back through its matching
 * Deserialize method. Number parsing runs through ParseInt and ParseFloat, which the
 * deserializers, SplitToInt and CleanVersionNumber call and which return a default instead of
 * throwing. Floats are written and read with the invariant culture, so '.' stays the decimal point
 * on any device locale.
 */
using System.IO;
using System.Collections.Generic;
using System;
using System.Text.RegularExpressions;
using System.Text;
using System.Security.Cryptography;
using UnityEngine;
using UnityEngine.Networking;
using System.Globalization;
using System.Threading;
using Random = UnityEngine.Random;
using MiniJSON;



public class ISString
{
	/// <summary>
	/// Reads the first four characters as the year through ParseInt, so blank input, input shorter
	/// than four characters, and non-numeric leading characters all give 0.
	/// </summary>
	public static int GetYearFromDate(string _date)
	{
		if (IsEmpty(_date)){ return 0; }
		if (_date.Length < 4){ return 0; }
		return ParseInt(_date.Substring(0, 4));
	}

	/// <summary>
	/// Truncates only when 0 &lt; _limit &lt; length, so ("abcdef", 3) gives "abc". Zero, the
	/// default -1, a limit at or past the length, and null or blank text all return the text
	/// unchanged.
	/// </summary>
	public static string SubStr(string _txt, int _limit = -1)
	{
		if(IsEmpty(_txt)){ return _txt;}
		if (_limit >= _txt.Length){ return _txt;}
		if (_limit > 0) { return _txt.Substring(0, _limit);}
		return _txt;
	}

	/// <summary>
	/// Whitespace-only strings count as empty because the trimmed copy is tested too, and most
	/// guards in this class rely on that.
	/// </summary>
	public static bool IsEmpty(string _txt)
	{
		if(string.IsNullOrEmpty(_txt)){ return true; }
		if(string.IsNullOrEmpty(_txt.Trim())){ return true; }
		return false;
	}

	/**
	 * Similar to WWW.EscapeURL(string str) but ensure that spaces are % escaped.
	 * (Unity escapes space as + instead)
	 */
    public static string EscapeURL(string _txt)
    {
		return WWW.EscapeURL(_txt).Replace("+", "%20");
    }

    public static string ToTitleCase(string _text)
    {
		// Lower-casing first matters because ToTitleCase leaves all-caps words untouched, so
		// "HELLO world" becomes "Hello World". Casing rules follow the current thread culture.
		return Thread.CurrentThread.CurrentCulture.TextInfo.ToTitleCase(_text.ToLower());
    }

    /// <summary>
    /// Remove line feeds character from a string by replacing them by a one character replace
    /// </summary>
    /// <param name="_txt"></param>
    /// <returns></returns>
    public static string RemoveLineFeed(string _txt, string _replace = "")
    {
		// Only "\n" takes _replace, and "\r" is always dropped, so "a\r\nb" with " " gives "a b"
		// with a single separator.
		return _txt.Replace("\n", _replace).Replace("\r", "");
    }

    /// <summary>
    /// Remove all the diacritics of a string - equivalent to a stripAccent
    /// Source: https://stackoverflow.com/questions/249087/how-do-i-remove-diacritics-accents-from-a-string-in-net
    /// </summary>
    /// <param name="_text"></param>
    /// <returns></returns>
    public static string RemoveDiacritics(string _text)
    {
        // FormD splits an accented letter into its base letter followed by combining marks, so "é"
        // becomes "e" plus a combining accent.
        var normalizedString = _text.Normalize(NormalizationForm.FormD);
        var stringLen = normalizedString.Length;
        var stringBuilder = new StringBuilder();

        for (var i = 0; i < stringLen; i++)
        {
            var c = normalizedString[i];
            // Combining marks have the NonSpacingMark category and are skipped, which keeps only
            // the base letters.
            if (CharUnicodeInfo.GetUnicodeCategory(c) != UnicodeCategory.NonSpacingMark)
                stringBuilder.Append(c);
        }
		return stringBuilder.ToString().Normalize(NormalizationForm.FormC);
    }

	/// <summary>
	/// Maps each enum member name to a label. The label key is the prefix plus the lower-cased
	/// name, so prefix "opt_" and member Large give "opt_large". That key is passed through
	/// ISLocalization.Localize when _localize is true and is stored raw otherwise.
	/// </summary>
	public static Dictionary<string, string> EnumToOptions<T>(string _localizationPrefix, bool _localize = true)
	{
		var opts = new Dictionary<string, string>();

		Array _values = Enum.GetValues(typeof(T));
		for (int i = 0; i < _values.Length; i++)
		{
			string _key = _localizationPrefix + _values.GetValue(i).ToString().ToLower();
			if(_localize)
			{
				_key = ISLocalization.Localize(_key);
			}
			opts.Add(_values.GetValue(i).ToString(), _key);
		}

		return opts;
	}

    /// <summary>
    /// Returns the longest enum member name that occurs in _str, or "" when none occurs, using
    /// case-sensitive matching. With members Red and RedDark, "xRedDarky" returns "RedDark". On
    /// equal lengths the earlier member wins, because the length test is strict.
    /// </summary>
    public static string FindEnumInString<T>(string _str)
    {
        Array _values = Enum.GetValues(typeof(T));
        int strLen = 0;
        int foundIndex = -1;
        for (int i = 0; i < _values.Length; i++)
        {
            String enumValStr = _values.GetValue(i).ToString();
            if (_str.Contains(enumValStr))
            {
                int len = enumValStr.Length;
                if (foundIndex == -1 || len > strLen)
                {
                    foundIndex = i;
                    strLen = len;
                }
            }
        }
        if (foundIndex >= 0)
        {
            return _values.GetValue(foundIndex).ToString();
        }
        return "";
    }

	/**
	 * Check if _words is contained in _string
	 */
	public static bool MatchesSearch(string _string, string[] _words, bool _toLower = true, bool _needAll = true)
	{
		// Each word is always lowered, and _toLower decides only whether _string is lowered as
		// well.
		if(_toLower){
			_string = _string.ToLower();
		}
		int count = 0;
		for(int i=0;i<_words.Length;i++){
			if(_string.Contains(_words[i].ToLower()))
			{
				count++;
			}
		}
		// With _needAll every word must occur, otherwise one is enough. An empty _words array
		// gives true with _needAll (0 == 0) and false without.
		if(_needAll){
			return (count == _words.Length);
		}
		return (count > 0);
	}

	/**
	 * Return an array of strings split by spaces
	 *
	 * Source this regex: https://stackoverflow.com/a/23464639 :
	 *
	 * new Regex("\\S+")       // symbol `+` greedy qualifier
	 *    .Matches("You know,compromises are like pig lipstick.")
	 *    .OfType<Match>()
	 *    .Select(m => m.Value)
	 *    .ToArray();
	 *
	 * Output :
	 *
	 *     {string[6]}
	 *        [0]: "You"
	 *        [1]: "know,compromises"
	 *        [2]: "are"
	 *        [3]: "like"
	 *        [4]: "pig"
	 *        [5]: "lipstick."
	 */
	public static string[] GetWords(string _str)
	{
		// "\S+" takes each maximal run of non-whitespace. Repeated, leading or trailing spaces
		// therefore produce no empty entries, and "" gives an empty array.
		MatchCollection matches = new Regex ("\\S+").Matches (_str);
		string[] res = new string[matches.Count];
		for(int i=0;i<matches.Count;i++){
			res[i] = matches[i].Value;
		}
		return res;
	}

	/**
	 * Remove the characters ' at the end of a word
	 */
	public static string TrimSuffix(string _word)
	{
		// Cuts at the first apostrophe wherever it is, so "dog's" becomes "dog" and "l'arbre"
		// becomes "l".
		int i = _word.IndexOf('\'');
		if(i != -1){
			_word = _word.Substring(0, i);
		}
		return _word;
	}

	/**
	 * Return chunk of a string
	 */
	public static string SplitLeft(string _str, char _delimiter, string _default = "")
	{
		string result = _default;
		int index = _str.IndexOf (_delimiter);
		// The index > 0 test means a delimiter at position 0 falls back to _default just like a
		// missing one: ("a:b", ':') gives "a", while (":b", ':') gives _default.
		if(index > 0){
			result = _str.Substring (0, index);
		}
		return result;
	}

	public static string[] SplitFirst(string _str, char _delimiter)
	{
		// Splits at the first delimiter only, so ("k=v=w", '=') gives ["k", "v=w"]. If the
		// delimiter is missing or at index 0, both parts stay "".
		var result = new string[]{"",""};
		int index = _str.IndexOf(_delimiter);
		if(index > 0){
			result[0] = _str.Substring(0, index);
			result[1] = _str.Substring(index+1);
		}
		return result;
	}

	/// <summary>
	/// Each piece goes through ParseInt, so "1,,3" gives [1, 0, 3]. Only null or empty returns an
	/// empty array, so a whitespace-only string gives [0].
	/// </summary>
	public static int[] SplitToInt(string _str, char _delimiter = ',')
	{
		if (string.IsNullOrEmpty(_str)){
			return new int[]{};
		}
		var split = _str.Split(_delimiter);
		int[] result = new int[split.Length];
		for(int i=0;i<split.Length;i++){
			result[i] = ParseInt(split[i]);
		}
		return result;
	}

	public static string[] Split(string _str, char _delimiter = ',')
	{
		// Unlike SplitToInt, whitespace-only input also returns an empty array, through IsEmpty.
		if(IsEmpty(_str)){ return new string[]{}; }
		return _str.Split(_delimiter);
	}

	public static string IntToString(int[] _values, char _delimiter = ',')
	{
		string res = "";
		for (int o = 0; o < _values.Length; o++)
		{
			if (o > 0) { res += _delimiter; }
			res += _values[o];
		}
		return res;
	}

	public static string GetFirstChunk(string _str, char _delimiter)
	{
		// Same rule as SplitLeft, except that it returns the whole string when the delimiter is
		// absent or at index 0.
		int indexOf = _str.IndexOf(_delimiter);
		if(indexOf > 0){
			return _str.Substring(0, indexOf);
		}
		return _str;
	}

	/// <summary>
	/// Only a space marks the start of a word, and other letters keep their case, so "hello wORLD"
	/// becomes "Hello WORLD".
	/// </summary>
	public static string UppercaseWords(string _value)
	{
		char[] array = _value.ToCharArray();
		// Handle the first letter in the string.
		if (array.Length >= 1)
		{
			if (char.IsLower(array[0]))
			{
				array[0] = char.ToUpper(array[0]);
			}
		}
		// Scan through the letters, checking for spaces.
		// ... Uppercase the lowercase letters following spaces.
		for (int i = 1; i < array.Length; i++)
		{
			if (array[i - 1] == ' ')
			{
				if (char.IsLower(array[i]))
				{
					array[i] = char.ToUpper(array[i]);
				}
			} 
		}
		return new string(array);
	}

	public static string FormatTimeFromMinutes(int _minutes)
	{
		// Negative input gives "" and zero gives "n/a". Otherwise the result is HH:MM padded to
		// two digits, so 75 gives "01:15" and 6000 gives "100:00", since hours do not wrap.
		if(_minutes < 0){ return ""; }
		if(_minutes == 0){ return "n/a"; }
		int hours = _minutes / 60;
		int minutes = _minutes % 60;
		string h = hours.ToString();
		if(h.Length == 1){
			h = "0" + h;
		}
		string m = minutes.ToString();
		if(m.Length == 1){
			m = "0" + m;
		}
		return h + ":" + m;
	}

	public static string FormatTime(float _seconds, bool _hideHours = false){
		return FormatTime(Mathf.RoundToInt(_seconds), _hideHours);
	}
	public static string FormatTime(int _seconds, bool _hideHours = false){
		// For 3725 seconds: hours is 1, minutes is 62 % 60 = 2 and seconds is 5, giving
		// "01:02:05". With _hideHours and less than an hour, 125 gives "02:05". Hours never wrap
		// at 24.
		int hours = _seconds / 3600;
		int minutes = (_seconds / 60) % 60;
		int seconds = _seconds % 60;
		string s = seconds.ToString();
		if(s.Length == 1){
			s = "0"+s;
		}
		if(_hideHours && hours == 0){
			string m = minutes.ToString();
			if(m.Length == 1){
				m = "0"+m;
			}
			return m + ":" + s;
		}
		string h = hours.ToString();
		if(h.Length == 1){
			h = "0"+h;
		}
		string m2 = minutes.ToString();
		if(m2.Length == 1){
			m2 = "0"+m2;
		}
		return h + ":" + m2 + ":" + s;
	}
	 

	public static KeyCode ToKeyCode(string _key)
	{
		// Enum.Parse is called without ignoreCase, so the name must match exactly, and an unknown
		// name throws instead of returning a default.
		return (KeyCode)System.Enum.Parse(typeof(KeyCode), _key);
	}

	/***
	 * Join a list of strings with a delimiter, optionally skipping empty entries.
	 */
	public static string Serialize(List<string> _list, string _delimiter = ",", bool _skipEmpty = false)
	{
		string res = "";
		if (_list != null)
		{
			// first counts the items written, not the loop index, so skipped entries leave no
			// leading or doubled delimiter. ["a", "", "b"] gives "a,b" with _skipEmpty and "a,,b"
			// without. A null list gives "".
			int first = 0;
			for (int i = 0; i < _list.Count; i++)
			{
				bool shouldAdd = true;
				if (_skipEmpty && IsEmpty(_list[i])) { shouldAdd = false; }
				if (shouldAdd)
				{
					if (first > 0) { res += _delimiter; }
					res += _list[i];
					first++;
				}
			}
		}
		return res;
	}

	public static string Serialize(List<string> _list, char _delimiter)
	{
		// _skipEmpty stays false here, so empty entries are kept.
		return ISString.Serialize(_list, _delimiter.ToString());
	}

	public static string Serialize(List<float> _list, char _delimiter = '|')
	{
		string res = "";
		if (_list != null)
		{
			for (int i = 0; i < _list.Count; i++)
			{
				if (i > 0) { res += _delimiter; }
				// The invariant culture keeps '.' as the decimal point, so [1.5, 2] gives "1.5|2",
				// and DeserializeListToFloat reads that back on any locale.
				res += _list[i].ToString(CultureInfo.InvariantCulture);
			}
		}
		return res;
	}
	public static string Serialize(List<int> _list, char _delimiter = ',')
	{
		string res = "";
		if (_list != null)
		{
			for (int i = 0; i < _list.Count; i++)
			{
				if (i > 0) { res += _delimiter; }
				res += _list[i];
			}
		}
		return res;
	}

	/// <summary>
	/// Entries are written as they are, so an entry that contains the delimiter comes back as extra
	/// items from DeserializeList.
	/// </summary>
	public static string Serialize(string[] _list, char _delimiter = ',')
	{
		string res = "";
		if (_list != null)
		{
			for (int i = 0; i < _list.Length; i++)
			{
				if (i > 0) { res += _delimiter; }
				res += _list[i];
			}
		}
		return res;
	}

	public static string Serialize(int[] _list, char _delimiter = ',')
	{
		string res = "";
		if (_list != null)
		{
			for (int i = 0; i < _list.Length; i++)
			{
				if (i > 0) { res += _delimiter; }
				res += _list[i];
			}
		}
		return res;
	}

	/// <summary>
	/// Each entry is written as key, '[', value and then ']', including after the last one, so
	/// {a:"1", b:"2"} gives "a[1]b[2]". The trailing ']' leaves an empty last piece when split, and
	/// DeserializeDictionary skips it because it lacks two parts.
	/// </summary>
	public static string Serialize(Dictionary<string, string> _list, char _delimiterEntry = ']', char _delimiterValue = '[')
	{
		string res = "";
		if(_list != null)
		{
			int first = 0;
			foreach(KeyValuePair<string, string> entry in _list)
			{
				if (first > 0)
				{
					res += _delimiterEntry;
				}
				res += entry.Key + _delimiterValue + entry.Value;
				first++;
			}
			if(first > 0)
			{
				res += _delimiterEntry;
			}
		}
		return res;
	}

	public static string Serialize(Dictionary<string, int> _list, char _delimiterEntry = ']', char _delimiterValue = '[')
	{
		string res = "";
		if (_list != null)
		{
			int first = 0;
			foreach (KeyValuePair<string, int> entry in _list)
			{
				if (first > 0)
				{
					res += _delimiterEntry;
				}
				res += entry.Key + _delimiterValue + entry.Value;
				first++;
			}
			if (first > 0)
			{
				res += _delimiterEntry;
			}
		}
		return res;
	}

	public static string Serialize(Dictionary<string, float> _list, char _delimiterEntry = ']', char _delimiterValue = '[')
	{
		string res = "";
		if (_list != null)
		{
			int first = 0;
			foreach (KeyValuePair<string, float> entry in _list)
			{
				if (first > 0)
				{
					res += _delimiterEntry;
				}
				// Same layout as the string version, with values in invariant culture, so 0.5 is
				// always written "0.5".
				res += entry.Key + _delimiterValue + entry.Value.ToString(CultureInfo.InvariantCulture);
				first++;
			}
			if (first > 0)
			{
				res += _delimiterEntry;
			}
		}
		return res;
	}

	public static string Serialize(Dictionary<string, List<string>> _list, char _delimiterEntry = ']', char _delimiterValue = '[', char _delimiterList = ',')
	{
		string res = "";
		if (_list != null)
		{
			int first = 0;
			foreach (KeyValuePair<string, List<string>> entry in _list)
			{
				if (first > 0)
				{
					res += _delimiterEntry;
				}
				// The inner list is joined with _delimiterList, so {k:["x","y"]} gives "k[x,y]",
				// and an empty list gives "k[".
				res += entry.Key + _delimiterValue + ISString.Serialize(entry.Value, _delimiterList);
				first++;
			}
			if (first > 0)
			{
				res += _delimiterEntry;
			}
		}
		return res;
	}

	//--------------------------------------------------------------
	// Deserialization
	//--------------------------------------------------------------

	public static List<string> DeserializeList(string _input, char _delimiter = ',')
	{
		// A trailing delimiter yields a final "" entry, so "a,b," gives ["a", "b", ""].
		if (string.IsNullOrEmpty(_input))
		{
			return new List<string>();
		}
		return new List<string>(_input.Split(_delimiter));
	}

	public static List<float> DeserializeListToFloat(string _input, char _delimiter = '|')
	{
		List<float> result = new List<float>();
		if (!string.IsNullOrEmpty(_input))
		{
			string[] values = _input.Split(_delimiter);
			for (int i = 0; i < values.Length; i++)
			{
				// Pieces that fail to parse become ParseFloat's default 0.
				result.Add(ISString.ParseFloat(values[i]));
			}
		}
		return result;
	}

	public static List<int> DeserializeListToInt(string _input, char _delimiter = ',')
	{
		List<int> result = new List<int>();
		if(!string.IsNullOrEmpty(_input))
		{
			string[] values = _input.Split(_delimiter);
			for(int i=0; i < values.Length; i++)
			{
				result.Add(ISString.ParseInt(values[i]));
			}
		}
		return result;
	}

	public static Dictionary<string, string> DeserializeDictionary(string _input, char _delimiterEntry = ']', char _delimiterValue = '[')
	{
		var result = new Dictionary<string, string>();		
		if(!string.IsNullOrEmpty(_input))
		{
			string[] entries = _input.Split(_delimiterEntry);		
			foreach (string entry in entries)
			{
				// Only pieces that split into exactly two parts are kept. That drops the empty
				// tail left by the trailing ']' and any key or value that contains '['. When a key
				// repeats, the first occurrence wins.
				string[] items = entry.Split(_delimiterValue);
				if(items.Length == 2 && !result.ContainsKey(items[0]))
				{
					result.Add(items[0], items[1]);
				}				
			}
		}
		return result;
	}

	public static Dictionary<string, int> DeserializeDictionaryToInt(string _input, char _delimiterEntry = ']', char _delimiterValue = '[')
	{
		var result = new Dictionary<string, int>();
		if (!string.IsNullOrEmpty(_input))
		{
			string[] entries = _input.Split(_delimiterEntry);
			foreach (string entry in entries)
			{
				string[] items = entry.Split(_delimiterValue);
				if (items.Length == 2 && !result.ContainsKey(items[0]))
				{
					result.Add(items[0], ISString.ParseInt(items[1]));
				}
			}
		}
		return result;
	}

	public static Dictionary<string, float> DeserializeDictionaryToFloat(string _input, char _delimiterEntry = ']', char _delimiterValue = '[')
	{
		var result = new Dictionary<string, float>();
		if (!string.IsNullOrEmpty(_input))
		{
			string[] entries = _input.Split(_delimiterEntry);
			foreach (string entry in entries)
			{
				string[] items = entry.Split(_delimiterValue);
				if (items.Length == 2 && !result.ContainsKey(items[0]))
				{
					result.Add(items[0], ISString.ParseFloat(items[1]));
				}
			}
		}
		return result;
	}	

	public static Dictionary<string, List<string>> DeserializeDictionaryOfList(string _input, char _delimiterEntry = ']', char _delimiterValue = '[', char _delimiterList = ',')
	{
		var input = ISString.DeserializeDictionary(_input, _delimiterEntry, _delimiterValue);
		var result = new Dictionary<string, List<string>>();
		foreach(KeyValuePair<string, string> entry in input)
		{
			// An empty value such as "k[" becomes an empty list, which mirrors how Serialize
			// writes an empty list.
			result.Add(entry.Key, ISString.DeserializeList(entry.Value, _delimiterList));
		}
		return result;
	}

	public static Dictionary<string, List<int>> DeserializeDictionaryOfListToInt(string _input, char _delimiterEntry = ']', char _delimiterValue = '[', char _delimiterList = ',')
	{
		var input = ISString.DeserializeDictionary(_input, _delimiterEntry, _delimiterValue);
		var result = new Dictionary<string, List<int>>();
		foreach(KeyValuePair<string, string> entry in input)
		{
			result.Add(entry.Key, ISString.DeserializeListToInt(entry.Value, _delimiterList));
		}
		return result;
	}

	public static Dictionary<int, List<int>> DeserializeDictionaryOfListToIntInt(string _input, char _delimiterEntry = ']', char _delimiterValue = '[', char _delimiterList = ',')
	{
		var input = ISString.DeserializeDictionary(_input, _delimiterEntry, _delimiterValue);
		var result = new Dictionary<int, List<int>>();
		foreach (KeyValuePair<string, string> entry in input)
		{
			// Keys go through ParseInt, so "7[1,2]" maps 7 to [1, 2], and a non-numeric key
			// becomes 0.
			result.Add(ISString.ParseInt(entry.Key), ISString.DeserializeListToInt(entry.Value, _delimiterList));
		}
		return result;
	}


	public static string SerializeToJSON(Dictionary<string, string> _params)
	{
		return Json.Serialize(_params);
	}

	/**
	 * Check is an email address is valid.
	 * Source: https://msdn.microsoft.com/en-us/library/01escwtf(v=vs.110).aspx
	 */ 	
	public static bool IsValidEmail(string _email)
	{
		try 
		{
			return Regex.IsMatch(_email, @"^[-!#$%&'*+/0-9=?A-Z^_a-z{|}~](\.?[-!#$%&'*+/0-9=?A-Z^_a-z{|}~])*@[a-zA-Z](-?[a-zA-Z0-9])*(\.[a-zA-Z](-?[a-zA-Z0-9])*)+$");
		}
		catch (FormatException)
		{
			return false;
		}		
	}

	/**
	 * Validate yyyy-MM-dd date
	 * Source: https://stackoverflow.com/a/27056141
	 */
	public static bool IsValidDate(string _text)
	{
		// Checks shape only: month accepts 00 through 12 and day 00 through 31, with no check of
		// days per month.
		return IsMatchRegex(_text, @"^\d{4}-((0\d)|(1[012]))-(([012]\d)|3[01])$");
	}

	/**
	 * Check if a text match a RegEx
	 */
	public static bool IsMatchRegex(string _text, string _regex)
	{
		try
		{
			return Regex.IsMatch(_text, _regex);
		}
		catch (FormatException)
		{
			return false;
		}
	}

	/// <summary>
	/// Commas are treated as thousands separators, so "1,234" gives 1234. With _clean every
	/// non-digit is stripped instead, so "ab12c3" gives 123 and "-5" gives 5. A remaining '.' sends
	/// the text through ParseFloat and rounds it, so "2.6" gives 3. Any failure returns _default.
	/// </summary>
	public static int ParseInt(string _str, int _default = 0, bool _clean = false)
	{
		if (string.IsNullOrEmpty(_str)) { return _default; }
		try
		{
			if(_clean){
				_str = ISString.CleanStringFromNonDigit(_str);
			}else{
				_str = _str.Replace(",", "");
			}
			if (_str.Contains(".")) { return Mathf.RoundToInt(ISString.ParseFloat(_str, _default)); }
			return Int32.Parse(_str);
		}
		catch
		{
			return _default;
		}
	}

	/// <summary>
	/// Commas are removed before parsing, so "1,5" gives 15. With _manage0, text that starts with
	/// "0" and has no '.' is divided by ten once per digit after the first, so "05" gives 0.5 and
	/// "0125" gives 0.125.
	/// </summary>
	public static float ParseFloat(string _str, float _default = 0.0f, bool _manage0 = false)
	{ 
		if (string.IsNullOrEmpty(_str)) { return _default; }
		try
		{
			_str = _str.Replace(",", "");
			float f = float.Parse(_str, CultureInfo.InvariantCulture);
			if(_manage0 && _str.StartsWith("0") && !_str.Contains(".")){
				for(int i=0;i<_str.Length-1;i++){
					f /= 10f;
				}
			}
			return f;
		}
		catch
		{
			return _default;
		}
	}

	/**
	 * Parse a UTC date from a string (eg 2017-04-20T11:37:21Z) and apply a timezone
	 */
	public static DateTime ParseDateWithTimezone(string _str, TimeZoneInfo _tz)
	{
		DateTime d = ISString.ParseUtcDate(_str);
		// default(DateTime) is ParseUtcDate's failure value and is returned unchanged.
		if (d == default(DateTime))
		{
			return d;
		}
		if (_tz == null)
		{
			return d;
		}

		try
		{
			// The offset is looked up for this instant, so daylight-saving rules apply. The sum
			// keeps DateTimeKind.Utc.
			TimeSpan tsPeak = _tz.GetUtcOffset(d);
			// The offset is added, so the UTC time becomes local to _tz. Example: 12:00 with a
			// +02:00 offset gives 14:00.
			d = d + tsPeak;
		}
		catch { Debug.LogWarning("Error getting the timezone offset"); }

		return d;
	}

	public static DateTime ParseDate(string _str, DateTime _default = new DateTime())
	{
		if(string.IsNullOrEmpty(_str)){
			return _default;
		}
		try{
			// DateTime.Parse follows the current culture, so ambiguous numeric forms depend on the
			// device locale. Any failure returns _default.
			return DateTime.Parse(_str);
		}catch{
			return _default;
		}
	}

	public static string UtcNowToString(bool _addTime = true, bool _addSec = true, bool _filepath = false)
	{
		return DateToString(DateTime.UtcNow, _addTime, _addSec, _filepath);
	}

	public static string NowToString(bool _addTime = true, bool _addSec = true, bool _filepath = false)
	{
		return DateToString(DateTime.Now, _addTime, _addSec, _filepath);
	}

	/// <summary>
	/// Display format is "yyyy-MM-dd HH:mm:ss". With _filepath it becomes "yyyy-MM-dd-HH-mm-ss", so
	/// no ':' appears in file names. _addSec applies only when _addTime is true.
	/// </summary>
	public static string DateToString(System.DateTime _date, bool _addTime = true, bool _addSec = true, bool _filepath = false)
	{
		string format = "yyyy-MM-dd";
		if (_addTime)
		{
			if (_filepath)
			{
				format += "-HH-mm";
				if (_addSec) { format += "-ss"; }
			}
			else
			{
				format += " HH:mm";
				if (_addSec) { format += ":ss"; }
			}
		}
		return _date.ToString(format);
	}

	public static DateTime ParseUtcDate(string _date, int _timezoneOffset = 0, System.DateTime _default = new DateTime())
	{
		if (string.IsNullOrEmpty(_date))
		{
			return _default;
		}
		var d = ISString.ParseDate(_date, default(DateTime));
		// Only null or empty input returns _default. A failed parse returns default(DateTime)
		// instead.
		if (d == default(DateTime) || d.Year == 1)
		{
			return default(DateTime);
		}
		// The date is rebuilt from its parsed fields with Kind Utc, which drops fractions of a
		// second, and then shifted by _timezoneOffset hours.
		return new DateTime(d.Year, d.Month, d.Day, d.Hour, d.Minute, d.Second, DateTimeKind.Utc).AddHours(_timezoneOffset);
	}

	public static string MD5(string _str)
	{
		byte[] textToBytes = new UTF8Encoding().GetBytes(_str);
		MD5CryptoServiceProvider cryptHandler = new MD5CryptoServiceProvider();
		byte[] hashedBytes = cryptHandler.ComputeHash(textToBytes);
		string ret = "";
		foreach (byte a in hashedBytes)
			ret += Convert.ToString(a, 16).PadLeft(2, '0');
		return ret.PadLeft(32, '0');
	}

	public static MemoryStream ToMemoryStream(string _value)
	{
		// Null is treated as "", which gives an empty stream.
		return new MemoryStream(Encoding.UTF8.GetBytes(_value ?? ""));
	}

	public static string FromMemoryStream(MemoryStream _data)
	{
		// ToArray copies the whole buffer whatever the stream's position is.
		return Encoding.UTF8.GetString(_data.ToArray());
	}

	public static string CleanStringFromNonAlpha(string _str)
	{
		_str = _str.ToLower();
		_str = ISString.RemoveDiacritics(_str);
		// Each non-word character and each underscore is replaced on its own, so "Café Noir!"
		// gives "cafe_noir_".
		return ISString.CleanString(_str, @"\W|_", "_");
	}

	public static string CleanStringFromNonDigit(string _text, string _replaceBy = "")
	{
		// Each run of non-digits becomes a single _replaceBy, so "a1bb2" with "-" gives "-1-2".
		return ISString.CleanString(_text, @"[^\d]+", _replaceBy);
	}

	public static string CleanString(string _text, string _reg, string _replaceBy = "")
	{
		if(string.IsNullOrEmpty(_text)){ return _text; }

		// The pattern is compiled again on every call.
		var _regex = new Regex(_reg);
		return _regex.Replace(_text, _replaceBy);
	}

	/**
	 * Return an empty list if parsing failed, so be sure to verify that the result is not empty before using it
	 */
	public static List<List<string>> ToCSV(string[] _lines, int _nbLinesToSkip = 0, string _regex = "\t")
	{
		var res = new List<List<string>>();
		// If every line is skipped, the result is empty.
		if(_lines.Length <= _nbLinesToSkip){
			return res;
		}
		for (int i = _nbLinesToSkip; i < _lines.Length; i++){
			// Empty lines are skipped. Each remaining line is split by the regex, tab by default.
			if(!string.IsNullOrEmpty(_lines[i])) {
				string[] SplitCsvLine = Regex.Split(_lines[i], _regex);

				if(SplitCsvLine.Length > 0){

					var aLine = new List<string>();

					for(int j = 0; j < SplitCsvLine.Length; j++)
					{
						string aText = SplitCsvLine[j];
						// Double quotes are trimmed from both ends and every backslash is removed,
						// so "\"a\\b\"" becomes "ab".
						aText = aText.TrimStart(ISString.TRIM_CHARS).TrimEnd(ISString.TRIM_CHARS).Replace("\\", "");
						aLine.Add(aText);
					}
					res.Add(aLine);
				}
			}
		}
		return res;
	}

	public static List<List<string>> ToCSV(string _str, int _nbLinesToSkip = 0, string _regex = "\t")
	{
		// With CRLF text each line keeps its '\r', and since only quotes are trimmed it stays on
		// the last field.
		return ToCSV(_str.Split('\n'), _nbLinesToSkip, _regex);
	}

	/// <summary>
	/// '|' separates the inner lists and '!' separates the ints, so "1!2|3" gives [[1, 2], [3]].
	/// Blank input gives an empty list.
	/// </summary>
	public static List<List<int>> DeserializeListOfListInt(string _str, char _delimiterItem = '|', char _delimiterValues = '!')
	{
		var res = new List<List<int>>();
		if(!IsEmpty(_str))
		{
			string[] items = _str.Split(_delimiterItem);
			for(int i=0;i<items.Length;i++)
			{
				var aInts = new List<int>();
				string[] values = items[i].Split(_delimiterValues);
				for(int j=0;j<values.Length;j++)
				{
					aInts.Add(ParseInt(values[j]));
				}
				res.Add(aInts);
			}
		}
		return res;
	}

	public static string SerializeListOfListInt(List<List<int>> _list, char _delimiterItem = '|', char _delimiterValues = '!')
	{
		var lst = new List<string>();
		for(int i=0;i<_list.Count;i++)
		{
			// Each inner list is joined with '!' first, and those strings are then joined with
			// '|'.
			lst.Add(ISString.Serialize(_list[i], _delimiterValues));
		}
		return ISString.Serialize(lst, _delimiterItem);
	}

	public static string GenerateTimestampedFilename(string _filenamePrefix, string _extension)
	{
		// Uses local time with every part after the year padded to two digits, so prefix "log" and
		// extension "txt" give "log_YYYY-MM-DD-HH-MM-SS.txt".
		return string.Format("{0}_{1}-{2}-{3}-{4}-{5}-{6}.{7}", 
			_filenamePrefix,
			DateTime.Now.Year, DateTime.Now.Month.ToString("D2"), DateTime.Now.Day.ToString("D2"),
			DateTime.Now.Hour.ToString("D2"), DateTime.Now.Minute.ToString("D2"), DateTime.Now.Second.ToString("D2"),
			_extension);
	}

	/***
	 * Generated automatically from the PlayerSettings.bundleVersionCode
	 */
	public static string CleanVersionNumber(int _version)
	{
		string vc = _version.ToString();

		// Reading from the right: the last digit, the two digits before it, the two before those,
		// and then all leading digits. 1234567 gives "12.34.56 (7)". ParseInt drops leading zeros,
		// so 1201035 gives "12.1.3 (5)".
		string type = vc.Substring(vc.Length-1, 1);

		string subversion = vc.Substring(vc.Length-3, 2);
		string version = vc.Substring(vc.Length-5, 2);
		string date = vc.Substring(0, vc.Length-5);
		int apk = ParseInt(type);
		int iteration = ParseInt(subversion);
		int update = ParseInt(version);
		int datesv = ParseInt(date);

		return datesv+"."+update+"."+iteration+" ("+apk+")";
	}

	public static string AbbreviateName(string _str)
	{
		_str = _str.Trim();
		// One pass turns three spaces into two. The empty entries this leaves are skipped by the
		// length check below.
		_str = _str.Replace("  ", " ");
		var split = _str.Split(' ');
		string abbr = "";
		// Every word except the last contributes its first character, then ". " and the last word
		// follow, so "Aa Bb Cc" gives "AB. Cc". A single word comes back unchanged.
		for (int i = 0; i < split.Length - 1; i++)
		{
			if (split[i].ToCharArray().Length > 0)
			{
				abbr += split[i].ToCharArray()[0];
			}

		}
		if(!string.IsNullOrEmpty(abbr))
		{
			abbr += ". ";
		}
		
		abbr += split[split.Length - 1];
		return abbr;
	}

	public static string WordsFirstLetter(string _str, bool _onlyIfUpper = true)
	{
		char[] c = _str.ToCharArray();
		string res = "";
		bool first = true;
		for(int i = 0; i < c.Length; i++)
		{
			// Any non-letter ends a word, and the next letter starts one. With _onlyIfUpper,
			// lower-case first letters are skipped, so "Red-Blue green" gives "RB", or "RBG" when
			// it is false.
			if (first){
				if(Char.IsLetter(c[i])){
					if(Char.IsUpper(c[i]) || !_onlyIfUpper){
						res += c[i];
					}
					first = false;
				}
			}else{
				if (!Char.IsLetter(c[i]))
				{
					first = true;
				}
			}
		}
		return res.ToUpper();
	}

	public static string ObfuscateEmail(string _email)
	{
		if(IsEmpty(_email)){
			return "";
		}

		string[] emailExploded = _email.Split('@');
		if (emailExploded.Length < 2){
			return _email;
		}
		string domainPart = emailExploded[1];

		string[] domainExploded = domainPart.Split('.');

		char[] mailboxChars = emailExploded[0].ToCharArray();
		char[] mainDomainChars = domainExploded[0].ToCharArray();

		string res = "";

		// The mailbox keeps its first character, its last character when longer than two, and its
		// second-to-last when longer than four. So "abcdef" becomes "a***ef".
		for (int i = 0; i < mailboxChars.Length; i++)
		{
			if (i == 0)
			{
				res += mailboxChars[i];
			}
			else if (mailboxChars.Length > 2 && i == mailboxChars.Length - 1)
			{
				res += mailboxChars[i];
			}
			else if (mailboxChars.Length > 4 && i == mailboxChars.Length - 2)
			{
				res += mailboxChars[i];
			}
			else
			{
				res += "*";
			}
		}

		res += "@";

		for (int i = 0; i < mainDomainChars.Length; i++)
		{
			if(i == 0)
			{
				res += mainDomainChars[i];
			}
			else if(mainDomainChars.Length > 2 && i == mainDomainChars.Length-1)
			{
				res += mainDomainChars[i];
			}
			else
			{
				res += "*";
			}
		}

		for(int i = 1; i < domainExploded.Length; i++)
		{
			res += "." + domainExploded[i];
		}

		return res;
	}

	public static string EnsureMaxLength(string _str, int _maxLength, string _replacement = "...")
	{
		if (ISString.IsEmpty(_str)){ return ""; }
		if (_str.Length <= _maxLength) { return _str; }
		// The cut leaves room for the replacement, so ("abcdefghij", 6) gives "abc...". When the
		// replacement is longer than _maxLength, one character is kept before it.
		int l = _maxLength - _replacement.Length;
		if (l < 0) { l = 1; }
		return ISString.SubStr(_str, l) + _replacement;
	}

	public static string Append(string _base, string _toAppend, string _delimiter = ", ")
	{
		// The delimiter is added only when both parts are non-blank, so ("a", "b") gives "a, b"
		// and ("", "b") gives "b".
		if (ISString.IsEmpty(_toAppend)) { return _base; }
		if (ISString.IsEmpty(_base)) { return _toAppend; }
		return _base + _delimiter + _toAppend;
	}

	/// https://stackoverflow.com/a/13793934
	public static int LevenshteinDistance(string _source, string _target)
	{
		if (_source == _target) {
			return 0;
		}     
		if (_source.Length == 0) {
			return _target.Length;
		}
		if (_target.Length == 0) {
			return _source.Length;
		}
		// Only two rows are kept. v0 holds the distances from the previous prefix of _source to
		// every prefix of _target, and v1 builds the current row. "kitten" to "sitting" gives 3.
		int[] v0 = new int[_target.Length + 1];   
		int[] v1 = new int[_target.Length + 1];
		for (int i = 0; i < v0.Length; i++) {
			v0[i] = i;
		}
		for (int i = 0; i < _source.Length; i++) {
			v1[0] = i + 1;  
			for (int j = 0; j < _target.Length; j++) {
				int cost = (_source[i] == _target[j]) ? 0 : 1;
				// The three terms are the previous cell in this row plus one, the cell above plus
				// one, and the diagonal plus the substitution cost, which is 0 on a match.
				v1[j + 1] = Math.Min(v1[j] + 1, Math.Min(v0[j + 1] + 1, v0[j] + cost));
			}     
			for (int j = 0; j < v0.Length; j++) {
				v0[j] = v1[j];
			}
		} 
		// After the last source character, v1 holds the distances from the whole source, and its
		// last cell is the distance to the whole target.
		return v1[_target.Length];
	}

	/// <summary>
	/// String constants
	/// </summary>
	public static string SPLIT_RE = @",(?=(?:[^""]*""[^""]*"")*(?![^""]*""))";
	/// <summary>
	/// Only the double quote, which ToCSV trims from both ends of every field.
	/// </summary>
	public static char[] TRIM_CHARS = { '\"' };
}
