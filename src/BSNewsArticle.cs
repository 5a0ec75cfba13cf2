/*
 * Loads a news article's feed, link, language, text, image, writer and counters from JSON, then
 * trims the summary. getInfo builds a one-line caption from the click count, the name of an
 * attached feed object, optionally the writer, and the article's age. The feed object must be
 * attached separately through setNewsFeed, because parsing stores only the feed string.
 */
using System;

public class BSNewsArticle : BSNewsItem
{
	public const string OBJECT_TYPE = "NewsArticle";
	
	protected string __feed = "";
	protected string __url = "";
	protected string __lang = "";
	
	protected string __title = "";
	protected string __summary = "";
	protected string __content = "";
	protected string __img = "";
	
	protected string __writer = "";
	protected int __nbViews;
	protected int __nbClicks;
	protected int __nbShares;
	
	protected BSAppDataNewsFeed __newsFeed;
	
	public BSNewsArticle() {}
	public BSNewsArticle(JSONObject _json) : base(_json) { }
	public override string getObjectType() { return OBJECT_TYPE; }
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		__feed = ISAWS.GetValueFromJSON(_json, "feed", "");
		__url = ISAWS.GetValueFromJSON(_json, "url", "");
		__lang = ISAWS.GetValueFromJSON(_json, "lang", "");
		__title = ISAWS.GetValueFromJSON(_json, "title", "");
		__summary = ISAWS.GetValueFromJSON(_json, "summary", "");
		__content = ISAWS.GetValueFromJSON(_json, "content", "");
		__img = ISAWS.GetValueFromJSON(_json, "img", "");
		__writer = ISAWS.GetValueFromJSON(_json, "writer", "");
		__nbViews = ISAWS.GetValueFromJSONToInt(_json, "nb_views", 0);
		__nbClicks = ISAWS.GetValueFromJSONToInt(_json, "nb_clicks", 0);
		__nbShares = ISAWS.GetValueFromJSONToInt(_json, "nb_shares", 0);
		
		cleanContent();
	}
	protected void cleanContent()
	{
		// Cuts the summary at the first "The post" marker. A marker at index 0 is left alone, so
		// the cut never empties the summary. For example, "Great news. The post..." becomes "Great
		// news. ".
		int postTag = __summary.IndexOf("The post");
		if(postTag > 0)
		{
			__summary = __summary.Substring(0, postTag);
		}
	}
	
	//! Properties
	public string getImg() { return __img; }
	public override string getTitle() { return __title; }
	public string getSummary() { return __summary; }
	public string getFeed() { return __feed; }
	public string getUrl() { return __url; }
	
	//! News feed
	public void setNewsFeed(BSAppDataNewsFeed _feed) { __newsFeed = _feed; }
	
	public override string getInfo(bool _full = false)
	{
		string res = "";
		if(__nbClicks > 0)
		{
			// For example, 12 clicks, a feed named "Sports" and no writer give "12 Sports / "
			// followed by the age text.
			res = __nbClicks + " ";
		}
		if(__newsFeed != null)
		{
			res = res + __newsFeed.getName() + " / ";
		}
		if(_full && !string.IsNullOrEmpty(__writer))
		{
			res = res + ISLocalization.Localize("stact_main_news_article_info_by_writer", "") + " " + __writer + " / ";
		}
		res += BSDateTime.GetTimeDifferenceToStr(__dateCreation, DateTime.UtcNow);
		return res;
	}
}
