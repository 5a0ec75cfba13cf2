/*
 * Holds abstract per-user data for one plugin. It exports to and loads from a flat string
 * dictionary whose keys carry the plugin's short name as a prefix. ISApplicationUser.addPlugin
 * sets __user, and that must happen before any sendOnChanged call, because events travel through
 * the user. Events made by createEvent carry the plugin short name as their module.
 */
using System.Collections.Generic;
using UnityEngine;

public abstract class ISPluginUserInterface  {

    protected ISPluginInterface __plugin;
    protected ISApplicationUser __user;


    public ISPluginUserInterface( ISPluginInterface _plugin )
    {
        __plugin = _plugin;
    }

	public abstract void reset();

	public abstract void loadDefault();
    public abstract void export(ref Dictionary<string, string> _data);
    public abstract void load(Dictionary<string, string> _data);

	public abstract string mergeConflict(string _keySuffix, string _remoteValue);

	public void setUser( ISApplicationUser _user )
	{
		__user = _user;
	}

	public ISEvent createEvent(string _name)
	{
		return new ISEvent(_name, __plugin.getShortName());
	}

	public void sendOnChanged(string _eventName, bool _saveChanges = true)
	{
		ISEvent e = createEvent(_eventName);
		sendOnChanged(e, _saveChanges);
	}
	public void sendOnChanged(  ISEvent _event, bool _saveChanges = true   )
	{
		// __user stays null until setUser runs, so a call before registration has no user to
		// reach.
		__user.sendOnChanged( _event, _saveChanges );
	}

	protected string createKeyName(string _key)
	{
		return __plugin.getShortName() + "_" + _key;
	}

    public virtual void updateAfterSync(Dictionary<string, string> _data)
    {
    }


    //  DATA UTILS

    public static string BuildFieldName(string _pluginShortCode, string _fieldCode)
    {
        // Example: "shop" and "coins" give "shop_coins".
        return _pluginShortCode+"_"+_fieldCode;
    }

    public static void AddFieldValue(ref Dictionary<string, string> _data, string _pluginShortCode, string _fieldCode, object _value)
    {
        // Null values are skipped. Dictionary.Add throws on a repeated name, so each field can be
        // written once per dictionary.
        if( _value != null )
        {
            string name = BuildFieldName(_pluginShortCode, _fieldCode);
            _data.Add(name, _value.ToString());
        }
    }

    protected void addFieldValue(ref Dictionary<string, string> _data, string _fieldCode, object _value)
    {
        if( _value != null )
        {
            string name = BuildFieldName(__plugin.getShortName(), _fieldCode);
            _data.Add(name, _value.ToString());
        }
    }

    protected string readFieldValue(Dictionary<string, string> _data, string _fieldCode, string _default="")
    {
        string name = BuildFieldName(__plugin.getShortName(), _fieldCode);

        if( _data.ContainsKey(name) )
            return _data[name];

        return _default;
    }

    protected int readFieldValueToInt(Dictionary<string, string> _data, string _fieldCode, int _default=0)
    {
        string name = BuildFieldName(__plugin.getShortName(), _fieldCode);

        // A present key is parsed with ISString.ParseInt, while an absent key returns the default.
        if( _data.ContainsKey(name) )
            return ISString.ParseInt(_data[name]);

        return _default;
    }

    protected System.DateTime readFieldValueToDate(Dictionary<string, string> _data, string _fieldCode, System.DateTime _default=default(System.DateTime))
    {
        string name = BuildFieldName(__plugin.getShortName(), _fieldCode);

        // DateTime.Parse uses the current culture and throws FormatException on text it cannot
        // parse; only an absent key falls back to the default.
        if( _data.ContainsKey(name) )
            return System.DateTime.Parse(_data[name]);

        return _default;
    }
}
