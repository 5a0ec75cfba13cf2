/*
 * Shows a help question's localized text, or the item's default text when Localize returns the key
 * itself. The row is identified by the question code, or by an empty string before setItem.
 */
using UnityEngine;

public class BSListItem_helpQuestion : BSListItem
{
	public const string PREFAB_NAME = "list_help_question";

	//Info ...
	public BSText m_label;

	//Info ...
	protected BSAppDataHelpQuestion __item;

	public override void setItem<T>(T _object)
	{
		__item = _object as BSAppDataHelpQuestion;

		//Texts
		string key = __item.getQuestionKey();
		string descr = ISLocalization.Localize(key);
		if(descr == key)
			descr = __item.getQuestionDefault();
		m_label.setText(descr);
		
		//Extras
		showBtnVisibility();
	}

	//Implements BSListItem
	public override BSObject getItem(){ return null; }
	public override string getId()
	{
		if(__item!=null)
			return __item.getCode();
		return "";
	}
}
