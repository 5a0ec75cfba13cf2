/*
 * An athlete read from an "athlete" element, where the id comes from an attribute and every other
 * field comes from a direct child element chosen by its name. Unknown child names are ignored, and
 * a repeated child overwrites the earlier value.
 */
using UnityEngine;
using System.Xml;

public class BSGfxDataUser
{
	protected string __id = "";
	protected string __realId = "";
	protected string __division = "";
	protected string __name = "";
	protected string __shortname = "";
    protected int __age = 0;
    protected string __country = "";
    protected string __hometown = "";
    protected string __socialIn = "";

	protected string __colorPrimary = "";

	protected float __avgScore;
	protected float __bestScore;


	public BSGfxDataUser()
	{

	}

	public BSGfxDataUser(XmlElement _elm)
	{
		loadFromXML(_elm);
	}

	protected void loadFromXML(XmlElement _xml)
	{
		__id = ISXmlUtils.GetAttribute(_xml, "id", "");

		// ChildNodes holds only direct children, including text nodes, whose names never match the
		// cases below.
		for (int i = 0; i < _xml.ChildNodes.Count; i++)
		{
			string nodeName = _xml.ChildNodes.Item(i).Name;
			string nodeValue = _xml.ChildNodes.Item(i).InnerText;
				
			// The child "athlete" element holds the real id, separate from the id attribute; the
			// "sport" child holds the division name the model matches users on.
			if (nodeName == "athlete") __realId = nodeValue;
			else if (nodeName == "name") __name = nodeValue;
			else if (nodeName == "shortname") __shortname = nodeValue.Trim();
			else if (nodeName == "sport") __division = nodeValue;
            else if (nodeName == "nationality") __country = nodeValue;
            else if (nodeName == "hometown") __hometown = nodeValue;
            else if (nodeName == "social_in") __socialIn = nodeValue;
            else if (nodeName == "color_primary") __colorPrimary = nodeValue;
            else if (nodeName == "age") __age = ISString.ParseInt(nodeValue);
            else if (nodeName == "average_score") __avgScore = ISString.ParseFloat(nodeValue);
            else if (nodeName == "best_score") __bestScore = ISString.ParseFloat(nodeValue);
                
		}
	}

	public string getId()
	{
		return __id;
	}

	public string getRealId()
	{
		return __realId;
	}

	public string getDivision()
	{
		return __division;
	}

	public string getName()
	{
		return __name;
	}

	public string getShortName()
	{
		// Only the shortname is trimmed when read; when it is empty, the full name goes through
		// AbbreviateName.
		if (ISString.IsEmpty(__shortname)) return ISString.AbbreviateName(__name);
		return __shortname;
	}

    public string getCountryCode()
    {
        return __country;
    }

    public int getAge()
    {
        return __age;
    }

    public string getHometown()
    {
        return __hometown;
    }

    public string getSocialIn()
    {
        return __socialIn;
    }

	public override string ToString()
	{
		return "user "+__name;
	}

	public string getColorPrimary()
	{
		return __colorPrimary;
	}
}
