/*
 * Holds the heat draw of one event as a list of actions (a seeding, rounds and round sessions) and
 * rebuilds from them the athlete sources that connect one action's output to another's input.
 * Actions come in from JSON, by copy, from a template or one at a time. refreshLinks then
 * regenerates every source and links sources to actions by id. It also drops orphan sessions,
 * recomputes depths and destination indices, sorts the actions and recounts errors. The
 * index-based getters read the list order that refreshLinks sets, and rider and error counts are
 * cached in fields by refreshStatus.
 */
using System.Collections.Generic;
using UnityEngine;

public class BSHeatDrawData
{
    public const string TEMPLATE_DEFAULT = "default";

    protected string __eventId = "";
    /// <summary>
    /// refreshLinks keeps this sorted in descending CompareTo order; getActions and the reversing
    /// index helpers present it ascending.
    /// </summary>
    protected List<BSEventMgtAction> __actions = new List<BSEventMgtAction>();
    /// <summary>
    /// refreshLinks clears this list and recreates it from the actions, so sources added through
    /// addSource last only until the next refresh.
    /// </summary>
    protected List<BSEventMgtAthleteSource> __sources = new List<BSEventMgtAthleteSource>();

    /// <summary>
    /// Set by refreshStatus: zero when valid, a positive count of failed action checks, -1 when
    /// there is no original seeding action, or -2 when the rider count is zero or less.
    /// </summary>
    protected int __nbErrors = 0;
    protected int __nbRiders = 0;
    //---------------------------------------
    // INIT
    //  
    public BSHeatDrawData()
    {
    }

    public BSHeatDrawData(string _eventId)
    {
        setEventId(_eventId);
    }

    public BSHeatDrawData(string _eventId, List<BSEventMgtAction> _actions)
    {
        setEventId(_eventId);
        // The caller's list is stored as is, so refreshLinks sorts and prunes that same list
        // object.
        this.__actions = _actions;
        refreshLinks();
    }

    public BSHeatDrawData(JSONObject _json)
    {
        initFromJSON(_json);
    }

    protected void initFromJSON(JSONObject _json)
    {
        // Actions that CreateFromJSON returns as null are skipped. Sources are not read from JSON
        // because refreshLinks rebuilds them from the actions.
        List<JSONObject> l_list = _json.GetField("actions").list;
        for (int i = 0; i < l_list.Count; i++) {
            BSEventMgtAction l_action = BSEventMgtAction.CreateFromJSON(l_list[i]);
            if (l_action != null) {
                addAction(l_action);
            }
        }

        refreshLinks();
    }

    /// <summary>
    /// True as soon as one action reports it can be flawless; false for an empty draw.
    /// </summary>
    public bool canBeFlawless()
    {
        for (int i = 0; i < __actions.Count; i++) {
            if (__actions[i].canBeFlawless()) {
                return true;
            }
        }

        return false;
    }

    /// <summary>
    /// Only actions are written, under "actions", which is the field initFromJSON reads back.
    /// </summary>
    public JSONObject exportToJSON()
    {
        JSONObject l_json = new JSONObject();
        JSONObject l_list = new JSONObject(JSONObject.Type.ARRAY);
        for (int i = 0; i < __actions.Count; i++) {
            JSONObject l_action = __actions[i].exportToJSON();
            l_list.Add(l_action);
        }

        l_json.AddField("actions", l_list);
        return l_json;
    }

