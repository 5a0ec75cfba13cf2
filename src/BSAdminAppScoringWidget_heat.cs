/*
 * Abstract base for heat scoring views that builds one rider line per run under a header, then
 * resizes itself and updates the heat status. Each refresh asks the controller for the mode:
 * judging, workout, or neither, which clears the lines. In judging mode the widget may instead ask
 * the view to swap it for its inverse layout when screen orientation and the heat's preference
 * disagree. Subclasses supply the header reset, the prefab name and the click handlers.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;
using UnityEngine.Video;

/*
* Scoring view for an heat, with riders information.
*/
public abstract class BSAdminAppScoringWidget_heat : BSAdminAppScoringWidget
{
	// ui
	public BSHeatStatus m_heatStatus;
	public BSDivItem_heatWorkoutEdit m_heatWorkout;
	public bool m_isLandscape = false;
	public bool m_useLightHeader = false;
	public GameObject m_riders;
	public BSDivItem_heatRidersHeader m_ridersHeader;
	public ISUIVerticalLayout m_ridersRunsParent;
	public RectTransform m_scrollableContent;

	/// <summary>
	/// Holds one entry per line created under m_ridersRunsParent; resetRuns empties both so they
	/// stay matched.
	/// </summary>
	protected List<BSDivItem_heatRidersPriority> __lines = new List<BSDivItem_heatRidersPriority>();
	/// <summary>
	/// Per-refresh count of how many runs have been labelled in each category, used to number the
	/// labels.
	/// </summary>
	protected Dictionary<int, int> __categoryCurrentIndex = new Dictionary<int, int>();

	/// <summary>
	/// Heights combined by resizeFromHeat: top and header once, dynamic once per line.
	/// </summary>
	public float m_heightTop = 180.0f;
	public float m_heightHeader = 380.0f;
	public float m_heightDynamic = 180.0f;
	// ********************************************************** //
	// INIT / RESET
	// ********************************************************** //
	public override void reset()
	{
		base.reset();

		clearUI();
	}
	protected void clearUI()
	{
		resetHeader();

		resetRuns();
	}

	// ********************************************************** //
	// VIEW
	// ********************************************************** //
	/*
	* Show / hide content
	*/
	protected override void showContent(bool _show)
	{
		base.showContent(_show);

		if (m_heatStatus != null)
			m_heatStatus.gameObject.SetActive(_show);
		if(m_riders != null)
			m_riders.gameObject.SetActive(_show);
	}

	/*
	* Refresh view
	*/
	public override void refreshView(bool _newHeat)
	{
		
		base.refreshView(_newHeat);

		if (!isViewInit())
		{
			// view not ready
			return;
		}

		if(getScoring().isJudging())
		{
			if(needToInverseWidget())
			{
				inverseWidget();
				// Returns early because this widget is being replaced, so there is no status to
				// update.
				return;
			}
			else
			{
				initHeatRidersForJudging();
			}
		}
		else if(getScoring().isWorkout())
		{
			initHeatRidersForWorkout();
		}
		else
		{
			clearUI();
		}

		updateHeatStatus();
		
	}

	protected bool needToInverseWidget()
	{
		// Orientation
		BSEventMgtHeat heat = getScoring().getHeat();
		if(heat == null)
		{
			return false;
		}

		// wantInverse is true when the orientation does not match this widget's layout. A swap is
		// needed when that differs from the heat's preference; for example, portrait with a
		// portrait widget gives false, so a heat that prefers inverse triggers a swap.
		bool prefInverse = heat.inverseRunParticipants();
		bool isPortrait = ISUnityUtils.IsOrientationPortrait();
		bool wantInverse = false;
		if(isPortrait && m_isLandscape)
		{
			wantInverse = true;
		}
		else if(!isPortrait && !m_isLandscape)
		{
			wantInverse = true;
		}

		if(prefInverse != wantInverse)
		{
			return true;
		}

		return false;
	}
	protected void inverseWidget()
	{
		if(__view != null)
		{
			__view.inverseScoringWidget(getScoring().getIdHeat());
		}
	}

	/*
	* The heat status.
	*/
	protected string updateHeatStatus(bool _showTitle = true)
	{
		return m_heatStatus.update(getScoring().getHeat(), getScoring().getRoundName(), _showTitle, getScoring().getNameDivision());
	}

	protected virtual void resetHeader()
	{

	}

	/*
	* Reset runs
	*/
	protected void resetRuns()
	{
		if(m_ridersRunsParent != null)
			m_ridersRunsParent.emptyLayout();
		
		if (__lines != null)
			__lines.Clear();
	}
	/*
	* Update header
	*/
	public virtual void initHeatRidersHeader(BSEventMgtHeat _item)
	{
		m_ridersHeader.setItem(_item);
	}

