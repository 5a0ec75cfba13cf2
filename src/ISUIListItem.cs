using UnityEngine;

/// <summary>
/// One row of an ISUIVerticalLayout: its RectTransform with the id, object type and kind the row
/// was added with. A header row owns the child rows whose parent id is its id: it starts
/// collapsed, and toggling it shows or hides them.
/// </summary>
public class ISUIListItem
{
    public enum Type
    {
        item,
        header,
        child
    }

    protected ISUIVerticalLayout __layout;
    protected RectTransform __transform;
    protected Type __type;
    protected string __id;
    protected string __parentId;
    protected string __objectType;
    protected bool __isExpanded = false;

    public ISUIListItem(ISUIVerticalLayout _layout, RectTransform _transform, Type _type, string _id, string _parentId, string _objectType)
    {
        __layout = _layout;
        __transform = _transform;
        __type = _type;
        __id = _id ?? "";
        __parentId = _parentId ?? "";
        __objectType = _objectType ?? "";
    }

    public RectTransform getTransform() { return __transform; }
    public Type getType() { return __type; }
    public string getId() { return __id; }
    public string getParentId() { return __parentId; }
    public string getObjectType() { return __objectType; }

    public bool isHeader() { return __type == Type.header; }
    public bool isExpanded() { return __isExpanded; }

    /// <summary>
    /// A header is loaded once the layout holds at least one of its children.
    /// </summary>
    public bool isLoaded()
    {
        return __layout.hasChildren(__id);
    }

    /// <summary>
    /// Expands or collapses a header, showing or hiding its children; the caller repositions the
    /// layout afterwards. Other rows show or hide themselves.
    /// </summary>
    public void toggleVisibility()
    {
        if (isHeader())
        {
            __isExpanded = !__isExpanded;
            __layout.showChildren(__id, __isExpanded);
        }
        else if (__transform != null)
        {
            __transform.gameObject.SetActive(!__transform.gameObject.activeSelf);
        }
    }
}
