/*
 * A multi-view stat item that differs only by giving its own prefab name for the bar layout.
 */
using UnityEngine;

public class BSStatItem_bar:BSStatItem_multiViews
{
    public new const string PREFAB_NAME = "stat_bar";
}
