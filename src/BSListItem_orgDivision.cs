/*
 * Division row showing the name and a description made of the localized gender and the age class.
 */
using UnityEngine;

public class BSListItem_orgDivision : BSListItem
{
	public const string PREFAB_NAME = "list_item_organization_division";

	public BSText m_name;
	public BSText m_description;

	protected BSOrganizationDivision __item;
	public override void setItem<T>(T _object)
	{
		__item = _object as BSOrganizationDivision;

		m_name.setText(__item.getName());

		BSAgeClass ageClass = __item.getAgeClass();
		string desc = ISLocalization.Localize("common_gender_name_"+ageClass.getGender());
		// An under class shows "<" and max plus one, so max 17 gives ", <18". An above class shows
		// ">=" and min, and a range shows "min - max". Any other class shows the gender only.
		if(ageClass.isUnder())
			desc += ", <" + (ageClass.getAgeMax()+1);
		else if(ageClass.isAbove())
			desc += ", >=" + ageClass.getAgeMin();
		else if(ageClass.isRange())
			desc += ", "+ageClass.getAgeMin() + " - " + ageClass.getAgeMax();
		m_description.setText(desc, true);

		setSelected();
	}

	public override BSObject getItem(){ return __item; }
}
