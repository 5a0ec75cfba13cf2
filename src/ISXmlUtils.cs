/*
 * Reads XML attributes and XPath node text with defaults, turning them into strings, numbers or
 * dates through the ISString parsers. A missing element or attribute gives the default, while a
 * missing node is also logged.
 */
using System.Xml;
using UnityEngine;

public class ISXmlUtils
{
	public static string GetAttribute(XmlElement _elm, string _name, string _default = "")
	{
		if (_elm == null)
		{
			return _default;
		}
		if (!_elm.HasAttribute(_name))
		{
			return _default;
		}
		return _elm.GetAttribute(_name);
	}

	/// <summary>
	/// _default is used only when _utc is false; the UTC path ignores it.
	/// </summary>
	public static System.DateTime GetAttributeToDateTime(XmlElement _elm, string _name, System.DateTime _default = default(System.DateTime), bool _utc = true)
	{
		string attribute = GetAttribute(_elm, _name);
		if (_utc)
		{
			return ISString.ParseUtcDate(attribute, 0);
		}
		return ISString.ParseDate(attribute, _default);
	}

	public static int GetAttributeToInt(XmlElement _elm, string _name, int _default = 0)
	{
		return ISString.ParseInt(GetAttribute(_elm, _name), _default);
	}

	public static float GetAttributeToFloat(XmlElement _elm, string _name, float _default = 0f)
	{
		return ISString.ParseFloat(GetAttribute(_elm, _name), _default);
	}

	public static string GetNodeValue(XmlNode _parent, string _path, string _default = "")
	{
		string result = _default;
		XmlNode xmlNode = _parent.SelectSingleNode(_path);
		if (xmlNode != null)
		{
			result = xmlNode.InnerText;
		}
		else
		{
			UnityEngine.Debug.LogError("Can't find node at path: " + _path);
		}
		return result;
	}

	/// <summary>
	/// A missing node hands an empty string, not _default, to ISString.ParseInt, which receives
	/// _default as its fallback.
	/// </summary>
	public static int GetNodeValueToInt(XmlNode _parent, string _path, int _default = 0)
	{
		return ISString.ParseInt(GetNodeValue(_parent, _path), _default);
	}
}
