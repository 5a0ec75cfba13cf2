/*
 * Turns times and date ranges into display strings. It produces localized "time ago" text, date
 * and date-time strings in fixed formats, compact date ranges, ages in whole years, and day titles
 * and date ranges for organization events. Only the relative-time text goes through
 * ISLocalization; the other methods format with DateTime.ToString under the current culture.
 */
using System;

using UnityEngine;

public class BSDateTime
{
    public const string FORMAT_DATE_SHORT = "ddd, MMM d";
    public const string FORMAT_DATE_FULL = "dddd, MMMM dd yyyy";
    public const string FORMAT_DATE_TIME = "ddd, MMM d hh:mm tt";

    /// <summary>
    /// Returns the gap between two times as localized text with a count, such as a number of
    /// minutes, and adds the localized "ago" word only when _old is in the past. Omitting _now, or
    /// passing default(DateTime), measures against DateTime.Now.
    /// </summary>
    public static string GetTimeDifferenceToStr(DateTime _old, DateTime _now = default(DateTime))
    {
        if (_now == default(DateTime))
        {
            _now = DateTime.Now;
        }

        // The gap is always positive, so past and future times share the same unit selection
        // below.
        TimeSpan diff = _now > _old ? _now - _old : _old - _now;

        string label = "";
        int quantity = 0;

        // The unit is the largest one whose total is at least 1. For example, a 100 second gap has
        // TotalMinutes 1.67, so it falls into the minute branch and rounds to 2, which picks the
        // plural label.
        if (diff.TotalMinutes < 1)
        {
            // Rounding can reach the next unit's size: 59.6 seconds shows as 60 seconds. A zero
            // gap gives quantity 0, which uses the singular label because only counts above 1 use
            // the plural.
            quantity = Mathf.RoundToInt((float)diff.TotalSeconds);
            label = quantity > 1 ? "common_timespan_seconds" : "common_timespan_second";
        }
        else if (diff.TotalHours < 1)
        {
            quantity = Mathf.RoundToInt((float)diff.TotalMinutes);
            label = quantity > 1 ? "common_timespan_minutes" : "common_timespan_minute";
        }
        else if (diff.TotalDays < 1)
        {
            quantity = Mathf.RoundToInt((float)diff.TotalHours);
            label = quantity > 1 ? "common_timespan_hours" : "common_timespan_hour";
        }
        else if (diff.TotalDays < 365)
        {
            quantity = Mathf.RoundToInt((float)diff.TotalDays);
            label = quantity > 1 ? "common_timespan_days" : "common_timespan_day";
        }
        else
        {
            // Gaps of 365 days or more keep quantity at 0, so a "%v" in this label would show as
            // 0.
            label = "common_timespan_longtime";
        }

        string ret = ISLocalization.Localize(label);
        // Localized strings carry a "%v" placeholder that receives the rounded count.
        ret = ret.Replace("%v", quantity.ToString());

        if (_now > _old)
        {
            ret += (" " + ISLocalization.Localize("common_timespan_ago"));
        }

        return ret;
    }

    /// <summary>
    /// Formats one date as a long weekday, month, day and year, or, with _fullDate false, as a
    /// short weekday, month and day.
    /// </summary>
    public static string FormatDate(DateTime _d, bool _fullDate = true)
    {
        string format = _fullDate ? FORMAT_DATE_FULL : FORMAT_DATE_SHORT;
        return _d.ToString(format);
    }

    public static string FormatDateAndTime(DateTime _d)
    {
        return _d.ToString(FORMAT_DATE_TIME);
    }

    /// <summary>
    /// Builds "start - end" text that repeats only the parts that differ. An unset start or end
    /// gives an empty string.
    /// </summary>
    public static string FormatDateInterval(DateTime _start, DateTime _end, bool _addYear = true)
    {
        if(_start == default(DateTime) || _end == default(DateTime))
        {
            return "";
        }

        bool sameYear = _start.Year == _end.Year;
        bool sameMonth = sameYear && _start.Month == _end.Month;

        // A single-day range prints one date with its year, whatever _addYear says.
        if(sameMonth && _start.Day == _end.Day)
        {
            return _start.ToString("MMMMM dd, yyyy");
        }
        else
        {
            // The end shows its own month only when it differs from the start's month. For
            // example, days 3 to 5 of one month print as "<month> 03 - 05, <year>".
            string prefix = sameMonth ? "" : "MMMMMM ";
            string format1 = "MMMMM dd";
            string format2 = prefix + "dd";

            // Only the end carries the year, unless the years differ; in that case both sides show
            // their year.
            if (_addYear)
            {
                format2 += ", yyyy";
                if (!sameYear)
                {
                    format1 += ", yyyy";
                }
            }

            return _start.ToString(format1) + " - " + _end.ToString(format2);
        }
    }

    /// <summary>
    /// Returns full years elapsed. The first guess is the difference in year numbers. It drops by
    /// one when the birthday has not yet come around in _now's year, which is when _birthdate is
    /// later than _now moved back by that many years.
    /// </summary>
    public static int GetAge(DateTime _birthdate, DateTime _now)
    {
        int age = _now.Year - _birthdate.Year;

        if (_birthdate > _now.AddYears(-age)) age--;

        return age;
    }

    /// <summary>
    /// Builds a "day N" title for an event. _day counts from 1, so day 1 is the event's start date.
    /// Test events get the title without a date.
    /// </summary>
    public static string FormatEventDayTitle(BSOrganizationEvent _event, int _day, bool _fullDate = false)
    {
        if(_event == null)
        {
            return "";
        }

        string title = ISLocalization.LocalizeAndReplace("event_schedule_selection_day_number", _day);

        if (!_event.getIsTest())
        {
            string format = _fullDate ? BSDateTime.FORMAT_DATE_FULL : BSDateTime.FORMAT_DATE_SHORT;
            DateTime day = _event.getDateStart();
            day = day.AddDays(_day - 1);
            title += " - " + day.ToString(format);
        }

        return title;
    }

    /// <summary>
    /// Returns the event's start-to-end range with years, or an empty string for a null or test
    /// event.
    /// </summary>
    public static string FormatEventDateInterval(BSOrganizationEvent _event)
    {
        if (_event == null)
        {
            return "";
        }

        string interval = "";
        if (!_event.getIsTest())
        {
            DateTime start = _event.getDateStart();
            DateTime end = _event.getDateEnd();

            interval = BSDateTime.FormatDateInterval(start, end);
        }

        return interval;
    }
}
