using UnityEngine;

/// <summary>
/// ISUnityUtils GameObject helpers callable as extension methods (go.ShowChildWithName(name)).
/// </summary>
public static class ISUnityUtilsExtensions
{
	public static bool ShowChildWithName(this GameObject _gameObject, string _childToShow)
	{
		return ISUnityUtils.ShowChildWithName(_gameObject, _childToShow);
	}
}
