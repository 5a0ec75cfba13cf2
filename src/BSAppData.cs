/*
 * Supplies the plugin's app data (badges, ad placements, news feeds and help questions), read from
 * one XML node and reached by the game through one interface object. BSAppData is the entry point:
 * its factory overrides create a BSAppDataModel and a BSAppDataUser, and each public query casts
 * the stored model and forwards to it. BSAppDataModel.loadDataFromXML must run before any query,
 * because its four dictionaries start null and are only created there. It builds records keyed by
 * code, and it files help questions under every page they list. overrideData later patches records
 * that are already loaded, chosen by a data-set name whose first part gives the kind. Badge levels
 * and values are not in the XML; getBadgesWithValues writes them onto the shared badge objects
 * from a dictionary the caller passes in.
 */
using System;
using System.Collections.Generic;
using System.Linq;
using System.Xml;
using UnityEngine;

///\brief This class is the first interface between the game and the plugin.
///You can add any methods and variables to access them from your game.
public class BSAppData : ISPluginInterface
{
    //MARK: Constants                       ------------------------
	public const string PLUGIN_NAME = "dorreria";
    /// <summary>
    /// getName returns the long name above and getShortName returns this one.
    /// </summary>
    public const string PLUGIN_SHORT_NAME = "bs";

    /// Crew roles an app module runs as; the values are the judging network's client types.
    public enum ModuleType
    {
        /// <summary>
        /// Each member takes its number from a BSJudgingNetworkClient constant, so casting between
        /// this enum and those client type codes keeps the same values.
        /// </summary>
        JudgeManual = BSJudgingNetworkClient.TYPE_JUDGE,
        CommentatorPlayByPlay = BSJudgingNetworkClient.TYPE_PBP,
        Priority = BSJudgingNetworkClient.TYPE_PRIORITY,
        Gfx = BSJudgingNetworkClient.TYPE_GFX,
        CommentatorBeach = BSJudgingNetworkClient.TYPE_BEACH_COMMENTATOR,
        ReplayRecorderStation = BSJudgingNetworkClient.TYPE_REPLAY_RECORDER,
        ReplayRecorder = BSJudgingNetworkClient.TYPE_REPLAY_CTRL,
        PriorityDisplay = BSJudgingNetworkClient.TYPE_PRIORITY_LED,
        ReplayViewer = BSJudgingNetworkClient.TYPE_REPLAY_VIEWER,
        Livestreaming = BSJudgingNetworkClient.TYPE_LIVE_STREAMING
    }
    
    //MARK: Constructor                     ------------------------
    public BSAppData(){
        Debug.Log("[BSAppData] creation");
	}
    
    //MARK: Local getters
    protected BSAppDataModel getModel() { return __model as BSAppDataModel; } // The data object controlled by this plugin interface
    
    //MARK: Getters                         ------------------------
    public override string getName() { return PLUGIN_NAME; }
	public override string getShortName() { return PLUGIN_SHORT_NAME; }
    
    //MARK: Factory (override)
    protected override void createModel() { __model = new BSAppDataModel(); }
    /// <summary>
    /// The user object receives this interface instance and passes it on to its base class
    /// constructor.
    /// </summary>
    protected override void createUser() { __user = new BSAppDataUser(this); }

