/*
 * Form view for the division template add screen, adding no members.
 */
using UnityEngine;

public class BSOrgTplDivisionAddView : BSAppScreenPageFormView
{

}
