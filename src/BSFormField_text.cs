/*
 * Wraps an ISInputText as a form field. init copies the placeholder key and the content type from
 * the descriptor, initStyle applies them and the editable flag to the input, and values are read
 * and written straight through the input.
 */
using UnityEngine.UI;

//-----------------------------------------------
public class BSFormField_text : BSFormField
{
	/// <summary>
	/// Placeholder translation key that initContent hands to the input.
	/// </summary>
	public string            m_trTodo;
	public ISInputText       m_input;
	public string            m_styleValue = "form_content";
	public string            m_styleTodo  = "form_content";
	public InputField.ContentType m_contentType;

	/// <summary>
	/// Raised only while setValue writes to the input, so it marks the change as one made by code.
	/// </summary>
	protected bool __manualEdit;

	//-----------------------------------------------
	public override void init(BSDataFieldDescriptor _field, bool _isStepByStep = false)
	{
		m_trTodo = _field.m_trTodo;
		m_contentType = _field.m_contentType;
		
		base.init(_field, _isStepByStep);
	}

	//-----------------------------------------------
	public override string getValue()
	{
		return m_input.getValue();
	}

	//-----------------------------------------------
	public override void setValue(string _value)
	{
		__manualEdit = true;
		m_input.setValue(_value);			
		__manualEdit = false;
	}

	//-----------------------------------------------
	public void setValue(int _value)
	{
		__manualEdit = true;
		m_input.setValue(_value);			
		__manualEdit = false;
	}

	//-----------------------------------------------
	public override void initStyle()
	{
		base.initStyle();

		m_input.initStyle(m_styleValue, m_styleTodo, m_contentType, m_isEditable);
	}

	//-----------------------------------------------
	public override void initContent(string _value = "")
	{
		base.initContent(_value);
	
		m_input.initContent(_value, m_trTodo);
	}

	//-----------------------------------------------
	public override void setFocusOn()
	{
		m_input.setFocusOn();
	}

	//-----------------------------------------------
	public void onValueChanged()
	{

	}
}