    //MARK: Public
    // Badges
    public BSAppDataBadge getBadge(string _id) { 
        // Returns null when no badge has that code. Like every query below, it throws a
        // NullReferenceException if the model has not loaded XML yet, since the model's
        // dictionaries are still null.
        return getModel().getBadge(_id);
    }
    // Ads
    public BSAppDataAdPlacement getAd(string _id) { 
        return getModel().getAd(_id);
    }
    // Badges
    public Dictionary<string, BSAppDataBadge> getBadges() { 
        // Returns the model's own dictionary, not a copy, so any change the caller makes alters
        // the loaded data.
        return getModel().getBadges();
    }
    /// <summary>
    /// Writes the given levels and values onto the shared badge objects before returning them; the
    /// model method describes the key names it looks up.
    /// </summary>
    public List<BSAppDataBadge> getBadgesWithValues(Dictionary<string, int> _values) { 
        return getModel().getBadgesWithValues(_values);
    }
    // Feeds
    public List<string> getAllNewsFeed() { 
        // Lists feed codes only; fetch each feed object with getNewsFeed.
        return getModel().getAllNewsFeed();
    }    
    public BSAppDataNewsFeed getNewsFeed(string _id) { 
        return getModel().getNewsFeed(_id);
    }
    // Help
    public bool hasQuestionsForPage(string _page) { 
        // Pages whose list exists but is empty count as having no questions.
        return getModel().hasQuestionsForPage(_page);
    }
    public List<BSAppDataHelpQuestion> getQuestionsForPage(string _page) { 
        return getModel().getQuestionsForPage(_page);
    }
}

/// <summary>
/// One ad placement from an "ad" node: a code, a frequency, a template and a placement id for each
/// mobile platform, one of which getPlacementId picks at run time.
/// </summary>
public class BSAppDataAdPlacement
{
    //MARK: Attributes                      ------------------------
    protected string __code;
    /// <summary>
    /// Stays 0 after the empty constructor until loadDataFromXML or overrideData sets it.
    /// </summary>
    protected int __frequency = 0;
    protected string __placementIdIOS; 
    protected string __placementIdAndroid;
    protected string __template;
    
    //MARK: Constructors                    ------------------------
    public BSAppDataAdPlacement(){
    }
    
    /// <summary>
    /// The argument order puts both platform ids before the template, which differs from the field
    /// order.
    /// </summary>
    public BSAppDataAdPlacement(string _code, int _frequency, string _ios, string _android, string _template){
        __code = _code;
        __frequency = _frequency;
        __placementIdIOS = _ios;
        __placementIdAndroid = _android;
        __template = _template;
    }
    
    public void loadDataFromXML(XmlNode _node){
        // All five attributes are read without a check. A missing attribute makes the indexer
        // return null and reading Value throw, so every ad node needs all five.
        __code = _node.Attributes["code"].Value;
        __frequency = ISString.ParseInt(_node.Attributes["frequency"].Value);
        __template = _node.Attributes["template"].Value;
        __placementIdIOS = _node.Attributes["id_ios"].Value;
        __placementIdAndroid = _node.Attributes["id_android"].Value;
    }
    
    public void overrideData(Dictionary<string, string> _attributes){
        // Only the four keys below are applied, each on its own; the code cannot be overridden,
        // and unknown keys are ignored without a message.
        foreach (KeyValuePair<string, string> element in _attributes)
        {
            switch(element.Key){
                case "frequency":     __frequency = ISString.ParseInt(element.Value);         break;
                case "template":      __template = element.Value;                             break;
                case "id_ios":        __placementIdIOS = element.Value;                       break;
                case "id_android":    __placementIdAndroid = element.Value;                   break;
            }
        }
    }
    
    //MARK: ToString
    public override string ToString(){
        return "Ad Placement '"+__code+"': frequency=" + __frequency + " with template = " + __template;
    }
    
    //MARK: Getters                         ------------------------
    public string getCode(){ return __code; }
    
    public int getFrequency(){ return __frequency; }
    
    public string getTemplate(){ return __template; }
    
    /// <summary>
    /// On Android this returns the Android id and on iPhone the iOS id; any other platform, such as
    /// the editor or a desktop build, falls back to the Android id.
    /// </summary>
    public string getPlacementId(){
        if(Application.platform == RuntimePlatform.Android){
            return __placementIdAndroid;
        }
        if(Application.platform == RuntimePlatform.IPhonePlayer){
            return __placementIdIOS;
        }
        // Defaulting to Android 
        return __placementIdAndroid;
    }
}

/// <summary>
/// A badge whose thresholds grow linearly with its level. Its code, increment and display format
/// come from XML, while its current level and value are run-time state that the model sets.
/// </summary>
public class BSAppDataBadge
{
    //MARK: Attributes                      ------------------------
    protected string __code;
    protected int __increment = 0;
    protected BSDataLog.DataTypeFormat __format;
    
