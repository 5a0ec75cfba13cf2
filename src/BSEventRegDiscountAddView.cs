using UnityEngine;
using UnityEngine.UI;

//----------------------------------------------------------------
public class BSEventRegDiscountAddView : BSAppScreenPageFormView
{
	//----------------------------------------------------------------
	public BSEventRegDiscountAddView()
	{
	} // BSEventRegDiscountAddView


} // BSEventRegDiscountAddView
