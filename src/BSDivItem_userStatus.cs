/*
 * Shows a user's profile image and verification status, and forwards clicks on the profile image
 * to an optional callback. Nothing past the base content is drawn when the item is not a BSUser.
 */
using UnityEngine;
using UnityEngine.UI;
using System;

public class BSDivItem_userStatus : BSDivItem_entityInfo {

    public const string PREFAB_NAME = "div_user_status";

    public BSImg m_profileImg;
    public BSText m_status;

    protected Action __profileCallback;

    public BSUser getItem() {
        return __item as BSUser;
    }

    protected override void initContent() {
        base.initContent();

        BSUser _user = getItem();
        if (_user == null) {
            return;
        }

        // Is this an user claimed by another user?
        if (m_profileImg != null) {
            m_profileImg.loadFromS3(_user.getId(), BSImg.S3Image.profile, BSImg.S3Entity.user, null, false);
        }

        // User status
        if (m_status != null) {
            // mustVerify true shows "not verified". Otherwise isVerified picks "claimed" or "not
            // claimed".
            string _userStatus = "member_edit_user_status_not_verified";
            if (!_user.mustVerify()) {
                _userStatus = (_user.isVerified()) ? "member_edit_user_status_claimed" : "member_edit_user_status_not_claimed";
            }
            m_status.setText(_userStatus, true);
        }
    }

    public void onImgProfileClicked () {
        // With no callback set, a click is ignored.
        if (__profileCallback != null) {
            __profileCallback();
        }
    }

    public void setImgProfileCallback(Action _callback) {
        __profileCallback = _callback;
    }

}
