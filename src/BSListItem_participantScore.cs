/*
 * Abstract base for score rows that split the display into name, rank and score refreshes, each
 * written by a subclass. __dataType picks which score the subclass shows. setDataType stores it
 * and redraws only the score. The data-type button just forwards to the callback the owner
 * registers, and does nothing if none is set.
 */
using UnityEngine;

public abstract class BSListItem_participantScore : BSListItem
{
	public BSText					m_rank = null;
	public BSText					m_name = null;
	public BSText					m_score = null;

	protected string				__dataType = "";
	protected System.Action			__dataTypeCallback = null;

	public void refresh()
	{
		refreshName();
		refreshRank();
		refreshScore();
	}

	public void setDataType(string _type)
	{
		__dataType = _type;
		refreshScore();
	}

	public void setOnBtnDataTypeCallback(System.Action _callback)
	{
		__dataTypeCallback = _callback;
	}
	public void onBtnDataType()
	{
		if (__dataTypeCallback != null)
			__dataTypeCallback();
	}

	protected abstract void refreshName();
	protected abstract void refreshRank();
	protected abstract void refreshScore();
}
