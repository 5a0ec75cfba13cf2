/*
 * Shows a descriptor's options as a list of toggle rows and keeps the selected option keys as one
 * comma-separated string. init picks single or multi selection and builds rows through
 * buildBtnList. buildBtnList filters options by the search text and hands them to loadList, which
 * clears the layout and calls one row builder per list type. Each row's click goes to
 * onBtnClicked, which updates the value through setValue; setValue drops unknown keys, then
 * refreshSelectedItem marks the matching rows. __items holds only the rows of the latest build and
 * is the list refreshSelectedItem walks, so onSearchValueChanged refreshes right after rebuilding.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

//-----------------------------------------------
public class BSFormField_dropdownListView : BSFormField
{
	/// <summary>
	/// Rows of the latest build, in option order; only rows of the expected toggle type, or rows
	/// for spots that were found, are added, and these are the only rows refreshSelectedItem marks.
	/// </summary>
	protected              List<BSListItem>      __items       = new List<BSListItem>();
	/// <summary>
	/// Selected option keys joined by commas, e.g. "fr,es"; in single selection it holds one key.
	/// </summary>
	protected              string                __value       = "";
	
	/// <summary>
	/// True when the descriptor's m_maxValue is -9999; clicks then toggle keys in and out of the
	/// value instead of replacing it.
	/// </summary>
	protected              bool                  __isMultiSelection;
	public ISUIVerticalLayout m_layout;
	public ISInputText m_searchInput;

	/// <summary>
	/// Called after every row click with the clicked key, not with the resulting value.
	/// </summary>
	protected System.Action<string> __callbackClicked;
	/// <summary>
	/// When set, refreshSelectedItem clears every row's selection whatever __value holds; the value
	/// itself is kept.
	/// </summary>
	protected bool __deactivateSelection;
	
	//-----------------------------------------------
	public override void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		__isMultiSelection = (_field.m_maxValue == -9999);

		buildBtnList(_field.m_options, _field.m_validationType);

		base.init(_field, _isStepByStep);
	}

	//-----------------------------------------------
	public void setDeactivateSelection(bool _deactivate)
	{
		// Takes effect on the next refreshSelectedItem, e.g. after setValue or a search change.
		__deactivateSelection = _deactivate;
	}

	//-----------------------------------------------
	public void setCallbackClicked(System.Action<string> _callback)
	{
		__callbackClicked = _callback;
	}

	//-----------------------------------------------
	protected virtual void buildBtnList(Dictionary<string, string> _options, BSFormField.Type _type)
	{
		// Filtering comes first, so only options matching the search text get rows.
		_options = filterOptions(_options);
		loadList(_options, _type);
	}

	//-----------------------------------------------
	protected void loadList(Dictionary<string, string> _options, BSFormField.Type _type)
	{
		// Emptying the layout and __items makes each build replace the previous rows rather than
		// add to them.
		m_layout.emptyLayout(true);

		__items.Clear();

		// The descriptor's validation type picks the row kind; any type without a case gets title
		// rows.
		switch (_type)
		{
			case BSFormField.Type.ListOrganizer:   { buildBtnList_organizer(_options);        break; }
			case BSFormField.Type.ListCountry:     { buildBtnList_country(_options);          break; }
			case BSFormField.Type.ListSpot:        { buildBtnList_spot(_options);             break; }
			case BSFormField.Type.ListTitleDescription: { buildBtnList_titleDescription(_options);  break; }
			case BSFormField.Type.ListBgImg:	   { buildBtnList_bgImg(_options);		      break; }
			default:			                   { buildBtnList_title(_options);            break; }
		}
	}

	//-----------------------------------------------
	protected virtual Dictionary<string, string> filterOptions(Dictionary<string, string> _options)
	{
		// Null options become an empty map, so the builders get no rows instead of failing.
		if (_options == null)
		{
			return new Dictionary<string, string> ();
		}
		if (m_searchInput == null)
		{
			return _options;
		}
		// Matching is a case-insensitive substring test on the displayed value, not the key: the
		// search "an" keeps {fr: France} and drops {es: Spain}.
		string text = m_searchInput.getValue().ToLower();
		if (string.IsNullOrEmpty(text))
		{
			return _options;
		}

		Dictionary<string, string> options = new Dictionary<string, string> ();
		foreach( KeyValuePair<string, string> entry in _options )
		{
			if (entry.Value.ToLower().Contains(text))
			{
				options.Add(entry.Key, entry.Value);
			}
		}
		return options;
	}

	//-----------------------------------------------
	protected void buildBtnList_country(Dictionary<string, string> _options)
	{
		if (_options == null)
		{
			return;
		}

		foreach( KeyValuePair<string, string> entry in _options )
		{
			// No item is passed, so addListItem skips setItem and the row is filled through
			// setContent instead.
			BSListItem item = addListItem<BSObject>(null, BSFormListCountryToggle.PREFAB_NAME, ISUIController.PrefabType.Forms);
			if (item != null)
			{
				// A prefab whose BSListItem is not a country toggle gets no content, no listener
				// and no tracking.
				BSFormListCountryToggle btn = item as BSFormListCountryToggle;
				if (btn != null)
				{
					// Copied into a local so each listener captures its own key.
					string optionId = entry.Key;
					btn.setContent(optionId, entry.Value);
					item.onClick.AddListener(delegate { onBtnClicked(optionId); });
					__items.Add(item);
				}
			}
		}
	}

	//-----------------------------------------------
	protected void buildBtnList_organizer(Dictionary<string, string> _options)
	{
		if (_options == null)
		{
			return;
		}

		foreach( KeyValuePair<string, string> entry in _options )
		{
			BSListItem item = addListItem<BSObject>(null, BSFormListOrganizerToggle.PREFAB_NAME, ISUIController.PrefabType.Forms);
			if (item != null)
			{
				BSFormListOrganizerToggle btn = item as BSFormListOrganizerToggle;
				if (btn != null)
				{
					string optionId = entry.Key;
					btn.setContent(optionId, entry.Value);
					item.onClick.AddListener(delegate { onBtnClicked(optionId); });
					__items.Add(item);
				}
			}
		}
	}

	//-----------------------------------------------
	protected void buildBtnList_spot(Dictionary<string, string> _options)
	{
		if (_options == null)
		{
			return;
		}

		foreach( KeyValuePair<string, string> entry in _options )
		{
			string spotId = entry.Key;
			// Keys here are spot ids resolved through BSApp; a key with no spot gets no row, and
			// the display value is not used.
			ISSurfAtlasSpot spot = BSApp.Instance.spot_getFromPlugin(spotId);
			if (spot != null)
			{
				// The spot object goes to setItem, which fills the row.
				BSListItem item = addListItem(spot, "list_item_spot", ISUIController.PrefabType.ListItem);
				if (item != null)
				{
					item.onClick.AddListener(delegate { onBtnClicked(spotId); });
					__items.Add(item);
				}
			}
		}
	}

	//-----------------------------------------------
	protected void buildBtnList_titleDescription(Dictionary<string, string> _options)
	{
		if (_options == null)
		{
			return;
		}

		foreach( KeyValuePair<string, string> entry in _options )
		{
			BSListItem item = addListItem<BSObject>(null, BSFormListTitleDescriptionToggle.PREFAB_NAME, ISUIController.PrefabType.Forms);
			if (item != null)
			{
				BSFormListTitleDescriptionToggle btn = item as BSFormListTitleDescriptionToggle;
				if (btn != null)
				{
					string optionId = entry.Key;
					btn.setId(optionId);
					// The value is used as the title code and, with "_todo" appended, as the
					// description code; setContent translates both by default.
					btn.setContent(entry.Value, entry.Value + "_todo");
					item.onClick.AddListener(delegate { onBtnClicked(optionId); });
					__items.Add(item);
				}
			}
		}
	}

	//-----------------------------------------------
	protected void buildBtnList_title(Dictionary<string, string> _options)
	{
		if (_options == null)
		{
			return;
		}

		foreach( KeyValuePair<string, string> entry in _options )
		{
			BSListItem item = addListItem<BSObject>(null, BSFormListTitleToggle.PREFAB_NAME, ISUIController.PrefabType.Forms);
			if (item != null)
			{
				BSFormListTitleToggle btn = item as BSFormListTitleToggle;
				if (btn != null)
				{
					string optionId = entry.Key;
					btn.setId(optionId);
					// The value is passed as a title code and is translated by default.
					btn.setContent(entry.Value);
					item.onClick.AddListener(delegate { onBtnClicked(optionId); });
					__items.Add(item);
				}
			}
		}
	}

	//-----------------------------------------------
	protected void buildBtnList_bgImg(Dictionary<string, string> _options)
	{
		if (_options == null)
		{
			return;
		}

		foreach( KeyValuePair<string, string> entry in _options )
		{
			BSListItem item = addListItem<BSObject>(null, BSFormListBgImgToggle.PREFAB_NAME, ISUIController.PrefabType.Forms);
			if (item != null)
			{
				BSFormListBgImgToggle btn = item as BSFormListBgImgToggle;
				if (btn != null)
				{
					string optionId = entry.Key;
					btn.setId(optionId);
					// The value serves both as the translated title and as the image name under
					// images/forms/.
					btn.setContent(entry.Value);
					item.onClick.AddListener(delegate { onBtnClicked(optionId); });
					__items.Add(item);
				}
			}
		}
	}

	//-----------------------------------------------
	protected BSListItem addListItem<T>(T _item, string _prefab, ISUIController.PrefabType _type = ISUIController.PrefabType.ListItem)
	{
		// Returns null when there is no layout, when the prefab can't be created or when it lacks
		// a BSListItem; every builder checks for null and skips that option.
		if (m_layout == null)
		{
			return null;
		}

		GameObject newItemGo = ISUIController.Instance.createGameObject(_prefab, _type, m_layout.gameObject, -1, true);;
		if (newItemGo == null)
		{
			return null;
		}

		BSListItem listItem = newItemGo.GetComponent<BSListItem>();
		if (listItem == null)
		{
			return null;
		}

		// Null items, as the form toggle builders pass, leave setItem uncalled.
		if (_item != null)
		{
			listItem.setItem(_item);
		}

		m_layout.addItem(newItemGo, true, ISUIListItem.Type.item);

		return listItem;
	}

	//-----------------------------------------------
	public override string getValue()
	{
		return __value;
	}

	//-----------------------------------------------
	public override void setValue(string _value)
	{
		// Without a descriptor the incoming value is ignored, and the rows are only re-marked from
		// the current __value.
		if (__fieldDescriptor == null)
		{
			refreshSelectedItem();
			return;
		}

		// Keeps only keys that exist in the options, in the given order: with options {fr, es},
		// "fr,xx,es" becomes "fr,es".
		if (__fieldDescriptor.m_options != null && ISString.IsEmpty(_value) == false)
		{
			List<string> codes = deserialize(_value);
			List<string> codesFound = new List<string>();

			for (int i = 0; i < codes.Count; i++)
			{
				if (__fieldDescriptor.m_options.ContainsKey(codes[i]))
				{
					codesFound.Add(codes[i]);
				}
			}

			_value = serialize(codesFound);
		}

		// An empty input, or one whose surviving keys serialize to empty, falls back to what
		// ISUtils.GetAt yields for index 0 of the options, with "" as its default; so in multi
		// selection, unchecking the last key selects that fallback.
		if (ISString.IsEmpty(_value))
		{
			_value = ISUtils.GetAt(__fieldDescriptor.m_options, 0, "");
		}

		__value = _value;
		refreshSelectedItem();
	}

	//-----------------------------------------------
	protected List<string> deserialize(string _value)
	{
		return ISString.DeserializeList(_value, ',');
	}
	
	//-----------------------------------------------
	protected string serialize(List<string> _values)
	{
		return ISString.Serialize(_values, ",");
	}

	//-----------------------------------------------
	protected void refreshSelectedItem(bool _makeVisible = true)
	{
		if (__deactivateSelection)
		{
			for (int i = 0; i < __items.Count; i++)
			{
				__items[i].setSelected("");
			}
			return;
		}

		// Each row whose id is among the value's keys is marked with that id; the others get an
		// empty id, which clears them.
		List<string> optionIds = deserialize(__value);

		BSListItem firstSelectedItem = null;

		for (int i = 0; i < __items.Count; i++)
		{
			string optionId = __items[i].getId();
			if (optionIds.Contains(optionId))
			{
				__items[i].setSelected(optionId);
				if (firstSelectedItem == null)
				{
					firstSelectedItem = __items[i];
				}
			}
			else
			{
				__items[i].setSelected("");
			}
		}

		// Only the first marked row is scrolled to, and only in single selection.
		if (_makeVisible == true && firstSelectedItem != null && __isMultiSelection == false)
		{
			m_layout.makeItemVisible(firstSelectedItem);
		}
	}

	//-----------------------------------------------
	public void scrollToBottom()
	{
		m_layout.scrollToBottom();
	}

	//-----------------------------------------------
	public override void initContent(string _value = "")
	{
		// Base setup runs first, then setValue normalises the value and marks the rows.
		base.initContent(_value);

		setValue(_value);
	}

	//-----------------------------------------------
	public void onBtnClicked(string _value)
	{
		if (__isMultiSelection)
		{
			// Toggles the key: with __value "fr,es", clicking es gives "fr" and clicking de gives
			// "fr,es,de"; the result still goes through setValue's key check.
			List<string> optionIds = deserialize(__value);

			if (optionIds.Contains(_value))
			{
				optionIds.Remove(_value);
			}
			else
			{
				optionIds.Add(_value);
			}

			string newValue = this.serialize(optionIds);
			setValue(newValue);
		}
		else
		{
			setValue(_value);
		}

		// Runs after the value is updated, with the clicked key.
		if (__callbackClicked != null)
		{
			__callbackClicked(_value);
		}
	}

	//-----------------------------------------------
	public virtual void onSearchValueChanged(string _value)
	{
		// Rebuilds from the descriptor's full option set, so clearing the search brings back every
		// row; passing false to the refresh re-marks the new rows without scrolling the layout.
		if (__fieldDescriptor != null)
		{
			buildBtnList(__fieldDescriptor.m_options, __fieldDescriptor.m_validationType);
			refreshSelectedItem(false);
		}
	}
}
