/*
 * A plain separator row whose only content is a label, translated by default. It carries no data
 * item, so setItem is empty and getItem returns null. The three prefab names select different
 * layouts that all use this one component.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_separatorLabel:BSListItem
{
	//--------------------------
	// CONSTANTS
	//--------------------------
	public const string PREFAB_NAME = "list_separator_label";
	public const string PREFAB_NAME_TXT = "list_separator_txt";
	/// <summary>
	/// Prefab used for an empty-list placeholder row, which reuses the same label-only behaviour.
	/// </summary>
	public const string PREFAB_NAME_NO_CONTENT = "list_no_content";

	//--------------------------
	// PUBLIC MEMBERS
	//--------------------------
	public BSText m_label;

	//--------------------------
	// METHODS
	//--------------------------
	public void setLabel(string _trCode, bool _translate = true)
	{
		m_label.setText(_trCode, _translate);
	}
		
	//--------------------------
	// GETTERS / SETTERS
	//--------------------------
	public override void setItem<T> (T _object){}
	public override BSObject getItem()
	{
		return null;
	}
}