	/*
	* Update runs
	*/
	protected BSDivItem_heatRidersPriority createRiderRun(string _prefabName, BSEventMgtHeat _item)
	{
		GameObject go = ISUIController.Instance.createGameObject(_prefabName, ISUIController.PrefabType.DivItem, m_ridersRunsParent.gameObject);
		if(go != null)
		{
			m_ridersRunsParent.addItem(go);
			BSDivItem_heatRidersPriority run = go.GetComponent<BSDivItem_heatRidersPriority>();
			if(run != null)
			{
				run.setItem(_item);
				return run;
			}

		}

		return null;
	}
	protected virtual string getRiderRunPrefabName(int _nbRiders, int _nbRunMax)
	{
		string postfix = m_isLandscape ? ISUIController.Instance.m_prefabLandscape : "";
		return "div_heat_riders_run" + postfix;
	}
	protected int getNbRunMax(BSEventMgtHeat _item)
	{
		if (_item.isJudging())
		{
			return _item.getJudging().getNbRunsMax();
		}
		// Heats that are not judged get 20 lines.
		return 20;
	}
	protected int getCategoryIndexForRun(BSEventMgtHeat _item, int _runIndex)
	{
		if (_item.isJudging())
		{
			return _item.getJudging().getCategoryIndexForRun(_runIndex);
		}
		return 0;
	}
	protected string getRunCategoryName(BSEventMgtHeat _item, int _categoryIndex)
	{
		if (_item.isJudging())
		{
			return _item.getJudging().getRunCategoryName(_categoryIndex);
		}
		return "";
	}
	public virtual void initHeatRidersRuns(BSEventMgtHeat _item, int _number, int _judgeIndex = -1)
	{
		// Cleared first so each category's numbering restarts at 1. When the line count already
		// matches, existing lines are relabelled and reassigned; otherwise all lines are rebuilt.
		__categoryCurrentIndex.Clear();
		if(__lines.Count == _number)
		{
			for(int i=0; i<__lines.Count; i++)
			{
				initRunIndex(__lines[i], _item, i, _judgeIndex);
				__lines[i].setItem(_item);
			}
		}
		else
		{
			resetRuns();

			int nbRunsMax = getNbRunMax(_item);
			string prefabName = getRiderRunPrefabName(_item.getNbParticipants(), nbRunsMax);
			
			for(int i=0; i< _number; i++)
			{
				BSDivItem_heatRidersPriority go = createRiderRun(prefabName, _item);
				initRunIndex(go, _item, i, _judgeIndex);
				go.setCallback(onRunClick); 
				__lines.Add(go);
			}
		}
	}
	protected void initRunIndex(BSDivItem_heatRidersPriority _run, BSEventMgtHeat _item, int _index, int _judgeIndex)
	{
		int judgingCategoryIndex = getCategoryIndexForRun(_item, _index);
		string label = getRunCategoryName(_item, judgingCategoryIndex);
		// Runs in categories A, A, B are labelled "A 1", "A 2", "B 1". An empty category name
		// leaves the label empty and adds no number.
		if (!string.IsNullOrEmpty(label))
		{
			int currentIndex = 1;
			if(__categoryCurrentIndex.ContainsKey(judgingCategoryIndex))
			{
				currentIndex = __categoryCurrentIndex[judgingCategoryIndex];
				__categoryCurrentIndex[judgingCategoryIndex] = currentIndex + 1;
			}
			else
			{
				__categoryCurrentIndex.Add(judgingCategoryIndex, currentIndex+1);
			}
			label = label + " " + currentIndex.ToString();
		}
		_run.setIndex(_index, _judgeIndex, label);
	}
	/*
	* Resize if necessary
	*/
	protected virtual void resizeFromHeat()
	{
		// Portrait with 3 runs gives 180 + 380 + 3 × 180 = 1100. In landscape, the participant
		// count replaces the run count.
		float newHeight = m_heightTop + m_heightHeader;
		int nbLines = m_isLandscape ? getScoring().getNbParticipants() : getScoring().getNbRunsMax();
		newHeight+= nbLines * m_heightDynamic;

		changeHeight(newHeight);

		if(!m_isLandscape)
		{

			m_ridersRunsParent.fixOffset(m_heightHeader);
			// make sure there's enough space to scroll past the banner when we reach the end of the list
			if(m_scrollableContent != null)
			{
				// For example, 4 participants give a width of 70 + 4 × 300 = 1270.
				float desiredWidth = 70.0f + getScoring().getNbParticipants() * 300.0f; //Magic number 70 is banner's width
				m_scrollableContent.SetSizeWithCurrentAnchors(RectTransform.Axis.Horizontal, desiredWidth);
			}
		}

		// fix items sizes
		m_ridersHeader.fixSize();

		for (int i = 0; i < __lines.Count; i++)
		{
			__lines[i].fixSize();
		}
	}
	/*
	* Start
	*/
	protected void initHeatRidersForJudging()
	{
		initHeatRidersHeader(getScoring().getHeat());

		initHeatRidersRuns(getScoring().getHeat(), getScoring().getNbRunsMax(), getScoring().getJudgeIndex());

		resizeFromHeat();			
	}

	// ********************************************************** //
	// WORKOUT
	// ********************************************************** //

	protected void initHeatRidersForWorkout()
	{
		if(m_heatWorkout != null)
		{
			m_heatWorkout.setCallback(onWorkoutAction);
			m_heatWorkout.setItem(getScoring().getHeat());
		}else
		{
			// A workout heat without a workout component falls back to clearing the lines and
			// header.
			clearUI();
		}
	}

	// ********************************************************** //
	// ON WORKOUT ACTION
	// ********************************************************** //
	/*
	* Called when user clicked on run.
	*
	*/
	public virtual void onRunClick(int _riderIndex, int _waveIndex)
	{
	}
	/*
	* Called when user clicked on an action for workout
	*/
	public virtual void onWorkoutAction(int _action, int _riderIndex)
	{
	}
}
