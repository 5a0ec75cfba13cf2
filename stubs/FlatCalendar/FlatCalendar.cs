// Stand-in for the FlatCalendar asset (a calendar widget). Plain holder of the selected date; marked events are not drawn.
using System;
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
        public EventObj(string _name, string _description) { }
    }

    public TimeObj currentTime = new TimeObj(DateTime.Now);

    public void initFlatCalendar()
    {
        currentTime = new TimeObj(DateTime.Now);
    }

    public void setCurrentTime(DateTime _date)
    {
        currentTime = new TimeObj(_date);
    }

    // Drawing is the engine's; nothing to draw here.
    public void addEvent(int _year, int _month, int _day, EventObj _ev) { }
    public void removeAllCalendarEvents() { }
    public void refreshView() { }
}