    /// <summary>
    /// Replaces this draw's contents with copies of another draw's actions, rebased onto this
    /// draw's event id.
    /// </summary>
    public void copyFrom(BSHeatDrawData _copy)
    {
        __actions.Clear();
        __sources.Clear();
        __nbErrors = 0;
        __nbRiders = 0;

        List<BSEventMgtAction> l_actions = _copy.getActions();
        // Maps each original action id to its copy's id so references between actions can be
        // repointed to the copies; a repeated original id makes Add throw.
        Dictionary<string, string> l_idsLink = new Dictionary<string, string>();
        for (int i = 0; i < l_actions.Count; i++) {
            BSEventMgtAction l_created = BSEventMgtAction.CreateFromCopy(__eventId, l_actions[i]);
            if (l_created.isRound()) {
                (l_created as BSEventMgtAction_round).resetSchedule();
            }

            addAction(l_created);
            l_idsLink.Add(l_actions[i].getId(), l_created.getId());
        }

        for (int i = 0; i < __actions.Count; i++) {
            // Runs only after every copy exists, since an action may refer to one copied later in
            // the loop.
            __actions[i].refreshResultOutputIds(l_idsLink);
        }

        refreshLinks();
    }

    public void setEventId(string _id)
    {
        __eventId = _id;
    }

    //---------------------------------------
    // ACTIONS
    //  
    public List<BSEventMgtAction> getActions()
    {
        // Returns a new list sorted ascending by CompareTo, the reverse of the internal order, so
        // callers may reorder it without affecting the draw; the action objects themselves are
        // shared.
        List<BSEventMgtAction> l_actions = new List<BSEventMgtAction>();
        for (int i = 0; i < __actions.Count; i++) {
            l_actions.Add(__actions[i]);
        }

        l_actions.Sort((BSEventMgtAction a, BSEventMgtAction b) => a.CompareTo(b));
        return l_actions;
    }

    public bool isEmpty()
    {
        return __actions.Count == 0;
    }

    public Dictionary<string, BSEventMgtAction> getActionsToList()
    {
        Dictionary<string, BSEventMgtAction> l_actions = new Dictionary<string, BSEventMgtAction>();
        for (int i = 0; i < __actions.Count; i++) {
            // Duplicate action ids make Add throw; refreshLinks and initSessions look actions up
            // through this id-keyed map.
            l_actions.Add(__actions[i].getId(), __actions[i]);
        }

        return l_actions;
    }

    public void createFromTemplate(string _template)
    {
        // Every template name, known or not, falls through to the default template, which adds a
        // single seeding action named from a localized string.
        switch (_template) {
            case "default":
            default:
                createFromTemplate_default();
                break;
        }

        refreshLinks();
    }

    protected void createFromTemplate_default()
    {
        addAction_seeding(ISLocalization.Localize("common_eventaction_first_seeding"));
    }

    protected BSEventMgtAction_seeding addAction_seeding(string _internalName)
    {
        BSEventMgtAction_seeding l_action = new BSEventMgtAction_seeding(__eventId, _internalName);
        addAction(l_action);

        return l_action;
    }

    public void addAction(BSEventMgtAction _action)
    {
        __actions.Add(_action);

        // A creation order of 0 means unassigned, and it is replaced by one more than the current
        // maximum, e.g. existing orders 1 and 3 give 4. The new action is already in the list
        // here, but holding 0 it does not raise the maximum.
        if (_action.getCreationOrder() == 0) {
            int l_creationOrder = getNextCreationOrder();
            _action.setCreationOrder(l_creationOrder);
        }
    }

    protected int getNextCreationOrder()
    {
        int l_creationOrder = 0;
        for (int i = 0; i < __actions.Count; i++) {
            int l_current = __actions[i].getCreationOrder();
            if (l_current > l_creationOrder) l_creationOrder = l_current;
        }

        return l_creationOrder + 1;
    }

    public void addSource(BSEventMgtAthleteSource _source)
    {
        __sources.Add(_source);
    }

    public void deleteAction(string _id)
    {
        // Passes false to get the raw list position that RemoveAt needs, not the reversed index.
        int l_actionIndex = findActionIndex(_id, false);
        if (l_actionIndex >= 0) {
            __actions.RemoveAt(l_actionIndex);
        }

        // Sources are only unlinked from the deleted id, not removed; sources created from the
        // action and the error count stay as they are until refreshLinks runs.
        for (int i = 0; i < __sources.Count; i++) __sources[i].unlinkAction(_id);
    }

