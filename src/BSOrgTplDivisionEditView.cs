/*
 * Form view for the division template edit screen, adding no members.
 */
using UnityEngine;

public class BSOrgTplDivisionEditView : BSAppScreenPageFormView
{

}
