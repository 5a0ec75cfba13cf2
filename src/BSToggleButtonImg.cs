using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Button that notifies when it has been selected.
/// </summary>
public class BSToggleButtonImg: BSToggleButton {
    /// <summary>Image to display image loaded from S3.</summary>
    public BSImg m_img;

    //--------------------------------------------------------------------------
    /// <summary>Exclude the image from color switching.</summary>
    protected override void Awake() {
        base.Awake();

        // Mark internal elements to avoid color switching.
        __toAvoid.Add("img");
    }

    /// <summary>
    /// Load an image from S3 and asign it to the img instance.
    /// </summary>
    public void loadFromS3(string _id, BSImg.S3Entity _entity= BSImg.S3Entity.user) {
        if (m_img != null) {
            // The other flags are passed as given to BSImg.loadFromS3 with the profile image type.
            m_img.loadFromS3(_id, BSImg.S3Image.profile, _entity, null, false, true, false, true);
        }
    }
}
