/// <summary>
/// Base GFX page view that exposes its UI controller cast to the GFX type.
/// </summary>
public abstract class BSAppGFXPageView : ISUIScreenView
{
    public BSAppGFXPageCtrl getCtrl()
    {
        return null;
    }
    public BSGFXAppUI getUICtrl()
    {
        return __uiCtrl as BSGFXAppUI;
    }
}
