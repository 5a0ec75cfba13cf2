/*
 * Stores objects of one type by string id, with a separate list of ids whose lookup failed. Every
 * access to either collection takes the same lock, so separate threads can read and write the
 * cache. A stored object takes priority over an error mark for the same id.
 */
using System.Collections.Generic;

public class BSDataWarehouseCache<T>
{
    protected object __lock = new object();
    
    protected Dictionary<string, T> __resources = new Dictionary<string, T>();
    
    /// <summary>
    /// Ids whose lookup failed. It is a list, so each Contains check scans every item.
    /// </summary>
    protected List<string> __errors = new List<string>();

    public BSDataWarehouseCache()
    {
        
    }

    /// <summary>
    /// Resets _isError, then returns the stored object if there is one. If not, it reports an error
    /// mark, or returns default(T) when neither exists. The contains check and the read take the
    /// lock separately.
    /// </summary>
    public T getObject(string _id, ref bool _isError)
    {
        T _object = default(T);
        _isError = false;
        if (containsObject(_id))
        {
            lock (__lock)
            {
                _object = __resources[_id];
            }
        }
        else if (isError(_id))
        {
            _isError = true;
        }
        return _object;
    }

    /// <summary>
    /// Adds the object or overwrites the existing one. An error mark for the id is left as it is.
    /// </summary>
    public void setObject(string _id, T _object)
    {
        lock (__lock)
        {
            if (!__resources.ContainsKey(_id))
            {
                __resources.Add(_id, _object);
            }
            else
            {
                __resources[_id] = _object;
            }
        }
    }

    /// <summary>
    /// An id is added at most once.
    /// </summary>
    public void setError(string _id)
    {
        lock (__lock)
        {
            if (!__errors.Contains(_id))
            {
                __errors.Add(_id);
            }
        }
    }

    public void removeError(string _id)
    {
        lock (__lock)
        {
            if (__errors.Contains(_id))
            {
                __errors.Remove(_id);
            }
        }
    }
    
    public bool isError(string _id)
    {
        bool _isError = false;
        lock (__lock)
        {
            _isError = __errors.Contains(_id);
        }
        return _isError;
    }

    protected bool containsObject(string _id)
    {
        bool _hasIt = false;
        lock (__lock)
        {
            _hasIt = __resources.ContainsKey(_id);
        }
        return _hasIt;
    }
}
