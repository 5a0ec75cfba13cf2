/*
 * Form view for the heat draw template add screen, adding no members.
 */
using UnityEngine;

public class BSOrgTplHeatDrawAddView : BSAppScreenPageFormView
{

}
