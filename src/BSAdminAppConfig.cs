/*
 * Holds admin-side limits and URL templates as static fields; each getter builds a URL by
 * replacing every "%v" in its template with the given id.
 */
using System;
using System.Xml.Serialization;
using UnityEngine;

public class BSAdminAppConfig : BSAppConfig
{
    /// <summary>
    /// These fields are static but not readonly, so any code can change them at runtime, and each
    /// getter reads the template's current value on every call.
    /// </summary>
    public static int NB_JUDGES_MAX = 6;
    public static int NB_AREA_MAX = 6;
    public static int NB_CAMERA_MAX = 4;

    public static string URL_IFRAME = "https://view.example/index.html?event=%v";
    public static string URL_IFRAME_EVENT_REG = "https://view.example/registration.html?event=%v";
    public static string URL_IFRAME_MEMBERSHIP_REG = "https://view.example/registration.html?membership=%v";

    public static string URL_DATA_XML = "https://static.example/event_data/%v.xml";
    public static string URL_ADMIN_CONNECT_STRIPE = "https://admin.example/stripe_connect.html?org=%v";

    public static string URL_SIGNUP = "http://signup.example/get-your-log-in";

    public static string GetURL_iFrame(string _eventId)
    {
        return URL_IFRAME.Replace ("%v", _eventId);
    }

    public static string GetURL_iFrameRegistration(string _eventId, bool _isEvent = true)
    {
        // _isEvent defaults to true, so passing only an id gives the event registration URL; false
        // selects the membership template, e.g. id "42" gives registration.html?membership=42.
        return _isEvent ?
            URL_IFRAME_EVENT_REG.Replace ("%v", _eventId) :
            URL_IFRAME_MEMBERSHIP_REG.Replace ("%v", _eventId);
    }

    public static string GetURL_dataXML(string _eventId)
    {
        return URL_DATA_XML.Replace ("%v", _eventId);
    }

    public static string GetURL_adminPage_connectStripe(string _orgId)
    {
        return URL_ADMIN_CONNECT_STRIPE.Replace ("%v", _orgId);
    }
}
