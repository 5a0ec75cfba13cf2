/*
 * Extends a news item with a numeric kind and three text parameters read from JSON. The kind
 * decides which image entity getEntityType returns and whether p1 counts as an entity id. getTitle
 * builds a title once and caches it. It uses the localized title for the current locale from the
 * JSON title text when there is one; otherwise it uses a localization key built from the kind,
 * with p1 to p3 filled in.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

/// <summary>
/// A BrisaTra News item for 'What's new' section.
/// </summary>
public class BSWhatsNewItem : BSNewsItem
{
	public const string OBJECT_TYPE = "WhatsNewItem";

    /// <summary>
    /// Kind codes stored in __type; JSON without a type field gives TYPE_UNKNOWN.
    /// </summary>
    public const int TYPE_UNKNOWN = 0;
    public const int TYPE_SPORT_NEW = 1;
    public const int TYPE_ORG_NEW = 2;
    public const int TYPE_ORG_ARCHIVES = 3;
    public const int TYPE_FEATURE_NEW = 4;
    public const int TYPE_EVENT_MEDIA = 5;
    public const int TYPE_EVENT_RESULTS = 6;

    protected int __type;
    protected string __p1 = "";
    protected string __p2 = "";
    protected string __p3 = "";
    protected string __titleStr = "";

    /// <summary>
    /// Cache for getTitle, empty until a title has been built.
    /// </summary>
    protected string __title = "";


    /*
	 * Constructor
     */
    public BSWhatsNewItem () : base() { }
	
    
	public BSWhatsNewItem( JSONObject _json ) : base(_json) {}


    /*
     * @inheritDoc *
	 */		
	public override string getObjectType()
    {
        return OBJECT_TYPE;
    }

	/*
	 * @inheritDoc *
	 */		
	public override void initFromJSON( JSONObject _json )
    {
		base.initFromJSON( _json );

        __type = ISAWS.GetValueFromJSONToInt(_json, "type", TYPE_UNKNOWN);
        __p1 = ISAWS.GetValueFromJSON(_json, "p1", "");
        __p2 = ISAWS.GetValueFromJSON(_json, "p2", "");
        __p3 = ISAWS.GetValueFromJSON(_json, "p3", "");
        __titleStr = ISAWS.GetValueFromJSON(_json, "title", "");
    }

    public int getType ()
    {
        return __type;
    }

    public string getEntityId()
    {
        // Feature items carry no entity, so p1 is not returned as an id for them.
        if(__type == BSWhatsNewItem.TYPE_FEATURE_NEW)
        {
            return "";
        }
        return __p1;
    }

    public BSImg.S3Entity getEntityType()
    {
        if (__type == BSWhatsNewItem.TYPE_SPORT_NEW )
        {
            return BSImg.S3Entity.sportgroup;
        }
        else if (__type == BSWhatsNewItem.TYPE_ORG_NEW || __type == BSWhatsNewItem.TYPE_ORG_ARCHIVES) 
        {
            return BSImg.S3Entity.organizer;
        }
        else if (__type == BSWhatsNewItem.TYPE_EVENT_MEDIA || __type == BSWhatsNewItem.TYPE_EVENT_RESULTS)
        {
            return BSImg.S3Entity.competition;
        }
        // TYPE_UNKNOWN, TYPE_FEATURE_NEW and any other code map to none.
        return BSImg.S3Entity.none;
    }

    public string getP1()
    {
        return __p1;
    }

    public override string getTitle()
    {
        // Once a non-empty title is cached it is returned as is, so a later locale change does not
        // rebuild it.
        if (string.IsNullOrEmpty(__title))
        {
            if (!string.IsNullOrEmpty(__titleStr))
            {
                // The title text is split into a locale-keyed dictionary with ']' and '[' as
                // separators, and only an exact match for the current locale is used.
                Dictionary<string, string> localizedTitleStruct = ISString.DeserializeDictionary(__titleStr, ']', '[');
                string curLocale = ISLocalization.GetLocale();
                if (localizedTitleStruct.ContainsKey(curLocale))
                {
                    __title = localizedTitleStruct[curLocale];
                }

            }
            if (string.IsNullOrEmpty(__title))
            {
                // Used when there is no title text or no entry for the locale; e.g. type 2 looks
                // up "stact_main_whatsnew_item_title_2".
                __title = buildAutoTitle("stact_main_whatsnew_item_title_");
            }
        }
        return __title;
    }

    protected string buildAutoTitle(string _trCode)
    {
        string tmpP1 = __p1;
        string tmpP2 = __p2;
        string tmpP3 = __p3;
        if (__type == BSWhatsNewItem.TYPE_FEATURE_NEW)
        {
            // For new-feature items, p1 is parsed as an integer, 0 on failure, and turned into a
            // version string before it fills %p1.
            tmpP1 = ISString.CleanVersionNumber( ISString.ParseInt(tmpP1, 0));
        }
        // LocalizeAndReplace replaces %p1, then plain string replacement on the localized text
        // fills %p2 and %p3.
        return ISLocalization.LocalizeAndReplace(_trCode + __type.ToString(), tmpP1, "%p1").Replace("%p2", tmpP2).Replace("%p3", tmpP3);
    }

}
