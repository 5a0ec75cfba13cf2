/*
 * Menu row with an image. After the base init, the profile or banner object is activated according
 * to _type, and that image loads from S3 with the given id and entity. Any type other than profile
 * loads into the banner image, even though both objects are then hidden.
 */
using UnityEngine;

public class BSListItem_menuImg : BSListItem_menu
{
	public const string PREFAB_NAME = "list_item_menu_img";

	public BSImg m_imgProfile;
	public BSImg m_imgBanner;

	public void init(string _trTitle, string _id, BSImg.S3Image _type, BSImg.S3Entity _entity=BSImg.S3Entity.user, MenuIcon _icon=MenuIcon.none)
	{
		init(_trTitle, _icon);

		m_imgProfile.gameObject.SetActive(_type==BSImg.S3Image.profile);
		m_imgBanner.gameObject.SetActive(_type==BSImg.S3Image.banner);

		if(_type==BSImg.S3Image.profile)
		{
			m_imgProfile.loadFromS3(_id, _type, _entity, null, false, false, false, true);
		}
		else
		{
			m_imgBanner.loadFromS3(_id, _type, _entity, null, false, false, false, true);
		}
	}
}
