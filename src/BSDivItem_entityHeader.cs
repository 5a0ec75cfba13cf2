/*
 * Header block for an entity that runs the named-header setup from the base class and then loads
 * the item's profile picture from S3 by its id, always requested as a user image.
 */
using UnityEngine;

public class BSDivItem_entityHeader : BSDivItem_namedHeader
{
    public const string PREFAB_NAME = "div_entity_header";

    public BSImg m_profilePic;

    //--------------------------------------------------------------

    public BSEntity getItem()
    {
        return __item as BSEntity;
    }

    protected override void initContent()
    {
        base.initContent();

        m_profilePic.loadFromS3(__item.getId(), BSImg.S3Image.profile, BSImg.S3Entity.user);
    }
}
