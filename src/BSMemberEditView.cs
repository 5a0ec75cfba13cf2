/*
 * Adds the user status block to the member edit list and forwards clicks on its profile image to
 * the controller.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSMemberEditView : BSAppScreenPageListView {
    
    public BSMemberEditView() : base() {
    }

    protected BSMemberEditController getCtrl() {
        return __ctrl as BSMemberEditController;
    }

    public void addDiv_userStatus(BSUser _item) {
        // If the created item is not a BSDivItem_userStatus, no click handler is attached.
        BSDivItem_userStatus cmp = addDivItem(_item, "div_user_status") as BSDivItem_userStatus;
        if (cmp != null) {
			cmp.setImgProfileCallback(() => {
                onProfileClicked();
			});
        }
    }

    public void onProfileClicked() {
        getCtrl().onProfileClicked();
    }
}
