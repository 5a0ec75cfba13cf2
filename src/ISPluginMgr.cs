/*
 * Keeps a registry of plugins keyed by full name. XML data is matched by full name and overrides
 * by short name. addPlugin keeps the first plugin registered under a name. loadDataFromXML hands
 * each plugin element whose name attribute matches a registered plugin to that plugin.
 * overrideApplicationData splits each key into a plugin short name and a dataset name.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public class ISPluginMgr {

    protected Dictionary<string, ISPluginInterface> __plugins;

    public ISPluginMgr()
    {
        __plugins = new Dictionary<string, ISPluginInterface>();
    }

	public ISPluginInterface addPlugin(ISPluginInterface _plugin)
    {
        if(_plugin == null)
            return null;

		string name = _plugin.getName();
		ISPluginInterface plugin = findPlugin(name);
		if(plugin == null)
		{
			__plugins.Add(name, _plugin);
			return _plugin;
		}
		
		// When the name is already taken, the existing plugin is returned and the argument is
		// discarded.
		return plugin;
	}

	protected ISPluginInterface findPlugin(string _name)
	{
		if(__plugins.ContainsKey(_name))
			return __plugins[_name];
		return null;
	}

    protected ISPluginInterface findPluginFromShortName(string _shortName)
	{
        // A linear scan returns the first plugin whose short name matches; the empty short name
        // never matches anything.
        if( _shortName == "" ) return null;

        foreach(KeyValuePair<string, ISPluginInterface> pair in __plugins)
        {
            if( pair.Value.getShortName() == _shortName )
                return pair.Value;
        }

		return null;
	}


    public void loadDataFromXML(XmlDocument _doc)
    {
        XmlNodeList nodes = _doc.GetElementsByTagName("plugin");

        for(int i=0; i<nodes.Count; i++)
        {
            string name = nodes[i].Attributes["name"].Value;

            ISPluginInterface plugin = findPlugin(name);
            if( plugin != null )
            {
                plugin.loadDataFromXML(nodes[i]);
            }
        }
    }


    //  CUSTOM DATA OVERRIDING

    public void overrideApplicationData(Dictionary<string, JSONObject> _data)
    {
        foreach(KeyValuePair<string, JSONObject> pair in _data)
        {
            // split[0] is used as the plugin short name and split[1] as the dataset name.
            string[] split = ISString.SplitFirst(pair.Key, '_');

            ISPluginInterface plugin = findPluginFromShortName(split[0]);
            if( plugin != null )
            {
                plugin.overrideData(split[1], pair.Value);
            }
            else
            {
                // Unknown short names are logged and skipped, and the remaining entries are still
                // processed.
                Debug.LogWarning("[ISPluginMgr] overrideApplicationData: can't find plugin for dataset: "+pair.Key);
            }
        }
    }

    public void overrideApplicationData(Dictionary<string, Dictionary<string, string> > _data)
    {
        foreach(KeyValuePair<string, Dictionary<string, string> > pair in _data)
        {
            string[] split = ISString.SplitFirst(pair.Key, '_');

            ISPluginInterface plugin = findPluginFromShortName(split[0]);
            if( plugin != null )
            {
                plugin.overrideData(split[1], pair.Value);
            }
            else
            {
                Debug.LogWarning("[ISPluginMgr] overrideApplicationData: can't find plugin for dataset: "+pair.Key);
            }
        }
    }
}
