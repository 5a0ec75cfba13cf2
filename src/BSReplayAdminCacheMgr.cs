/*
 * Stores a single source int under a key prefixed per instance, so each camera keeps its own
 * value. The prefix starts empty, so setPrefix must run first.
 */
using UnityEngine;

public class BSReplayAdminCacheMgr : BSAdminCacheMgr
{
	////////////////////	CONSTS

	public const string CACHE_KEY_SOURCE = "source";

	////////////////////	PROTECTED MEMBERS

	protected string __prefix = "";

	////////////////////	FUNCTIONS

	public void setPrefix(string _prefix)
		{ __prefix = _prefix; }

	public int getSource()
	{ 
		// -1 means no source has been stored under this prefix.
		return getInt(__prefix + CACHE_KEY_SOURCE, -1); 
	}

	public void setSource(int _value)
	{
		setInt(__prefix + CACHE_KEY_SOURCE, _value);
	}

	public BSReplayAdminCacheMgr() : base()
	{
	}
}
