/*
 * Reuses the add-division form view without changes.
 */
using UnityEngine;

public class BSDivisionEditView : BSDivisionAddView
{
}
