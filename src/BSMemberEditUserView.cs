/*
 * Declares no members, so it behaves exactly as its form view base class.
 */
using UnityEngine;

public class BSMemberEditUserView : BSAppScreenPageFormView
{
}
