/*
 * Drives the event schedule editor. It loads the event's divisions, its per-day start times and
 * breaks, and its rounds, then lets the user place rounds and breaks into ordered slots for each
 * day and area, move them, change times and durations, and save or undo. Rounds live in __rounds
 * by day and area, with day 0 holding the unassigned ones. __original keeps each round's loaded
 * order, area, day and duration, so undo can restore them and save can send only the differences.
 * Loading chains openRaw, reloadContentRaw, reloadContent_divisions and reloadContent_back through
 * asynchronous callbacks. Every edit changes state and then rebuilds the schedule list, which also
 * refreshes the changed flag behind Undo, Save and the close prompt.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSEventScheduleController : BSAdminAppScreenPageListCtrl
{
    /// <summary>
    /// Indexed by day, then keyed by area. Day 0 holds the unassigned rounds under area 1 only, and
    /// createDay adds days on demand. getRoundsForDay sorts these lists in place, so after any
    /// refresh their order follows CompareToSchedule.
    /// </summary>
    protected List<Dictionary<int, List<BSEventMgtAction_round>>> __rounds = new List<Dictionary<int, List<BSEventMgtAction_round>>>();

    protected BSEventMgtAction_round __selectedRound;
    protected BSScheduleItem __selectedScheduleItem;

    /// <summary>
    /// Snapshot of each loaded round as {order, area, day, duration}, in that index order.
    /// loadFromOriginal, hasChanged and getRoundsToUdpate all read it with the same indices.
    /// </summary>
    protected Dictionary<BSEventMgtAction_round, int[]> __original = new Dictionary<BSEventMgtAction_round, int[]>();
    /// <summary>
    /// Per day (index day - 1), then per area (index area - 1), a list whose [0] is the day start
    /// time and [1] a duration added before the first slot.
    /// </summary>
    protected List<List<List<int>>> __starts = new List<List<List<int>>>();
    /// <summary>
    /// Each break is {day, area, order, duration}. Every lookup and shift skips entries of any
    /// other length.
    /// </summary>
    protected List<List<int>> __breaks = new List<List<int>>();

    /// <summary>
    /// Division filter for the available list; DIVISION_OPTION_ALL turns filtering off.
    /// </summary>
    protected string __selectedDivision = BSEventScheduleView.DIVISION_OPTION_ALL;
    /// <summary>
    /// Day and area shown in the schedule list, both counted from 1.
    /// </summary>
    protected int __selectedDay = 1;
    protected int __selectedArea = 1;
    /// <summary>
    /// Cached result of hasChanged. It is refreshed at the end of each schedule rebuild and read by
    /// canClose.
    /// </summary>
    protected bool __hasChanged = false;

    public BSEventScheduleController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl)
    {

    }

    protected BSEventScheduleView getView()
    {
        return __view as BSEventScheduleView;
    }

    public override string getScreenCode()
    {
        return "page_event_schedule";
    }

    /// <summary>
    /// Resets the selection and the shown day and area before loading, so each opening starts on
    /// day 1, area 1. The data itself arrives later through the callback chain started by
    /// reloadContent.
    /// </summary>
    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        __id = getUICtrl().getSelectedEvent();
        __selectedRound = null;
        __selectedScheduleItem = null;
        __hasChanged = false;

        initHeaders("");

        getView().open();
        // Content stays hidden until reloadContent_back has filled the lists.
        getView().showContent(false);

        __selectedDay = 1;
        __selectedArea = 1;

        __app.onScreenOpened(getScreenCode(), __id);

        reloadContent(_fromReload);
    }

    protected override void reloadContentRaw(bool _manualReload = false)
    {
        // Divisions are fetched first, and their callback then fetches the rounds.
        getApp().event_getDivisions(__id, true, _manualReload, reloadContent_divisions);
    }

    protected void reloadContent_divisions(List<BSEventDivision> _divisions)
    {
        // The callback can arrive after the view is gone, and nothing is touched then.
        if (!isViewInit())
        {
            return;
        }

        BSEvent __event = getUICtrl().getSelectedEventObject();
        if (__event == null)
        {
            return;
        }
        // Players CANNOT go into contests if they are NOT in a division
        if (_divisions.Count == 0)
        {
            reloadDone();
            // The popup offers to add divisions. Declining goes back to the previous screen
            // instead of showing an empty editor.
            getUICtrl().popupQuestion("participant_list_popup_no_division_title", "participant_list_popup_no_division_label", (bool _ok) =>
            {
                if (_ok)
                {
                    getUICtrl().showPage_division_addMulti(false);
                    return;
                }
                getUICtrl().gotoPreviousScreen("", null);
            }, "", false);
            return;
        }

        __selectedDivision = BSEventScheduleView.DIVISION_OPTION_ALL;
        getView().refreshDivisionList(_divisions);

        // Build schedule structure
        __starts = __event.getScheduleStartsValues();
        // Edits change these lists in place. Undo fetches them again from the event, and
        // hasChanged compares their serialised form with the event's stored strings.
        __breaks = __event.getScheduleBreaksValues();

        // Get rounds for each day
        getApp().event_getRoundsFromSchedule(__id, false, false, reloadContent_back<BSEventMgtAction_round>);
    }

    /// <summary>
    /// Receives the event's rounds, records each one's schedule values in __original, then rebuilds
    /// __rounds from that snapshot and fills both lists. Items that are not rounds, and rounds with
    /// sessions, are skipped, so they are never shown, compared or saved.
    /// </summary>
    protected override void reloadContent_back<T>(List<T> _items)
    {
        reloadDone();

        if (!isViewInit())
        {
            return;
        }

        // Fill schedule rounds
        getView().showContent(true);

        getView().showCanPrint(getUICtrl().canPrint());

        // The snapshot is rebuilt on every load, so after a save and reload the saved values
        // become the baseline.
        __original.Clear();
        for (int i = 0; i < _items.Count; i++)
        {
            BSEventMgtAction_round round = _items[i] as BSEventMgtAction_round;
            if (round == null)
            {
                continue;
            }
            if (round.isRoundWithSessions())
            {
                continue;
            }

            // Values are recorded before addRoundToDay, which can move a round to the available
            // list. loadFromOriginal repeats that move, so such a round then differs from its
            // snapshot and counts as a change.
            __original.Add(round, new int[4] {
                round.getScheduleOrder(),
                round.getScheduleArea(),
                round.getScheduleDay(),
                round.getScheduleDuration()
            });

            int r_day = round.getScheduleDay();
            int r_area = round.getScheduleArea();
            addRoundToDay(round, r_day, r_area);
        }

        // __rounds is cleared and rebuilt from the snapshot here, so the lists shown come from
        // this call rather than from the loop above.
        loadFromOriginal();

        refreshLists();
    }

    /// <summary>
    /// Restores each round's four schedule values from __original and files it again in __rounds;
    /// both the initial load and undo use this. Dictionary enumeration gives no schedule order, so
    /// getRoundsForDay sorts each list before use.
    /// </summary>
    protected void loadFromOriginal()
    {
        __rounds.Clear();
        foreach (KeyValuePair<BSEventMgtAction_round, int[]> entry in __original)
        {
            entry.Key.setScheduleOrder(entry.Value[0]);
            entry.Key.setScheduleArea(entry.Value[1]);
            entry.Key.setScheduleDay(entry.Value[2]);
            entry.Key.setScheduleDuration(entry.Value[3]);
            addRoundToDay(entry.Key, entry.Value[2], entry.Value[1]);
        }
    }

    /// <summary>
    /// Makes sure __rounds has an entry for the day and the area, and for days from 1 on that
    /// __starts holds at least that many days, padding with the event's default day start. Returns
    /// false when no event is selected or the area exceeds the event's area count, and true
    /// otherwise.
    /// </summary>
    protected bool createDay(int _index, int _area = 1)
    {
        BSEvent __event = getUICtrl().getSelectedEventObject();
        if (__event == null)
        {
            return false;
        }

        if (_area > __event.getNbAreas())
        {
            return false;
        }

        // Growing by whole days also fills skipped indices with empty days. For example, filing on
        // day 3 into an empty list creates days 0, 1, 2 and 3.
        while (__rounds.Count < _index + 1)
        {
            __rounds.Add(new Dictionary<int, List<BSEventMgtAction_round>>());
        }
        if (!__rounds[_index].ContainsKey(_area))
        {
            __rounds[_index].Add(_area, new List<BSEventMgtAction_round>());
        }

        // Day 0 is special
        if (_index >= 1)
        {
            // Make sure starts exist
            while (__starts.Count < _index)
            {
                // The starts of day d sit at index d - 1, so Count must reach _index.
                List<List<int>> dayStarts = __event.createDefaultDayStart();
                __starts.Add(dayStarts);
            }
        }

        return true;
    }

    /// <summary>
    /// Files a round under its day and area. A round that cannot be filed on a real day is reset to
    /// day 0, order 0, area 1 and filed as available instead. On day 0 the area is forced to 1,
    /// because the available list lives only there.
    /// </summary>
    protected void addRoundToDay(BSEventMgtAction_round _round, int _dayIndex, int _area = 1)
    {
        if (_dayIndex == 0)
        {
            _area = 1;
        }
        if (createDay(_dayIndex, _area))
        {
            __rounds[_dayIndex][_area].Add(_round);
        }
        // Invalid day
        else
        {
            // A failure on day 0, when no event is selected, leaves the round out of every list.
            if (_dayIndex > 0)
            {
                // We reset the day
                _round.setScheduleDay(0);
                _round.setScheduleOrder(0);
                _round.setScheduleArea(1);
                Debug.LogError("We put the round " + _round.getRoundName() + " to AVAILABLE");
                // The recursion stops here, since day 0 never takes this branch.
                addRoundToDay(_round, 0, 1);
            }
        }
    }

    /// <summary>
    /// Runs at the end of each schedule rebuild, so Undo and Save follow the current state.
    /// </summary>
    protected void refreshHasChanged()
    {
        __hasChanged = hasChanged();
        getView().setCanUndo(__hasChanged);
    }

    /// <summary>
    /// Clicks from both lists arrive here and are told apart by object type: an available round
    /// sets __selectedRound, and a schedule line sets __selectedScheduleItem.
    /// </summary>
    protected override void onItemClickedRaw(BSObject _item, bool _saveHistory = true)
    {
        if (_item.getObjectType() == "EventMgtActionRound")
        {
            __selectedRound = _item as BSEventMgtAction_round;
            getView().setSelected(__selectedRound, true);
        }
        else if (_item.getObjectType() == "ScheduleItem")
        {
            __selectedScheduleItem = _item as BSScheduleItem;
            getView().setSelectedSchedule(__selectedScheduleItem, true);
        }
    }

    /// <summary>
    /// Returns the stored list itself after sorting it with CompareToSchedule. Callers that add to
    /// it or remove from it change __rounds directly.
    /// </summary>
    protected List<BSEventMgtAction_round> getRoundsForDay(int _dayIndex, int _area = 1)
    {
        createDay(_dayIndex, _area);
        List<BSEventMgtAction_round> items = __rounds[_dayIndex][_area];
        // Sort by order
        items.Sort(
        (BSEventMgtAction_round a, BSEventMgtAction_round b) =>
        {
            return a.CompareToSchedule(b);
        });

        return items;
    }

    /// <summary>
    /// -1000 means keep the current schedule selection instead of selecting a slot by its order.
    /// </summary>
    protected void refreshLists(int _orderToSelect = -1000)
    {
        refreshListAvailable();
        refreshListSchedule(_orderToSelect);
    }


    /// <summary>
    /// Rebuilds the available list from day 0, keeping the scroll position and the selected round.
    /// With a division chosen, only rounds whose event id equals that division id are listed.
    /// </summary>
    protected void refreshListAvailable()
    {
        float scroll = getView().getScrollPosition();
        getView().emptyList();

        List<BSEventMgtAction_round> unassignedRounds = getRoundsForDay(0);
        List<BSEventMgtAction_round> filteredRounds = unassignedRounds;
        if(__selectedDivision != BSEventScheduleView.DIVISION_OPTION_ALL)
        {
            filteredRounds = new List<BSEventMgtAction_round>();
            for(int i = 0; i < unassignedRounds.Count; i++)
            {
                if(unassignedRounds[i].getEventId() == __selectedDivision)
                {
                    filteredRounds.Add(unassignedRounds[i]);
                }
            }
        }

        getView().addItems<BSEventMgtAction_round>(
            filteredRounds, 
            "", 
            null, 
            true, 
            true, 
            ISUIListItem.Type.item);

        getView().setScrollPosition(scroll);

        getView().setSelected(__selectedRound, true);
    }

    /// <summary>
    /// Returns the duration of the break at this day, area and order, or 0 when there is none.
    /// refreshListSchedule treats 0 or less as no break, so such a break is not shown.
    /// </summary>
    protected int findBreak(int _dayIndex, int _area, int _order)
    {
        for (int i = 0; i < __breaks.Count; i++)
        {
            if (__breaks[i].Count == 4 && __breaks[i][0] == _dayIndex && __breaks[i][1] == _area && __breaks[i][2] == _order)
            {
                return __breaks[i][3];
            }
        }
        return 0;
    }

    /// <summary>
    /// Same match as findBreak, but returns the position in __breaks, or -1, so callers can change
    /// or remove the entry.
    /// </summary>
    protected int findBreakIndex(int _dayIndex, int _area, int _order)
    {
        for (int i = 0; i < __breaks.Count; i++)
        {
            if (__breaks[i].Count == 4 && __breaks[i][0] == _dayIndex && __breaks[i][1] == _area && __breaks[i][2] == _order)
            {
                return i;
            }
        }
        return -1;
    }

    /// <summary>
    /// Matches on the round's stored order. The day and area must already exist in __rounds, which
    /// the schedule rebuild ensures for the shown ones.
    /// </summary>
    protected BSEventMgtAction_round findRound(int _dayIndex, int _area, int _order)
    {
        for (int i = 0; i < __rounds[_dayIndex][_area].Count; i++)
        {
            if (__rounds[_dayIndex][_area][i].getScheduleOrder() == _order)
            {
                return __rounds[_dayIndex][_area][i];
            }
        }
        return null;
    }

    /// <summary>
    /// Rebuilds the schedule for the shown day and area as Start, then one line per order, then
    /// End, advancing a running time by each item's duration. Orders are walked from 1 upward: a
    /// break stored at that order wins the slot, otherwise the next round in sorted order takes it,
    /// and the walk stops at the first order with neither. Example with rounds A and B and a break
    /// at order 2: slot 1 is A, 2 the break, 3 is B, 4 has nothing, so End follows.
    /// </summary>
    protected void refreshListSchedule(int _orderToSelect = -1000)
    {
        refreshScheduleSelection();

        float scroll = getView().getScrollPositionSchedule();
        getView().emptyListSchedule();

        List<BSScheduleItem> items = new List<BSScheduleItem>();

        // getRoundsForDay creates the day if needed, which also pads __starts so
        // __starts[__selectedDay - 1] exists below.
        List<BSEventMgtAction_round> rounds = getRoundsForDay(__selectedDay, __selectedArea);

        // START
        int dayStart = __starts[__selectedDay - 1][__selectedArea - 1][0];
        int dayDuration = __starts[__selectedDay - 1][__selectedArea - 1][1];
        items.Add(BSScheduleItem.CreateStart(dayStart, __starts[__selectedDay - 1][__selectedArea - 1][1]));

        // Process rounds contained in the list
        int current = ISUtils.IncrementTime(dayStart, dayDuration);
        int order = 1;
        int nextRoundIndex = 0;

        bool gotRoundOrBreak = true;
        while(gotRoundOrBreak)
        {
            BSScheduleItem item = null;
            int _break = findBreak(__selectedDay, __selectedArea, order);

            if (_break > 0)
            {
                item = BSScheduleItem.CreateBreak(current, _break, order);
            }
            else if (nextRoundIndex < rounds.Count)
            {
                // Rounds take slots by sorted position, so the order shown is the slot number, not
                // necessarily the round's stored order.
                item = BSScheduleItem.CreateRound(current, order, rounds[nextRoundIndex]);
                nextRoundIndex++;
            }

            if (item != null)
            {
                items.Add(item);
                current = ISUtils.IncrementTime(current, item.getDuration());
                order++;
            }
            else
            {
                gotRoundOrBreak = false;
            }
        }

        // Final
        items.Add(BSScheduleItem.CreateEnd(current));

        // Add all new lines
        getView().addItemsSchedule(items);

        getView().setScrollPositionSchedule(scroll);

        // After all added, the scroll bar is refreshed that it has the effect of resetting liste selection
        // So we have to set the selected item after both line and scroll are good
        if (_orderToSelect != -1000)
        {
            // The order is looked up as a schedule row id, and the result is null if no row
            // matches.
            __selectedScheduleItem = getView().findScheduleItem(_orderToSelect);
        }
        getView().setSelectedSchedule(__selectedScheduleItem, true);

        // Refreshing the flag here keeps Undo, Save and canClose current after every rebuild.
        refreshHasChanged();
    }

    /// <summary>
    /// Updates the day title and the area controls; the view decides which navigation buttons to
    /// show.
    /// </summary>
    protected void refreshScheduleSelection()
    {
        BSEvent __event = getUICtrl().getSelectedEventObject();
        if (__event == null)
        {
            return;
        }

        string dayName = BSDateTime.FormatEventDayTitle(__event, __selectedDay, false);
        getView().setSelectedDay(__selectedDay, dayName);
        getView().setSelectedArea(__selectedArea, __event.getNbAreas());
    }

    /// <summary>
    /// Drops unsaved edits: starts and breaks are fetched again from the event and every round is
    /// restored from __original. The shown day and area are kept.
    /// </summary>
    public void undo()
    {
        BSEvent __event = getUICtrl().getSelectedEventObject();
        if (__event == null)
        {
            return;
        }

        __starts = __event.getScheduleStartsValues();
        __breaks = __event.getScheduleBreaksValues();

        loadFromOriginal();

        refreshLists();
    }

    /// <summary>
    /// True when the serialised starts or breaks differ from the event's stored strings, or when
    /// any round's four values differ from its snapshot.
    /// </summary>
    protected bool hasChanged()
    {
        BSEvent __event = getUICtrl().getSelectedEventObject();
        if (__event == null)
        {
            return false;
        }

        if (!ISString.IsEmpty(getEventStartsToUpdate()))
        {
            return true;
        }
        if(!ISString.IsEmpty(getEventBreaksToUpdate()))
        {
            return true;
        }

        foreach (KeyValuePair<BSEventMgtAction_round, int[]> entry in __original)
        {
            if (entry.Key.getScheduleOrder() != entry.Value[0] ||
                entry.Key.getScheduleArea() != entry.Value[1] ||
                entry.Key.getScheduleDay() != entry.Value[2] ||
                entry.Key.getScheduleDuration() != entry.Value[3])
            {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Returns the serialised starts when they differ from the event's stored string, and an empty
    /// string otherwise, so empty means there is nothing to send.
    /// </summary>
    protected string getEventStartsToUpdate()
    {
        BSEvent __event = getUICtrl().getSelectedEventObject();
        if (__event == null)
        {
            return "";
        }

        string newStarts = __event.serializeStartsValues(__starts);
        string oldStarts = __event.getScheduleStarts();

        if (newStarts != oldStarts)
        {
            return newStarts;
        }
        return "";
    }

    protected string getEventBreaksToUpdate()
    {
        BSEvent __event = getUICtrl().getSelectedEventObject();
        if (__event == null)
        {
            return "";
        }

        // Serialised with '|' and '!' as separators and compared as plain strings with the stored
        // value, so any difference in the text counts as a change.
        string newBreaks = ISString.SerializeListOfListInt(__breaks, '|', '!');
        string oldBreaks = __event.getScheduleBreaks();

        if (newBreaks != oldBreaks)
        {
            return newBreaks;
        }
        return "";
    }

    /// <summary>
    /// Only rounds whose order, area, day or duration differ from the snapshot are collected for
    /// sending.
    /// </summary>
    protected List<BSEventMgtAction_round> getRoundsToUdpate()
    {
        List<BSEventMgtAction_round> roundsToUpdate = new List<BSEventMgtAction_round>();

        foreach (KeyValuePair<BSEventMgtAction_round, int[]> entry in __original)
        {
            if (entry.Key.getScheduleOrder() != entry.Value[0] ||
                entry.Key.getScheduleArea() != entry.Value[1] ||
                entry.Key.getScheduleDay() != entry.Value[2] ||
                entry.Key.getScheduleDuration() != entry.Value[3])
            {
                roundsToUpdate.Add(entry.Key);
            }
        }

        return roundsToUpdate;
    }

    /// <summary>
    /// Reloads whatever the result, which rebuilds __original from the rounds fetched again.
    /// </summary>
    public void save()
    {
        saveRaw((int _error) =>
        {
            reloadContent(false);
        });
    }

    /// <summary>
    /// The three differences are computed before the request, so the callback writes back what was
    /// sent. On success the new starts and breaks strings are stored on the event, so later
    /// comparisons match. On failure a popup is shown, and the callback gets the error code once
    /// the popup closes.
    /// </summary>
    protected void saveRaw(Action<int> _callback)
    {
        string startsToUpdate = getEventStartsToUpdate();
        string breaksToUpdate = getEventBreaksToUpdate();
        List<BSEventMgtAction_round> roundsToUpdate = getRoundsToUdpate();

        getApp().admin_updateSchedule(__id, roundsToUpdate,
        (int _error) =>
        {
            if (_error == 0)
            {
                BSEvent __event = getUICtrl().getSelectedEventObject();
                if (__event != null)
                {
                    if (!ISString.IsEmpty(startsToUpdate))
                    {
                        __event.setScheduleStarts(startsToUpdate);
                    }
                    if (!ISString.IsEmpty(breaksToUpdate))
                    {
                        __event.setScheduleBreaks(breaksToUpdate);
                    }
                }

                _callback(0);
            }
            else
            {
                getUICtrl().popupInformation(
                        "event_schedule_popup_title",
                        "event_schedule_popup_error_save",
                        () =>
                        {
                            _callback(_error);
                        }
                );
            }
        }, startsToUpdate, breaksToUpdate);
    }

    /// <summary>
    /// With unsaved changes, asks whether to save. Yes saves and allows closing only if the save
    /// succeeds; no allows closing and drops the changes. Each path answers through
    /// ISEventProcessor.QueueEvent.
    /// </summary>
    public override void canClose(Action<bool> _callback)
    {
        if (__hasChanged)
        {
            getUICtrl().popupQuestion(
                    "event_schedule_popup_title",
                    "event_schedule_popup_ask_before_close",
                    (bool _ok) =>
                    {
                        if (_ok)
                        {
                            // Save
                            saveRaw((int _error) =>
                            {
                                if (_error != 0)
                                {
                                    ISEventProcessor.QueueEvent(_callback, false);
                                    return;
                                }
                                // The selection is cleared only after a successful save.
                                __selectedRound = null;
                                __selectedScheduleItem = null;
                                ISEventProcessor.QueueEvent(_callback, true);
                            });
                        }
                        else
                        {
                            ISEventProcessor.QueueEvent(_callback, true);
                        }
                    });
        }
        else
        {
            ISEventProcessor.QueueEvent(_callback, true);
        }
    }

    /// <summary>
    /// Prints the shown day and area; the result of the print is ignored.
    /// </summary>
    public void onBtnPrint()
    {
        getUICtrl().print_schedule(__selectedDay, __selectedArea, (bool _ok) =>
        {

        }, 1);
    }

    public void onDivisionListChanged(string _divisionId)
    {
        // Only the available list depends on the division filter, so the schedule is left as it
        // is.
        __selectedDivision = _divisionId;
        refreshListAvailable();
    }

    public void onBtnDayPrevious()
    {
        // No bound is checked here; the view hides the previous button on day 1.
        __selectedDay--;
        __selectedScheduleItem = null;
        refreshListSchedule();
    }

    public void onBtnDayNext()
    {
        // No upper bound exists. A day not yet known is created with default starts when the
        // schedule is rebuilt.
        __selectedDay++;
        __selectedScheduleItem = null;
        refreshListSchedule();
    }

    public void onBtnAreaPrevious()
    {
        // Bounds rely on the view hiding these buttons at area 1 and at the event's area count.
        __selectedArea--;
        __selectedScheduleItem = null;
        refreshListSchedule();
    }

    public void onBtnAreaNext()
    {
        __selectedArea++;
        __selectedScheduleItem = null;
        refreshListSchedule();
    }
    // Button to add the current round selected in the current selected day and area
    public void onBtnAdd()
    {
        if (__selectedRound == null)
        {
            return;
        }
        // By default the round is appended after the last line before End.
        int order = getNextRoundIndexInSchedule();
        // With a line other than End selected, the round goes right after it, and later items
        // first move down by one. Example: with slots 1 to 3 and 2 selected, the old 3 becomes 4
        // and the new round takes 3.
        if (__selectedScheduleItem != null && !__selectedScheduleItem.isEnd())
        {
            order = __selectedScheduleItem.getOrder();
            fixOrderAfter(order, 1);
            order++;
        }
        __selectedRound.setScheduleDay(__selectedDay);
        __selectedRound.setScheduleArea(__selectedArea);
        __selectedRound.setScheduleOrder(order);
        // Unassigned rounds are always filed under day 0, area 1, so that is where the round is
        // taken from.
        __rounds[0][1].Remove(__selectedRound);

        __rounds[__selectedDay][__selectedArea].Add(__selectedRound);
        __selectedRound = null;
        // Both lists change, and the new slot becomes the selected line.
        refreshLists(order);
    }

    public void onBtnAddBreak()
    {
        int order = getNextRoundIndexInSchedule();
        if (__selectedScheduleItem != null && !__selectedScheduleItem.isEnd())
        {
            order = __selectedScheduleItem.getOrder();
            fixOrderAfter(order, 1);
            order++;
        }
        // Same placement rule as onBtnAdd; a new break gets a duration of 30.
        __breaks.Add(new List<int>() { __selectedDay, __selectedArea, order, 30 });
        refreshListSchedule(order);
    }

    /// <summary>
    /// Adds _delta to the order of every round and break on the shown day and area whose order is
    /// greater than _order. +1 opens a slot after _order, and -1 closes the gap left by a removed
    /// item.
    /// </summary>
    protected void fixOrderAfter(int _order, int _delta)
    {
        // Rounds
        for (int i = 0; i < __rounds[__selectedDay][__selectedArea].Count; i++)
        {
            int __current = __rounds[__selectedDay][__selectedArea][i].getScheduleOrder();
            if (__current > _order)
            {
                __rounds[__selectedDay][__selectedArea][i].setScheduleOrder(__current + _delta);
            }
        }

        // Breaks
        for (int i = 0; i < __breaks.Count; i++)
        {
            if (__breaks[i].Count == 4 && __breaks[i][0] == __selectedDay && __breaks[i][1] == __selectedArea && __breaks[i][2] > _order)
            {
                __breaks[i][2] = __breaks[i][2] + _delta;
            }
        }
    }

    // Return the new order
    protected int getNextRoundIndexInSchedule()
    {
        // Parses the id of the last non-End row as an int and adds 1. An unparsable id counts as
        // 0, giving 1.
        BSScheduleItem last = getView().getLastScheduleItem();
        if (last == null)
        {
            return 1;
        }
        return ISString.ParseInt(last.getId(), 0, false) + 1;
    }

    public void moveUp()
    {
        swap(-1);
    }

    public void moveDown()
    {
        swap(1);
    }

    /// <summary>
    /// Exchanges the selected round or break with the item at the neighbouring order (-1 for up, +1
    /// for down). The neighbour is given the current order first, then the selected item takes the
    /// new one. This relies on stored orders matching the slots shown.
    /// </summary>
    protected void swap(int _delta)
    {
        if (__selectedScheduleItem == null)
        {
            return;
        }
        if (__selectedScheduleItem.isStart() || __selectedScheduleItem.isEnd())
        {
            return;
        }
        int currentOrder = __selectedScheduleItem.getOrder();
        int newOrder = currentOrder + _delta;
        int currentBreakIndex = -1;
        if (__selectedScheduleItem.isBreak())
        {
            // The selected break is found before any order changes. Once a neighbouring break
            // takes currentOrder, a later lookup could return that neighbour instead.
            currentBreakIndex = findBreakIndex(__selectedDay, __selectedArea, currentOrder);
        }
        BSEventMgtAction_round currentRound = __selectedScheduleItem.getRound();

        int newBreakIndex = findBreakIndex(__selectedDay, __selectedArea, newOrder);
        if (newBreakIndex >= 0)
        {
            __breaks[newBreakIndex][2] = currentOrder;
        }
        else
        {
            BSEventMgtAction_round newRound = findRound(__selectedDay, __selectedArea, newOrder);
            if (newRound != null)
            {
                newRound.setScheduleOrder(currentOrder);
            }
        }

        if (currentBreakIndex != -1)
        {
            __breaks[currentBreakIndex][2] = newOrder;
        }
        else if (currentRound != null)
        {
            currentRound.setScheduleOrder(newOrder);
        }

        // Cleared so the rebuild selects the moved item by its new order.
        __selectedScheduleItem = null;
        refreshListSchedule(newOrder);
    }

    /// <summary>
    /// Removes the selected line: a round returns to the available list on day 0, a break is
    /// deleted, and later orders shift down by one to close the gap. Start and End cannot be
    /// removed.
    /// </summary>
    public void onBtnRemove()
    {
        if (__selectedScheduleItem == null)
        {
            return;
        }
        if (__selectedScheduleItem.isStart() || __selectedScheduleItem.isEnd())
        {
            return;
        }
        int order = __selectedScheduleItem.getOrder();

        if (__selectedScheduleItem.isRound())
        {
            BSEventMgtAction_round round = __selectedScheduleItem.getRound();
            if (round != null)
            {
                // The round's stored order is left unchanged here.
                round.setScheduleDay(0);
                round.setScheduleArea(1);
                __rounds[0][1].Add(round);
                __rounds[__selectedDay][__selectedArea].Remove(round);
            }
        }
        else if (__selectedScheduleItem.isBreak())
        {
            int breakIndex = findBreakIndex(__selectedDay, __selectedArea, order);
            if (breakIndex >= 0)
            {
                __breaks.RemoveAt(breakIndex);
            }
        }

        fixOrderAfter(order, -1);

        __selectedScheduleItem = null;
        refreshLists();
    }

    /// <summary>
    /// Needs a selected schedule line. The new start applies to the shown day and area, and the
    /// rebuild then selects the row whose id is 0.
    /// </summary>
    public void changeStartTime(int _start)
    {
        if (__selectedScheduleItem == null)
        {
            return;
        }
        __starts[__selectedDay - 1][__selectedArea - 1][0] = _start;

        refreshListSchedule(0);
    }

    /// <summary>
    /// Applies the duration to the selected line: Start changes the offset before the first slot, a
    /// break its stored duration, and a round its own duration. With End selected nothing changes,
    /// but the schedule is still rebuilt.
    /// </summary>
    public void changeDuration(int _duration)
    {
        if (__selectedScheduleItem == null)
        {
            return;
        }
        int order = __selectedScheduleItem.getOrder();

        if (__selectedScheduleItem.isStart())
        {
            __starts[__selectedDay - 1][__selectedArea - 1][1] = _duration;
        }
        else if (__selectedScheduleItem.isBreak())
        {
            int breakIndex = findBreakIndex(__selectedDay, __selectedArea, order);
            if (breakIndex >= 0)
            {
                __breaks[breakIndex][3] = _duration;
            }
        }
        else if (__selectedScheduleItem.isRound())
        {
            BSEventMgtAction_round round = __selectedScheduleItem.getRound();
            if (round != null)
            {
                round.setScheduleDuration(_duration);
            }
        }

        refreshListSchedule(order);
    }
}