    // Local values
    protected int __value = 0;
    /// <summary>
    /// Level and value both start at 0 and change only through setLevelAndValue.
    /// </summary>
    protected int __level = 0;
    
    //MARK: Constructor                     ------------------------
    public BSAppDataBadge(){
    }
    
    public void loadDataFromXML(XmlNode _node){
        // The code, increment and format attributes must all be present, because each Value is
        // read without a null check.
        __code = _node.Attributes["code"].Value;
        __increment = ISString.ParseInt(_node.Attributes["increment"].Value, 1);
        __format = BSDataLog.StringToDataTypeFormat(_node.Attributes["format"].Value);
    }
    
    public void overrideData(Dictionary<string, string> _attributes){
        foreach (KeyValuePair<string, string> element in _attributes)
        {
            switch(element.Key){
                // Only increment and format can be overridden; the code and the run-time level and
                // value are kept.
                case "increment":   __increment = ISString.ParseInt(element.Value, 1); break;
                case "format":      __format = BSDataLog.StringToDataTypeFormat(element.Value); break;
            }
        }
    }
    
    //MARK: ToString
    public override string ToString(){
        return "Badge '"+__code+"': increment=" + __increment;
    }
    
    // MARK: Getters         ------------------------
    public string getCode(){ return __code; }
    
    /// <summary>
    /// The model's getBadgesWithValues calls this for every badge on each call, so earlier values
    /// are always overwritten.
    /// </summary>
    public void setLevelAndValue(int _level, int _value){
        __level = _level;
        __value = _value;
    }
    
    public int getIncrement(){ return __increment; }
    
    public int getValue(){ return __value; }
    
    public int getLevel(){ return __level; }
    
    public int getThresholdForLevel(int _level){
        // Example: with an increment of 5, level 3 needs 15. Level 0 always gives 0.
        return _level * __increment;
    }

    public BSDataLog.DataTypeFormat getFormat(){ return __format; }
    
    //MARK: Compare
    public int CompareTo(BSAppDataBadge _bItem) {
        
        // Against null, this badge compares as greater and returns 1.
        if (_bItem == null) {
            return 1;
        }

        int thisLevel = getLevel();
        int bItemLevel = _bItem.getLevel();

        // The operands are reversed so that an ascending sort puts higher levels first. Example:
        // this badge at level 4 against one at level 2 gives 2.CompareTo(4) = -1, so this badge
        // comes first; equal levels give 0.
        return bItemLevel.CompareTo(thisLevel);
    }
}

/// <summary>
/// One help entry: localisation keys with default texts for the question and the answer, a url, a
/// category, a sort order and the list of pages it appears on.
/// </summary>
public class BSAppDataHelpQuestion : ISPluginObject
{
    //MARK: Attributes                      ------------------------
    protected string __code;
    protected string __questionKey;
    protected string __questionDefault;
    protected string __answerKey;
    protected string __answerDefault;
    protected string __url;
    protected string __category;
    protected int __order = 0;
    /// <summary>
    /// loadDataFromXML replaces this list with the deserialized one, and the model files the
    /// question once under each page in it.
    /// </summary>
    protected List<string> __pages = new List<string>();
    
    //MARK: Constructor                     ------------------------
    public BSAppDataHelpQuestion(){
    }
    
    public void loadDataFromXML(XmlNode _node){
        __code = _node.Attributes["code"].Value; // Always present
        // The remaining attributes are also read without checks, so each question node needs all
        // of them.
        __questionKey = _node.Attributes["question_key"].Value;
        __questionDefault = _node.Attributes["question_default"].Value;
        __answerKey = _node.Attributes["answer_key"].Value;
        __answerDefault = _node.Attributes["answer_default"].Value;
        __url = _node.Attributes["url"].Value;
        __category = _node.Attributes["category"].Value;
        __order = ISString.ParseInt(_node.Attributes["order"].Value);
        __pages = ISString.DeserializeList(_node.Attributes["pages"].Value);
    }
    
