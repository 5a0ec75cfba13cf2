/*
 * Launcher application that skips sign-in on start and opens the launcher screen. It also holds a
 * static key-value store of string parameters, which lives for the whole process rather than on a
 * scene object. Values are written with SetSceneParam and read back with the Get helpers, with
 * integers stored as their decimal text.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;

public class BSLauncherApp : BSAdminApp
{
    /// <summary>
    /// Shared by every caller in the process. Keys use the default case-sensitive ordinal string
    /// comparer, so "Round" and "round" are separate entries.
    /// </summary>
    public static Dictionary<string, string> SceneParams = new Dictionary<string, string>();

    public BSLauncherApp() : base() { }

    protected override ISAppConfigMgr createConfigMgr()
    {
        return new BSOrganizerAppConfig();
    }

    protected BSLauncherAppUI getUICtrl()
    {
        return __uiCtrl as BSLauncherAppUI;
    }

    public override void executeDeepLinkAction() { }

    /// <summary>
    /// Goes straight to the launcher page without starting authentication.
    /// </summary>
    public override void start()
    {
        Debug.Log("[BSLauncherApp] START");

        showHomeAfterLogin();
    }

    protected override void showHomeAfterLogin()
    {
        getUICtrl().openLauncher();

        hideSplashscreen(false);
    }

    public static bool SceneHasParam(string _key)
    {
        return SceneParams.ContainsKey(_key);
    }

    public static string GetSceneParam(string _key, string _default = "")
    {
        if(SceneParams.ContainsKey(_key)) return SceneParams[_key];

        return _default;
    }

    /// <summary>
    /// A missing key returns _default. A present key is always parsed, so _default never replaces a
    /// stored value, even one that does not parse.
    /// </summary>
    public static int GetSceneParamToInt(string _key, int _default = 0)
    {
        if(SceneParams.ContainsKey(_key)) return ISString.ParseInt(SceneParams[_key]);

        return _default;
    }

    /// <summary>
    /// Inserts or overwrites, so repeated calls with the same key keep only the last value.
    /// </summary>
    public static void SetSceneParam(string _key, string _value)
    {
        if(SceneParams.ContainsKey(_key)) SceneParams[_key] = _value;
        else SceneParams.Add(_key, _value);
    }

    /// <summary>
    /// Same insert-or-overwrite for integers: SetSceneParam("round", 3) stores "3", which
    /// GetSceneParamToInt("round") reads back as 3.
    /// </summary>
    public static void SetSceneParam(string _key, int _value)
    {
        if(SceneParams.ContainsKey(_key)) SceneParams[_key] = _value.ToString();
        else SceneParams.Add(_key, _value.ToString());
    }
}
