/*
 * One entry in the UI controller's back history: the screen controller, the parameters it was open
 * with, an extra string and a map of selected ids. The parameter dictionary is stored by
 * reference, so setParameterValue and overrideParams change the same object the caller passed in,
 * and the restored screen receives those edits. equalsTo decides whether navigation to a screen
 * matches an entry already in history.
 */
using System.Collections.Generic;

public class ISUIScreenHit
{
    protected ISUIScreenController __screen;
    protected Dictionary<string, object> __params;
    protected string __extraParam;
    protected Dictionary<string, string> __selectedIds;

    public ISUIScreenHit(ISUIScreenController _screen, Dictionary<string, object> _params = null, string _extraParam = "", Dictionary<string, string> _ids = null)
    {
        __screen = _screen;
        __params = _params;
        __extraParam = _extraParam;
        __selectedIds = _ids;
    }

    public void hide(bool _doCleanup = false)
    {
        __screen.hideScreen(_doCleanup);
    }

    /// <summary>
    /// Creates the dictionary when the entry was saved without parameters; an existing key is
    /// overwritten.
    /// </summary>
    public void setParameterValue(string _key, object _value)
    {
        if (__params == null)
        {
            __params = new Dictionary<string, object>();
        }
        if (__params.ContainsKey(_key))
        {
            __params[_key] = _value;
        }
        else
        {
            __params.Add(_key, _value);
        }
    }

    public void overrideParams(Dictionary<string, object> _params)
    {
        if (_params != null)
        {
            foreach (KeyValuePair<string, object> pair in _params)
            {
                setParameterValue(pair.Key, pair.Value);
            }
        }
    }

    public void show()
    {
        __screen.showScreen();
    }

    public Dictionary<string, string> getSelectedIds()
    {
        return __selectedIds;
    }

    public bool equalsTo(ISUIScreenController _screen)
    {
        return __screen == _screen;
    }

    /// <summary>
    /// A match needs the same controller object, the same extra string and equal parameters. Both
    /// null counts as equal, but null against an empty dictionary does not. Values are compared
    /// with object.Equals, so the same keys with any single value differing give false.
    /// </summary>
    public bool equalsTo(ISUIScreenController _screen, Dictionary<string, object> _params = null, string _extraParam = "")
    {
        if (__screen != _screen)
        {
            return false;
        }
        if (__extraParam != _extraParam)
        {
            return false;
        }
        if (__params == null && _params == null)
        {
            return true;
        }
        if (__params == null || _params == null)
        {
            return false;
        }
        if (__params.Count != _params.Count)
        {
            return false;
        }
        foreach (KeyValuePair<string, object> pair in __params)
        {
            if (_params.ContainsKey(pair.Key) == false)
            {
                return false;
            }
            if (object.Equals(pair.Value, _params[pair.Key]) == false)
            {
                return false;
            }
        }
        return true;
    }

    public bool getIsHistory()
    {
        return __screen.getIsHistory();
    }

    public ISUIScreenController getScreen()
    {
        return __screen;
    }

    public Dictionary<string, object> getParams()
    {
        return __params;
    }

    public string getExtraParam()
    {
        return __extraParam;
    }

    /// <summary>
    /// Returns an empty string when the entry has no screen.
    /// </summary>
    public string getScreenCode()
    {
        if (__screen != null)
        {
            return __screen.getScreenCode();
        }
        return "";
    }
}
