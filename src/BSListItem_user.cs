/*
 * A list row for a user that shows a profile picture, name, age info, country flag and a gender
 * icon. Missing cells are skipped, and a null or non-user object leaves the texts blank with the
 * "aa" country.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_user:BSListItem
{
    public const string PREFAB_NAME = "list_item_user";
	
	//--------------------------
	// PUBLIC MEMBERS
	//--------------------------
	public BSImg m_pic;
	public BSText m_name;
	public BSImgCountry m_countryImg;
	public GameObject m_gender;
	public BSText m_info;
	//--------------------------
	// PROTECTED MEMBERS
	//--------------------------
	protected BSUser __item;
	//--------------------------
	// GETTERS / SETTERS
	//--------------------------
	public override void setItem<T>(T _object)
	{
		__item = _object as BSUser;

		// The picture is loaded only when an item is set.
		if(m_pic != null && __item != null)
		{
			m_pic.loadFromS3(__item.getId(), BSImg.S3Image.profile, BSImg.S3Entity.user);
		}

		string name = "";
		string info = "";
        string countryCode = "aa";
        string genderName = "";
		if(__item != null)
		{
			name = __item.getName();

			int age = __item.getAge();
			// Age text is added only for a positive age.
			if(age > 0) info += ISLocalization.LocalizeAndReplace("list_item_athlete_info_age", age.ToString());

			countryCode = __item.getCountryCode();
			genderName = __item.getGender().ToString();
		}

		if(m_name != null) m_name.setText(name, false);
		if(m_info != null) m_info.setText(info, false);
        if(m_countryImg != null) m_countryImg.setCountry(countryCode); 
		// The child of m_gender named after the gender value is shown; with no user the name is
		// empty.
		ISUnityUtils.ShowChildWithName(m_gender, genderName);
	}

	public override BSObject getItem()
	{
		return __item;
	}
}
