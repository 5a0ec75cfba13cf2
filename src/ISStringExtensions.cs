/*
 * Extension forms of ISString helpers: each method passes its receiver and arguments unchanged to
 * the ISString method of the same name and returns its result, so text.IsEmpty() and
 * ISString.IsEmpty(text) give the same answer. No state is kept here, and the calls need no order.
 */
using System.Collections.Generic;

/// <summary>
/// String helpers callable as extension methods (text.IsEmpty()).
/// </summary>
public static class ISStringExtensions
{
	public static bool IsEmpty(this string _txt)
	{
		return ISString.IsEmpty(_txt);
	}

	/// <summary>
	/// Without a second argument, the default passed on is 0.
	/// </summary>
	public static int ParseInt(this string _str, int _default = 0)
	{
		return ISString.ParseInt(_str, _default);
	}

	public static float ParseFloat(this string _str, float _default, bool _manage0)
	{
		return ISString.ParseFloat(_str, _default, _manage0);
	}

	public static string AbbreviateName(this string _str)
	{
		return ISString.AbbreviateName(_str);
	}

	public static string WordsFirstLetter(this string _str, bool _onlyIfUpper)
	{
		return ISString.WordsFirstLetter(_str, _onlyIfUpper);
	}

	public static string FindEnumInString<T>(this string _str)
	{
		return ISString.FindEnumInString<T>(_str);
	}

	public static string FormatTime(this int _seconds)
	{
		return ISString.FormatTime(_seconds);
	}

	/// <summary>
	/// This float form has no default for _hideHours, so it must be passed; a call on an int with
	/// no argument takes the int form above.
	/// </summary>
	public static string FormatTime(this float _seconds, bool _hideHours)
	{
		return ISString.FormatTime(_seconds, _hideHours);
	}

	public static string Serialize(this List<string> _list, string _delimiter)
	{
		return ISString.Serialize(_list, _delimiter);
	}

	/// <summary>
	/// A string array takes a char delimiter and a List&lt;string&gt; takes a string one; each goes
	/// to the matching ISString overload.
	/// </summary>
	public static string Serialize(this string[] _list, char _delimiter)
	{
		return ISString.Serialize(_list, _delimiter);
	}

	public static List<float> DeserializeListToFloat(this string _input, char _delimiter)
	{
		return ISString.DeserializeListToFloat(_input, _delimiter);
	}
}
