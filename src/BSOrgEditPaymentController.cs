/*
 * Organization edit screen that opens on the payment configuration form page by default.
 */
using UnityEngine;

public class BSOrgEditPaymentController : BSOrgEditController
{
	public BSOrgEditPaymentController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) {}
	
	public override string getScreenCode() 
	{
		return "page_org_edit_payment";
	}

	protected override string getDefaultPage()
	{
		return "form_page_org_payment_config";
	}


}
