/// <summary>
/// A seed row with an extra colour swatch. The hiding PREFAB_NAME gives this row its own prefab
/// name, and setColor tints m_color by a stylesheet colour name, as the heat row does per seed
/// position.
/// </summary>
public class BSListItem_seedingSeedColor:BSListItem_seedingSeed
{
    //--------------------------
    // CONSTANTS
    //--------------------------
    public new const string PREFAB_NAME = "list_item_seeding_seed_color";
    //--------------------------
    // PUBLIC MEMBERS
    //--------------------------
    public BSImg m_color;
    //--------------------------
    // PROTECTED MEMBERS
    //--------------------------
    //--------------------------
    // GETTERS / SETTERS
    //--------------------------

    public void setColor(string _colorName)
    {
        m_color.setColor(_colorName);
    }
}
