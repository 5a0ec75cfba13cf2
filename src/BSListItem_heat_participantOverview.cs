/*
 * Fills one non-clickable participant row of the heat overview. setItem stores the participant and
 * runs four refresh steps, and each step skips its widget when the widget is unassigned.
 * m_showSeed must be set before setItem, because refreshRank reads it.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_heat_participantOverview : BSListItem
{
	public const string PREFAB_NAME = "list_item_heat_participant_overview";

	public Image m_color;
	public BSText m_rank;
	public BSText m_name;
	public BSText m_score;

	public bool m_showSeed;

	protected BSEventMgtHeatParticipant __item;
	
	public override void setItem<T>(T _object)
	{
		__item = _object as BSEventMgtHeatParticipant;

		refreshColor();
		refreshRank();
		refreshName();
		refreshScore();

		setClickable(false);
	}

	protected void refreshColor()
	{
		if(m_color==null)
			return;

		BSAppUI.InitRashguardColor(__item, m_color);
	}
	
	protected void refreshName()
	{
		if(m_name==null)
			return;

		string name = __item.getName(false, true);
		m_name.setText(name);
	}

	protected void refreshRank()
	{
		if(m_rank==null)
			return;

		// The seed is shown when m_showSeed is true and the rank otherwise. Both are formatted by
		// BSRaceModel.RankToStr.
		string rankStr = BSRaceModel.RankToStr(m_showSeed ? __item.getSeed() : __item.getRank());
		m_rank.setText(rankStr);
	}

	protected void refreshScore()
	{
		if(m_score==null)
			return;

		string score = __item.getScoreStr();
		m_score.setText(score);
	}
	
	public override BSObject getItem(){ return __item; }
}
