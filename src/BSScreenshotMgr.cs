using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Renders the printable sheets to PNG files. The sheets (BSScreenshotScreen) are children of
/// this component, hidden until one is rendered: it is filled, then each page is shown and what
/// the camera renders of it, at the sheet's size, is saved.
/// </summary>
public class BSScreenshotMgr : MonoBehaviour
{
    public static BSScreenshotMgr Instance;

    protected void Awake()
    {
        Instance = this;
    }

    /// <summary>
    /// Renders the sheet with this id and answers the files written: the destination itself for
    /// a one-page sheet, else "&lt;destination name&gt;_&lt;page&gt;.png" for pages 1 to N. The
    /// answer is false with no files when the sheet is missing or has nothing to show. With
    /// _hideAfter the sheet is hidden again once captured.
    /// </summary>
    public static void RenderScreen(string _id, Dictionary<string, object> _params, string _destination, Action<bool, List<string>> _callback, bool _hideAfter)
    {
        BSScreenshotScreen screen = (Instance != null) ? Instance.findScreen(_id) : null;
        if (screen == null)
        {
            Debug.LogError("[BSScreenshotMgr] Can't find screenshot screen: " + _id);
            ISEventProcessor.QueueEvent(_callback, false, new List<string>());
            return;
        }
        screen.gameObject.SetActive(true);
        screen.renderContent(_params, (int _nbPages) =>
        {
            Instance.StartCoroutine(Instance.capturePages(screen, _nbPages, _destination, _callback, _hideAfter));
        });
    }

    protected BSScreenshotScreen findScreen(string _id)
    {
        BSScreenshotScreen[] screens = GetComponentsInChildren<BSScreenshotScreen>(true);
        for (int i = 0; i < screens.Length; i++)
        {
            if (screens[i].getId() == _id)
            {
                return screens[i];
            }
        }
        return null;
    }

    protected IEnumerator capturePages(BSScreenshotScreen _screen, int _nbPages, string _destination, Action<bool, List<string>> _callback, bool _hideAfter)
    {
        List<string> files = new List<string>();
        string basePath = _destination.EndsWith(".png") ? _destination.Substring(0, _destination.Length - 4) : _destination;
        bool ok = _nbPages > 0;
        for (int page = 0; page < _nbPages && ok; page++)
        {
            _screen.scrollToPage(page);
            // The page is laid out during the next frame before it is captured.
            yield return null;
            string file = (_nbPages == 1) ? _destination : basePath + "_" + (page + 1) + ".png";
            ok = capture(_screen, file);
            if (ok)
            {
                files.Add(file);
            }
        }
        if (_hideAfter)
        {
            _screen.gameObject.SetActive(false);
        }
        _callback(ok, files);
    }

    protected bool capture(BSScreenshotScreen _screen, string _file)
    {
        RectTransform rt = _screen.GetComponent<RectTransform>();
        int width = (rt != null && rt.rect.width > 0) ? Mathf.RoundToInt(rt.rect.width) : Screen.width;
        int height = (rt != null && rt.rect.height > 0) ? Mathf.RoundToInt(rt.rect.height) : Screen.height;
        Texture2D image = new Texture2D(width, height);
        image.ReadPixels(new Rect(0, 0, width, height), 0, 0);
        image.Apply();
        return ISUtils.ByteArrayToFile(_file, image.EncodeToPNG(), true);
    }
}
