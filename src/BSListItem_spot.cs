/*
 * A list row for a surf spot that shows a country flag, the spot name and an info line built from
 * the spot type, city and region. A missing or non-spot object leaves the text blank with the "aa"
 * country code. getItem wraps the stored spot in a new BSSpot on every call, and getId returns the
 * spot's id as text.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_spot:BSListItem
{
    public const string PREFAB_NAME = "list_item_spot";

    //--------------------------
    // PUBLIC MEMBERS
    //--------------------------
    public BSImgCountry m_country;
    public BSText m_name;
    public BSText m_info;
    //--------------------------
    // PROTECTED MEMBERS
    //--------------------------
    protected ISSurfAtlasSpot __item;
    //--------------------------
    // GETTERS / SETTERS
    //--------------------------
    public override void setItem<T>(T _object)
    {
        __item = _object as ISSurfAtlasSpot;

        // These defaults remain when the object is not an ISSurfAtlasSpot, because the as-cast
        // then yields null.
        string countryCode = "aa";
        string name = "";
        string info = "";
        if(__item != null)
        {
            countryCode = __item.getCountryCode();
            name        = __item.getName();

            int type = __item.getType();
            // Type 0 adds no prefix; for example, type 2 gives the localized "common_spot_type_2"
            // text, then " - ", then "City, Region".
            if(type != 0)
            {
                info = ISLocalization.Localize("common_spot_type_" + type) + " - ";
            }
            info += __item.getCity() + ", " + __item.getRegion();
        }

        m_country.setCountry(countryCode);
        m_name.setText(name, false);
        m_info.setText(info, false);
    }

    public override BSObject getItem()
    {
        // A new wrapper is built on every call, even when __item is null.
        return new BSSpot(__item);
    }

    public override string getId()
    {
        // Without a spot the id is an empty string rather than an exception.
        if(__item == null) return "";
        return __item.getId().ToString();
    }
}
