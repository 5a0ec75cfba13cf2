/*
 * Date field backed by a FlatCalendar. getValue formats the calendar's current day as "yyyy-MM-dd
 * 00:00:00" with month and day zero-padded. setValue parses the string, with DateTime.Now as
 * fallback, and moves the calendar to it. When the descriptor links a "date_start" value, that day
 * is marked as a calendar event and any earlier date is moved to the day after it. initContent
 * initialises the calendar before setValue, since setValue draws into it.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BSFormField_dateCalendar : BSFormField
{
	public FlatCalendar m_calendar;

	//--------------------------------------------------------------------------

	public override string getValue()
	{
		int year = m_calendar.currentTime.year;
		int month = m_calendar.currentTime.month;
		int day = m_calendar.currentTime.day;
		return year.ToString() + "-" + month.ToString("00") + "-" + day.ToString("00") + " 00:00:00";
	}

	public override void setValue(string _value)
	{
		DateTime date = ISString.ParseDate(_value, DateTime.Now);

		// Validate that date is after date_start event
		if (__fieldDescriptor != null && __fieldDescriptor.hasLinkedValue("date_start"))
		{
			DateTime dateStart = ISString.ParseDate(__fieldDescriptor.getLinkedValue("date_start"));
			// For example, a start on the 10th and a value on the 5th give the 11th.
			if (date < dateStart)
				date = dateStart.AddDays(1);

			// Update date_start event.
			m_calendar.removeAllCalendarEvents();
			m_calendar.addEvent(dateStart.Year, dateStart.Month, dateStart.Day, new FlatCalendar.EventObj("date_start", "date_start"));
		}
		m_calendar.setCurrentTime(date);
		m_calendar.refreshView();
	}

	//--------------------------------------------------------------------------

	public override void initContent(string _value = "")
	{
		base.initContent(_value);
		m_calendar.initFlatCalendar();
		setValue(_value);
	}
}