    /// <summary>
    /// Only the url can be overridden; all other keys are ignored.
    /// </summary>
    public void overrideData(Dictionary<string, string> _attributes){
        foreach (KeyValuePair<string, string> element in _attributes)
        {
            switch(element.Key){
                case "url":      __url = element.Value; break;
            }
        }
    }
    
    //MARK: ToString
    public override string ToString(){
        return "Help question '"+__code+"': question="+__questionDefault+" => "+__answerDefault;
    }
    
    // MARK: Getters         ------------------------
    public string getCode(){ return __code; }
    
    public List<string> getPages(){ return __pages; }
    
    public string getCategory(){ return __category; }
    
    public string getQuestionKey(){ return __questionKey; }
    
    public string getQuestionDefault(){ return __questionDefault; }
    
    public string getAnswerKey(){ return __answerKey; }
    
    public string getAnswerDefault(){ return __answerDefault; }
    
    public string getURL(){ return __url; }
    
    public int getOrder(){ return __order; }
    
    // Accessor
    public static Dictionary<string, List<BSAppDataHelpQuestion>> GetCategories(List<BSAppDataHelpQuestion> _questions){
        
        // Re-organize Questions into Categories
        Dictionary<string, List<BSAppDataHelpQuestion>> categories = new Dictionary<string, List<BSAppDataHelpQuestion>>();
        // Groups questions by category, creating a list the first time a category appears; each
        // list keeps the input order until the sort below.
        for(int i=0; i<_questions.Count; i++) {
            string categoryId = _questions[i].getCategory();
            if(!categories.ContainsKey(categoryId)){
                categories.Add(categoryId, new List<BSAppDataHelpQuestion>());
            }
            categories[categoryId].Add(_questions[i]);
        }
        
        // Sort the questions in each category by the defined order
        foreach (KeyValuePair<string, List<BSAppDataHelpQuestion>> element in categories)
        {
            // Sorts by order, lowest first. Example: orders 3, 1, 2 become 1, 2, 3. List.Sort is
            // not stable, so questions with equal orders may swap places.
            element.Value.Sort((a, b) => a.getOrder().CompareTo(b.getOrder()));
        }
        
        return categories;
    }
}

/// <summary>
/// Holds every loaded record keyed by its code, plus help questions keyed by page id. All four
/// dictionaries stay null until loadDataFromXML runs.
/// </summary>
public class BSAppDataModel : ISPluginModelInterface
{
    //MARK: Attributes                      ------------------------
    protected Dictionary<string, BSAppDataBadge> __badges = null;
    protected Dictionary<string, BSAppDataAdPlacement> __ads = null;
    protected Dictionary<string, BSAppDataNewsFeed> __news = null;
    /// <summary>
    /// A question naming several pages appears in the list of each one, and a question with no
    /// pages is not stored at all.
    /// </summary>
    protected Dictionary<string, List<BSAppDataHelpQuestion>> __questions = null;
    
    //MARK: Constructor                     ------------------------
    public BSAppDataModel(){
        Debug.Log("[BSAppDataModel] creation");
    }
    
