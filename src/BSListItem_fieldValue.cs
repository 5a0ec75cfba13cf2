/*
 * Row showing a label, translated unless told otherwise, and an untranslated value; it holds no
 * item, so getItem returns null.
 */
using UnityEngine;

public class BSListItem_fieldValue : BSListItem
{
	public const string PREFAB_NAME = "list_field_value";

	public BSText m_label;
	public BSText m_value;

	public void setLabel(string _trCode, string _value, bool _translate = true)
	{
		m_label.setText(_trCode, _translate);
		m_value.setText(_value, false);
	}

	public override void setItem<T>(T _object)
	{
	}
	public override BSObject getItem()
	{
		return null;
	}
}
