/*
 * Reward rank row showing "#" plus the rank, the value, and two percentages: the ratio from the
 * top and the change from the previous rank.
 */
using UnityEngine;

public class BSListItem_orgRewardRank : BSListItem
{
	public const string PREFAB_NAME = "list_item_organization_rewardrank";

	//T
	public BSText m_rank;
	public BSText m_value;
	public BSText m_info;

	protected BSOrganizationRewardRank __item;
	public override void setItem<T>(T _object)
	{
		__item = _object as BSOrganizationRewardRank;

		//Rank
		string rank = "#"+__item.getRank();
		m_rank.setText(rank);

		//Value
		m_value.setText(__item.getValue().ToString());

		//Info
		float fromTop = __item.getRatioFromTop()*100;
		float fromPrev = __item.getRatioDiffFromPrevious()*100;
		string info = fromTop.ToString("0.#")+"%" + " (" + fromPrev.ToString("0.#") + "%)";
		m_info.setText(info);

		//Color if not increasing
		string style = (fromPrev>0)? "txt_error" : "txt_content";
		m_info.setStyle(style);
	}
	
	public override BSObject getItem(){ return __item; }
}
