/*
 * Keeps a yes/no value as "1" or "0", shown by two buttons: both buttons receive the same value
 * through setSelected, and onBtnYes and onBtnNo set it.
 */
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------
public class BSFormField_toggleBtn : BSFormField
{
	/// <summary>
	/// Starts at "1" until a value is set.
	/// </summary>
	protected              string         __value = "1";
	public                 BSToggleButton m_btnYes;
	public                 BSToggleButton m_btnNo;

	//-----------------------------------------------
	public override string getValue()
	{
		return __value;
	}

	//-----------------------------------------------
	public override void setValue(string _value)
	{
		// Null or empty becomes "0"; any other string is stored as given.
		if (string.IsNullOrEmpty(_value))
		{
			_value = "0";
		}

		__value = _value;
		m_btnYes.setSelected(__value);
		m_btnNo.setSelected(__value);
	}

	//-----------------------------------------------
	public override void initContent(string _value = "")
	{
		base.initContent(_value);

		setValue(_value);
	}

	//-----------------------------------------------
	public void onBtnYes()
	{
		setValue("1");
	}

	//-----------------------------------------------
	public void onBtnNo()
	{
		setValue("0");
	}
}
