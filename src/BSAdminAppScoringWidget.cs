/*
 * Abstract base for the scoring panels that a judging page hosts. Each subclass reports its Type,
 * and Awake builds the scoring controller through an overridable factory; heat assignment, reset
 * and refresh all go through that controller. The item helpers create prefabs through
 * ISUIController under a vertical layout, which defaults to m_layout. They add each object to that
 * layout and bind a data object to its list or div component. Items made through addItem are also
 * kept in __items so findItem can locate them later. changeHeight resizes the panel and then
 * notifies the callback registered through setSizeChangedCallback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public abstract class BSAdminAppScoringWidget : MonoBehaviour
{
    /// <summary>
    /// Values are the ints 0 to 11 in declaration order; isOperator treats four of them as operator
    /// panels and the other eight as not.
    /// </summary>
    public enum Type : int
    {
        feed,
        judge,
        judgeOperator,
        judgePbp,
        judgePriority,
        judgePriorityLED,
        replayOperator,
        replayRecorder,
        scores,
        timingOperator,
        workoutOperator,
        bvaldadorOperator
    }

    public ISUIVerticalLayout m_layout;

    /// <summary>
    /// Only addItem appends here; objects created by addListItem, addDivItem or the separator
    /// helpers are not recorded, so findItem cannot return them.
    /// </summary>
    protected List<BSListItem> __items = new List<BSListItem>();

    /// <summary>
    /// Assigned in Awake, so getScoring, setHeat and reset rely on Awake having run first.
    /// </summary>
    protected BSAdminAppScoringCtrl __scoring;
    protected Action __sizeChangedCallback;

    protected BSOrganizerAppJudgingActionPageView __view;

    public abstract Type getWidgetType();

    public virtual void Awake()
    {
        // Subclasses can override createScoring to supply a different controller; the base version
        // passes this widget plus the app and UI singletons.
        __scoring = createScoring();
    }

    protected virtual void Update()
    {
    }

    public void setView(BSOrganizerAppJudgingActionPageView _view)
    {
        __view = _view;
    }

    public void setSizeChangedCallback(Action _callback)
    {
        __sizeChangedCallback = _callback;
    }

    /// <summary>
    /// The height is applied before the callback runs, so a listener that re-lays out its parent
    /// already sees the new size; with no callback registered only the resize happens.
    /// </summary>
    protected void changeHeight(float _newHeight)
    {
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _newHeight);
        if (__sizeChangedCallback != null)
        {
            __sizeChangedCallback();
        }
    }

    /// <summary>
    /// Operator panels are the judge, timing, workout and bvaldador operator types.
    /// </summary>
    public bool isOperator()
    {
        // Only judgeOperator, timingOperator, workoutOperator and bvaldadorOperator return true;
        // every other type falls through to false.
        Type type = getWidgetType();
        if (type == Type.judgeOperator)
        {
            return true;
        }

        if (type == Type.timingOperator)
        {
            return true;
        }

        if (type == Type.workoutOperator)
        {
            return true;
        }

        if (type == Type.bvaldadorOperator)
        {
            return true;
        }
        return false;
    }

    protected virtual BSAdminAppScoringCtrl createScoring()
    {
        return new BSAdminAppScoringCtrl(this, BSAdminApp.Instance, BSAdminAppUI.GetInstance());
    }

    public BSAdminAppScoringCtrl getScoring()
    {
        return __scoring;
    }

    /// <summary>
    /// Returns true unconditionally, so refreshView's guard never returns early and always calls
    /// showContent(true).
    /// </summary>
    protected bool isViewInit()
    {
        return true;
    }

    public virtual void onMsgNewEvent(BSEventMgtFeedEvent _event)
    {
    }

    /// <summary>
    /// The event id and division id are stored on the controller before the overload runs, and the
    /// division name is looked up from the app by the heat's division id, so the controller
    /// receives matching ids and name.
    /// </summary>
    public bool setHeat(string _eventId, BSEventMgtHeat _heat)
    {
        getScoring().setIdEvent(_eventId);
        getScoring().setIdDivision(_heat.getDivisionId());

        string divisionName = BSAdminApp.Instance.getDivisionName(_heat.getDivisionId());
        string roundId = _heat.getRoundId();
        string roundName = _heat.getRoundName();

        return setHeat(divisionName, roundId, roundName, _heat);
    }

    public bool setHeat(string _divisionName, string _roundId, string _roundName, BSEventMgtHeat _heat)
    {
        return getScoring().setHeat(_divisionName, _roundId, _roundName, _heat);
    }

    /// <summary>
    /// The base version ignores _newHeat and just shows content; subclasses override to use it.
    /// </summary>
    public virtual void refreshView(bool _newHeat)
    {
        if (!isViewInit())
        {
            return;
        }

        showContent(true);
    }

    /// <summary>
    /// The controller state is cleared first, then the content is hidden.
    /// </summary>
    public virtual void reset()
    {
        __scoring.reset();
        showContent(false);
    }

    protected virtual void showContent(bool _show)
    {
    }

    /// <summary>
    /// Linear search comparing each item's bound object with ==; returns null when nothing matches
    /// or the list is empty.
    /// </summary>
    protected BSListItem findItem(BSObject _object)
    {
        for (int i = 0; i < __items.Count; ++i)
        {
            if (__items[i].getItem() == _object)
            {
                return __items[i];
            }
        }
        return null;
    }

    public void removeItem(RectTransform _transform)
    {
        m_layout.removeItem(_transform);
    }

    /// <summary>
    /// A null or empty prefab name falls back to "list_item_tour_header". The result is null if
    /// creation fails or the prefab has no BSListItem_separatorLabel, though the object may already
    /// have been added to the layout.
    /// </summary>
    public BSListItem_separatorLabel addSeparatorRankingHeader(string _trCode, bool _translate = true, ISUIVerticalLayout _layout = null, string _prefab = "")
    {
        if (string.IsNullOrEmpty(_prefab))
        {
            _prefab = "list_item_tour_header";
        }
        GameObject o = createNewListItem(_prefab, _layout,true, ISUIListItem.Type.item);
        BSListItem_separatorLabel separator = null;
        if (o != null)
        {
            separator = o.GetComponent<BSListItem_separatorLabel>();
            if (separator != null)
            {
                separator.setLabel(_trCode, _translate);
            }
        }

        return separator;
    }

    protected GameObject createNewListItem(string _prefabName, ISUIVerticalLayout _layout = null, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _id = "", string _parentId = "", bool _determineOrientation = true, string _objectType = "")
    {
        // Always requests insertion into the layout; use createNewItem directly to create without
        // adding.
        return createNewItem(_prefabName, ISUIController.PrefabType.ListItem, _layout, true, _sendBeforeAddEvent, _typeItem, _id, _parentId, _determineOrientation, _objectType);
    }

    /// <summary>
    /// A null layout falls back to m_layout. If that is also null, the object is created without a
    /// parent and is never added to a layout. Insertion only happens when creation returned an
    /// object and _addToLayout is true.
    /// </summary>
    protected GameObject createNewItem(string _prefabName, ISUIController.PrefabType _type, ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _id = "", string _parentId = "", bool _determineOrientation = true, string _objectType = "")
    {
        if (_layout == null)
        {
            _layout = m_layout;
        }

        GameObject parent = null;
        if (_layout != null)
        {
            parent = _layout.gameObject;
        }

        GameObject o = ISUIController.Instance.createGameObject(
                    _prefabName,
                    _type,
                    parent,
                    -1, _determineOrientation);
        if (o != null)
        {
            // add to the layout:
            if (_addToLayout)
            {
                addGameObject(o, _layout, _sendBeforeAddEvent, _typeItem, _id, _parentId, _objectType);
            }
        }

        return o;
    }

    /// <summary>
    /// Like createNewItem, a null layout falls back to m_layout, and nothing is added when both are
    /// null.
    /// </summary>
    protected void addGameObject(GameObject _object, ISUIVerticalLayout _layout = null, bool _sendBeforeAddEvent = true, ISUIListItem.Type _type = ISUIListItem.Type.item, string _id = "", string _parentId = "", string _objectType = "")
    {
        if (_layout == null)
        {
            _layout = m_layout;
        }

        RectTransform cellRT = _object.GetComponent<RectTransform>();
        if (_layout != null)
        {
            _layout.addItem(cellRT, _sendBeforeAddEvent, _type, _id, _parentId, false, _objectType);
        }
    }

    /// <summary>
    /// Unlike addListItem, this can skip layout insertion and also records the item in __items for
    /// findItem. Returns null when the prefab lacks a BSListItem.
    /// </summary>
    protected BSListItem addItem<T>(T _item, string _prefab, ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _id = "", string _parentId = "", string _objectType = "")
    {
        BSListItem item = createNewListItemAndGetComponent(_prefab, _layout, _addToLayout, _sendBeforeAddEvent, _typeItem, _id, _parentId, _objectType);
        if (item != null)
        {
            item.setItem(_item);
            __items.Add(item);
        }
        return item;
    }

    protected BSListItem createNewListItemAndGetComponent(string _prefab, ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _id = "", string _parentId = "", string _objectType = "")
    {
        GameObject currentCell = createNewItem(_prefab, ISUIController.PrefabType.ListItem, _layout, _addToLayout, _sendBeforeAddEvent, _typeItem, _id, _parentId, true, _objectType);
        if (currentCell != null)
        {
            return currentCell.GetComponent<BSListItem>();
        }
        return null;
    }

    /// <summary>
    /// Always uses the default layout and the "list_no_content" prefab. The click listener is
    /// registered only when a callback is given.
    /// </summary>
    protected BSListItem_separatorLabel addWarningEmpty(string _trCode, bool _translate = true, Action _callback = null)
    {
        GameObject o = createNewListItem("list_no_content", null);
        BSListItem_separatorLabel separator = null;
        if (o != null)
        {
            separator = o.GetComponent<BSListItem_separatorLabel>();
            if (separator != null)
            {
                separator.setLabel(_trCode, _translate);
                if (_callback != null)
                {
                    separator.onClick.AddListener(() => { _callback(); });
                }
            }
        }

        return separator;
    }

    /// <summary>
    /// Returns null if creation fails or the prefab has no BSDivItem; in that case an object may
    /// still exist in the layout without a bound item.
    /// </summary>
    protected BSDivItem addDivItem<T>(T _item, string _prefabName, ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _determineOrientation = true, string _id = "", string _parentId = "")
    {
        GameObject o = createNewDivItem(_prefabName, _layout, _addToLayout, _determineOrientation, _id, _parentId);
        if (o != null)
        {
            BSDivItem item = o.GetComponent<BSDivItem>();
            if (item != null)
            {
                item.setItem(_item);
                return item;
            }
        }
        return null;
    }

    protected GameObject createNewDivItem(string _prefabName, ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _determineOrientation = true, string _id = "", string _parentId = "")
    {
        return createNewItem(_prefabName, ISUIController.PrefabType.DivItem, _layout, _addToLayout, true, ISUIListItem.Type.item, _id, _parentId, _determineOrientation);
    }

    /// <summary>
    /// Always adds to the layout, but does not record the item in __items.
    /// </summary>
    protected BSListItem addListItem<T>(T _item, string _prefabName, ISUIVerticalLayout _layout = null, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _id = "", string _parentId = "", bool _determineOrientation = true, string _objectType = "")
    {
        GameObject o = createNewListItem(_prefabName, _layout, _sendBeforeAddEvent, _typeItem, _id, _parentId, _determineOrientation, _objectType);
        if (o != null)
        {
            BSListItem item = o.GetComponent<BSListItem>();
            if (item != null)
            {
                item.setItem(_item);
                return item;
            }
        }
        return null;
    }
}
