/*
 * Entity info divider for organizations: it defers to the base content and exposes the item as a
 * BSOrganization, or null for any other type.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSDivItem_organizerInfo : BSDivItem_entityInfo {

    public new const string PREFAB_NAME = "div_organizer_info";

    protected override void initContent() {
        base.initContent();
    }

    public BSOrganization getItem() {
        return __item as BSOrganization;
    }

}
