using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// List container: rows (list items, div items, widgets created under its GameObject) are stacked
/// from the top, each below the previous one with m_Spacing between them, after a start offset and
/// before an end offset. The layout's own height follows its content, and its parent is the
/// visible window that it scrolls in: the scroll value is the content's offset in pixels from the
/// top (negative while pulled past the top).
/// </summary>
public class ISUIVerticalLayout : MonoBehaviour
{
    public float m_Spacing = 0f;

    /// <summary>
    /// Raised before an add that asks for it, with the number of rows already there.
    /// </summary>
    public event Action<int> beforeAddItem;

    /// <summary>
    /// Raised with the new height when the content height changes.
    /// </summary>
    public event Action<float> onSizeChanged;

    protected List<ISUIListItem> __items = new List<ISUIListItem>();
    protected float __offsetStart = 0f;
    protected float __offsetEnd = 0f;
    protected float __size = 0f;

    #region Items
    /// <summary>
    /// Adds a row at the end and returns the new content height. With _reposition every row is
    /// laid out again; without it only the new row is placed, and the caller repositions once
    /// after its last add. A child row starts hidden unless its header is expanded.
    /// </summary>
    public float addItem(RectTransform _item, bool _sendBeforeAddEvent = true, ISUIListItem.Type _type = ISUIListItem.Type.item,
        string _id = "", string _parentId = "", bool _reposition = true, string _objectType = "")
    {
        if (_item == null)
        {
            return __size;
        }
        if (_sendBeforeAddEvent && beforeAddItem != null)
        {
            beforeAddItem(__items.Count);
        }

        ISUIListItem listItem = new ISUIListItem(this, _item, _type, _id, _parentId, _objectType);
        __items.Add(listItem);

        if (_type == ISUIListItem.Type.child)
        {
            ISUIListItem header = findItem(_parentId);
            _item.gameObject.SetActive(header != null && header.isHeader() && header.isExpanded());
        }

        if (_reposition)
        {
            repositionItems();
        }
        else if (_item.gameObject.activeSelf)
        {
            bool hasRows = false;
            for (int i = 0; i < __items.Count - 1 && !hasRows; i++)
            {
                hasRows = __items[i].getTransform() != null && __items[i].getTransform().gameObject.activeSelf;
            }
            float y = hasRows ? __size - __offsetEnd + m_Spacing : __offsetStart;
            placeItem(_item, y);
            setSize(y + _item.rect.height + __offsetEnd);
        }
        return __size;
    }

    public float addItem(GameObject _item, bool _sendBeforeAddEvent = true, ISUIListItem.Type _type = ISUIListItem.Type.item,
        string _id = "", string _parentId = "")
    {
        if (_item == null)
        {
            return __size;
        }
        return addItem(_item.GetComponent<RectTransform>(), _sendBeforeAddEvent, _type, _id, _parentId);
    }

    /// <summary>
    /// First row with this id and, when one is given, this object type; a header comes before its
    /// children, so a header and its child sharing an id give the header.
    /// </summary>
    public ISUIListItem findItem(string _id, string _objectType = "")
    {
        for (int i = 0; i < __items.Count; i++)
        {
            if (__items[i].getId() == _id && (string.IsNullOrEmpty(_objectType) || __items[i].getObjectType() == _objectType))
            {
                return __items[i];
            }
        }
        return null;
    }

    protected ISUIListItem findItem(Transform _transform)
    {
        for (int i = 0; i < __items.Count; i++)
        {
            if (__items[i].getTransform() != null && __items[i].getTransform().transform == _transform)
            {
                return __items[i];
            }
        }
        return null;
    }

    public List<ISUIListItem> getItems()
    {
        return __items;
    }

    public ISUIListItem getLastItem()
    {
        return (__items.Count > 0) ? __items[__items.Count - 1] : null;
    }

    public bool hasItems()
    {
        return __items.Count > 0;
    }

    public bool hasChildren(string _parentId)
    {
        for (int i = 0; i < __items.Count; i++)
        {
            if (__items[i].getType() == ISUIListItem.Type.child && __items[i].getParentId() == _parentId)
            {
                return true;
            }
        }
        return false;
    }

    public void showChildren(string _parentId, bool _show)
    {
        for (int i = 0; i < __items.Count; i++)
        {
            if (__items[i].getType() == ISUIListItem.Type.child && __items[i].getParentId() == _parentId && __items[i].getTransform() != null)
            {
                __items[i].getTransform().gameObject.SetActive(_show);
            }
        }
    }

    /// <summary>
    /// Removes the row and destroys its object, then lays the others out again.
    /// </summary>
    public void removeItem(RectTransform _transform)
    {
        ISUIListItem item = findItem(_transform);
        if (item != null)
        {
            __items.Remove(item);
            Destroy(_transform.gameObject);
            repositionItems();
        }
    }

    /// <summary>
    /// Removes the first row with this id (see findItem), as removeItem(RectTransform) does.
    /// </summary>
    public void removeItem(string _id)
    {
        ISUIListItem item = findItem(_id);
        if (item != null)
        {
            removeItem(item.getTransform());
        }
    }

    /// <summary>
    /// Removes and destroys every row whose id is not in the list.
    /// </summary>
    public void removeItemsNotInList(List<string> _ids)
    {
        for (int i = __items.Count - 1; i >= 0; i--)
        {
            if (!_ids.Contains(__items[i].getId()))
            {
                if (__items[i].getTransform() != null)
                {
                    Destroy(__items[i].getTransform().gameObject);
                }
                __items.RemoveAt(i);
            }
        }
        repositionItems();
    }

