/*
 * Defines an abstract plugin that owns a data model and a per-user data part, both built by the
 * subclass, and forwards XML loading and data overrides to the model.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public abstract class ISPluginInterface  {


    protected ISPluginModelInterface __model;
    protected ISPluginUserInterface __user;

    

    public ISPluginInterface()
    {
        // Called from the base constructor, before any subclass constructor body has run.
        createModel();
        createUser();
    }


    protected abstract void createModel();
    protected abstract void createUser();

    //  GETTERS
    public abstract string getName();
    public abstract string getShortName();

    public ISPluginUserInterface getUser()
    {
        return __user;
    }

    //  API

    public void loadDataFromXML(XmlNode _node)
    {
        __model.loadDataFromXML(_node);
    }

    public void overrideData(string _dataSet, Dictionary<string, string> _attributes)
    {
        __model.overrideData(_dataSet, _attributes);
    }

    public void overrideData(string _dataSet, JSONObject _json)
    {
        __model.overrideData(_dataSet, _json);
    }
}
