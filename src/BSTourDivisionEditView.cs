/*
 * Reuses the division add form unchanged, paired with the edit controller and model.
 */
using UnityEngine;

[RequireComponent(typeof(BSTourDivisionEditController), typeof(BSTourDivisionEditModel))]
public class BSTourDivisionEditView : BSDivisionAddView
{

}
