/*
 * Colors a status marker's inner image with a stylesheet color chosen from a heat status code. The
 * two-argument form uses a separate mapping that also reads a substatus.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSImgStatus : MonoBehaviour
{
	public UnityEngine.UI.Image	m_imgInside;
	
	public void	setStatus(int _status)
	{
		string	colorName = GetColorFromStatus(_status);
		
		setColor(colorName);
	}

	public void	setStatus(int _status, int _subStatus)
	{
		string	colorName = GetColorFromStatus(_status, _subStatus);
		
		setColor(colorName);
	}
	
	public void	setColor(string _colorName)
	{
		m_imgInside.color = ISStylesheet.GetColor(_colorName);
	}
	
	// STATIC
	
	protected static string GetColorFromStatus(int _status)
	{
		// Statuses not listed, waiting among them, use "status_waiting". Finished-pending and
		// timer-over share the same color.
		string	colorName = "status_waiting";
		
		switch (_status)
		{
		case BSEventMgtHeat.STATUS_READY: colorName = "status_ready"; break;
		case BSEventMgtHeat.STATUS_RUNNING: colorName = "status_running"; break;
		case BSEventMgtHeat.STATUS_PAUSED: colorName = "status_paused"; break;
		case BSEventMgtHeat.STATUS_FINISHED_PENDING: colorName = "status_timer_over"; break;
		case BSEventMgtHeat.STATUS_TIMER_OVER: colorName = "status_timer_over"; break;
		case BSEventMgtHeat.STATUS_FINISHED: colorName = "status_finished"; break;
		}
		
		return colorName;
	}

	protected static string GetColorFromStatus(int _status, int _subStatus)
	{
		// This map differs from the one-argument form. Paused shows the running color when the
		// substatus is running and the ready color otherwise, timer-over shows finished, and every
		// other status shows waiting.
		string	colorName = "status_waiting";
		
		switch (_status)
		{
		case BSEventMgtHeat.STATUS_PAUSED:
			if (_subStatus == BSEventMgtHeat.STATUS_RUNNING)
				colorName = "status_running";
			else
				colorName = "status_ready";
			break;
			
		case BSEventMgtHeat.STATUS_TIMER_OVER: colorName = "status_finished"; break;
		}
		
		return colorName;
	}
}
