/*
 * Form view for adding or editing a user, with no members of its own.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSUserAddView:BSAppScreenPageFormView
{
}
