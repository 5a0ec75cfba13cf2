using System.Collections.Generic;

/// <summary>
/// Last-in first-out list used for the screen and popup histories. The list keeps the oldest entry
/// first and the top at the end, so getList() can be searched from the end for the newest match.
/// </summary>
public class ISStack<T>
{
    protected List<T> __items = new List<T>();

    public void push(T _item)
    {
        __items.Add(_item);
    }

    /// <summary>
    /// Removes and returns the top entry; an empty stack gives the default value (null for
    /// classes).
    /// </summary>
    public T pop()
    {
        if (__items.Count == 0)
        {
            return default(T);
        }
        T top = __items[__items.Count - 1];
        __items.RemoveAt(__items.Count - 1);
        return top;
    }

    /// <summary>
    /// Removes the _count top entries, or all of them when there are fewer.
    /// </summary>
    public void pop(int _count)
    {
        for (int i = 0; i < _count && __items.Count > 0; i++)
        {
            __items.RemoveAt(__items.Count - 1);
        }
    }

    public T getTop()
    {
        if (__items.Count == 0)
        {
            return default(T);
        }
        return __items[__items.Count - 1];
    }

    public int count()
    {
        return __items.Count;
    }

    public void clear()
    {
        __items.Clear();
    }

    public List<T> getList()
    {
        return __items;
    }
}
