/*
 * Defines an abstract plugin data model, loaded from XML and overridden by string attribute sets.
 * The JSON overload converts its object to strings and then calls the string overload.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public abstract class ISPluginModelInterface {

    public abstract void loadDataFromXML(XmlNode _node);

	public abstract void overrideData(string _dataSet, Dictionary<string, string> _attributes);

    public void overrideData(string _dataSet, JSONObject _object)
    {
        Dictionary<string, string> attributes = ISAWS.GetValueFromJSONToStringDictionnary(_object);
        overrideData(_dataSet, attributes);
    }
}
