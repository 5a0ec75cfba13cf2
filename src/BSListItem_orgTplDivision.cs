/*
 * Template division row. It shows the internal name, followed by the division name in parentheses
 * when the two differ, and a description of the sport, the age class name and, for teams, a team
 * marker.
 */
using UnityEngine;

public class BSListItem_orgTplDivision : BSListItem
{
	public const string PREFAB_NAME = "list_item_organization_tpl_division";
	public const string PREFAB_NAME_LIGHT = "list_item_organization_tpl_division_light";

	public BSText m_name;
	public BSText m_description;

	protected BSOrganizationTplDivision __item;
	public override void setItem<T>(T _object)
	{
		__item = _object as BSOrganizationTplDivision;

		string divName =  __item.getInternalName();
		// For example, internal name "U18 A" and division name "Juniors" give "U18 A (Juniors)".
		if(divName!=__item.getDivisionName())
			divName += " ("+__item.getDivisionName()+")";
		string desc = __item.getSportName() + " / " + BSDivisionObject.GetAgeClassName(__item.getDivisionInfo(), true);
		if(__item.isTeam())
			desc += " / " + ISLocalization.Localize("org_tpl_division_list_list_item_team");

		m_name.setText(divName, false);
		m_description.setText(desc, true);

		setSelected();
	}

	public override BSObject getItem(){ return __item; }
}
