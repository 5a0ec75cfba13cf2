// Stand-in for the FlatCalendar asset (a calendar widget). Plain holder of the selected date and of the marked events.
using System;
using System.Collections.Generic;
using UnityEngine;

public class FlatCalendar : MonoBehaviour
{
    public class TimeObj
    {
        public int year, month, day;
        public TimeObj(DateTime d) { year = d.Year; month = d.Month; day = d.Day; }
    }

    public class EventObj
    {
        public string name, description;
        public EventObj(string _name, string _description) { name = _name; description = _description; }
    }

    public TimeObj currentTime = new TimeObj(DateTime.Now);
    protected Dictionary<DateTime, List<EventObj>> __events = new Dictionary<DateTime, List<EventObj>>();

    public void initFlatCalendar()
    {
        currentTime = new TimeObj(DateTime.Now);
    }

    public void setCurrentTime(DateTime _date)
    {
        currentTime = new TimeObj(_date);
    }

    public void addEvent(int _year, int _month, int _day, EventObj _ev)
    {
        DateTime d = new DateTime(_year, _month, _day);
        if (!__events.ContainsKey(d)) __events[d] = new List<EventObj>();
        __events[d].Add(_ev);
    }

    public void removeAllCalendarEvents()
    {
        __events.Clear();
    }

    // Drawing is the engine's; nothing to redraw here.
    public void refreshView() { }
}