    public void deleteSource(string _id)
    {
        int l_sourceIndex = findSourceIndex(_id);
        if (l_sourceIndex >= 0) {
            __sources.RemoveAt(l_sourceIndex);
        }
    }

    protected int findSourceIndex(string _id)
    {
        for (int i = 0; i < __sources.Count; i++) {
            if (__sources[i].getId() == _id) return i;
        }

        return -1;
    }

    /// <summary>
    /// With _reverse true (the default) the position is counted from the end, e.g. in a list of 5
    /// the first element reports 4; -1 still means not found.
    /// </summary>
    public int findActionIndex(string _id, bool _reverse = true)
    {
        int l_index = -1;
        for (int i = 0; i < __actions.Count; i++) {
            if (__actions[i].getId() == _id) {
                l_index = i;
                break;
            }
        }

        return reverseIndex(l_index, _reverse);
    }

    /// <summary>
    /// Returns null both when no action has the id and when the action with that id is not a round.
    /// </summary>
    public BSEventMgtAction_round findRound(string _id)
    {
        for (int i = 0; i < __actions.Count; i++) {
            if (__actions[i].getId() == _id) {
                return __actions[i] as BSEventMgtAction_round;
            }
        }

        return null;
    }

    /// <summary>
    /// Out-of-range indices return null; with _reverse true, index 0 is the last element of the
    /// internal list.
    /// </summary>
    public BSEventMgtAction getActionAt(int _index, bool _reverse = true)
    {
        _index = reverseIndex(_index, _reverse);
        if (_index >= 0 && _index < __actions.Count) {
            return __actions[_index];
        }

        return null;
    }

    /// <summary>
    /// Maps i to Count-1-i only for in-range indices, so -1 passes through unchanged and "not
    /// found" survives the mapping.
    /// </summary>
    protected int reverseIndex(int _index, bool _reverse)
    {
        if (_reverse && _index >= 0 && _index < __actions.Count) {
            _index = __actions.Count - 1 - _index;
        }

        return _index;
    }

    protected void resetLinks()
    {
        for (int i = 0; i < __actions.Count; i++) {
            __actions[i].resetLinks();
        }

        for (int i = 0; i < __sources.Count; i++) {
            __sources[i].resetLinks();
        }
    }

    protected void fixErrors()
    {
        for (int i = 0; i < __actions.Count; i++) {
            __actions[i].fixErrors();
        }

        for (int i = 0; i < __sources.Count; i++) {
            __sources[i].fixErrors();
        }
    }

    /// <summary>
    /// Returns the action with the smallest creation order above _order that passes the filters,
    /// e.g. orders 2, 5 and 7 with _order 3 give the action at 5, or the one at 7 if 5 is filtered
    /// out; null when none qualifies.
    /// </summary>
    public BSEventMgtAction getActionAfterOrder(int _order, bool _roundOnly = false, bool _skipSession = false, bool _skipSessionParent = false)
    {
        List<BSEventMgtAction> l_list = new List<BSEventMgtAction>();
        for (int i = 0; i < __actions.Count; i++) {
            if (__actions[i].getCreationOrder() > _order) {
                bool l_add = true;
                if (_roundOnly) {
                    if (__actions[i].isSeeding()) {
                        l_add = false;
                    }
                }

                if (_skipSession) {
                    if (__actions[i].isSession()) {
                        l_add = false;
                    }
                }

                if (_skipSessionParent) {
                    if (__actions[i].isRoundWithSessions()) {
                        l_add = false;
                    }
                }

                if (l_add) l_list.Add(__actions[i]);
            }
        }

        if (l_list.Count == 0) return null;
        l_list.Sort((BSEventMgtAction _a, BSEventMgtAction _b) => _a.getCreationOrder().CompareTo(_b.getCreationOrder()));
        return l_list[0];
    }

