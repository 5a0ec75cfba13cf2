/*
 * List item showing one membership bib: the bib number and name, the membership name, region and
 * division names looked up by id, and an error background.
 */
using UnityEngine;

/**
* A list item displaying a member BIB (a member has several bibs).
**/
public class BSListItem_memberBib : BSListItem
{
    public const string PREFAB_NAME = "list_item_member_bib";
    public BSText m_name;
    public BSText m_description;
    public BSText m_region;
    public BSText m_class;
    public GameObject m_errorBackground;
    protected new BSUserMembershipBib __item;
    //overrided
    public override void setItem<T>(T _object)
    {
        this.__item = _object as BSUserMembershipBib;
        string bibNumber = this.__item.getBibNumber();
        if (ISString.IsEmpty(bibNumber))
        {
            // An empty bib number displays as "n/a", giving e.g. "n/a - " followed by the name.
            bibNumber = "n/a";
        }
        this.m_name.setText(bibNumber + " - " + this.__item.getName(), false);
        this.m_description.setText(this.__item.getMembershipName(), false);
        string idRegion = this.__item.getIdRegion();
        if (!ISString.IsEmpty(idRegion))
        {
            // The name is resolved from a type-prefixed key such as "organization:" plus the id;
            // an empty id clears the label instead.
            this.m_region.setText(BSApp.GetObjectName("organization:" + idRegion), false);
        }
        else
        {
            this.m_region.empty();
        }
        string idDivision = this.__item.getIdDivision();
        if (!ISString.IsEmpty(idDivision))
        {
            // Same lookup with the "organization_division:" prefix for the class label.
            this.m_class.setText(BSApp.GetObjectName("organization_division:" + idDivision), false);
        }
        else
        {
            this.m_class.empty();
        }
        this.m_errorBackground.SetActive(this.__item.getHasError());
    }
    public override BSObject getItem()
    {
        return this.__item;
    }
}
