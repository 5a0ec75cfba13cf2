/*
 * Address field built on the dropdown list view that searches addresses as the user types. Search
 * text is sent to ISGoogleGeocoding, and each returned address dictionary becomes one list option
 * keyed by its index. The selected value is that index as text, and getValue(code) reads a
 * component such as "lat" or "postal_code" from the matching dictionary. User typing is debounced
 * by DT_SEARCH seconds, while the search triggered from init runs at once.
 */
using System;
using System.Collections.Generic;

public class BSFormField_address : BSFormField_dropdownListView
{
	protected const float DT_SEARCH = 1f;

	protected string __searchValue = "";
	/// <summary>
	/// True only while init writes the descriptor value into the search input, so the search it
	/// triggers runs immediately instead of after the delay.
	/// </summary>
	protected bool __searchInternal;
	protected List<Dictionary<string, string>> __addresses = new List<Dictionary<string, string>>();

	//--------------------------------------------------------------------------

	public override void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		base.init(_field, _isStepByStep);
		__searchInternal = true;
		m_searchInput.setValue(_field.m_value, false);
		__searchInternal = false;
	}

	public override void onSearchValueChanged(string _value)
	{
		// Each change cancels the pending search, so only the last edit within one second sends a
		// request; empty text cancels without searching.
		CancelInvoke("launchSearch");
		__searchValue = _value;
		if (!ISString.IsEmpty(__searchValue))
		{
			if (__searchInternal)
				launchSearch();
			else
				Invoke("launchSearch", DT_SEARCH);
		}
	}

	public override bool isMultiValues()
	{
		return true;
	}

	public override List<string> getMultiValuesCodes()
	{
		List<string> codes = new List<string>();
		codes.Add("value");
		codes.Add("country");
		codes.Add("country_code");
		codes.Add("aal1");
		codes.Add("aal2");
		codes.Add("lat");
		codes.Add("lng");
		codes.Add("locality");
		codes.Add("postal_code");
		codes.Add("street_number");
		codes.Add("route");

		return codes;
	}

	public override string getValue(string _code)
	{
		// The selection is the option key, meaning the address index as text; an index outside
		// __addresses or a missing component gives an empty string.
		int index = ISString.ParseInt(getValue(), 0);
		string value = "";
		if (index >= 0 && index < __addresses.Count && __addresses[index].ContainsKey(_code))
		{
			value = __addresses[index][_code];
		}

		return value;
	}

	public void launchSearch()
	{
		BSApp.Instance.startLoading();
		// Each response replaces both the address list and the options, then clears the selection
		// and stops the loading indicator started above.
		ISGoogleGeocoding.GetAddress(__searchValue, (List<Dictionary<string, string>> _addresses) =>
		{
			if (__fieldDescriptor == null)
				__fieldDescriptor = new BSDataFieldDescriptor();

			__addresses = _addresses;

			// Init options
			__fieldDescriptor.m_options = new Dictionary<string, string>();
			for (int i = 0; i < _addresses.Count; i++)
				__fieldDescriptor.m_options.Add(i.ToString(), _addresses[i]["value"]);
			loadList(__fieldDescriptor.m_options, Type.ListTitle);

			// Default value
			setValue("");

			BSApp.Instance.stopLoading();
		});
	}
}
