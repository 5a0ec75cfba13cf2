/*
 * A light tour row that takes a tour id and name directly instead of a data object. It loads the
 * tour's profile image from S3 by that id and returns the id from getId, while setItem does
 * nothing and getItem returns null.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_tourLight : BSListItem
{
    public const string PREFAB_NAME = "list_item_tour_light";

    public BSImg m_img;
    public BSText m_name;

    protected string __id = "";

    public void setTour(string _id, string _name)
    {
        __id = _id;

        // The image is looked up by the same id that getId later returns.
        m_img.loadFromS3(__id, BSImg.S3Image.profile, BSImg.S3Entity.tour);
        m_name.setText(_name, false);
    }

    public override void setItem<T>(T _object) { }

    public override BSObject getItem()
    {
        return null;
    }

    public override string getId()
    {
        return __id;
    }
}
