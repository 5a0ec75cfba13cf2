/*
 * Unity view of the schedule screen. It shows the available rounds in the base list and the
 * schedule lines in m_layoutSchedule, and forwards button, dropdown and input events to
 * BSEventScheduleController, which owns the data. Rows added to the schedule layout are tracked in
 * __itemsSchedule, apart from the base __items, so selection and lookups can scan schedule lines
 * alone. While values are set from code, __changeDiscard is raised so the change handlers do not
 * call back into the controller. Duration typing is delayed before it is sent.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSEventScheduleView : BSAppScreenPageListView
{
    /// <summary>
    /// Key of the all divisions option; the controller skips filtering when the selected value
    /// equals it.
    /// </summary>
    public const string DIVISION_OPTION_ALL = "all";

    /// <summary>
    /// Schedule rows in display order, Start first and End last; setSelectedSchedule relies on
    /// those two ends.
    /// </summary>
    protected List<BSListItem> __itemsSchedule = new List<BSListItem>();
    /// <summary>
    /// Seconds of quiet typing before a duration is sent.
    /// </summary>
    protected const float INPUT_DELAY = 0.5f;

    public ISDropdown m_divisionList;
    public BSTextButton m_btnUndo;
    public BSTextButton m_btnSave;

    public GameObject m_btnPrint;

    public BSButton m_btnDayPrevious;
    public BSButton m_btnDayNext;
    public BSText m_lblDay;

    public BSButton m_btnAreaPrevious;
    public BSButton m_btnAreaNext;
    public BSText m_lblArea;

    public ISUIVerticalLayout m_layoutSchedule;
    public GameObject m_btnAdd;
    public GameObject m_btnRemove;
    public GameObject m_btnUp;
    public GameObject m_btnDown;

    public GameObject m_formStartTime;
    public ISDropdown m_formStartTimeList;

    public GameObject m_formDuration;
    public ISInputText m_formDurationInput;


    /// <summary>
    /// Raised around value changes made from code, so the change handlers return early.
    /// </summary>
    protected bool __changeDiscard;
    protected float __previousScrollPositionSchedule;

    protected override string getPrefabName()
    {
        return "list_item_round_schedule";
    }

    protected BSEventScheduleController getCtrl()
    {
        return __ctrl as BSEventScheduleController;
    }

    public void showContent(bool _show)
    {
        m_mainContent.gameObject.SetActive(_show);
    }

    public void showCanPrint(bool _show)
    {
        m_btnPrint.SetActive(_show);
    }

    //
    // LIST
    //

    protected override void initView()
    {
        base.initView();

        Dictionary<string, string> __options = new Dictionary<string, string>();
        // Start time options from 0 to 2350 in steps of 5, keyed by the int's string so that
        // getValueToInt returns the chosen value.
        for (int i = 0; i < 2355; i = i + 5)
        {
            __options.Add(i.ToString(), ISLocalization.FormatTimeFromInt(i));
        }
        m_formStartTimeList.initOptions(__options, false);
    }

    /// <summary>
    /// Rebuilds the division dropdown with the all option first, then each division's id and name;
    /// Dictionary.Add throws if two divisions share an id. The value is reset to all under
    /// __changeDiscard, which matches the controller's own reset without calling back into it.
    /// </summary>
    public void refreshDivisionList(List<BSEventDivision> _divisions)
    {
        Dictionary<string, string> __options = new Dictionary<string, string>();
        __options.Add(DIVISION_OPTION_ALL, ISLocalization.Localize("event_schedule_available_all_divisions"));
        for (int i = 0; i < _divisions.Count; ++i)
        {
            __options.Add(_divisions[i].getId(), _divisions[i].getDivisionName());
        }
        m_divisionList.initOptions(__options, false);
        __changeDiscard = true;
        m_divisionList.setValue(DIVISION_OPTION_ALL);
        __changeDiscard = false;
    }

    public void onDivisionListChanged(int _index)
    {
        if(!__changeDiscard)
        {
            // The dropdown value is the division id, which the controller compares with each
            // round's event id.
            string sessionId = m_divisionList.getValue();
            getCtrl().onDivisionListChanged(sessionId);
        }
    }

    public void onBtnUp()
    {
        getCtrl().moveUp();
    }

    public void onBtnDown()
    {
        getCtrl().moveDown();
    }

    /// <summary>
    /// Undo and Save are only shown while there are unsaved changes.
    /// </summary>
    public void setCanUndo(bool _can)
    {
        m_btnUndo.gameObject.SetActive(_can);
        m_btnSave.gameObject.SetActive(_can);
    }

    public void onBtnUndo()
    {
        getCtrl().undo();
    }

    public void onBtnSave()
    {
        getCtrl().save();
    }

    public void onBtnPrint()
    {
        getCtrl().onBtnPrint();
    }
    

    public void onBtnDayPrevious()
    {
        getCtrl().onBtnDayPrevious();
    }

    public void onBtnDayNext()
    {
        getCtrl().onBtnDayNext();
    }

    public void onBtnAreaPrevious()
    {
        getCtrl().onBtnAreaPrevious();
    }

    public void onBtnAreaNext()
    {
        getCtrl().onBtnAreaNext();
    }

    public void setSelectedDay(int _index, string _name)
    {
        m_lblDay.setText(_name, false);
        // Only the previous button depends on the index; there is no upper day bound.
        m_btnDayPrevious.gameObject.SetActive(_index > 1);
    }

    public void setSelectedArea(int _index, int _nbAreas)
    {
        // The area number replaces %v in the localised label. The previous button hides at area 1
        // and the next button at the event's area count.
        m_lblArea.setTextAndReplace("event_schedule_selection_area_number", _index, "%v");
        m_btnAreaPrevious.gameObject.SetActive(_index > 1);
        m_btnAreaNext.gameObject.SetActive(_index < _nbAreas);
    }

    public void emptyListSchedule()
    {
        if(m_layoutSchedule != null)
        {
            m_layoutSchedule.emptyLayout(true);
        }
        __itemsSchedule.Clear();
    }

    public override void open()
    {
        // Clears the schedule rows from an earlier opening before the base open.
        emptyListSchedule();

        base.open();
    }

    public void addItemsSchedule(List<BSScheduleItem> _items)
    {
        addItems<BSScheduleItem>(_items, "list_item_round_schedule_item", m_layoutSchedule, true, true, ISUIListItem.Type.item);
    }

    /// <summary>
    /// Creates a row for any item and files it in __itemsSchedule when it was added to the schedule
    /// layout, otherwise in __items. An empty prefab name falls back to the item's default prefab.
    /// Every row forwards clicks to onItemClicked, and the controller splits them by object type.
    /// </summary>
    public override BSListItem addItem<T>(T _item, string _prefab = "", ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _id = "", string _parentId = "", string _objectType = "")
    {
        if (string.IsNullOrEmpty(_prefab))
        {
            _prefab = getPrefabForItem(_item);
        }
        BSListItem __script = createNewListItemAndGetComponent(_prefab, _layout, _addToLayout, _sendBeforeAddEvent, _typeItem, _id, _parentId, _objectType);

        if (__script != null)
        {
            __script.setItem<T>(_item);
            __script.onClick.AddListener(() =>
            {
                onItemClicked(__script.getItem());
            });

            if (_layout == m_layoutSchedule)
            {
                __itemsSchedule.Add(__script);
            }
            else
            {
                __items.Add(__script);
            }

            processAddedItem(_item, __script);
        }
        return __script;
    }

    /// <summary>
    /// Rows are matched by id as a string, and the controller passes the slot order here.
    /// </summary>
    public BSScheduleItem findScheduleItem(int _id)
    {
        string newId = _id.ToString();
        for (int i = 0; i < __itemsSchedule.Count; i++)
        {
            if (__itemsSchedule[i].getId() == newId)
            {
                return __itemsSchedule[i].getItem() as BSScheduleItem;
            }
        }
        return null;
    }

    /// <summary>
    /// Marks the row whose item matches and enables the actions that fit it: Remove for rounds and
    /// breaks, Up unless the row follows Start, Down unless it precedes End, the start time form
    /// for Start, and the duration form where the item allows it. Example with Start, A, B, End: A
    /// gets only Down and B gets only Up.
    /// </summary>
    public void setSelectedSchedule(BSObject _object, bool _makeItemVisible = true)
    {
        BSListItem listItemFound = null;
        int indexFound = 0;
        for (int i = 0; i < __itemsSchedule.Count; i++)
        {
            // Every row is called, and if several match, the last one is kept.
            if (__itemsSchedule[i].setSelected(_object))
            {
                listItemFound = __itemsSchedule[i];
                indexFound = i;
            }
        }
        if (_makeItemVisible)
        {
            m_layoutSchedule.makeItemVisible(listItemFound);
        }

        bool needActions = false;
        bool needUpAndDown = false;
        bool needDown = false;
        bool needUp = false;
        bool needStartTimeForm = false;
        bool needDurationForm = false;

        int updateStart = 0;
        int updateDuration = 0;

        if (listItemFound != null)
        {
            BSScheduleItem item = _object as BSScheduleItem;
            if (item != null)
            {
                needActions = item.isRound() || item.isBreak();
                if (needActions)
                {
                    // Index 0 is Start and the last index is End, and neither of them can take
                    // part in a swap.
                    needUp = indexFound > 1;
                    needDown = indexFound < __itemsSchedule.Count - 2;
                }

                if (item.isStart())
                {
                    needStartTimeForm = true;
                    updateStart = item.getTime();
                }

                if (item.canEditDuration())
                {
                    needDurationForm = true;
                    updateDuration = item.getDuration();
                }
            }
        }

        m_btnRemove.SetActive(needActions);
        m_btnUp.SetActive(needUp);
        m_btnDown.SetActive(needDown);

        m_formDuration.SetActive(needDurationForm);

        m_formStartTime.SetActive(needStartTimeForm);
        if (needStartTimeForm)
        {
            // Filling the forms from code must not send the values back to the controller.
            __changeDiscard = true;
            m_formStartTimeList.setValue(updateStart);
            __changeDiscard = false;
        }
        if (needDurationForm)
        {
            __changeDiscard = true;
            m_formDurationInput.setValue(updateDuration);
            __changeDiscard = false;
        }

    }

    protected override void itemIsSelected(BSListItem _selection)
    {
        bool aIsActivated = false;
        if (_selection != null)
        {
            aIsActivated = true;
        }
        // Add is only shown while a row of the available list is selected.
        m_btnAdd.SetActive(aIsActivated);
    }

    public void onBtnAdd()
    {
        // Item to add is already selected
        // So we just do something
        getCtrl().onBtnAdd();
    }


    public void onBtnRemove()
    {
        getCtrl().onBtnRemove();
    }

    /// <summary>
    /// Returns the last row that is not End. With no rounds or breaks that is the Start row; the
    /// result is null only when no schedule row holds a schedule item other than End.
    /// </summary>
    public BSScheduleItem getLastScheduleItem()
    {
        for(int i = __itemsSchedule.Count - 1; i >= 0; i--)
        {
            BSScheduleItem __item = __itemsSchedule[i].getItem() as BSScheduleItem;
            if(__item != null && !__item.isEnd())
            {
                return __item;
            }
        }
        return null;
    }

    public void onBtnAddBreak()
    {
        getCtrl().onBtnAddBreak();
    }

    public void onFormStartListChanged(int _index)
    {
        // Ignored while the value is set from code; otherwise the chosen time goes to the
        // controller.
        if(__changeDiscard)
        {
            return;
        }
        int value = m_formStartTimeList.getValueToInt();
        getCtrl().changeStartTime(value);
    }

    public void onFormDurationInputChanged(string _search)
    {
        if (__changeDiscard)
        {
            return;
        }
        // Each keystroke restarts the delay, so only the last value typed is sent, INPUT_DELAY
        // seconds after typing stops. CancelInvoke without arguments cancels every pending Invoke
        // on this component.
        CancelInvoke();
        Invoke("validateFormDurationInputChanged", INPUT_DELAY);
    }

    public void validateFormDurationInputChanged()
    {
        int __duration = m_formDurationInput.getValueToInt();
        getCtrl().changeDuration(__duration);
    }

    public float getScrollPositionSchedule()
    {
        // Without a schedule layout this returns 0, and setScrollPositionSchedule does nothing.
        if(m_layoutSchedule != null)
        {
            return m_layoutSchedule.getScrollValue();
        }
        return 0f;
    }

    public void setScrollPositionSchedule(float _scroll)
    {
        if(m_layoutSchedule != null)
        {
            m_layoutSchedule.scroll(_scroll);
        }
    }
}