    //---------------------------------------
    // SOURCES
    //  
    public void refreshLinks()
    {
        // Clears the links on the actions and on the sources about to be discarded before
        // everything is regenerated.
        resetLinks();
        // Seed sources from actions
        __sources.Clear();
        for (int i = 0; i < __actions.Count; i++) {
            List<BSEventMgtAthleteSource> l_fromAction = __actions[i].createSources();
            for (int j = 0; j < l_fromAction.Count; j++) {
                addSource(l_fromAction[j]);
            }
        }

        // Fix and link sources with action
        fixErrors();

        // Built before initSessions, so the map and the source links still include sessions that
        // initSessions may remove.
        Dictionary<string, BSEventMgtAction> l_rounds = getActionsToList();
        for (int i = 0; i < __sources.Count; i++) {
            __sources[i].initLinks(l_rounds);
        }

        // Sessions are resolved first so that the later steps only see the actions that are kept.
        // Status is recomputed last, after destination indices and sorting.
        initSessions(l_rounds);
        refreshDepth();
        refreshSourcesDestIndex();
        sortActions();
        refreshStatus();
    }

    /// <summary>
    /// A session is kept only if its parent id names an existing action and its session index is
    /// below the parent's session count, e.g. index 2 survives only when the parent has 3 or more
    /// sessions; all other sessions are removed.
    /// </summary>
    protected void initSessions(Dictionary<string, BSEventMgtAction> _rounds)
    {
        List<BSEventMgtAction> l_toBeRemoved = new List<BSEventMgtAction>();
        for (int i = 0; i < __actions.Count; i++) {
            if (__actions[i].isSession()) {
                string l_parentId = __actions[i].getSessionParentId();
                if (_rounds.ContainsKey(l_parentId)) {
                    BSEventMgtAction_round l_session = __actions[i] as BSEventMgtAction_round;
                    BSEventMgtAction_round l_parent = _rounds[l_parentId] as BSEventMgtAction_round;
                    if (l_session.getSessionIndex() < l_parent.getNbSessions()) {
                        l_session.setSessionParent(l_parent);
                    } else {
                        l_toBeRemoved.Add(__actions[i]);
                    }
                } else {
                    l_toBeRemoved.Add(__actions[i]);
                }
            }
        }

        // Removal waits for a second loop so the list is not changed while it is being iterated.
        for (int i = 0; i < l_toBeRemoved.Count; i++) {
            __actions.Remove(l_toBeRemoved[i]);
        }
    }

    protected void refreshSourcesDestIndex()
    {
        for (int i = 0; i < __actions.Count; i++) {
            refreshSourcesDestIndexForAction(__actions[i].getId());
        }

        // The "ranking" destination is processed with _inverse set, so the actions feeding it are
        // ordered descending.
        refreshSourcesDestIndexForAction("ranking", true);
    }

    protected void outputSources()
    {
        Debug.LogError("---- SOURCES START -----");
        for (int i = 0; i < __sources.Count; i++) {
            Debug.LogError(__sources[i].ToString());
        }

        Debug.LogError("---- SOURCES END -----");
    }