    //MARK: Data Model                      ------------------------
    public override void loadDataFromXML(XmlNode _node){
        Debug.Log("[BSAppDataModel] loadDataFromXML");

        // Init
        __badges = new Dictionary<string, BSAppDataBadge>();
        // Reloading replaces all four dictionaries, which drops earlier records along with any
        // overrides applied to them.
        __ads = new Dictionary<string, BSAppDataAdPlacement>();
        __news = new Dictionary<string, BSAppDataNewsFeed>();
        __questions = new Dictionary<string, List<BSAppDataHelpQuestion>>();
        
        // Loop through all data
        for (int i = 0; i < _node.ChildNodes.Count; i++) {
            // Each child groups one kind of record, and its name picks the branch; an unknown
            // group only logs a warning.
            XmlNode typeNode = _node.ChildNodes[i];

            if (typeNode.Name == "badges"){
                // Badges
                for (int j = 0 ; j < typeNode.ChildNodes.Count ; j++) {
                    XmlNode badgeNode = typeNode.ChildNodes[j];
                    if(badgeNode.Name == "badge"){
                        // The code attribute is checked before the badge is built, so nodes with
                        // an empty code are skipped. A node with no code attribute throws here
                        // instead.
                        if(badgeNode.Attributes["code"].Value != ""){
                            BSAppDataBadge badge = new BSAppDataBadge();
                            badge.loadDataFromXML(badgeNode);
                            // When two badges share a code, the first one is kept and the later
                            // one only logs an error.
                            if(!__badges.ContainsKey(badge.getCode())){
                                __badges.Add(badge.getCode(), badge);
                            }else{
                                Debug.LogError("[BSAppDataModel] loadDataFromXML: can't add badge '"+badge.getCode()+"' because it already exists!");
                            }
                        }else{
                            Debug.LogWarning("[BSAppDataModel] loadDataFromXML: can't add badge with empty ID");
                        }
                    }else{
                        Debug.LogWarning("[BSAppDataModel] loadDataFromXML: unknown badge node name="+badgeNode.Name);
                    }
                }
            }else if(typeNode.Name == "ads"){
                // Ads
                for (int j = 0 ; j < typeNode.ChildNodes.Count ; j++) {
                    XmlNode adNode = typeNode.ChildNodes[j];
                    // Follows the same pattern as badges: only "ad" children are read, empty codes
                    // are skipped, and the first of any duplicate codes is kept.
                    if(adNode.Name == "ad"){
                        if(adNode.Attributes["code"].Value != ""){
                            BSAppDataAdPlacement ad = new BSAppDataAdPlacement();
                            ad.loadDataFromXML(adNode);
                            if(!__ads.ContainsKey(ad.getCode())){
                                __ads.Add(ad.getCode(), ad);
                            }else{
                                Debug.LogError("[BSAppDataModel] loadDataFromXML: can't add ad '"+ad.getCode()+"' because it already exists!");
                            }
                        }else{
                            Debug.LogWarning("[BSAppDataModel] loadDataFromXML: can't add ad with empty ID");
                        }
                    }else{
                        Debug.LogWarning("[BSAppDataModel] loadDataFromXML: unknown ad node name="+adNode.Name);
                    }
                }
            }else if(typeNode.Name == "news"){
                // News
                for (int j = 0 ; j < typeNode.ChildNodes.Count ; j++) {
                    XmlNode newsNode = typeNode.ChildNodes[j];
                    // Feeds follow the same rules, using "feed" children.
                    if(newsNode.Name == "feed"){
                        if(newsNode.Attributes["code"].Value != ""){
                            BSAppDataNewsFeed feed = new BSAppDataNewsFeed();
                            feed.loadDataFromXML(newsNode);
                            if(!__news.ContainsKey(feed.getCode())){
                                __news.Add(feed.getCode(), feed);
                            }else{
                                Debug.LogError("[BSAppDataModel] loadDataFromXML: can't add feed '"+feed.getCode()+"' because it already exists!");
                            }
                        }else{
                            Debug.LogWarning("[BSAppDataModel] loadDataFromXML: can't add feed with empty ID");
                        }
                    }else{
                        Debug.LogWarning("[BSAppDataModel] loadDataFromXML: unknown feed node name="+newsNode.Name);
                    }
                }
            }else if(typeNode.Name == "troubleshooting"){
                // Help
                for (int j = 0 ; j < typeNode.ChildNodes.Count ; j++) {
                    XmlNode helpNode = typeNode.ChildNodes[j];
                    if(helpNode.Name == "question"){
                        // Unlike the other kinds, duplicate codes are not checked here; a second
                        // question with the same code is simply added again to each page it lists.
                        if(helpNode.Attributes["code"].Value != ""){
                            BSAppDataHelpQuestion help = new BSAppDataHelpQuestion();
                            help.loadDataFromXML(helpNode);
                            
                            // Sort by pages
                            List<string> pages = help.getPages();
                            // Example: a question listing pages "home" and "settings" puts the
                            // same object into both lists; each page's list is created the first
                            // time a page needs it.
                            for(int indexPage = 0; indexPage < pages.Count; indexPage++){
                                string pageId = pages[indexPage];
                                
                                // Check existence
                                if(!__questions.ContainsKey(pageId)){
                                    __questions.Add(pageId, new List<BSAppDataHelpQuestion>());
                                }
                                
                                // Save question in this page
                                __questions[pageId].Add(help);
                            }
                        }else{
                            Debug.LogWarning("[BSAppDataModel] loadDataFromXML: can't add help with empty ID");
                        }
                    }else{
                        Debug.LogWarning("[BSAppDataModel] loadDataFromXML: unknown help node name="+helpNode.Name);
                    }
                }
            }else{
                // Unknown top-level groups are skipped, and the groups that were read stay loaded.
                Debug.LogWarning("[BSAppDataModel] loadDataFromXML: unknown child node name="+typeNode.Name);
            }
        }
    }
    
