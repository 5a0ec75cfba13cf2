/*
 * Shows a court picker for a requested location type and holds one selected area and point. It
 * restores an earlier choice from an "area_x_y" string, and reports area, x and y to the callback
 * on save. With m_autoSave on, a user tap saves after 0.25 s, and __isSaving blocks further clicks
 * until onBtnSave runs.
 */
using UnityEngine;
using System;

public class BSPlayBuilder_locationSelector : MonoBehaviour
{
	public GameObject m_btnReset;
	public GameObject m_btnValidate;
	public BSText m_title;
	public BSCourtLocatorMgr m_courtMgr;

    public bool m_autoSave = true;
    protected Action<string, int, int> __callback;
	protected string __selectedArea = "";
	protected int __selectedX = -1;
	protected int __selectedY = -1;
	protected bool __isSaving = false;

    public void setCallback(Action<string, int, int> _callback)
    {
        __callback = _callback;
    }

    public void show(bool _show, BSSports.CourtLocation _courtType = BSSports.CourtLocation.empty, string _areaInfo = "")
    {
        gameObject.SetActive(_show);
		if (_show)
		{
			m_title.setText("common_court_location_" + _courtType.ToString());
			// If the court type cannot be selected, the selection is cleared instead of restored.
			if (m_courtMgr.selectCourt(_courtType))
			{
				m_courtMgr.setClickCallback(onAreaClicked);
				onAreaClicked(_areaInfo);
			} else
				onAreaClicked("");
		}
	}
	
    public void onAreaClicked(string _areaInfo)
    {
		if (__isSaving)
			return;
		string areaCode = "";
		int x = -1;
		int y = -1;
		if (!ISString.IsEmpty(_areaInfo))
		{
			string[] token = _areaInfo.Split('_');
			// Any string not made of exactly three underscore-separated parts becomes an empty
			// selection; "A_3_5" gives area "A" at (3, 5).
			if (token.Length == 3)
			{
				areaCode = token[0];
				x = ISString.ParseInt(token[1]);
				y = ISString.ParseInt(token[2]);
			}
		}
		onAreaClicked(areaCode, x, y, false);
	}

	public void onAreaClicked(string _areaCode, int _x, int _y, bool _autoClick)
	{
		if (__isSaving)
			return;
        __selectedArea = _areaCode;
		__selectedX = _x;
		__selectedY = _y;
		
        // Reset and Validate appear only while an area is selected, and a point is drawn only when
        // both coordinates are non-negative.
        m_btnReset.SetActive(!ISString.IsEmpty(_areaCode));
		m_btnValidate.SetActive(!ISString.IsEmpty(_areaCode));
		m_courtMgr.selectArea(_areaCode);
        m_courtMgr.removeAllPoints();
		if (_x >= 0 && _y >= 0)
			m_courtMgr.addPoint(_x, _y);

        // Restores and resets pass false, so only real clicks trigger an auto-save.
        if(m_autoSave && _autoClick)
        {
            launchAutoSave();
        }
    }

    protected void launchAutoSave()
    {
        __isSaving = true;
        ISUIController.WaitSeconds(0.25f, onBtnSave);
    }

	public void onBtnReset()
	{
		onAreaClicked("", -1, -1, false);
	}

	public void onBtnSave()
	{
        __isSaving = false;
        if (__callback != null)
            __callback(__selectedArea, __selectedX, __selectedY);
    }
}