    /// <summary>
    /// Numbers the rider slots entering one destination. Sources targeting it are grouped by source
    /// action, the groups are ordered by CompareTo (descending when _inverse), and each source
    /// starts at 1 plus the riders set by the sources before it. For example, sources from A with 4
    /// and 3 riders and from B with 2 give 1, 5 and 8 when A sorts first.
    /// </summary>
    protected void refreshSourcesDestIndexForAction(string _actionId, bool _inverse = false)
    {
        List<BSEventMgtAthleteSource> l_filtered = new List<BSEventMgtAthleteSource>();
        for (int i = 0; i < __sources.Count; i++) {
            if (__sources[i].getDestinationAction() == _actionId) {
                l_filtered.Add(__sources[i]);
            }
        }

        List<BSEventMgtAction> l_destActions = new List<BSEventMgtAction>();
        for (int i = 0; i < l_filtered.Count; i++) {
            // Each source action is listed once, even when it feeds several sources into this
            // destination.
            if (!l_destActions.Contains(l_filtered[i].getSourceActionObject())) l_destActions.Add(l_filtered[i].getSourceActionObject());
        }

        if (_inverse) {
            l_destActions.Sort((BSEventMgtAction a, BSEventMgtAction b) => b.CompareTo(a));
        } else {
            l_destActions.Sort((BSEventMgtAction a, BSEventMgtAction b) => a.CompareTo(b));
        }

        int l_index = 1;
        for (int i = 0; i < l_destActions.Count; i++) {
            for (int j = 0; j < l_filtered.Count; j++) {
                if (l_destActions[i].getId() == l_filtered[j].getSourceAction()) {
                    l_filtered[j].setDestIndex(l_index);
                    l_index += l_filtered[j].getNbRidersSet();
                }
            }
        }
    }

    /// <summary>
    /// refreshStatus calls this before validating actions, so validation sees the simulated count.
    /// </summary>
    public void simulateNbParticipants(int _nbParticipants)
    {
        for (int i = 0; i < __sources.Count; i++) {
            __sources[i].simulateNbParticipants(_nbParticipants);
        }
    }

    //---------------------------------------
    // METADATAS
    //  
    public void refreshDepth()
    {
        // Every action gets its depth initialised, and rounds also get a name derived from their
        // round depth.
        for (int i = 0; i < __actions.Count; i++) {
            __actions[i].initRealDepth();
            if (__actions[i].isRound()) {
                BSEventMgtAction_round l_round = __actions[i] as BSEventMgtAction_round;
                int l_depth = l_round.getRoundDepth();
                l_round.initRoundName(l_depth);
            }
        }
    }

    public void sortActions()
    {
        // Descending CompareTo order, the opposite of getActions; getFinalRound and getActionAt
        // read this order.
        __actions.Sort((BSEventMgtAction _a, BSEventMgtAction _b) => _b.CompareTo(_a));
    }

    //---------------------------------------
    // STATUS
    //  
    public int getNbErrors()
    {
        return __nbErrors;
    }

    public int getNbRiders()
    {
        return __nbRiders;
    }

    /// <summary>
    /// Returns the first action flagged as the original seeding, or null; other seeding actions are
    /// ignored.
    /// </summary>
    public BSEventMgtAction_seeding findSeedingAction()
    {
        for (int i = 0; i < __actions.Count; i++) {
            if (__actions[i].isOriginalSeeding()) {
                return __actions[i] as BSEventMgtAction_seeding;
            }
        }

        return null;
    }

    public int getSeedingNbRiders()
    {
        BSEventMgtAction_seeding l_seeding = findSeedingAction();
        if (l_seeding == null) return 0;
        return l_seeding.getNbPlayers();
    }

    /// <summary>
    /// Unlike refreshStatus, this updates only the rider count, and sets it to 0 when there is no
    /// original seeding.
    /// </summary>
    public int refreshNbRidersFromSeeding()
    {
        BSEventMgtAction_seeding l_seeding = findSeedingAction();
        if (l_seeding != null) {
            __nbRiders = l_seeding.getNbPlayers();
        } else {
            __nbRiders = 0;
        }

        return __nbRiders;
    }

