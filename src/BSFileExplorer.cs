/*
 * Opens native dialogs for picking folders, files and save paths, and loads images into a
 * Texture2D. Each dialog turns backslashes into forward slashes and calls the file browser
 * synchronously. It then invokes the callback before returning, reporting success when the
 * returned path is not empty. OpenImage uses the desktop file dialog and remembers the chosen
 * folder in the app cache. On Android and iOS it goes through gallery permission checks instead
 * and delivers the texture through ISEventProcessor.
 */
using UnityEngine;
using Crosstales;
using System.IO;
using UnityEngine.UI;

public class BSFileExplorer
{
    public static void OpenFolderWindow(string _path, bool _showFiles, System.Action<bool, string> _callback)
    {
        // Converts a Windows-style path such as one using "\" separators to forward slashes before
        // the browser sees it.
        _path = _path.Replace("\\", "/");

        string path = Crosstales.FB.FileBrowser.OpenSingleFolder("", _path);
        bool ok = path.IsEmpty() == false;
        _callback(ok, path);
        
    }
    
    public static void OpenFileWindow(string _path, System.Action<bool, string> _callback, string[] _extensions = null)
    {
        _path = _path.Replace("\\", "/");

        string path = Crosstales.FB.FileBrowser.OpenSingleFile("", _path, _extensions);
        bool ok = path.IsEmpty() == false;
        _callback(ok, path);
        
    }

    
    public static void SaveFileWindow(string _path, string _name, System.Action<bool, string> _callback, string[] _extensions = null)
    {
        _path = _path.Replace("\\", "/");

        string path = Crosstales.FB.FileBrowser.SaveFile("", _path, _name, _extensions);
        bool ok = path.IsEmpty() == false;
        _callback(ok, path);
        
    }

    
    /// <summary>
    /// _max is only used on the mobile path, where it is passed to the gallery calls.
    /// </summary>
    public static void OpenImage(System.Action<Texture2D> _callback, int _max = -1)
    {
        if (ISUnityUtils.IsAndroid() || ISUnityUtils.IsIOS())
        {
            OpenImageFromMobile(_callback, _max);
            return;
        }

        OpenFileWindow(BSApp.Instance.cache_getFileImgPath(), (ok, filePath) => {
            Texture2D texture = null;
            if(ok)
            {
                // Removes the file name to keep its folder, so "C:/pics/a.png" becomes "C:/pics/",
                // which is cached as the start folder for the next dialog.
                string path = filePath.Replace(Path.GetFileName(filePath), "");
                BSApp.Instance.cache_setFileImgPath(path);
                texture = ISUnityUtils.ReadImage(filePath, false);
            }
            // A cancelled dialog or a failed read both reach the callback with null.
            _callback(texture);
        }, new string[] { "jpg", "png", "JPG", "PNG" });
    }
    

    protected static void OpenImageFromMobile(System.Action<Texture2D> _callback, int _max = -1)
     {
        var permission = NativeGallery.CheckPermission();
        
        Debug.LogError("Permission is: "+permission);
        // When permission is Granted, the picker opens directly. ShouldAsk asks first and opens
        // the picker only on confirmation. Any other answer offers to open the settings, and both
        // refusal paths queue null to the callback.
        if(permission == NativeGallery.Permission.Granted)
        {
            OpenImageFromMobile_raw(_callback, _max);
            return;
        }
        else if(permission == NativeGallery.Permission.ShouldAsk)
        {
            BSAppUI.GetInstance().popupQuestion("common_photogallery_popup_title", "common_photogallery_popup_ask_access", (ok) => {
                
                if(ok)
                    OpenImageFromMobile_raw(_callback, _max);
                else
                    ISEventProcessor.QueueEvent<Texture2D>(_callback, null);
                
            });
            return;
        }
        else 
        {
            BSAppUI.GetInstance().popupQuestion("common_photogallery_popup_title", "common_photogallery_popup_denied", (ok) => {
                
                if(ok)
                    NativeGallery.OpenSettings();
                
                ISEventProcessor.QueueEvent<Texture2D>(_callback, null);
                
            });
        
        }
        
    }

    protected static void OpenImageFromMobile_raw(System.Action<Texture2D> _callback, int _max = -1)
    {
        
        
        var permission = NativeGallery.GetImageFromGallery((path) =>
        {
            Debug.Log("Image path: " + path);
            Texture2D texture = null;
            if (path != null)
            {
                // Create Texture from selected image
                texture = NativeGallery.LoadImageAtPath(path, _max);
                if (texture == null)
                {
                    Debug.Log("Couldn't load texture from " + path);
                }
            }

            // The result is queued through ISEventProcessor rather than called directly, and it is
            // null when nothing was chosen or the image failed to load.
            ISEventProcessor.QueueEvent<Texture2D>(_callback, texture);
            
        }, ISLocalization.Localize("common_photogallery_choose_image"), "image/*", _max);        
        
        
        Debug.Log("Permission result: " + permission);
    }
    
}
