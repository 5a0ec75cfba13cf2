/*
 * Loads the banner image of a named object from S3, using the id of the shared item as the key.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSDivItem_namedHeader : BSDivItem {

    public const string PREFAB_NAME = "div_named_header";

    public BSImg m_banner;

    public BSNamedObject getItem() {
        return __item as BSNamedObject;
    }

    protected override void initContent() {
        m_banner.loadFromS3(__item.getId(), BSImg.S3Image.banner, BSImg.S3Entity.user, null, false, true, false, true);
    }

}
