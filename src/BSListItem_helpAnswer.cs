/*
 * Shows a help answer. The label gets the localized answer, or the item's default text when
 * Localize returns the key unchanged. The more-info object is shown only when the item has a URL.
 * updateSize then sets the row height from the label, the link and a fixed margin.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_helpAnswer : BSListItem
{
	public const string PREFAB_NAME = "list_help_answer";
	/// <summary>
	/// Added to the label and link heights in updateSize. For example, a label of 100 with the link
	/// hidden gives 152.
	/// </summary>
	protected const float MARGIN = 42f + 10f;

	//Info
	public BSText m_label;
	public GameObject m_moreInfo;
	
	//Info ...
	protected BSAppDataHelpQuestion __item;

	public override void setItem<T>(T _object)
	{
		__item = _object as BSAppDataHelpQuestion;

		//Texts
		string key = __item.getAnswerKey();
		string descr = ISLocalization.Localize(key);
		if(descr == key)
			descr = __item.getAnswerDefault();
		m_label.setText(descr);

		//Link (can be undefined)
		string url = __item.getURL();
		m_moreInfo.SetActive(!string.IsNullOrEmpty(url));
	}

	//When parent refresh size, update yours too!!! (automatic ... not sure it is working)
	public void updateSize()
	{
		// Rebuilds the label's layout first, so rect.height below reflects the new text rather
		// than the old size.
		LayoutRebuilder.ForceRebuildLayoutImmediate(m_label.GetComponent<RectTransform>());

		float labelH = m_label.GetComponent<RectTransform>().rect.height;
		float moreInfoH = m_moreInfo.activeSelf ? m_moreInfo.GetComponent<RectTransform>().rect.height : 0f;

		float total = labelH + moreInfoH + MARGIN;
		
		GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, total);
	}

	public string getQuestionId()
	{
		if(__item!=null)
			return __item.getCode();
		return "";
	}
	
	//Implements BSListItem
	public override BSObject getItem(){ return null; }

	//Callbacks -------------------------------------------------------
	public void onBtnMoreDetailsClicked()
	{
		BSApp.Instance.openHelpQuestionLink(__item);
	}
}