    /// <summary>
    /// A positive _nbRiders overrides the seeding's player count, e.g. 16 simulates 16 riders even
    /// if the seeding has 12; 0 or less falls back to the seeding.
    /// </summary>
    public void refreshStatus(int _nbRiders = 0)
    {
        __nbErrors = 0;
        BSEventMgtAction_seeding l_seeding = findSeedingAction();
        if (l_seeding == null) {
            // Returns before the rider count is touched, so getNbRiders keeps its previous value.
            __nbErrors = -1;
            return;
        }

        __nbRiders = _nbRiders;
        if (__nbRiders <= 0) {
            __nbRiders = l_seeding.getNbPlayers();
        }

        // With -2 the simulation and per-action checks still run, so every action's status is set,
        // but their total does not replace -2.
        if (__nbRiders <= 0) __nbErrors = -2;
        simulateNbParticipants(__nbRiders);

        int l_errorsFromActions = 0;
        for (int i = 0; i < __actions.Count; i++) {
            l_errorsFromActions += refreshStatusForAction(__actions[i]);
        }

        if (__nbErrors == 0) __nbErrors = l_errorsFromActions;
    }

    /// <summary>
    /// Returns 0 to 2 errors for one action and stores its source and destination status strings.
    /// Sessions skip all checks and stay "ok", and seeding actions skip the source check.
    /// </summary>
    protected int refreshStatusForAction(BSEventMgtAction _action)
    {
        int l_errors = 0;
        string l_sourceStatus = "ok";
        string l_destStatus = "ok";

        if (_action.isSession() == false) {
            if (_action.isSeeding() == false) {
                if (_action.hasSource() == false) {
                    l_sourceStatus = "nosource";
                    l_errors++;
                } else {
                    l_sourceStatus = _action.validatePlayersSet(true);
                    if (l_sourceStatus != "ok") {
                        l_errors++;
                    }
                }
            }

            if (_action.hasDestination() == false) {
                l_destStatus = "nosource";
                l_errors++;
            } else {
                // validatePlayersSet is called with true for the source side and false for the
                // destination side; any result other than "ok" counts one error.
                l_destStatus = _action.validatePlayersSet(false);
                if (l_destStatus != "ok") {
                    l_errors++;
                }
            }
        }

        _action.setStatus(l_sourceStatus, l_destStatus);
        return l_errors;
    }

    //---------------------------------------
    // GETTERS
    //  
    public BSEventMgtAction_round getFinalRound()
    {
        // Takes the first element of the internal list, the highest action by CompareTo after
        // sortActions; null when the list is empty or that action is not a round.
        return getActionAt(0, false) as BSEventMgtAction_round;
    }

    /// <summary>
    /// With _sortReverse true the rounds are sorted ascending by CompareTo, reversing the internal
    /// order; with false they keep the internal order.
    /// </summary>
    public List<BSEventMgtAction_round> getAllRounds(bool _sortReverse = true)
    {
        List<BSEventMgtAction_round> l_rounds = new List<BSEventMgtAction_round>();
        for (int i = 0; i < __actions.Count; i++) {
            if (__actions[i].isRound()) {
                l_rounds.Add(__actions[i] as BSEventMgtAction_round);
            }
        }

        if (_sortReverse) {
            l_rounds.Sort((BSEventMgtAction_round a, BSEventMgtAction_round b) => a.CompareTo(b));
        }

        return l_rounds;
    }

    /// <summary>
    /// Rounds that have sessions are left out, and so are rounds with a schedule order of 0 or
    /// less. Results follow the internal list order and are not sorted.
    /// </summary>
    public List<BSEventMgtAction_round> getRoundsForSchedule(int _day, int _area)
    {
        List<BSEventMgtAction_round> l_rounds = new List<BSEventMgtAction_round>();
        for (int i = 0; i < __actions.Count; i++) {
            if (__actions[i].isRound() && __actions[i].isRoundWithSessions() == false) {
                BSEventMgtAction_round l_round = __actions[i] as BSEventMgtAction_round;
                if (l_round != null && l_round.getScheduleDay() == _day && l_round.getScheduleArea() == _area && l_round.getScheduleOrder() > 0) {
                    l_rounds.Add(l_round);
                }
            }
        }

        return l_rounds;
    }
}
