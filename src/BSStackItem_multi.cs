/*
 * A stacked panel that creates one div per prefab name, each bound to the same object, and shows
 * only the div chosen in the menu. Selecting a div resizes this panel to the menu's offset and
 * height plus that div's height. A div's size-change event resizes the panel only while that div
 * is selected. Every resize ends by raising onSizeChanged for any enclosing container.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class BSStackItem_multi:BSStackItem
{
    //--------------------------
    // CONSTANTS
    //--------------------------
    //--------------------------
    // PUBLIC MEMBERS
    //--------------------------
    public GameObject m_root;
    //--------------------------
    // PROTECTED MEMBERS
    //--------------------------
    protected List<BSDivItem> __stack = new List<BSDivItem>();
    protected BSObject __item;
    //--------------------------
    // METHODS
    //--------------------------
    public void setItem<T>(T _item, List<string> _prefabs, List<string> _menu, string _selection = "0", bool _translate = true)
    {
        // The object is stored before the divs are created, because createNewItem binds each new
        // div to it.
        __item = _item as BSObject;
        initMenu(_menu, _translate);

        for(int i = 0; i < _prefabs.Count; i++)
        {
            createNewItem(_prefabs[i]);
        }
        // The initial selection is applied only after every div exists, so onMenuSelected can show
        // and measure it.
        onMenuClicked(_selection);
    }

    //--------------------------
    // PROTECTED METHODS
    //--------------------------
    protected GameObject createNewItem(string _prefabName)
    {
        GameObject obj = ISUIController.Instance.createGameObject(_prefabName, ISUIController.PrefabType.DivItem, m_root);
        if(obj != null)
        {
            RectTransform objRT = obj.GetComponent<RectTransform>();
            if(objRT != null)
            {
                // The div is pushed down by half its height, for example a 200-high div gets y =
                // -100, and stretched to this panel's width.
                objRT.anchoredPosition3D = -new Vector3(0, objRT.rect.height / 2f, 0);
                objRT.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, GetComponent<RectTransform>().rect.width);
                objRT.transform.localScale = Vector3.one;
            }

            BSDivItem item = obj.GetComponent<BSDivItem>();
            if(item != null)
            {
                item.onSizeChanged += onDivSizeChanged;
                // Only objects with a BSDivItem join the stack; menu index i selects __stack[i],
                // so these stay aligned only when every prefab yields one.
                __stack.Add(item);
                item.setItem(__item);
            }
        }

        return obj;
    }

    protected bool isDivSelected(BSDivItem _item)
    {
        if(findDiv(_item) == __selectedIndex) return true;
        return false;
    }

    protected int findDiv(BSDivItem _item)
    {
        for(int i = 0; i < __stack.Count; i++)
        {
            if(__stack[i] == _item) return i;
        }
        return -1;
    }

    public BSDivItem getDivAt(int _index)
    {
        if(_index < 0 || _index >= __stack.Count) return null;
        return __stack[_index];
    }

    //--------------------------
    // CALLBACKS
    //--------------------------
    protected override void onMenuSelected(int _index)
    {
        float height = 0;
        for(int i = 0; i < __stack.Count; i++)
        {
            // Only the selected div stays active, and its current height is used to size the
            // panel.
            __stack[i].gameObject.SetActive(_index == i);
            if(_index == i) height = __stack[i].getHeight();
        }

        if(_index >= 0 && _index < __stack.Count)
        {
            // An out-of-range index hides every div and leaves the panel size unchanged.
            resize(__stack[_index], height);
        }
    }

    public void onDivSizeChanged(BSDivItem _item, float _newHeight)
    {
        // Size changes of hidden divs are ignored; their height is read again through getHeight
        // when they are selected.
        if(isDivSelected(_item))
        {
            resize(_item, _newHeight);
        }
    }

    protected void resize(BSDivItem _item, float _newHeight)
    {
        float menuOffset = m_menu.GetComponent<RectTransform>().anchoredPosition.y;
        float menuHeight = m_menu.GetComponent<RectTransform>().rect.height;

        // The total is |menu offset| + menu height + div height, for example offset -20, menu 60
        // and div 300 give 380.
        float height = Mathf.Abs(menuOffset) + menuHeight + _newHeight;
        GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
        // The div is positioned by half its new height.
        _item.positionAt(-_newHeight / 2f);
        callSizeChanged();
    }
}
