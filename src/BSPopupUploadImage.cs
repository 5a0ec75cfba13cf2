/*
 * Lets the user replace an entity's stored image. init shows the current image and the expected
 * size, and onBtnChoose loads a local picture into the scaler. On OK, the final image is uploaded
 * to S3 and the matching cache entries are cleared. The popup then waits WAIT_SECONDS under a
 * processing status before closing and reporting true. __imageLoaded links these steps: without a
 * newly chosen or reset image, OK behaves like cancel and reports false.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSPopupUploadImage : ISPopupModule
{
    /// <summary>
    /// Fixed delay after a successful upload, shown as the processing status, before the popup
    /// closes.
    /// </summary>
    protected const float                       WAIT_SECONDS    = 15f;

    public const string                         PARAM_CALLBACK          = "callback";
    public const string                         PARAM_ID                = "id";
    public const string                         PARAM_TYPE              = "type";
    public const string                         PARAM_ENTITY            = "entity";

    public BSText                               m_info;
    public BSImgScaler                          m_img;

    protected System.Action<bool>               __callback;

    protected string                            __objectId              = "";
    protected BSImg.S3Image                     __type                  = BSImg.S3Image.profile;
    protected BSImg.S3Entity                    __entity                = BSImg.S3Entity.competition;
    /// <summary>
    /// Set by choosing an image or resetting to the default, cleared by init and on every close,
    /// and checked before uploading.
    /// </summary>
    protected bool                              __imageLoaded           = false;

    /// <summary>
    /// Target size for this type and entity, used here only in the info text.
    /// </summary>
    protected int                               __destWidth             = 0;
    protected int                               __destHeight            = 0;

    /**
     * Get the popup name
     * @return The popup name
     */
    public override string getName() { return ""; }

    protected override void init(Dictionary<string, object> _params)
    {
        // The indexers throw if a key is missing, and the enum casts below throw if the value is
        // not of that enum type.
        __callback = _params[PARAM_CALLBACK] as System.Action<bool>;
        __objectId = _params[PARAM_ID] as string;
        __type = (BSImg.S3Image) _params[PARAM_TYPE];
        __entity = (BSImg.S3Entity) _params[PARAM_ENTITY];

        __destWidth = BSImg.GetImageWidth(__type, __entity);
        __destHeight = BSImg.GetImageHeight(__type, __entity);

        // The width goes in through LocalizeAndReplace, and the height replaces a separate "%h"
        // placeholder.
        string info = ISLocalization.LocalizeAndReplace("common_form_popup_upload_img_img_info", __destWidth);
        info = info.Replace("%h", __destHeight.ToString());
        m_info.setText(info, false);

        // display the good image
        __imageLoaded = false;
        // Loading the current image leaves __imageLoaded false, so OK right after opening uploads
        // nothing.
        m_img.loadImage(__objectId, __type, __entity);
    }

    public void onBtnChoose()
    {
        // A null texture leaves both the shown image and the flag unchanged.
        BSFileExplorer.OpenImage((Texture2D _img) =>{
            if (_img != null)
            {
                __imageLoaded = true;
                m_img.replaceFromTexture(_img);
            }
        });
    }

    /**
     * Cancel button tapped/clicked
     */
    public override void onBtnClose()
    {
        callCallback(false);
    }

    /**
     * OK button tapped/clicked
     */
    public void onBtnOk()
    {
        callCallback(true);
    }

    protected void callCallback(bool _ok)
    {
        // Steps run in nested callbacks: the upload status, the upload itself, then on success the
        // processing status, the wait and the close.
        if (_ok && __imageLoaded)
        {
            BSAppUI.GetInstance().startLoading();
            BSAppUI.GetInstance().setLoadingStatus("common_form_popup_upload_img_status_upload", () =>{
                uploadImage((bool _uploadOk) =>{
                    if (_uploadOk)
                    {
                        BSAppUI.GetInstance().setLoadingStatus("common_form_popup_upload_img_status_processing", () =>{
                            ISUIController.WaitSeconds(WAIT_SECONDS, () =>{
                                callCallback_raw(true);
                            });
                        }, true);
                    }
                    else
                    {
                        // On failure the popup stays open with __imageLoaded still set, so
                        // pressing OK again retries the upload.
                        BSAppUI.GetInstance().stopLoading();
                        BSAppUI.GetInstance().popupInformation("common_form_popup_upload_img_title", "common_form_popup_upload_img_upload_error", () =>{
                            // no callback
                        });
                    }
                });
            }, true);
        }
        else
        {
            callCallback_raw(false);
        }
    }

    protected void callCallback_raw(bool _ok)
    {
        // Clearing the flag here means a reopened or reused popup needs a fresh choice before it
        // can upload.
        __imageLoaded = false;
        BSAppUI.GetInstance().stopLoading();
        closePopup();

        if (__callback != null)
        {
            ISEventProcessor.QueueEvent(__callback, _ok);
        }
    }

    protected void uploadImage(System.Action<bool> _callback)
    {
        m_img.getFinalImage((Texture2D _finalImg) =>{
            if (_finalImg != null)
            {
                // Builds images/<entity>/<type>_<id>.jpg; for example, competition, profile and id
                // "42" give images/competition/profile_42.jpg.
                string key = "images/" + __entity.ToString() + "/" + __type.ToString() + "_" + __objectId + ".jpg";
                string bucket = BSAppConfig.GetAWSS3BucketVideoURL();

                ISAWS.Instance.s3_uploadObject(bucket, _finalImg, key, (int _error) =>{
                    // The texture is destroyed two seconds later, whether the upload failed or
                    // succeeded.
                    Destroy(_finalImg, 2f);
                    // An error code of 0 means success; only then are cached entries for this id,
                    // type and entity removed, and their count is only logged.
                    if (_error == 0)
                    {
                        // remove from cache
                        int count = BSImg.CleanCache(__objectId, __type, __entity, false);
                        Debug.Log("We removed " + count + " image(s) from the cache");
                    }
                    _callback(_error == 0);
                }, true);
            }
            else
            {
                Debug.LogError("Error, the final image is empty!!");
                _callback(false);
            }
        });
    }

    /**
     * Close the popup
     */
    protected override void closePopup()
    {
        hide();
    }

    /// <summary>
    /// Setting the flag means OK uploads the default image in place of the stored one.
    /// </summary>
    public void resetToDefaultImg()
    {
        __imageLoaded = true;
        m_img.loadDefault(__type, __entity);
    }
}
