/*
 * A small profile tile that is not tied to a list object. setInfo loads the picture of a user or
 * another entity and shows a short label: AbbreviateName for users and WordsFirstLetter for
 * others. setEmpty shows the default picture with an add prompt. setItem ignores its argument and
 * getItem returns null.
 */
using UnityEngine;

public class BSListItem_profileIcon : BSListItem
{
	public const string				PREFAB_NAME = "list_item_profile_icon";

	public BSImg					m_pic = null;
	public BSText					m_name = null;

	public void setInfo(string _id, BSImg.S3Entity _type)
	{
		m_pic.loadFromS3 (_id, BSImg.S3Image.profile, _type, null, false, true);

		string				s = BSApp.GetObjectName (_id, _type);
		if (_type == BSImg.S3Entity.user)
		{
			s = s.AbbreviateName ();
		}
		else
		{
			s = s.WordsFirstLetter (true);
		}
		m_name.setText(s, false);
	}

	public void setEmpty(BSImg.S3Entity _type)
	{
		m_pic.loadDefault (BSImg.S3Image.profile, _type);
		m_name.setText("stact_main_events_profile_list_btn_add");
	}

	public override void setItem<T>(T _object)
	{
	}
	
	public override BSObject getItem()
	{
		return null;
	}
}
