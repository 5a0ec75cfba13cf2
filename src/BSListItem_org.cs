/*
 * Organization row. It loads the organizer profile image by the organization's id, shows the name,
 * and fills the optional info text with the follower count.
 */
using UnityEngine;

public class BSListItem_org : BSListItem
{
	public const string PREFAB_NAME = "list_item_organization";

	public BSImg	m_pic;
	public BSText	m_name;
	public BSText	m_info;
	
	protected BSOrganization __item;
	
	//Implements BSListItem
	public override void setItem<T>(T _object)
	{
		__item = _object as BSOrganization;
		
		m_pic.loadFromS3(__item.getId(), BSImg.S3Image.profile, BSImg.S3Entity.organizer, null, false, true);
		
		m_name.setText(__item.getName());
		
		//Info
		int nbFol = __item.getNbFollowers();
		// Only more than one follower uses the plural key; 0 and 1 both use the singular key. The
		// count replaces %v.
		string flwAttr = nbFol>1? "org_list_item_followers" : "org_list_item_follower";
				
		//Replace %v in description!!
		if(m_info!=null)
			m_info.setTextAndReplace(flwAttr, nbFol);
	}
	
	public override BSObject getItem(){ return __item; }
}
