/*
 * Form screen of the launcher. On open it rebuilds a crew member from the cached judge type, index
 * and name and binds it to the view. On apply it caches the member's type, index and a freshly
 * built name, then asks the UI to open that crew member's scene.
 */
using System.Collections.Generic;
using UnityEngine.SceneManagement;

public class BSLauncherController : BSAdminAppScreenPageFormCtrl
{
    public BSLauncherController(BSApp _app, BSAppUI _uiCtrl) : base(_app, _uiCtrl) { }

    public override string getScreenCode()
    {
        return BSLauncherAppUI.SCREEN_NAME_PAGE_LAUNCHER;
    }

    protected override void openRaw(Dictionary<string, object> _params = null, bool _fromReload = false)
    {
        initHeaders("");

        getView().showScreen();

        int _type =getApp().cache_getJudgeType();
        int _index = getApp().cache_getJudgeIndex();
        string _name = getApp().cache_getJudgeName();

        // The cached values only seed the form; this item is what the view is bound to.
        __item = new BSCrewMember(_type, _index, _name);
        getView().initForObject(__item, true);

        __app.onScreenOpened(getScreenCode());
    }

    protected override void applyChanges(Dictionary<string, string> _values)
    {
        int _type = (__item as BSCrewMember).getType();
        int _index = (__item as BSCrewMember).getIndex();
        // The name is rebuilt from type and index rather than read from the cache, so the cached
        // name follows the chosen pair.
        string _name = BSCrewMember.BuildName(_type, _index);

        getApp().cache_setJudgeType(_type);
        getApp().cache_setJudgeIndex(_index);
        getApp().cache_setJudgeName(_name);

        (getUICtrl() as BSLauncherAppUI).openCrewMemberScene(_type, _index, _name);
    }
}
