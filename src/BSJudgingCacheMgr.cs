/*
 * Judging cache manager that adds nothing to the admin cache manager.
 */
using UnityEngine;

public class BSJudgingCacheMgr : BSAdminCacheMgr
{
    public BSJudgingCacheMgr() : base()
    {
    }

}
