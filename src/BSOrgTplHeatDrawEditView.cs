/*
 * Form view for the heat draw template edit screen, adding no members.
 */
using UnityEngine;

public class BSOrgTplHeatDrawEditView : BSAppScreenPageFormView
{

}
