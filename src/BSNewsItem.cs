/*
 * Base for news feed entries: parses the creation date from JSON and tracks a read flag that is
 * set from outside. By default an entry describes itself as the time elapsed since creation,
 * measured against the current UTC time.
 */
using System;

//! A news item connected to the user's news feed
public abstract class BSNewsItem : BSObject
{
	protected DateTime __dateCreation;
	protected bool __unread;
	
	public abstract string getTitle();
	
	public BSNewsItem() {}
	public BSNewsItem(JSONObject _json) : base(_json) {}
	
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		string strDateCreation = ISAWS.GetValueFromJSON(_json, "date_creation", "");
		__dateCreation = ISString.ParseDate(strDateCreation);
	}
	
	public virtual string getInfo(bool _full = false)	{ return BSDateTime.GetTimeDifferenceToStr(__dateCreation, DateTime.UtcNow); }
	public void setUnread(bool _unread)					{ __unread = _unread; }
	public bool getUnread()								{ return __unread; }
}
