/*
 * Records user actions as analytics events. Each typed helper (ads, help, news, time spent,
 * search, share, content selection) packs its arguments into a string-keyed parameter dictionary,
 * plus a numeric metrics dictionary for time spent, and routes them through sendCustomEvent.
 * sendCustomEvent first hands the event to the base ISAnalyticsMgr. Except on Windows, it then
 * flattens parameters and metrics into one Firebase Parameter array and logs it with
 * FirebaseAnalytics.LogEvent. trackPage follows the same base-then-Firebase order for screen
 * views, and the shared instance is reached through ISAnalyticsMgr.Instance.
 */
using System.Collections.Generic;
using UnityEngine;
using Firebase.Analytics;

/**
* Class in charge of helping with logging behaviour and gathering data about user actions.
*/
public class BSAnalyticsMgr : ISAnalyticsMgr
{
    /// <summary>
    /// The logged event name is the member name itself through ToString, so renaming a member
    /// changes the name recorded in analytics.
    /// </summary>
    public enum AdEvent
    {
        ad_video_1_request,
        ad_video_2_show,
        ad_video_3_completed,
        ad_video_4_clicked,
        ad_native_1_creation,
        ad_native_2_impression,
        ad_native_3_clicked,
        ad_banner_1_loaded,
        ad_banner_2_clicked
    }
    public enum HelpAction
    {
        help_popup,
        help_question,
        help_web
    }
    public enum NewsEvent
    {
        news_1_viewed,
        news_2_clicked
    }
    /// <summary>
    /// Returns null when the shared instance is not a BSAnalyticsMgr, since the cast uses as.
    /// </summary>
    public static BSAnalyticsMgr GetInstance()
    {
        return ISAnalyticsMgr.Instance as BSAnalyticsMgr;
    }
    public BSAnalyticsMgr()
    {
    }
    public override void trackPage(string _page, string _itemId = "")
    {
        base.trackPage (_page, _itemId);
        // On Windows only the base class records the page; the Firebase screen call is skipped.
        if (!ISUnityUtils.IsWindows())
        {
            FirebaseAnalytics.SetCurrentScreen (_page, null);
        }
    }
    public void adAction(BSAnalyticsMgr.AdEvent _event, string _adNetwork, string _placement, string _campaign = "")
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("placement", _placement);
        parameters.Add("ad_network", _adNetwork);
        // The campaign defaults to an empty string, so adAction always sends the "campaign" key,
        // even when no campaign is given.
        parameters.Add("campaign", _campaign);
        this.sendCustomEvent(_event.ToString(), parameters);
    }
    public void helpAction(BSAnalyticsMgr.HelpAction _event, string _page, string _question = "")
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("page", _page);
        // Like campaign above, "question" is sent as an empty string when omitted.
        parameters.Add("question", _question);
        this.sendCustomEvent(_event.ToString(), parameters);
    }
    public void newsAction(BSAnalyticsMgr.NewsEvent _event, string _feed, string _url)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("feed", _feed);
        parameters.Add("url", _url);
        this.sendCustomEvent(_event.ToString(), parameters);
    }
    public void timeSpentInEntity(string _type, string _id, double _time)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add("entity_type", _type);
        parameters.Add("entity_id", _id);
        // Combines both values, e.g. type "event" and id "42" give "event:42".
        parameters.Add("entity_id_final", _type + ":" + _id);
        Dictionary<string, double> metrics = new Dictionary<string, double>();
        // The time goes into metrics rather than parameters, so Firebase receives it as a double
        // instead of a string.
        metrics.Add("time_spent", _time);
        this.sendCustomEvent("entity_time_spent", parameters, metrics);
    }
    public void search(string _terms)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        // Uses the Firebase predefined search event and parameter constants instead of custom
        // names.
        parameters.Add(FirebaseAnalytics.ParameterSearchTerm, _terms);
        this.sendCustomEvent(FirebaseAnalytics.EventSearch, parameters);
    }
    public void share(string _type, string _id)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add(FirebaseAnalytics.ParameterContentType, _type);
        parameters.Add(FirebaseAnalytics.ParameterItemId, _id);
        this.sendCustomEvent(FirebaseAnalytics.EventShare, parameters);
    }
    public virtual void contentSelected(string _type, string _id)
    {
        Dictionary<string, string> parameters = new Dictionary<string, string>();
        parameters.Add(FirebaseAnalytics.ParameterContentType, _type);
        parameters.Add(FirebaseAnalytics.ParameterItemId, _id);
        this.sendCustomEvent(FirebaseAnalytics.EventSelectContent, parameters);
    }
    public override void sendCustomEvent(string _eventName, Dictionary<string, string> _parameters = null, Dictionary<string, double> _metrics = null)
    {
        base.sendCustomEvent(_eventName, _parameters, _metrics);
        if (ISUnityUtils.IsWindows())
        {
            return;
        }
        // The array is sized to the exact sum of both counts so the two loops fill every slot,
        // e.g. 3 parameters and 1 metric give 4 slots: strings at 0 to 2, the metric at 3.
        int nbParams = 0;
        if (_parameters != null)
        {
            nbParams += _parameters.Count;
        }
        if (_metrics != null)
        {
            nbParams += _metrics.Count;
        }
        Parameter[] parameters = new Parameter[nbParams];
        int count = 0;
        if (_parameters != null)
        {
            foreach (KeyValuePair<string, string> entry in _parameters)
            {
                parameters[count] = new Parameter(entry.Key, entry.Value);
                count++;
            }
        }
        if (_metrics != null)
        {
            foreach (KeyValuePair<string, double> entry in _metrics)
            {
                parameters[count] = new Parameter(entry.Key, entry.Value);
                count++;
            }
        }
        FirebaseAnalytics.LogEvent(_eventName, parameters);
    }
}