    public override void overrideData(string _dataSet, Dictionary<string, string> _attributes){
        // Get type
        string[] splitId = ISString.SplitFirst(_dataSet, '_');
        if(splitId[0] == "badge"){
            
            // Get Badge data
            string badgeID = splitId[1];
            BSAppDataBadge badge = getBadge(badgeID);
            // A code that was never loaded is skipped with no message; overrides only patch
            // existing records and never create new ones.
            if(badge != null){
                badge.overrideData(_attributes);
                Debug.Log("[BSAppDataModel] Override Badge = "+badge.ToString());
            }
            
        }else if(splitId[0] == "ad"){
            
            // Get Ad data
            string adID = splitId[1];
            BSAppDataAdPlacement ad = getAd(adID);
            if(ad != null){
                ad.overrideData(_attributes);
                Debug.Log("[BSAppDataModel] Override Ad = "+ad.ToString());
            }
            
        }else if(splitId[0] == "news"){
            
            // Get Feed data
            string feedID = splitId[1];
            BSAppDataNewsFeed feed = getNewsFeed(feedID);
            if(feed != null){
                feed.overrideData(_attributes);
                Debug.Log("[BSAppDataModel] Override Feed = "+feed.ToString());
            }
        }
    }
    
    // Getters
    public BSAppDataBadge getBadge(string _id){
        // Returns null for an unknown code; a null id makes ContainsKey throw an
        // ArgumentNullException.
        if(__badges.ContainsKey(_id)){
            return __badges[_id];
        }
        return null;
    }
    
    public BSAppDataAdPlacement getAd(string _id){
        if(__ads.ContainsKey(_id)){
            return __ads[_id];
        }
        return null;
    }
    
    public BSAppDataNewsFeed getNewsFeed(string _id){
        if(__news.ContainsKey(_id)){
            return __news[_id];
        }
        return null;
    }
    
    public Dictionary<string, BSAppDataBadge> getBadges(){
        return __badges;
    }
    
    public List<BSAppDataBadge> getBadgesWithValues(Dictionary<string, int> _values){
        // Apply values on Badges
        List<BSAppDataBadge> badges = new List<BSAppDataBadge>();
        // Every loaded badge is returned, in the dictionary's enumeration order. A badge missing
        // from _values is reset to level 0 and value 0.
        foreach (KeyValuePair<string, BSAppDataBadge> element in __badges)
        {
            int level = 0;
            int value = 0;
            // Get variable in values
            string variableLevel = element.Key+"_level";
            // Example: for the code "win", the keys "win_level" = 2 and "win_value" = 7 set level
            // 2 and value 7.
            string variableValue = element.Key+"_value";
            if(_values.ContainsKey(variableLevel)){
                level = _values[variableLevel];
            }
            if(_values.ContainsKey(variableValue)){
                value = _values[variableValue];
            }
            
            // Assign the value to the Badge
            element.Value.setLevelAndValue(level, value);
            
            // Add to list
            badges.Add(element.Value);
        }
        
        return badges;
    }
    
