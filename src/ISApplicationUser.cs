/*
 * Holds abstract per-user state: plugin user data keyed by plugin short name, plus change
 * notification. Plugin user data calls back into sendOnChanged, which raises OnChanged. reset
 * clears app data and each plugin, optionally starts a new account, and clears the init flag.
 * loadDefault runs reset, then loads defaults into each plugin and the app, and sets the flag.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ISApplicationUser {

    public const string EVENT_CHANGE_SESSION    = "session";
    public const string FIELD_USER_PREFIX       = "uu";

    protected ISApplication __app;


    public delegate void callbackOnChange(ISEvent _event, bool _saveChanges);
    public event callbackOnChange OnChanged;
    protected bool __isInit;

    protected Dictionary<string, ISPluginUserInterface> __pluginData;


    public ISApplicationUser(ISApplication _app)
    {
        __app = _app;
        __pluginData = new Dictionary<string, ISPluginUserInterface>();
    }


    //  PLUGIN

    public void addPlugin(string _code, ISPluginUserInterface _pluginData)
    {
        _pluginData.setUser(this);
        // Dictionary.Add throws if a plugin with the same code is already registered.
        __pluginData.Add(_code, _pluginData);
    }


    //  TRIGGERS

    public void sendOnChanged(string _eventName, string _eventModule = "")
    {
        sendOnChanged( new ISEvent(_eventName, _eventModule), true);
    }

    public void sendOnChanged(ISEvent _event, bool _saveChanges = true)
    {
        // The event is invoked directly, so at least one handler must be subscribed; with none,
        // the null delegate throws NullReferenceException.
        OnChanged(_event, _saveChanges);
    }


    //  RESET / LOAD

    public void reset( bool _newAccount = true )
    {
        Debug.Log("[UserMgr] Reset");

        resetAppData();

        foreach(KeyValuePair<string, ISPluginUserInterface> pair in __pluginData)
        {
            pair.Value.reset();
        }

        if( _newAccount )
        {
            startNewAccount();
        }

        __isInit = false;
    }

    public bool isInit()
    {
        return __isInit;
    }

    public void loadDefault( bool _newAccount = true )
    {
        reset( _newAccount );

        foreach(KeyValuePair<string, ISPluginUserInterface> pair in __pluginData)
        {
            pair.Value.loadDefault();
        }

        loadDefaultAppData();

        // isInit becomes true only here, after defaults load; reset clears it again.
        __isInit = true;
    }

    protected abstract void startNewAccount();
    protected abstract void resetAppData();
    protected abstract void loadDefaultAppData();
}
