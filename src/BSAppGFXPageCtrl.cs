/// <summary>
/// Base for GFX page controllers. It gives subclasses the inherited app, UI controller and view
/// cast to their GFX types, or null when the cast fails.
/// </summary>
public abstract class BSAppGFXPageCtrl : ISUIScreenController
{
    public BSAppGFXPageCtrl(BSGFXApp _app, BSGFXAppUI _uiCtrl)
        : base(_app, _uiCtrl)
    {
    }

    protected BSGFXApp getApp()
    {
        return __app as BSGFXApp;
    }
    protected BSGFXAppUI getUICtrl()
    {
        return __uiCtrl as BSGFXAppUI;
    }
    protected BSAppGFXPageView getView()
    {
        return __view as BSAppGFXPageView;
    }
}
