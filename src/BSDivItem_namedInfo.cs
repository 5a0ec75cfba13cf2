/*
 * Fills the name, the "@id" handle and the description labels from a BSNamedObject and skips any
 * label that is not assigned.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSDivItem_namedInfo : BSDivItem {

    public const string PREFAB_NAME = "div_named_info";

    public BSText m_name;
    public BSText m_handle;
    public BSText m_description;

    public BSNamedObject getItem() {
        return __item as BSNamedObject;
    }

    protected override void initContent() {
        setInfo();
    }

    protected virtual void setInfo() {
        if (m_name != null) {
            m_name.setText(getItem().getName());
        }
        if (m_handle != null) {
            // An item with id "abc" shows "@abc".
            m_handle.setText("@" + getItem().getId());
        }
        if (m_description != null) {
            m_description.setText(getItem().getDescription());
        }
    }

}
