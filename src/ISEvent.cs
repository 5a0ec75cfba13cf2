/*
 * Represents a named event with an optional module and string parameters. Values are stored as
 * their ToString text, and getParamToInt parses them back, returning the default when a name is
 * absent.
 */
using System.Collections.Generic;
using UnityEngine;

public class ISEvent {

    protected string __name = "";
    protected string __module = "";
    protected Dictionary<string, string> __params;


    //  CONSTRUCTOR

    public ISEvent(string _event, string _module = "")
    {
        __name = _event;
        __module = _module;
        __params = new Dictionary<string, string>();
    }

    public void addParam(string _name, object _value)
    {
        // An existing name is overwritten, so the last value wins; a null value throws when
        // ToString is called.
        if( !__params.ContainsKey(_name) )
            __params.Add(_name, _value.ToString());
        else
            __params[_name] = _value.ToString();
    }

    public int getParamToInt(string _name, int _default = 0)
    {
        if( __params.ContainsKey(_name) )
            return ISString.ParseInt(__params[_name]);

        return _default;
    }

    public string getModule()
    {
        return __module;
    }

    public string getName()
    {
        return __name;
    }

    public override string ToString()
    {
        // Example: name "session", module "" and x=1 give "[ISEvent] name=session (module=), x=1".
        string str = "[ISEvent] name="+__name+" (module="+__module+")";

        foreach(KeyValuePair<string, string> pair in __params)
        {
            str += ", "+pair.Key+"="+pair.Value;
        }

        return str;
    }
}
