/*
 * A list row for one trick of a run, showing its order, name, base score, judge score and total,
 * plus a status colour and a slider for entering the judge score. setItem fills the fixed cells. A
 * null object turns the row into the "overall" row. initSlider sets the slider's range and stores
 * the callback. onSliderChanged forwards user changes to that callback. refreshScores moves the
 * slider from code while __manualChange is set, so its own assignment is not forwarded as a user
 * edit.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BSListItem_runTrick_score:BSListItem
{
	public const string PREFAB_NAME = "list_item_runtrick_score";

	//--------------------------
	// CONSTANTS
	//--------------------------
	//--------------------------
	// PUBLIC MEMBERS
	//--------------------------
	public BSText m_order;
	public BSText m_name;
	public BSText m_scoreBase;
	public BSText m_scoreJudge;
	public BSText m_scoreTotal;
	public BSImg m_status;
	public Slider m_slider;
	//--------------------------
	// PROTECTED MEMBERS
	//--------------------------
	protected BSEventMgtHeatRunTrick __item;
	protected bool __manualChange;
	protected Action<float> __sliderCallback;
	//--------------------------
	// GETTERS / SETTERS
	//--------------------------
	public override void setItem<T>(T _object)
	{
		// A null object makes this the overall row: the name comes from a translation key, the
		// numeric cells are blank, and __item stays null, which refreshStatus uses to decide which
		// cell to colour.
		if(_object == null)
		{
			__item = null;
			m_name.setText("headjudge_scoring_input_trick_based_overall", true);
			m_order.empty();
			m_scoreBase.empty();
			m_scoreJudge.empty();
			m_scoreTotal.empty();
		}
		else
		{
			__item = _object as BSEventMgtHeatRunTrick;
			// The index is shown one-based, so a trick at index 0 displays "#1".
			m_order.setText("#" + (__item.getIndex() + 1), false);
			// Criteria rows show their trick id text as is and no base score; real tricks show the
			// looked-up trick name and the base score.
			if(__item.isCriteria())
			{
				m_name.setText(__item.getTrickId(), false);
				m_scoreBase.empty();
			}
			else
			{
				m_name.setText(BSApp.GetTrickName(__item.getTrickId()), false);
				m_scoreBase.setText(__item.getScoreBase().ToString(), false);
			}
			m_scoreJudge.empty();
			m_scoreTotal.empty();
		}
	}

	public void initSlider(bool _canEdit, int _maxValue, Action<float> _callback)
	{
		m_slider.gameObject.SetActive(_canEdit);
		m_slider.minValue = 0;
		m_slider.maxValue = _maxValue;
		__sliderCallback = _callback;
	}

	public void onSliderChanged(float _value)
	{
		if(!__manualChange && __sliderCallback != null)
		{
			__sliderCallback(_value);
		}
	}

	public void refreshOverall(int _score)
	{
		// Zero or negative scores show "--", for example 0 gives "--" and 12 gives "12"; the
		// status turns green only for a positive score.
		string scoreStr = _score > 0 ? _score.ToString() : "--";
		m_scoreTotal.setText(scoreStr, false);
		refreshStatus(_score > 0);
	}

	public void refreshScores(int _judgeIndex)
	{
		int scoreJudge = __item.getScoreJudge(_judgeIndex);
		if(!__item.isCriteria())
		{
			string scoreJudgeStr = scoreJudge > 0 ? scoreJudge.ToString() : "--";
			m_scoreJudge.setText(scoreJudgeStr, false);
		}
		// The flag is raised only for this assignment, so any onSliderChanged call it triggers
		// skips the callback and the stored score is not echoed back.
		__manualChange = true;
		m_slider.value = scoreJudge;
		__manualChange = false;

		int scoreTotal = __item.getScoreTotal(_judgeIndex);
		string scoreTotalStr = scoreTotal > 0 ? scoreTotal.ToString() : "--";
		m_scoreTotal.setText(scoreTotalStr, false);
	}

	public void refreshStatus(bool _ok)
	{
		string colorName = _ok ? "raceflag_green" : "jersey_red";
		m_status.setColor(colorName);
		// Trick rows colour their judge score cell, while the overall row (no item) colours its
		// total cell.
		if(__item != null)
		{
			m_scoreJudge.setStyle(colorName);
		}
		else
		{
			m_scoreTotal.setStyle(colorName);
		}
	}

	public override BSObject getItem()
	{
		return __item;
	}

	public BSEventMgtHeatRunTrick getTrick()
	{
		return getItem() as BSEventMgtHeatRunTrick;
	}
}
