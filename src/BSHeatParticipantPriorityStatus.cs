/*
 * Clickable priority badge for one rider. It remembers the rider index and jersey colour, and it
 * reports clicks back through a callback with that index. It also formats priority numbers for
 * display.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSHeatParticipantPriorityStatus : MonoBehaviour 
{
	public const string PREFAB_NAME = "widget_heat_participant_status_priority";
	public Image m_background;
	public BSText m_score;

	protected int __riderIndex;
	/// <summary>
	/// Used as the background when the badge is active, until `setRiderIndex` provides the real
	/// jersey colour.
	/// </summary>
	protected string __riderColor = "jersey_white";
	protected System.Action<int> __callback;

	public void onClick()
	{
		if (__callback != null) {
			__callback (__riderIndex);
		}
	}

	public void setRiderIndex(int _index, string _jerseyColor)
	{
		__riderIndex = _index;
		__riderColor = _jerseyColor;
	}

	public void setCallback(System.Action<int> _callback)
	{
		__callback = _callback;
	}

	/// <summary>
	/// Active shows the priority on the jersey colour. If inactive, a positive priority with more
	/// than one rider shows the waiting colour; anything else gives white with no text.
	/// </summary>
	public void setPriorityActive(bool _active, int _priority, int _nbRiders)
	{
		string style = "white";
		string str = "";
		if (_active) {
			style = __riderColor;
			str = FormatPriority (_priority);
			m_score.setStyle (BSHeatStatus.GetTextColorForHeatRiderColor (style));
		} else if (_priority > 0 && _nbRiders > 1) {
			style = "status_waiting";
		}
		m_background.color = ISStylesheet.GetColor (style);
		m_score.setText (str, false);
	}

	/// <summary>
	/// -1 gives "PS", 0 gives "PX", and any other value is prefixed, e.g. 2 gives "P2".
	/// </summary>
	public static string FormatPriority(int _priority)
	{
		if (_priority == -1) {
			return "PS";
		} else if(_priority == 0) {
			return "PX";
		} else {
			return "P" + _priority;
		}
	}
}
