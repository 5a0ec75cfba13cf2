/// <summary>
/// Heat list view whose items use the "list_item_heat" prefab.
/// </summary>
public class BSEventHeatsView : BSAppScreenPageListView
{
	protected override string getPrefabName() { return "list_item_heat"; }
}
