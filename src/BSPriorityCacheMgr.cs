/*
 * Priority-app cache manager; it adds nothing to the admin cache manager it extends.
 */
using UnityEngine;

public class BSPriorityCacheMgr : BSAdminCacheMgr
{
	public BSPriorityCacheMgr() : base()
	{
	}
}
