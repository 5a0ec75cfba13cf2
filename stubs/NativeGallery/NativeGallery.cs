// Stand-in for the NativeGallery plug-in (the phone's photo gallery, used by BSFileExplorer on Android/iOS).
// Plain device stand-in: this machine has no photo gallery, so access is denied and a pick answers no image.
using System;
using System.IO;
using UnityEngine;

public static class NativeGallery
{
    public enum Permission { Denied, Granted, ShouldAsk }

    public static Permission CheckPermission() { return Permission.Denied; }

    public static void OpenSettings() { }

    public static Permission GetImageFromGallery(Action<string> callback, string title, string mime, int maxSize)
    {
        callback(null);
        return Permission.Denied;
    }

    public static Texture2D LoadImageAtPath(string path, int maxSize)
    {
        if (!File.Exists(path)) return null;
        Texture2D tex = new Texture2D(2, 2);
        return tex.LoadImage(File.ReadAllBytes(path)) ? tex : null;
    }
}
