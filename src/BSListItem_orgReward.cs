/*
 * Reward row. It activates the icon matching the reward type (neither icon for any other type),
 * shows the name, and describes the number of values with a key chosen by that count.
 */
using UnityEngine;

public class BSListItem_orgReward : BSListItem
{
	public const string PREFAB_NAME = "list_item_organization_reward";

	//Icons
	public GameObject m_typePrizeMoney;
	public GameObject m_typePoints;

	//T
	public BSText m_name;
	public BSText m_description;

	protected BSOrganizationReward __item;
	public override void setItem<T>(T _object)
	{
		__item = _object as BSOrganizationReward;

		//Show Good Icon && type description
		int type = __item.getType();
		m_typePrizeMoney.SetActive(type==BSOrganizationReward.TYPE_PRIZE_MONEY);
		m_typePoints.SetActive(type==BSOrganizationReward.TYPE_POINTS);

		//Name
		string name = __item.getName();
		m_name.setText(name);

		//Description: Nb of Ranks
		int value = __item.getNbValues();
		// The key depends on the count: 0 uses the no-values text, 1 the singular text, and any
		// other count the plural text. For example, 5 uses nb_values with 5 substituted.
		string nbRankDescr = "org_reward_list_widget_nb_values";
		if(value==0)
			nbRankDescr = "org_reward_list_widget_no_values";
		else if(value==1)
			nbRankDescr = "org_reward_list_widget_nb_value";

		m_description.setTextAndReplace( nbRankDescr, value);

		setSelected();
	}

	public override BSObject getItem(){ return __item; }
}
