/*
 * Separator label for race lists with a data-type button. onBtnDataType calls the registered
 * callback if one is set and does nothing otherwise.
 */
using UnityEngine;

public class BSListItem_raceHeader : BSListItem_separatorLabel
{
	public const string 			PREFAB_NAME = "list_item_race_header";

	protected System.Action			__dataTypeCallback = null;

	public void setOnBtnDataTypeCallback(System.Action _callback)
	{
		__dataTypeCallback = _callback;
	}
	public void onBtnDataType()
	{
		if (__dataTypeCallback != null)
			__dataTypeCallback();
	}
}