    public List<string> getAllNewsFeed(){
        // The codes come out in the dictionary's enumeration order.
        List<string> feeds = new List<string>();
        foreach (KeyValuePair<string, BSAppDataNewsFeed> element in __news){
            feeds.Add(element.Key);
        }
        return feeds;
    }
    
    public bool hasQuestionsForPage(string _page){
        if(__questions.ContainsKey(_page) && __questions[_page].Count > 0){
            return true;
        }
        return false;
    }
    
    public List<BSAppDataHelpQuestion> getQuestionsForPage(string _page){
        if(__questions.ContainsKey(_page)){
            return __questions[_page];
        }
        // An unknown page gets a new empty list, but a known page returns the stored list itself,
        // so a caller that changes that list changes the model.
        return new List<BSAppDataHelpQuestion>();
    }
}

/// <summary>
/// One news source from a "feed" node: its name, organisation id, url, language, country code and
/// the sports it covers. Only the code and name have getters.
/// </summary>
public class BSAppDataNewsFeed
{
    //MARK: Attributes                      ------------------------
    protected string __code;
    protected string __name;
    protected string __idOrganization;
    protected string __url;
    protected string __lang;
    protected string __countryCode;
    protected List<BSApp.Sport> __sports = new List<BSApp.Sport>();
    
    //MARK: Constructor                     ------------------------
    public BSAppDataNewsFeed(){
    }
    
    public void loadDataFromXML(XmlNode _node){
        __code = _node.Attributes["code"].Value;
        __name = _node.Attributes["name"].Value;
        __idOrganization = _node.Attributes["id_organization"].Value;
        __url = _node.Attributes["url"].Value;
        __lang = _node.Attributes["lang"].Value;
        __countryCode = _node.Attributes["country_code"].Value;
        // The sports attribute is one serialized list, which initSportsFromString turns into enum
        // values.
        initSportsFromString(_node.Attributes["sports"].Value);
    }
    
    protected void initSportsFromString(string _str){
        // Clearing first makes an override replace the sports instead of adding to them.
        __sports.Clear();
        List<string> stringList = ISString.DeserializeList(_str);
        for (int i = 0; i < stringList.Count; i++) {
            // Each item is converted on its own by BSApp.StringToSport and added in list order.
            BSApp.Sport sportEnum = BSApp.StringToSport(stringList[i]);
            __sports.Add(sportEnum);
        }
    }
    
    public void overrideData(Dictionary<string, string> _attributes){
        foreach (KeyValuePair<string, string> element in _attributes)
        {
            switch(element.Key){
                case "name":             __name = element.Value;                 break;
                case "id_organization":  __idOrganization = element.Value;       break;
                case "url":              __url = element.Value;                  break;
                case "lang":             __lang = element.Value;                 break;
                case "country_code":     __countryCode = element.Value;          break;
                // A sports override goes through the same parsing as loading, so it replaces the
                // whole list.
                case "sports":           initSportsFromString(element.Value);    break;
            }
        }
    }
    
    //MARK: ToString
    public override string ToString(){
        return "News feed '"+__code+"': name="+__name;
    }
    
    // MARK: Getters         ------------------------
    public string getCode(){ return __code; }
    public string getName(){ return __name; }
}

/// <summary>
/// User-side hooks for this plugin. It keeps no state for each user, so reset, loading defaults,
/// loading and export all do nothing.
/// </summary>
public class BSAppDataUser : ISPluginUserInterface
{
    //MARK: Constructor                     ------------------------
	public BSAppDataUser(ISPluginInterface _plugin) : base(_plugin) {
	}
    
    // MARK: User               ------------------------
	public override void reset(){
	}
    
    public override void loadDefault(){
    }
	
	public override void load(Dictionary<string, string> _data){
	}
    
    public override void export(ref Dictionary<string, string> _data){
    }
    
    /// <summary>
    /// Every conflict resolves to the remote value, whatever the key.
    /// </summary>
    public override string mergeConflict(string _keySuffix, string _remoteValue){
        return _remoteValue;
    }
}
