/*
 * Builds a member record from JSON: an optional nested user plus a list of user memberships,
 * sorted once on load with each membership's own CompareTo. The accessors then read that cached
 * state. The earliest join date is found by scanning the list, and the needed object names are
 * gathered from the user and then from every membership in turn.
 */
using System;
using System.Collections.Generic;

//! Member of an organization
public class BSMember : BSObject
{
	public const string OBJECT_TYPE = "Member";
	
	protected BSUser __user;
	protected List<BSUserMembership> __memberships = new List<BSUserMembership>();
	
	public BSMember() {}
	public BSMember(JSONObject _json) : base(_json) {}
	
	public override string getObjectType() { return OBJECT_TYPE; }
	public override void initFromJSON(JSONObject _json)
	{
		base.initFromJSON(_json);
		if(_json.HasField("user"))
		{
			var jUser = _json.GetField("user");
			__user = new BSUser(jUser);
		}
		// Cleared before parsing so a reload replaces the list instead of appending to it. __user
		// is not reset, so a reload without a "user" field keeps the previous user.
		__memberships.Clear();
		if(_json.HasField("memberships"))
		{
			List<JSONObject> jMemberships = _json.GetField("memberships").list;
			if(jMemberships != null)
			{
				for(int i=0; i<jMemberships.Count; ++i)
				{
					BSUserMembership membership = new BSUserMembership(jMemberships[i]);
					__memberships.Add(membership);
				}
				__memberships.Sort(delegate(BSUserMembership _a, BSUserMembership _b) {
					return _a.CompareTo(_b);
				});
			}
		}
	}
	//! Num of memberships
	public int getNbMemberships() { return __memberships.Count; }
	//! Oldest date of all memberships joined
	public DateTime getFirstDate()
	{
		// Starts at default(DateTime), which also serves as the marker for "nothing found yet". An
		// empty membership list returns that default value.
		DateTime res = new DateTime();
		for(int i=0; i<__memberships.Count; ++i)
		{
			DateTime curr = __memberships[i].getDateCreation();
			if(res == default(DateTime))	{ res = curr; }
			else if(curr < res)				{ res = curr; }
		}
		return res;
	}
	//! User exists
	public bool userExists()	{ return __user != null; }
	//! Get user
	public BSUser getUser()		{ return __user; }
	//! Get memberships
	public List<BSUserMembership> getMemberships() { return __memberships; }
	//! Get object names needed to avoid error
	public override List<string> getObjectNamesNeeded()
	{
		List<string> names = new List<string>();
		if(__user != null)
		{
			names.AddRange(__user.getObjectNamesNeeded());
		}
		for(int i=0; i<__memberships.Count; ++i)
		{
			names.AddRange(__memberships[i].getObjectNamesNeeded());
		}
		return names;
	}
}
