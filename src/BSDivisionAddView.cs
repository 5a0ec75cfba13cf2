/*
 * Form view for the add-division screen, with no behaviour beyond the base form view.
 */
using UnityEngine;

public class BSDivisionAddView : BSAppScreenPageFormView
{
    
}
