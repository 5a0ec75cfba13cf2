/*
 * Builds and manages a scrolling list of data objects in a vertical layout, where rows can be
 * plain items, collapsible headers, or children tied to a header by parent id. addItems walks a
 * source list and lets subclasses filter entries or insert extra rows through virtual hooks. It
 * sends each entry through addItem, which creates a prefab, binds the object, wires its click and
 * records the widget in __items. Selection, lookup, refresh and visibility toggling all scan
 * __items, and emptyList clears it together with the layout. open calls emptyList before showing,
 * so a reopened screen starts empty.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using UnityEngine;


/// <summary>
/// A view that will contains a list of items with headers and childs
/// </summary>
public abstract class BSAppScreenPageListView : BSAppScreenPageContentView {

    /// <summary>
    /// When set, a batch of exactly one entry is not displayed; addItems hands it straight to the
    /// controller as a click instead.
    /// </summary>
    public bool m_skipIfOneItem;

    /// <summary>
    /// Every widget created through addItem, in insertion order, with headers, children and plain
    /// rows mixed together. Rows created by addMenu and addMenuImage are not recorded here.
    /// </summary>
    protected List<BSListItem> __items = new List<BSListItem>();

    public virtual void open() {
        emptyList();
        showScreen();
    }

    /// <summary>
    /// The layout is optional, but __items is cleared even when it is null, so the registry never
    /// outlives a rebuild.
    /// </summary>
    public override void emptyList() {
        if (m_layout != null) {
            m_layout.emptyLayout(true);
        }
        __items.Clear();
    }

    /// <summary>
    /// Casts the shared controller; callers here use the result without a null check.
    /// </summary>
    protected BSAppScreenPageListCtrl getCtrl() {
        return __ctrl as BSAppScreenPageListCtrl;
    }

    #region HEADER AND CHILD
    /// <summary>
    /// Empty by default. addItem, through getPrefabForItem, and createNewListItemAndGetComponent
    /// fall back to this name when no prefab is passed.
    /// </summary>
    protected virtual string getPrefabName() {
        return "";
    }

    /// <summary>
    /// A header that is already loaded is toggled in place: registry items first, then the layout
    /// widget, then a reposition so the rows below move. A header that is not loaded asks the
    /// controller to load its content instead, and neither header case forwards the click. Anything
    /// else, including non-BSObject values and objects the layout can't find, goes to the
    /// controller with true as the second argument.
    /// </summary>
    public virtual void onItemClicked<T>(T _object) {
        BSObject item = _object as BSObject;
        if ((m_layout != null) && (item != null)) {
            ISUIListItem itemWidget = m_layout.findItem(item.getId(), item.getObjectType());
            if ((itemWidget != null) && itemWidget.isHeader()) {
                if (itemWidget.isLoaded()) {
                    toggleVisibility(item);
                    itemWidget.toggleVisibility();
                    m_layout.repositionItems();
                } else {
                    getCtrl().loadHeaderContent(item.getId());
                }
                return;
            }
        }
        getCtrl().onItemClicked(_object as BSObject, true);
    }

    /// <summary>
    /// Adds the objects as header rows; filtering, the single-item skip and repositioning all
    /// follow addItems.
    /// </summary>
    public List<BSListItem> addItemsHeader<T>(List<T> _items, string _prefab = "", ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _sendBeforeAddEvent = true) {
        return addItems(_items, _prefab, _layout, _addToLayout, _sendBeforeAddEvent, ISUIListItem.Type.header);
    }

    /// <summary>
    /// The parent header's visibility is toggled before the single child is added through
    /// addDivItem.
    /// </summary>
    protected BSDivItem addDivItemChildren<T>(string _parentId, T _item, string _prefab = "", ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _sendBeforeAddEvent = true) {
        toggleHeaderVisibilityBeforeAddingChildren(_parentId, _layout);
        return addDivItem(_item, _prefab, _layout, _addToLayout, true, "", _parentId);
    }

    /// <summary>
    /// Batch form of addDivItemChildren: the parent header is toggled once, then each object
    /// becomes a child row tied to _parentId.
    /// </summary>
    public List<BSListItem> addItemsChildren<T>(string _parentId, List<T> _items, string _prefab = "", ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _sendBeforeAddEvent = true) {
        toggleHeaderVisibilityBeforeAddingChildren(_parentId, _layout);
        return addItems(_items, _prefab, _layout, _addToLayout, _sendBeforeAddEvent, ISUIListItem.Type.child, _parentId);
    }

    /// <summary>
    /// Flips both the header's bound object across the registry and the layout widget itself. If
    /// the widget has no BSListItem or no bound object, only the layout widget is toggled. Falls
    /// back to m_layout, and does nothing when there is no layout or no header with that id.
    /// </summary>
    protected void toggleHeaderVisibilityBeforeAddingChildren(string _parentId, ISUIVerticalLayout _layout = null) {
        if (_layout == null) {
            _layout = m_layout;
        }
        if (_layout != null) {
            ISUIListItem header = _layout.findItem(_parentId);
            if (header != null) {
                RectTransform headerTransform = header.getTransform();
                if (headerTransform != null) {
                    BSListItem headerScript = headerTransform.GetComponent<BSListItem>();
                    if (headerScript != null) {
                        BSObject headerItem = headerScript.getItem();
                        if (headerItem != null) {
                            toggleVisibility(headerItem);
                        }
                    }
                }
                header.toggleVisibility();
            }
        }
    }
    #endregion

    /// <summary>
    /// Returns null rather than an empty list in the single-item skip case. For each valid entry,
    /// beforeAddItem may contribute an extra widget ahead of it, and both widgets go into res. For
    /// example, three valid items and a hook that returns one separator for the first give four
    /// elements. addItem's result is added without a null check, so res can hold nulls. The layout
    /// is repositioned once at the end, not per item.
    /// </summary>
    public List<BSListItem> addItems<T>(List<T> _items, string _prefab = "", ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _parentId = "") {
        beforeAddItems();
        List<BSListItem> res = null;
        // The count is taken on raw entries before isItemValid runs. The single item is forwarded
        // with false as the second argument, unlike a user click.
        if ((_items.Count == 1) && m_skipIfOneItem) {
            T item = _items[0];
            getCtrl().onItemClicked(item as BSObject, false);
        } else {
            res = new List<BSListItem>();
            for (int i=0; i<_items.Count; i++) {
                if (isItemValid(_items[i])) {
                    BSListItem newItem = beforeAddItem(_items[i], _layout, _addToLayout);
                    if (newItem != null) {
                        res.Add(newItem);
                    }

                    string id = "";
                    string objectType = "";
                    // Entries that are not BSObject are still added, with an empty id and object
                    // type.
                    BSObject item = _items[i] as BSObject;
                    if (item != null) {
                        id = item.getId();
                        objectType = item.getObjectType();
                    }

                    res.Add(addItem(_items[i], _prefab, _layout, _addToLayout, _sendBeforeAddEvent, _typeItem, id, _parentId, objectType));
                }
            }

            ISUIVerticalLayout layout = _layout;
            if (layout == null) {
                layout = m_layout;
            }
            if (layout != null) {
                layout.repositionItems();
            }
        }
        return res;
    }

    /// <summary>
    /// Per-item prefab choice; defaults to the view-wide prefab name.
    /// </summary>
    protected virtual string getPrefabForItem<T>(T _item) {
        return getPrefabName();
    }

    protected virtual void beforeAddItems() {
    }

    /// <summary>
    /// Rejected entries get neither a beforeAddItem call nor a widget.
    /// </summary>
    protected virtual bool isItemValid<T>(T _item) {
        return true;
    }

    /// <summary>
    /// Returning null adds no extra widget.
    /// </summary>
    protected virtual BSListItem beforeAddItem<T>(T _item, ISUIVerticalLayout _layout = null, bool _addToLayout = true) {
        return null;
    }

    /// <summary>
    /// An empty _prefab is resolved per item. The click listener calls getItem when clicked, so it
    /// reports whatever the widget holds at that moment. Only widgets that were created are
    /// registered and passed to processAddedItem.
    /// </summary>
    public virtual BSListItem addItem<T>(T _item, string _prefab = "", ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _id = "", string _parentId = "", string _objectType = "") {
        if (string.IsNullOrEmpty(_prefab)) {
            _prefab = getPrefabForItem(_item);
        }
        BSListItem itemScript = createNewListItemAndGetComponent(_prefab, _layout, _addToLayout, _sendBeforeAddEvent, _typeItem, _id, _parentId, _objectType);
        if (itemScript != null) {
            itemScript.setItem(_item);
            itemScript.onClick.AddListener(()=>this.onItemClicked(itemScript.getItem()));
            __items.Add(itemScript);
            processAddedItem(_item, itemScript);
        }
        return itemScript;
    }

    protected virtual void processAddedItem<T>(T _item, BSListItem _script) {
    }

    // GETTERS AND SETTERS FOR MANIPULATING ITEMS //

    public void removeItem(BSObject _object) {
        // Removes by id from m_layout, which must be set, then drops every registry entry with the
        // same id.
        m_layout.removeItem(_object.getId());
        __items.RemoveAll(x => x.getId() == _object.getId());
    }

    /// <summary>
    /// Each registry item matches itself against the object, and the last one reporting true wins.
    /// If none matches, null is still passed to makeItemVisible and itemIsSelected.
    /// </summary>
    public void setSelected(BSObject _object, bool _makeItemVisible=true) {
        BSListItem selection = null;
        for (int i = 0; i < __items.Count; i++) {
            bool visibility = __items[i].setSelected(_object);
            if (visibility) {
                selection = __items[i];
            }
        }
        if (_makeItemVisible) {
            m_layout.makeItemVisible(selection);
        }

        itemIsSelected(selection);
    }

    /// <summary>
    /// Items whose id is in _selection are selected by their own id; all others are passed an empty
    /// string. Contains is a linear search, so the cost grows with both lists.
    /// </summary>
    public void selectMulti(List<string> _selection) {
        for (int i=0; i<__items.Count; i++) {
            string id = __items[i].getId();
            if (_selection.Contains(id)) {
                __items[i].setSelected(id);
            } else {
                __items[i].setSelected("");
            }
        }
    }

    public void makeItemVisible(string _id) {
        BSListItem item = findItem(_id);
        if (item != null) {
            m_layout.makeItemVisible(item);
        }
    }

    protected virtual void itemIsSelected(BSListItem _selection) {
    }

    public void refreshItem(BSObject _item) {
        BSListItem item = findItem(_item);
        if (item != null) {
            item.reloadContent();
        }
    }


    /// <summary>
    /// Matches by reference to the bound object, not by id; the first match wins.
    /// </summary>
    public BSListItem findItem(BSObject _object) {
        for (int i = 0; i < __items.Count; i++) {
            if (__items[i].getItem() == _object) {
                return __items[i];
            }
        }
        return null;
    }

    public BSListItem findItem(string _id) {
        for (int i = 0; i < __items.Count; i++) {
            if (__items[i].getId() == _id) {
                return __items[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Broadcasts to every registered widget, and each decides for itself whether the object
    /// concerns it.
    /// </summary>
    public void toggleVisibility(BSObject _object) {
        for (int i = 0; i < __items.Count; i++) {
            __items[i].toggleVisibility(_object);
        }
    }


    // ADD PREFAB //

    /// <summary>
    /// Adds a prefab to the list and returns the list item component
    /// </summary>
    protected BSListItem createNewListItemAndGetComponent(string _prefab = "", ISUIVerticalLayout _layout = null, bool _addToLayout = true, bool _sendBeforeAddEvent = true, ISUIListItem.Type _typeItem = ISUIListItem.Type.item, string _id = "", string _parentId = "", string _objectType = "") {
        // Falls back to the view's default prefab, since no item is available here for
        // getPrefabForItem.
        if (string.IsNullOrEmpty(_prefab)) {
            _prefab = getPrefabName();
        }

        GameObject item = createNewItem(_prefab, ISUIController.PrefabType.ListItem, _layout, _addToLayout, _sendBeforeAddEvent, _typeItem, _id, _parentId, true, _objectType);
        if (item != null) {
            return item.GetComponent<BSListItem>();
        }
        return null;
    }

    /// <summary>
    /// Adds a menu item to the list
    /// </summary>
    public void addMenu(string _trTitle, BSListItem_menu.MenuIcon _icon, Action _callback) {
        // Menu rows use a fixed prefab and are not recorded in __items, so findItem, setSelected
        // and the registry clear never reach them. Nothing happens if the prefab lacks
        // BSListItem_menu.
        BSListItem_menu menu = createNewListItemAndGetComponent("list_item_menu") as BSListItem_menu;
        if (menu != null) {
            menu.init(_trTitle, _icon);
            menu.onClick.AddListener(() => _callback());
        }
    }

    public void addMenuImage(string _trTitle, string _id, BSImg.S3Image _type, BSImg.S3Entity _entity, BSListItem_menu.MenuIcon _icon, Action _callback) {
        // Same as addMenu, with the image menu prefab and the image identifiers passed to init.
        BSListItem_menuImg menu = createNewListItemAndGetComponent("list_item_menu_img") as BSListItem_menuImg;
        if (menu != null) {
            menu.init(_trTitle, _id, _type, _entity, _icon);
            menu.onClick.AddListener(() => _callback());
        }
    }
}
