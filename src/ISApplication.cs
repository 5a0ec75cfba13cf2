/*
 * Serves as the abstract base of an application: it creates and connects the config, analytics,
 * plugin manager, localization and stylesheet, and routes deep-link actions. setUIController must
 * come before init, because loading config builds its paths from the UI controller's directory and
 * file names. init runs in this order: config manager, third-party hook, analytics, plugin
 * manager, subclass plugins, config with localization and stylesheet, and then XML application
 * data, which is handed only to plugins already registered. Deep links arrive as strings such as
 * "action=p1=p2=p3", are split into four fields, and are handed to the subclass's
 * executeDeepLinkAction.
 */
using System.Collections.Generic;
using System.Xml;
using UnityEngine;

public abstract class ISApplication {

    protected ISPluginMgr __pluginMgr;
    /// <summary>
    /// Not created here. addPlugin registers a plugin's user data only once this is set.
    /// </summary>
    protected ISApplicationUser __user;
    protected ISAppConfigMgr __config;
    protected ISAnalyticsMgr __analytics;

    protected string __deepLinkAction;
    protected string __deepLinkParam1;
    protected string __deepLinkParam2;
    protected string __deepLinkParam3;

    protected ISUIController __uiCtrl;

    protected ISLocalization __localization;
    protected ISStylesheet __stylesheet;

    

    public ISApplication()
    {
        Debug.Log("[ISApplication] creation");
    }

    protected abstract ISAppConfigMgr createConfigMgr();
    protected abstract void initPlugins();

    public abstract void executeDeepLinkAction();

    public abstract void start();

    protected virtual ISAnalyticsMgr createAnalyticsMgr()
    {
        return new ISAnalyticsMgr();
    }

    public virtual void setUIController( ISUIController _uiCtrl )
    {
        __uiCtrl = _uiCtrl;
    }

    //  INIT

    public void init()
    {
        Debug.Log("[ISApplication] init");

        __config = createConfigMgr();
        initThirdPartyTools();

        // Constructing ISAnalyticsMgr also makes it the static ISAnalyticsMgr.Instance.
        __analytics = createAnalyticsMgr();

        __pluginMgr = new ISPluginMgr();
        // Plugins must be registered here, before initApplicationData, because XML data reaches
        // only plugins that are already registered.
        initPlugins();

        initApplicationConfig();
        initApplicationData();
    }

    protected virtual void initThirdPartyTools()
    {
    }

    public virtual void initSettings()
    {
    }

    protected void addPluginToUser(ISPluginInterface _plugin)
    {
    }


    //  APP DATA

    protected virtual void initApplicationConfig()
    {
        string path = createConfigPath(__uiCtrl.m_configFileName);
        __config.readConfig(path, true);

        // false skips the UI reload during init; the language used is the one readConfig just
        // chose.
        loadLocalization(false);
        loadStylesheet();
    }

    protected void initApplicationData()
    {
        string path = createConfigPath("application_data");
        Debug.Log("[ISApplication] initApplicationData from "+path);

		// The path has no file extension. If the file is missing, the error is logged and the
		// plugins get no data.
		TextAsset txt = Resources.Load(path, typeof(TextAsset)) as TextAsset;
		if( txt == null )
		{
            Debug.LogError("[ISApplication] Can't load application data file: " + path);
			return;
		}

		XmlDocument doc = new XmlDocument();
		// With the resolver set to null, no external resources are fetched while parsing.
		doc.XmlResolver = null;
		doc.LoadXml(txt.text);

        __pluginMgr.loadDataFromXML(doc);
    }


    //  DEEP LINK

