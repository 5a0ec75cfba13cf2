/*
 * Loads screen images from local asset paths, either an entity's asset by id or a named file in
 * the custom folder. The custom loader hides its object, logs an error and returns false when the
 * file is missing, so callers can report the failure.
 */
using UnityEngine;

public class BSGfxImg : BSImg
{
    public void loadImageFromGFX(string _id, S3Entity _entity = S3Entity.user, S3Image _type = S3Image.profile)
    {
        string path = BSGfxDataModel.GetLocalPathToAsset(_id, _entity, _type);
        loadImage(path, false, true, false);
    }

    public bool loadImageFromGFXCustom(string _name)
    {
        string pathImg = BSGfxDataModel.GetLocalPathToImg("custom/" + _name);

        if (ISUtils.FileExists(pathImg))
        {
            gameObject.SetActive(true);
            loadImage(pathImg, false, false, true);
            return true;
        }
        else
        {
            gameObject.SetActive(false);
            Debug.LogError("Image '" + pathImg + "' doesn't exist!");
            return false;
        }
    }
}
