/*
 * Date field built from three ISDropdown lists for year, month and day, read and written as
 * "yyyy-MM-dd 00:00:00". init picks the year range from the descriptor's m_maxValue. setValue
 * slices the string at fixed positions. getValue joins the three dropdown values and maps both an
 * untouched zero date and "0001-01-01" to "0000-00-00 00:00:00". The calendar button opens a date
 * popup seeded from the current value.
 */
using System;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public class BSFormField_date : BSFormField
{
	public ISDropdown m_year;
	public ISDropdown m_month;
	public ISDropdown m_day;

	protected string __initValue = "";
	protected bool __isInitNull;

	//--------------------------------------------------------------------------

	public override void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		base.init(_field, _isStepByStep);

		// Define Year boundaries
		int nbYearsOlderPerDefault = 60;
		int nbYearsYoungerPerDefault = 10;
		int year = System.DateTime.Now.Year;

		// m_maxValue works as a mode here, and mode 2 is the only one that adds empty entries to
		// all three lists.
		bool addEmptyDate = _field.m_maxValue == 2;

		if (_field.m_maxValue == 1)
		{
			// Calendar Year
			m_year.initOptionsForDateYears(nbYearsYoungerPerDefault, year, false, false, false);
		}
		// From Jan1stCurYear to 60YearsBefore
		else if (_field.m_maxValue == -1 || _field.m_maxValue == 2)
		{
			m_year.initOptionsForDateYears(nbYearsOlderPerDefault, year - nbYearsOlderPerDefault, true, false, addEmptyDate);
		}
		else
		{
			// From (60-10Years)ToCurYear to 60YearsBefore
			m_year.initOptionsForDateYears(nbYearsOlderPerDefault + nbYearsYoungerPerDefault, year - nbYearsOlderPerDefault, true, false, false);
		}

		m_month.initOptionsForDateMonths(addEmptyDate);
		m_day.initOptionsForDateDays(addEmptyDate);
	}

	protected string getValueFromList()
	{
		return m_year.getValue() + "-" + m_month.getValue() + "-" + m_day.getValue() + " 00:00:00";
	}

	public override string getValue()
	{
		string value = getValueFromList();
		// If a zero date was loaded and the selection is unchanged, the zero date is returned
		// instead of what the dropdowns show for it.
		if (__isInitNull && value == __initValue)
			value = "0000-00-00 00:00:00";

		if (value == "0001-01-01 00:00:00")
			value = "0000-00-00 00:00:00";
		return value;
	}

	public override void setValue(string _value)
	{
		if (!string.IsNullOrEmpty(_value))
		{
			// Records a zero-date input, and __initValue below captures what the dropdowns then
			// display so getValue can tell whether it changed.
			__isInitNull = _value.StartsWith("0000-00-00");

			// Parsing year-month-day during setting.
			// The values will be checked during validation.
			string year = _value.Substring(0, 4);
			string month = _value.Substring(5, 2);
			string day = _value.Substring(8, 2);
			m_year.setValue(year);
			m_month.setValue(month);
			m_day.setValue(day);

			if (__isInitNull)
				__initValue = getValueFromList();
		}
	}

	//--------------------------------------------------------------------------

	public override void initStyle()
	{
		base.initStyle();
	}

	public override void initContent(string _value = "")
	{
		base.initContent(_value);
		setValue(_value);
	}

	//--------------------------------------------------------------------------

	public override void setFocusOn()
	{
	}

	public void onBtnCalendar()
	{
		BSAppUI.GetInstance().popupInputDate
		(
			"common_form_popup_input_date_title",
			__fieldDescriptor.m_trTitle,
			ISString.ParseDate(getValue(), System.DateTime.Today),
			(bool _ok, string _newDate) =>
			{
				if (_ok)
				{
					setValue(_newDate);
				}
			}
		);
	}
}