    /// <summary>
    /// Destroys every row. With _resetScroll the content goes back to the top; without it the
    /// scroll value is kept (within the new, empty content).
    /// </summary>
    public void emptyLayout(bool _resetScroll = true)
    {
        for (int i = 0; i < __items.Count; i++)
        {
            if (__items[i].getTransform() != null)
            {
                Destroy(__items[i].getTransform().gameObject);
            }
        }
        __items.Clear();
        setSize(__offsetStart + __offsetEnd);
        setScrollValue(_resetScroll ? 0f : getScrollValue());
    }
    #endregion

    #region Layout
    /// <summary>
    /// Puts the rows in the order given (rows of the layout not listed follow, in their order)
    /// and lays them out again.
    /// </summary>
    public void reorganizeItems(List<RectTransform> _order)
    {
        List<ISUIListItem> items = new List<ISUIListItem>();
        for (int i = 0; i < _order.Count; i++)
        {
            ISUIListItem item = findItem(_order[i]);
            if (item != null && !items.Contains(item))
            {
                items.Add(item);
            }
        }
        for (int i = 0; i < __items.Count; i++)
        {
            if (!items.Contains(__items[i]))
            {
                items.Add(__items[i]);
            }
        }
        __items = items;
        repositionItems();
    }

    /// <summary>
    /// Stacks the shown rows from the top and resizes the layout to them.
    /// </summary>
    public void repositionItems()
    {
        float y = __offsetStart;
        bool first = true;
        for (int i = 0; i < __items.Count; i++)
        {
            RectTransform rt = __items[i].getTransform();
            if (rt == null || !rt.gameObject.activeSelf)
            {
                continue;
            }
            if (!first)
            {
                y += m_Spacing;
            }
            placeItem(rt, y);
            y += rt.rect.height;
            first = false;
        }
        setSize(y + __offsetEnd);
    }

    /// <summary>
    /// Leaves _start pixels before the first row (e.g. under a fixed header) and _end after the
    /// last one.
    /// </summary>
    public void fixOffset(float _start, float _end = 0f)
    {
        __offsetStart = _start;
        __offsetEnd = _end;
        repositionItems();
    }

    /// <summary>
    /// A child list item (e.g. a stack item) changed its height.
    /// </summary>
    public void onChildSizeChanged()
    {
        repositionItems();
    }

    public float getSize()
    {
        return __size;
    }

    protected void placeItem(RectTransform _item, float _y)
    {
        _item.anchoredPosition = new Vector2(_item.anchoredPosition.x, -_y);
    }

    protected void setSize(float _size)
    {
        RectTransform rt = GetComponent<RectTransform>();
        if (rt != null)
        {
            rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, _size);
        }
        if (_size != __size)
        {
            __size = _size;
            if (onSizeChanged != null)
            {
                onSizeChanged(_size);
            }
        }
    }
    #endregion

    #region Scroll
    protected float getViewHeight()
    {
        RectTransform view = (transform.parent != null) ? transform.parent.GetComponent<RectTransform>() : null;
        return (view != null) ? view.rect.height : __size;
    }

    protected float getScrollMax()
    {
        return Mathf.Max(0f, __size - getViewHeight());
    }

    /// <summary>
    /// Offset of the content from the top in pixels; with _raw, as it is, negative while the list
    /// is pulled past its top (the pull-to-reload gesture); else within 0 and the end.
    /// </summary>
    public float getScrollValue(bool _raw = false)
    {
        RectTransform rt = GetComponent<RectTransform>();
        float value = (rt != null) ? rt.anchoredPosition.y : 0f;
        return _raw ? value : Mathf.Clamp(value, 0f, getScrollMax());
    }

    public void setScrollValue(float _value)
    {
        RectTransform rt = GetComponent<RectTransform>();
        if (rt != null)
        {
            rt.anchoredPosition = new Vector2(rt.anchoredPosition.x, Mathf.Clamp(_value, 0f, getScrollMax()));
        }
    }

    public void scroll(float _value)
    {
        setScrollValue(_value);
    }

    public void scrollToBottom()
    {
        setScrollValue(getScrollMax());
    }

    /// <summary>
    /// How far the list is scrolled towards its end: 0 at the top, 1 at the end (also when
    /// everything fits in the window).
    /// </summary>
    public float getDistanceFromEnd()
    {
        float max = getScrollMax();
        return (max <= 0f) ? 1f : getScrollValue() / max;
    }

    /// <summary>
    /// Scrolls the least needed for the row holding this component to be fully in the window.
    /// </summary>
    public void makeItemVisible(Component _item)
    {
        if (_item == null)
        {
            return;
        }
        ISUIListItem item = findItem(_item.transform);
        if (item == null)
        {
            return;
        }
        RectTransform rt = item.getTransform();
        float top = -rt.anchoredPosition.y;
        float bottom = top + rt.rect.height;
        float scrollValue = getScrollValue();
        if (top < scrollValue)
        {
            setScrollValue(top);
        }
        else if (bottom > scrollValue + getViewHeight())
        {
            setScrollValue(bottom - getViewHeight());
        }
    }
    #endregion
}
