/*
 * Colours one status step by where it sits relative to the event's current status, and labels it
 * from its own code.
 */
using UnityEngine;

public class BSEventStatusText : MonoBehaviour 
{
	public int m_statusCode;
	public BSText m_label;
	public BSImgStatus m_imgStatus;

	void Start()
	{
		m_label.setText ("common_eventstatus_" + m_statusCode.ToString (), true);
	}

	public void updateStatus(int _status)
	{
		string result = getColorNameFromStatus (_status);
		m_imgStatus.setColor (result);
	}

	/// <summary>
	/// With `m_statusCode` 2: status 2 gives running, status 3 gives finished, and status 1 gives
	/// waiting.
	/// </summary>
	protected string getColorNameFromStatus(int _status)
	{
		if (_status == m_statusCode) {
			return "status_running";
		} else if (_status > m_statusCode) {
			return "status_finished";
		} else {
			return "status_waiting";
		}
	}
}
