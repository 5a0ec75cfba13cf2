/*
 * Shows one schedule entry. The start time comes first, followed by the duration when its
 * formatted text is non-empty. After that comes either a round's status, name and info, or a
 * separator name. The status and info widgets start hidden and are shown only for a round entry
 * whose round is found.
 */
using UnityEngine;

public class BSListItem_roundScheduleItem : BSListItem
{
	public const string 			PREFAB_NAME = "list_item_round_schedule_item";

	public BSText					m_duration = null;
	public BSText					m_name = null;
	public BSImgStatus				m_status = null;
	public BSText					m_info = null;

	protected BSScheduleItem				__item = null;

	public override void setItem<T>(T _object)
	{
		__item = _object as BSScheduleItem;

		int			time = __item.getTime();
		int			duration = __item.getDuration();
		
		string				strTime = ISLocalization.FormatTimeFromInt(time);
		string				strDuration = ISString.FormatTimeFromMinutes(duration);
		
		string				timeStr = strTime;
		// When FormatTimeFromMinutes returns empty, only the start time is shown; otherwise the
		// text is "time - duration".
		if (!strDuration.IsEmpty()) {
			timeStr = timeStr + " - " + strDuration;
		}
		m_duration.setText(timeStr, false); 

		m_status.gameObject.SetActive(false);
		m_info.gameObject.SetActive(false);

		if (__item.isRound ())
		{
			BSEventMgtAction_round			round = __item.getRound ();
			// A round entry with no round leaves m_name holding whatever text it had before.
			if (round != null)
			{
				m_status.gameObject.SetActive(true);
				m_info.gameObject.SetActive(true);

				m_status.setStatus(round.getStatus());
				m_name.setText(BSListItem_roundSchedule.BuildStrName(round), false); 
				m_info.setText(BSListItem_roundSchedule.BuildStrInfo(round), false); 
			}
		}
		else
		{
			// A non-round entry is a start unless isBreak or isEnd says otherwise, and isBreak is
			// checked first. The key goes to the one-argument setText, unlike the other texts
			// here, which pass false.
			string			key = "event_schedule_separator_name_start";
			if (__item.isBreak ())
			{
				key = "event_schedule_separator_name_break";
			}
			else if (__item.isEnd ())
			{
				key = "event_schedule_separator_name_finish";
			}
			m_name.setText(key); 
		}
	}
	
	public override BSObject getItem()
	{
		return __item;
	}
}
