/*
 * Builds the rows of a scrollable content page in an ISUIVerticalLayout: named prefabs are
 * instantiated through the UI controller, and their RectTransforms are added to a layout. All
 * creation goes through createNewItem. The list, div and stat helpers wrap it with a prefab type,
 * and the typed helpers then fetch a component from the new object and hand it the data. initView
 * hooks tryToInsertAd to the layout's beforeAddItem event, so ads are placed as the item count the
 * layout reports hits multiples of the frequency. Each frame, Update passes the scroll value to
 * the controller's reload handling and, while next-page listening is on, asks the controller for
 * more items near the end of the list.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public abstract class BSAppScreenPageContentView : BSAppScreenPageView
{
    /// <summary>
    /// Default layout for every helper called without an explicit layout; the scroll and list
    /// helpers do nothing while it is unset.
    /// </summary>
    public ISUIVerticalLayout m_layout;
    /// <summary>
    /// When false, Update stops passing the scroll value to the controller's manageReload.
    /// </summary>
    public bool m_canReloadManually = true;
    /// <summary>
    /// Zero or a negative value turns automatic ad insertion off, because tryToInsertAd requires a
    /// frequency above zero.
    /// </summary>
    protected int __adFrequency = 0;
    /// <summary>
    /// Polled every frame by Update; it is switched only through listenForNextPage.
    /// </summary>
    protected bool __listenForNextPage = false;
    #region Init
    /// <summary>
    /// Gives null when the controller is not a BSAppScreenPageContentCtrl, which is why Update and
    /// checkIfReachedEnd test it before use.
    /// </summary>
    protected BSAppScreenPageContentCtrl getCtrl() { return __ctrl as BSAppScreenPageContentCtrl; }
    /// <summary>
    /// The ad hook is attached only if m_layout is already assigned when initView runs; a layout
    /// assigned later gets no automatic ads.
    /// </summary>
    protected override void initView()
    {
        base.initView();
        // Event for insert ad on layout
        if (m_layout != null)
        {
            m_layout.beforeAddItem += tryToInsertAd;
        }
    }
    public void setAdFrequency(int _frequency)
    {
        __adFrequency = _frequency;
    }
    /// <summary>
    /// Example with frequency 5: counts 5, 10 and 15 each insert an ad, while 0, 3 and 7 do not. A
    /// count of 0 never triggers, so no ad comes before the first item.
    /// </summary>
    public void tryToInsertAd(int _nbItems)
    {
        if(_nbItems > 0 && __adFrequency > 0 && _nbItems % __adFrequency == 0)
        {
            insertAd();
        }
    }
    /// <summary>
    /// Inserts unconditionally into m_layout, with no frequency check, and passes the prefab string
    /// unchanged to the UI controller.
    /// </summary>
    public void insertAd(string _prefab = "")
    {
        getUICtrl().insertAd(m_layout, _prefab);
    }
    /// <summary>
    /// Returns 0 when there is no layout, which looks the same as a real scroll position of 0.
    /// </summary>
    public float getScrollPosition()
    {
        if (m_layout != null)
        {
            return m_layout.getScrollValue();
        }
        return 0f;
    }
    public void setScrollPosition(float _scroll)
    {
        if (m_layout != null)
        {
            m_layout.scroll(_scroll);
        }
    }
    public void scrollToBottom()
    {
        if (m_layout != null)
        {
            m_layout.scrollToBottom();
        }
    }
    #endregion

    #region Update
    /// <summary>
    /// The reload check runs before the end-of-list check on the same frame; both depend on the
    /// controller being a BSAppScreenPageContentCtrl.
    /// </summary>
    protected virtual void Update()
    {
        if(m_layout != null && getCtrl() != null && m_canReloadManually)
        {
            getCtrl().manageReload(m_layout.getScrollValue(true));
        }
        if(__listenForNextPage)
        {
            checkIfReachedEnd();
        }
    }
    public void listenForNextPage(bool _listen)
    {
        __listenForNextPage = _listen;
    }
    /// <summary>
    /// Fires only when the layout has items, so an empty list never requests a page, and when
    /// getDistanceFromEnd is at least 0.9. The check repeats every frame while the condition holds,
    /// so loadNextPage is reached again on each frame until listening is switched off or the
    /// distance drops.
    /// </summary>
    protected void checkIfReachedEnd()
    {
        if (m_layout != null && getCtrl() != null && m_layout.hasItems() && m_layout.getDistanceFromEnd() >= 0.9f)
        {
            getCtrl().loadNextPage();
        }
    }
    #endregion

    #region List
    public virtual void emptyList()
    {
        if (m_layout != null)
        {
            m_layout.emptyLayout(true);
        }
    }
    public void repositionItems()
    {
        if(m_layout != null)
        {
            m_layout.repositionItems();
        }
    }
    #endregion

    #region Items
    /// <summary>
    /// Falls back to m_layout when no layout is given. If neither exists, the object stays
    /// instantiated but is never added to any layout.
    /// </summary>
    protected void addGameObject(GameObject _object, ISUIVerticalLayout _layout = null, bool _sendBeforeAddEvent = true, ISUIListItem.Type _type = ISUIListItem.Type.item, string _id = "", string _parentId = "", string _objectType = "")
    {
        if (_layout == null)
        {
            _layout = m_layout;
        }
        RectTransform objectTransform = _object.GetComponent<RectTransform>();
        if (_layout != null)
        {
            _layout.addItem(objectTransform, _sendBeforeAddEvent, _type, _id, _parentId, false, _objectType);
        }
    }
    /// <summary>
    /// Common creation path for all item helpers. The new object is parented under the resolved
    /// layout's GameObject, or under nothing when there is no layout, and is added to the layout
    /// only when creation succeeded and _addToLayout is true. The object is returned even when it
    /// is not added, so callers can place it themselves.
    /// </summary>
    protected GameObject createNewItem(string _prefabName, ISUIController.PrefabType _type, ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _id = "", string _parentId = "", bool _determineOrientation = true, string _objectType = "", bool _inverse = false)
    {
        if (_layout == null)
        {
            _layout = m_layout;
        }

        GameObject layoutGameObject = null;
        if (_layout != null)
        {
            layoutGameObject = _layout.gameObject;
        }
        GameObject gameObject = __uiCtrl.createGameObject(_prefabName, _type, layoutGameObject, -1, _determineOrientation, _inverse);
        if (gameObject != null)
        {
            if (_addToLayout)
            {
                addGameObject(gameObject, _layout, _sendBeforeAddEvent, _typeItem, _id, _parentId, _objectType);
            }
        }

        return gameObject;
    }
    protected GameObject createNewDivItem(string _prefabName, ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _determineOrientation = true, string _id = "", string _parentId = "")
    {
        return createNewItem(_prefabName, ISUIController.PrefabType.DivItem, _layout, _addToLayout, true, ISUIListItem.Type.item, _id, _parentId, _determineOrientation);
    }
    /// <summary>
    /// Returns null when creation fails or the prefab has no BSDivItem. In the second case the
    /// object has already been created and may already sit in the layout.
    /// </summary>
    protected BSDivItem addDivItem<T>(T _item, string _prefabName, ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _determineOrientation = true, string _id = "", string _parentId = "")
    {
        GameObject newEntry = createNewDivItem(_prefabName, _layout, _addToLayout, _determineOrientation, _id, _parentId);
        if (newEntry != null)
        {
            BSDivItem divItem = newEntry.GetComponent<BSDivItem>();
            if (divItem != null)
            {
                divItem.setItem<T>(_item);
                return divItem;
            }
        }
        return null;
    }
    /// <summary>
    /// Same creation and null rules as addDivItem, but the stack component receives the whole item
    /// list, the menu codes, both callbacks and the initial selection code.
    /// </summary>
    protected BSStackItem_single addStackItemSingle<T>(string _prefabName, List<T> _items, List<string> _menu, System.Action<BSObject> _callbackClick = null, System.Action<BSObject> _callbackSelection = null, string _selection = "0", bool _translate = true, ISUIVerticalLayout _layout = null, bool _addToLayout = true)
    {
        GameObject newEntry = createNewDivItem(_prefabName, _layout, _addToLayout);
        if (newEntry != null)
        {
            BSStackItem_single divItem = newEntry.GetComponent<BSStackItem_single>();
            if (divItem != null)
            {
                divItem.setItems<T>(_items, _menu, _callbackClick, _callbackSelection, _selection, _translate);
                return divItem;
            }
        }
        return null;
    }
    /// <summary>
    /// Besides filling the item, it subscribes the target layout's onChildSizeChanged to the item's
    /// onSizeChanged, so the layout can react when the stack item changes size. The target is
    /// _layout, or m_layout when none is given.
    /// </summary>
    protected BSStackItem_multi addStackItemMulti<T>(string _prefabName, T _item, List<string> _prefabs, List<string> _menu, string _selection = "0", bool _translate = true, ISUIVerticalLayout _layout = null, bool _addToLayout = true)
    {
        GameObject newEntry = createNewDivItem(_prefabName, _layout, _addToLayout);
        if (newEntry != null)
        {
            BSStackItem_multi divItem = newEntry.GetComponent<BSStackItem_multi>();
            if (divItem != null)
            {
                divItem.setItem<T>(_item, _prefabs, _menu, _selection, _translate);
                ISUIVerticalLayout layout = _layout;
                if (layout == null)
                {
                    layout = m_layout;
                }
                divItem.onSizeChanged += layout.onChildSizeChanged;
                return divItem;
            }
        }
        return null;
    }
    protected GameObject createNewStatItem(string _prefabName, ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _determineOrientation = true)
    {
        return createNewItem(_prefabName, ISUIController.PrefabType.StatItem, _layout, _addToLayout, true, ISUIListItem.Type.item, "", "", _determineOrientation);
    }
    /// <summary>
    /// Stat rows go through the StatItem prefab type with empty id and parent id; null means
    /// creation failed or the prefab lacks BSStatItem.
    /// </summary>
    protected BSStatItem addStatItem(BSStatsPage _data, string _prefabName, ISUIVerticalLayout _layout = null, bool _addToLayout = true)
    {
        GameObject newEntry = createNewStatItem(_prefabName, _layout, _addToLayout);
        if (newEntry != null)
        {
            BSStatItem statItem = newEntry.GetComponent<BSStatItem>();
            if (statItem != null)
            {
                statItem.setData(_data);
                return statItem;
            }
        }
        return null;
    }
    /// <summary>
    /// The separator is added to m_layout, but the caller always gets null back, not the created
    /// item.
    /// </summary>
    public BSListItem addSeparator()
    {
        createNewListItem("list_separator"); // Create new item
        return null;
    }
    /// <summary>
    /// An empty prefab name falls back to the tour header prefab. The result is null if creation
    /// fails or the prefab has no BSListItem_separatorLabel.
    /// </summary>
    public BSListItem_separatorLabel addSeparatorRankingHeader(string _trCode, bool _translate = true, ISUIVerticalLayout _layout = null, string _prefab = "")
    {
        if (string.IsNullOrEmpty(_prefab))
        {
            _prefab = "list_item_tour_header";
        }
        GameObject newEntry = createNewListItem(_prefab, _layout); // Create new item
        BSListItem_separatorLabel item = null;
        if (newEntry != null)
        {
            item = newEntry.GetComponent<BSListItem_separatorLabel>();
            if (item != null)
            {
                item.setLabel(_trCode, _translate);
            }
        }
        return item;
    }
    /// <summary>
    /// Returns the BSListItem_separatorButton component typed as BSListItem, or null when creation
    /// fails or the component is missing.
    /// </summary>
    public BSListItem addSeparatorButton(string _trCode, string _trCodeBtn, Action _callback, bool _translate = true, bool _translateBtn = true, ISUIVerticalLayout _layout = null, bool _activateButton = true, string _prefab = "list_separator_button")
    {
        GameObject newEntry = createNewListItem(_prefab, _layout);
        BSListItem item = null;
        if (newEntry != null)
        {
            item = newEntry.GetComponent<BSListItem_separatorButton>();
            if (item != null)
            {
                (item as BSListItem_separatorButton).setLabel(_trCode, _trCodeBtn, _callback, _translate, _translateBtn, _activateButton);
            }
        }
        return item;
    }
    /// <summary>
    /// A header is a separator button built from the header prefab. It always goes to m_layout with
    /// the button active and its label translated.
    /// </summary>
    public void addHeader(string _lbl, Action _callback, bool _translateLbl = true, string _lblBtn = "member_edit_form_btn_edit")
    {
        addSeparatorButton(_lbl, _lblBtn, _callback, _translateLbl, true, null, true, "list_separator_button_header");
    }
    /// <summary>
    /// Adds a label and value row from the field value prefab; the result is null if the prefab
    /// lacks BSListItem_fieldValue.
    /// </summary>
    public BSListItem addFieldValue(string _trCode, string _value, bool _translate = true, ISUIVerticalLayout _layout = null)
    {
        GameObject newEntry = createNewListItem("list_field_value", _layout); // Create new item
        BSListItem item = null;
        if (newEntry != null)
        {
            item = newEntry.GetComponent<BSListItem_fieldValue>();
            if (item != null)
            {
                (item as BSListItem_fieldValue).setLabel(_trCode, _value, _translate);
            }
        }
        return item;

    }
    /// <summary>
    /// Reads only m_layout, so items added to other layouts are not seen here.
    /// </summary>
    protected ISUIListItem getLastItemAdded()
    {
        if (m_layout != null)
        {
            return m_layout.getLastItem();
        }

        return null;
    }

    /// <summary>
    /// With _hideSeparator on, it first turns off the separator of the item added just before,
    /// which may carry a BSListItem, a BSStatItem or both, so no line shows right above the new
    /// label. Both that lookup and the new label use m_layout only.
    /// </summary>
    public BSListItem addSeparator(string _trCode, bool _translate = true, bool _hideSeparator = true, string _prefab = "list_separator_label")
    {
        if (_hideSeparator)
        {
            ISUIListItem itemPrevious = getLastItemAdded();
            if (itemPrevious != null)
            {
                BSListItem itemPreviousScript = itemPrevious.getTransform().GetComponent<BSListItem>();
                if (itemPreviousScript != null)
                {
                    itemPreviousScript.showSeparator(false);
                }
                BSStatItem itemStatPreviousScript = itemPrevious.getTransform().GetComponent<BSStatItem>();
                if (itemStatPreviousScript != null)
                {
                    itemStatPreviousScript.showSeparator(false);
                }
            }
        }

        GameObject newEntry = createNewListItem(_prefab); // Create new item
        BSListItem item = null;
        if (newEntry != null)
        {
            item = newEntry.GetComponent<BSListItem_separatorLabel>();
            if (item != null)
            {
                (item as BSListItem_separatorLabel).setLabel(_trCode, _translate);
            }
        }
        return item;
    }
    /// <summary>
    /// Builds the empty-list message row. A click listener is attached only when a callback is
    /// given, and each call attaches its own listener to the new row.
    /// </summary>
    public BSListItem_separatorLabel addWarningEmpty(string _trCode, bool _translate = true, Action _callback = null)
    {
        GameObject newEntry = createNewListItem("list_no_content"); // Create new item
        BSListItem_separatorLabel item = null;
        if (newEntry != null)
        {
            item = newEntry.GetComponent<BSListItem_separatorLabel>();
            if (item != null)
            {
                item.setLabel(_trCode, _translate);
                if (_callback != null)
                {
                    item.onClick.AddListener(delegate { _callback(); });
                }
            }
        }
        return item;
    }
    /// <summary>
    /// Acts on m_layout only; items placed in another layout must be removed through that layout.
    /// </summary>
    public void removeItem(RectTransform _transform)
    {
        m_layout.removeItem(_transform);
    }

    /// <summary>
    /// Unlike createNewDivItem and createNewStatItem, list items are always added to the layout.
    /// </summary>
    protected GameObject createNewListItem(string _prefabName, ISUIVerticalLayout _layout = null, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _id = "", string _parentId ="", bool _determineOrientation = true, string _objectType = "")
    {
        return createNewItem(_prefabName, ISUIController.PrefabType.ListItem, _layout, true, _sendBeforeAddEvent, _typeItem, _id, _parentId, _determineOrientation, _objectType);
    }
    /// <summary>
    /// Creates a list row and passes _item to its BSListItem. It returns null when creation fails
    /// or the component is missing.
    /// </summary>
    protected BSListItem addListItem<T>(T _item, string _prefabName, ISUIVerticalLayout _layout = null, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _id = "", string _parentId = "", bool _determineOrientation = true, string _objectType = "")
    {
        GameObject newEntry = createNewListItem(_prefabName, _layout, _sendBeforeAddEvent, _typeItem, _id, _parentId, _determineOrientation, _objectType);
        if (newEntry != null)
        {
            BSListItem listItem = newEntry.GetComponent<BSListItem>();
            if (listItem != null)
            {
                listItem.setItem<T>(_item);
                return listItem;
            }
        }
        return null;
    }
    #endregion

    #region Divs
    /// <summary>
    /// Each div helper pairs one data type with one fixed prefab name in m_layout and discards the
    /// returned component.
    /// </summary>
    public void addDiv_namedHeader(BSNamedObject _item)
    {
        addDivItem<BSNamedObject>(_item, "div_named_header");
    }
    public void addDiv_namedInfo(BSNamedObject _item)
    {
        addDivItem<BSNamedObject>(_item, "div_named_info");
    }
    public void addDiv_entityHeader(BSEntity _item)
    {
        addDivItem<BSEntity>(_item, "div_entity_header");
    }
    public void addDiv_entityInfo(BSEntity _item)
    {
        addDivItem<BSEntity>(_item, "div_entity_info");
    }
    public void addDiv_entitySocial(BSEntity _item)
    {
        addDivItem<BSEntity>(_item, "div_entity_social");
    }
    /// <summary>
    /// Although it sits with the div helpers, this builds a list item from the event prefab and
    /// returns it.
    /// </summary>
    public BSListItem addDiv_event(BSEvent _item)
    {
        return addListItem<BSEvent>(_item, "list_item_event");
    }
    #endregion
}
