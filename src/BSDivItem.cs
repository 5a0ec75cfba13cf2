/*
 * Abstract base for UI blocks that each display one BSObject. setItem stores the object and
 * triggers the subclass's initContent, the RectTransform helpers place and measure the block, and
 * callSizeChanged reports a new height to listeners.
 */
using UnityEngine;

public abstract class BSDivItem : MonoBehaviour
{
    protected BSObject __item;

    public void setItem<T>(T _item)
    {
        // Input that is not a BSObject becomes null here, yet initContent still runs.
        __item = _item as BSObject;
        initContent();
    }

    protected abstract void initContent();

    public virtual BSObject getItem()
    {
        return __item;
    }

    public virtual string getItemId()
    {
        if (__item == null)
        {
            return "";
        }
        return __item.getId();
    }

    public void positionAt(float _y)
    {
        GetComponent<RectTransform>().anchoredPosition3D = new Vector3(0, _y, 0);
    }

    public float getHeight()
    {
        return GetComponent<RectTransform>().rect.height;
    }

    public event System.Action<BSDivItem, float> onSizeChanged;

    protected void callSizeChanged(float _newSize)
    {
        if (onSizeChanged != null)
        {
            onSizeChanged(this, _newSize);
        }
    }
}
