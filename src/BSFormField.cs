/*
 * Base MonoBehaviour for one form field, with each subclass supplying getValue and setValue. Awake
 * runs initUI, which calls initStyle then initContent, so the style and title text are applied
 * before any descriptor arrives. Later, init copies the code, editability and title key from a
 * BSDataFieldDescriptor and pushes the descriptor value through setValue. validate checks getValue
 * with BSFormValidator and shows any error code in m_error. Change notifications go through
 * callOnFieldChanged, which hands the registered callback to ISEventProcessor.QueueEvent instead
 * of invoking it directly.
 */
using System;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.EventSystems;
using UnityEngine.UI;

public abstract class BSFormField : MonoBehaviour
{
	public enum Type
	{
		none			= 0,
		ObjectId		= 1,
		Name			= 2,
		ShortName		= 3,
		Description		= 4,
		StandardText	= 5,
		Email			= 6,
		Url				= 7,
		SocialMediaHandle = 8,
		Password		= 9,
		Date			= 10,
		DateTime		= 11,
		Int				= 12,
		Float			= 13,
		RunScore		= 14,
		UniqueColors	= 15,
		UniqueColorsMulti = 16,
		ListText		= 17,
		ListOrganizer	= 18,
		ListSpot		= 19,
		ListCountry		= 20,
		ListTitle		= 21,
		ListTitleDescription = 22,
		ListBgImg		= 23,
		RoundOutputRank = 24,
		RoundOutputRange = 25,
	};

	public string m_code;
	public string m_trTitle;
	public GameObject m_btnHelp;	// [optional]
	public BSText m_title;		// [optional]
	public BSText m_error;		// [optional]
	public bool m_isEditable = true;
	public float m_preferredHeight = -1f;

	/// <summary>
	/// Set only by init; isInit reports whether it is non-null, and validate still works without
	/// it.
	/// </summary>
	protected BSDataFieldDescriptor __fieldDescriptor;
	protected Action __onFieldChanged;

	//--------------------------------------------------------------------------

	public void setOnChangedCallback(Action _callback)
	{
		__onFieldChanged = _callback;
	}

	/// <summary>
	/// The title key gets the "_sbs" suffix only in step-by-step mode and only when that localized
	/// key exists, so "form_name" becomes "form_name_sbs" only if both hold. setValue runs last, so
	/// overrides that read their own state in setValue must prepare it before calling base.init.
	/// </summary>
	public virtual void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		__fieldDescriptor = _field;
		m_code = _field.m_code;
		m_isEditable = _field.m_isEditable;

		string tr = _field.m_trTitle;
		if (_isStepByStep && ISLocalization.HasKey(tr + "_sbs"))
			tr += "_sbs";
		m_trTitle = tr;

		// Value.
		setValue(_field.m_value);
	}

	protected void callOnFieldChanged()
	{
		// Fields without a registered callback skip the notification.
		if (__onFieldChanged != null)
			ISEventProcessor.QueueEvent(__onFieldChanged);
	}

	public virtual bool isMultiValues()
	{
		return false;
	}

	public virtual List<string> getMultiValuesCodes()
	{
		return new List<string>();
	}

	public abstract string getValue();
	public virtual string getValue(string _code) { return getValue(); }

	public abstract void setValue(string _value);

	public virtual void initStyle()
	{
		if (m_title != null)
			m_title.m_isUnderline = false;

		if (m_error != null)
		{
			m_error.setStyle("txt_error");
			m_error.m_upperCase = false;
			m_error.m_isUnderline = false;
		}
	}

	public void setText(string _text, bool _translate = true)
	{
		m_trTitle = _text;

		if (m_title != null)
			m_title.setText(m_trTitle, true);

		if (m_btnHelp != null)
		{
			// The help button shows only when the help key, the title plus "_sbs", is localized;
			// this is the same suffix init may already have appended.
			bool haveHelpTxt = ISLocalization.HasKey(getHelpTr());
			m_btnHelp.SetActive(haveHelpTxt);
		}
	}

	protected string getHelpTr() { return m_trTitle + "_sbs"; }

	public virtual void initContent(string _value = "")
	{
		setText(m_trTitle, true);
		resetError();
	}

	public void onBtnShowHelp()
	{
		BSAppUI.GetInstance().popupInformation("common_popup_help_title", getHelpTr(), null, "", true);
	}

	public void initUI()
	{
		initStyle();
		initContent("");
	}

	protected void Awake()
	{
		initUI();
	}

	public void resetError()
	{
		if (m_error != null)
			m_error.setText("", false);
	}

	public void setError(string _trCode)
	{
		if (m_error != null)
			m_error.setText(_trCode, true);
	}

	public virtual bool validate()
	{
		string value = getValue();
		// Without a descriptor the value is validated as required, because isOption falls back to
		// false.
		bool isOption = __fieldDescriptor != null ? __fieldDescriptor.m_isOption : false;
		string error = BSFormValidator.Validate(__fieldDescriptor, value, isOption);
		// An empty string means the value passed; anything else is a localization code shown
		// through setError.
		if (error != "")
		{
			setError(error);
			return false;
		}
		return true;
	}

	public bool isInit()
	{
		return __fieldDescriptor != null;
	}

	//--------------------------------------------------------------------------

	public virtual void setFocusOn()
	{
	}
}