    public void executeDeepLinkActionFromString( string _action )
    {
        Debug.Log("[ISApplication.executeDeepLinkActionFromString] Action = "+_action);
        // The fields are cleared first, so parameters missing from the new string end up ""
        // instead of keeping older values.
        resetDeepLinkAction();

        if( _action == "" )
        {
            Debug.LogWarning("[executeDeepLinkActionFromString] action is empty");
            return;
        }

        // Example: "open=item=42" gives action "open", param1 "item", param2 "42" and param3 "".
        // Segments after the fourth are ignored.
        string[] split = _action.Split('=');
        if( split.Length >= 1 ) __deepLinkAction = split[0];
        if( split.Length >= 2 ) __deepLinkParam1 = split[1];
        if( split.Length >= 3 ) __deepLinkParam2 = split[2];
        if( split.Length >= 4 ) __deepLinkParam3 = split[3];

        Debug.Log("[ISApplication.executeDeepLinkActionFromString] "
                    +"Action="+__deepLinkAction
                    +", param1="+__deepLinkParam1
                    +", param2="+__deepLinkParam2
                    +", param3="+__deepLinkParam3
                    );

        executeDeepLinkAction();
    }

    /// <summary>
    /// Stores the action without running it; all four fields are overwritten.
    /// </summary>
    public void setDeepLinkAction(string _action, string _param1="", string _param2="", string _param3="")
    {
        __deepLinkAction = _action;
        __deepLinkParam1 = _param1;
        __deepLinkParam2 = _param2;
        __deepLinkParam3 = _param3;
    }

    protected void resetDeepLinkAction()
    {
        __deepLinkAction = "";
        __deepLinkParam1 = "";
        __deepLinkParam2 = "";
        __deepLinkParam3 = "";
    }

    //  CUSTOMIZATION

    public void overrideApplicationData(Dictionary<string, Dictionary<string, string> > _data)
    {
        Debug.Log("[ISApplication] overrideApplicationData with "+_data.Count+" elements");
        __pluginMgr.overrideApplicationData(_data);
    }

    protected virtual void overrideApplicationData(Dictionary<string, JSONObject> _data)
    {
        Debug.Log("[ISApplication] overrideApplicationData with "+_data.Count+" elements");
        __pluginMgr.overrideApplicationData(_data);
    }


    protected ISPluginInterface addPlugin( ISPluginInterface _plugin )
    {
        // The manager returns the already registered plugin when the name is taken, so the result
        // can differ from the argument, and that result is what the user gets.
        _plugin = __pluginMgr.addPlugin(_plugin);

        if( __user != null
            && _plugin != null
            )
        {
            __user.addPlugin(_plugin.getShortName(), _plugin.getUser());
        }

        return _plugin;
    }


    //  LANGUAGES / TR

    public List<string> getAvailableLanguages()
    {
        return __config.getAvailableLanguages();
    }

    protected virtual string createConfigPath( string _filePath )
    {
        // Plain concatenation with no separator added, so directory "config/" and "tr/en-us" give
        // "config/tr/en-us".
        return __uiCtrl.m_configDirectory + _filePath;
    }


    protected void loadStylesheet()
    {
        __stylesheet = new ISStylesheet();

        string path = createConfigPath(__uiCtrl.m_stylesheetFileName);
        __stylesheet.load(path , true);
    }

    protected void loadLocalization(bool _reloadUI = true)
    {
        if( __localization == null )
            __localization = new ISLocalization();

        string lang = getSelectedLanguage();

        string path = createConfigPath("tr/" + lang);
        __localization.load(path, true);

        if( _reloadUI )
            __uiCtrl.reloadUILocalization();
    }

    public void changeLanguage(string _code)
    {
        // Selecting the current language again returns early, which avoids reloading the
        // translations.
        if( getSelectedLanguage() == _code )
            return;
            

        // Config is updated first because loadLocalization reads the language back through
        // getSelectedLanguage.
        __config.setLang(_code );

        __uiCtrl.setSelectedLanguage(_code);

        loadLocalization();
    }

    public string getSelectedLanguage()
    {
        return __config.getLang();
    }

    public virtual void onScreenOpened( string _screen, string _itemId="" )
    {
        __analytics.trackPage(_screen, _itemId);
    }
}
