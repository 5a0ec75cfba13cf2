/*
 * Shows one heat as a row with its name and a colour-coded score, followed by a vertical layout of
 * seed rows built from a prefab. Each seed row shows its seed with a colour picked by its position
 * in the heat. The heat row grows taller as seeds are added. Clicks on seed rows go through
 * seedClicked, which forwards only selectable seeds to the callback set by setCallback.
 * setSelected passes a selection down to every seed row.
 */
using UnityEngine;
using UnityEngine.UI;
using System;
using System.Collections.Generic;

public class BSListItem_seedingHeat:BSListItem
{
	//--------------------------
	// CONSTANTS
	//--------------------------
	public const string PREFAB_NAME = "list_item_seeding_heat";

	//--------------------------
	// PUBLIC MEMBERS
	//--------------------------
	public float m_originalHeight = 123;
	public BSText m_name;
	public BSImg m_scoreStatus;
	public BSText m_score;
	public ISUIVerticalLayout m_seedsRoot;
	//--------------------------
	// PROTECTED MEMBERS
	//--------------------------
	protected BSEventMgtActionHeat __item;
	protected List<BSListItem_seedingSeedColor> __seeds = new List<BSListItem_seedingSeedColor>();
	protected Action<BSEventMgtActionSeed> __callback;
	//--------------------------
	// GETTERS / SETTERS
	//--------------------------
	public override void setItem<T>(T _object)
	{
		__item = _object as BSEventMgtActionHeat;
		m_name.setText(__item.getName(), false);
		int score = __item.getScore();
		int scoreStatus = __item.getScoreStatus();
		// The colour is chosen in order: a negative score gives waiting, otherwise a negative
		// status gives ready, a positive status gives jersey_blue, and a zero status keeps
		// running. For example, score 5 with status 0 gives status_running.
		string scoreColor = "status_running";
		if(score < 0) scoreColor = "status_waiting";
		else if(scoreStatus < 0) scoreColor = "status_ready";
		else if(scoreStatus > 0) scoreColor = "jersey_blue";

		m_score.setText(score.ToString(), false);
		m_scoreStatus.setColor(scoreColor);

		initSeeds();
	}

	protected void initSeeds()
	{
		// Both the layout and the list are cleared, so binding a new heat replaces the old seed
		// rows instead of adding to them.
		m_seedsRoot.emptyLayout();
		__seeds.Clear();
        List<BSEventMgtActionSeed> seeds = __item.getSeeds();
		for(int i = 0; i < seeds.Count; i++)
		{
			// Null seeds are skipped but the loop index is still passed, so each seed keeps the
			// colour of its own position in the heat.
			if(seeds[i] != null) addSeed(seeds[i], i);
		}
	}

	protected void addSeed(BSEventMgtActionSeed _seed, int _index)
	{
		GameObject seedObj = ISUIController.Instance.createGameObject(BSListItem_seedingSeedColor.PREFAB_NAME, ISUIController.PrefabType.ListItem, m_seedsRoot.gameObject);
		if(seedObj == null) return;

		BSListItem_seedingSeedColor seedItem = seedObj.GetComponent<BSListItem_seedingSeedColor>();
		if(seedItem != null)
		{
			seedItem.setItem(_seed);
			seedItem.setColor(__item.getColorAt(_index));
			seedItem.setCallback(_seed, seedClicked);
		}

		RectTransform seedRT = seedObj.GetComponent<RectTransform>();
		if(seedRT != null)
		{
			// The value returned by addItem is added to m_originalHeight for this row's vertical
			// size, and the size is recomputed after every seed.
			float seedWidth = m_seedsRoot.addItem(seedRT, true);

			// Resize self
			RectTransform rt = GetComponent<RectTransform>();
			if(rt != null) rt.SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, m_originalHeight + seedWidth);
		}
        __seeds.Add(seedItem);
	}

	public void setCallback(Action<BSEventMgtActionSeed> _callback)
	{
		__callback = _callback;
	}

	public void seedClicked(BSEventMgtActionSeed _seed)
	{
		// Clicks on seeds whose canSelect is false are dropped here.
		if(_seed.canSelect() && __callback != null) __callback(_seed);
	}

	public override BSObject getItem()
	{
		return __item;
	}

	public override bool setSelected(BSObject _object)
	{
		bool hasBeenSelected = false;
		for(int i = 0; i < __seeds.Count; i++)
		{
			// Every seed row is visited with no early exit, so each one refreshes its highlight;
			// the result is true if any of them matched.
			if(__seeds[i].setSelected(_object)) hasBeenSelected = true;
		}
		return hasBeenSelected;
	}
}
