/*
 * Radar stat item whose view switching and data loading all come from BSStatItem_multiViews.
 */
using UnityEngine;

public class BSStatItem_radar : BSStatItem_multiViews 
{
    public const string PREFAB_NAME = "stat_radar";

}
