using System.Collections.Generic;

/// <summary>
/// ISUtils dictionary helpers callable as extension methods (dict.GetAt(i)).
/// </summary>
public static class ISUtilsExtensions
{
	public static string GetAt(this Dictionary<string, string> _object, int _index, string _default)
	{
		return ISUtils.GetAt(_object, _index, _default);
	}

	public static int getValueAt(this Dictionary<string, int> _object, int _index, int _default = 0)
	{
		return ISUtils.GetValueAt(_object, _index, _default);
	}
}
