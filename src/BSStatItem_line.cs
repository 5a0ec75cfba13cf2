/*
 * A multi-view stat item that differs only by giving its own prefab name for the line layout.
 */
using UnityEngine;

public class BSStatItem_line:BSStatItem_multiViews
{
	public new const string PREFAB_NAME = "stat_line";
}
