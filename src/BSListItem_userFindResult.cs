/*
 * A search result row for a user that shows a picture, name, country, an info line and the user's
 * past events. The info line comes from the static GetUserInfo, which joins age and gender labels.
 * The same helper accepts any BSUser, and this row passes its result object into it.
 */
using UnityEngine;
using UnityEngine.UI;
using System.Collections.Generic;

public class BSListItem_userFindResult:BSListItem
{
    public const string PREFAB_NAME = "list_item_user_find_result";

    //--------------------------
    // PUBLIC MEMBERS
    //--------------------------
    public BSImg m_pic;
    public BSText m_name;
    public BSImgCountry m_countryImg;
    public BSText m_info;
    public BSText m_events;
    //--------------------------
    // PROTECTED MEMBERS
    //--------------------------
    protected BSUserFindResult __item;
    //--------------------------
    // GETTERS / SETTERS
    //--------------------------
    public override void setItem<T>(T _object)
    {
        __item = _object as BSUserFindResult;

        if(m_pic != null && __item != null)
        {
            m_pic.loadFromS3(__item.getId(), BSImg.S3Image.profile, BSImg.S3Entity.user);
        }

        string name = "";
        // This runs before the null check, so it must and does cope with a null user.
        string info = GetUserInfo(__item);
        string countryCode = "aa";
        string events = "";
        if(__item != null)
        {
            name = __item.getName();
            countryCode = __item.getCountryCode();
            List<string> pastEvents = __item.getPastEvents();
            // An empty past-events list shows the localized "no events" text instead of an empty
            // string.
            if(pastEvents.Count == 0)
            {
                events = ISLocalization.Localize("athlete_create_find_user_no_events");
            }
            else
            {
                // ISString.Serialize turns the event list into the single string shown.
                events = ISString.Serialize(pastEvents);
            }
        }

        if(m_name != null) m_name.setText(name, false);
        if(m_info != null) m_info.setText(info, false);
        if(m_countryImg != null) m_countryImg.setCountry(countryCode);
        if(m_events != null) m_events.setText(events, false);
    }

    public override BSObject getItem()
    {
        return __item;
    }

    /// <summary>
    /// Collects up to two parts, age when it is positive and the localized gender label when the
    /// gender name is not empty, then serializes them into one string. A null user gives the
    /// serialization of an empty list.
    /// </summary>
    public static string GetUserInfo(BSUser _user)
    {
        List<string> localInfoList = new List<string>();
        if(_user != null)
        {
            int age = _user.getAge();
            if(age > 0) localInfoList.Add(ISLocalization.LocalizeAndReplace("list_item_athlete_info_age", age.ToString()));

            string genderName = _user.getGender().ToString();
            if(!ISString.IsEmpty(genderName))
                localInfoList.Add(ISLocalization.Localize("common_gender_name_" + genderName));
        }
        return ISString.Serialize(localInfoList);
    }
}
