/*
 * Models one participant's entry in an event division: identity, bib and transponder data, label
 * and registration status, seed, final rank, prize money and tour points, and the heats the
 * participant has raced. The object is filled by the create constructor, by initFromJSON from a
 * server payload, or by setValues from an edit form, and is written back through exportToJSON and
 * getValues. Heats are appended as rounds run, and getLastHeat, isStillActive and the three
 * comparison methods read them, together with rank and seed, to order participants for seeding,
 * results and the waiting list. Prize money and tour points are set once a rank is known, and
 * getJSONForTourStop then reports them per tour division.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class BSOrganizationEventParticipant : BSObject {
    /// <summary>
    /// Entry category. When two participants have different labels, SeedCompareTo puts main first,
    /// then wc, then trial, and waitinglist always last. StringToLabel turns text from JSON or
    /// forms into a value.
    /// </summary>
    public enum Label {
        main, wc, trial, waitinglist
    }
    /// <summary>
    /// Registration state, kept separately from the label; isWaitingList reads only the label,
    /// never Registration.waitinglist.
    /// </summary>
    public enum Registration {
        confirmed, notconfirmed, canceled, waitinglist
    }

    /// <summary>
    /// __error starts as "ok", the same text as ERROR_STATUS_OK; setError and getError store and
    /// return any string.
    /// </summary>
    public const string ERROR_STATUS_OK = "ok";
    public const string ERROR_STATUS_NOT_CLAIMED = "not_claimed";
    public const string ERROR_STATUS_NOT_VERIFIED = "not_verified";
    public const string ERROR_STATUS_BIB_EMPTY = "bib_empty";
    public const string ERROR_STATUS_BIB_DUPLICATE = "bib_duplicate";

    public const string OBJECT_TYPE = "OrganizationEventParticipant";
    /// <summary>
    /// Marks a slot with no user. isUserEmpty compares __idUser against it, and CompareWaitingList
    /// sorts such slots last.
    /// </summary>
    public const string USER_EMPTY = "";

    /// <summary>
    /// Read as true only when "transponder_rent" is 1. needTransponder counts it even when no
    /// transponder number is stored.
    /// </summary>
    protected bool __transponderRent;

    protected string __idUser;
    protected string __idDivision;

    /// <summary>
    /// Holds the bib number; hasBIBNumber only checks that it is non-empty.
    /// </summary>
    protected string __3rdPartyId = "";
    protected string __transponder = "";
    protected string __idOrderItem = "";
    protected string __participantCode = "";
    protected string __membershipCode = "";
    protected string __teamGroup = "";

    /// <summary>
    /// Chooses the "1_" or "0_" prefix of the id built by CreateId. initFromJSON does not read it.
    /// </summary>
    protected bool __isEvent = true;

    protected bool __rankFromNoShow;
    /// <summary>
    /// -1 means no rank, and resetRank restores it. CompareTo places -1 after every other rank,
    /// while isStillActive treats any rank above 0 as finished.
    /// </summary>
    protected int __rank = -1;
    /// <summary>
    /// Round id passed to setRank; generateEventStats reports it as "round_id".
    /// </summary>
    protected string __rankFinalRound = "";
    protected int __prizeMoney;
    /// <summary>
    /// Points keyed by tour division id. The bulk setter stores only positive values, while
    /// setTourPoints stores any value. isTourPointsAndRankValid checks this key set.
    /// </summary>
    protected Dictionary<string, int> __tourPoints = new Dictionary<string, int>();

    protected string __dateCreationStr;
    protected DateTime __dateCreation;

    /// <summary>
    /// 0 means unseeded and 1 or more is a chosen seed; in SeedCompareTo a lower seed sorts first.
    /// </summary>
    protected int __seed;
    /// <summary>
    /// -1 means not set. SeedCompareTo uses it only for two trial entries when reseeding from trial
    /// rank.
    /// </summary>
    protected int __seedTrialRank = -1;

    protected Label __label;
    protected Registration __registration;

    /// <summary>
    /// Heats in the order they were added, so the last element is the most recent. initHeats
    /// recreates the list if it is null.
    /// </summary>
    protected List<BSEventMgtHeat> __heats = new List<BSEventMgtHeat>();

    protected BSUser __user;

    protected string __error = "ok";

    /**
     * CONSTRUCTOR - NULL
     */
    public BSOrganizationEventParticipant() {

    }

    /**
     * CONSTRUCTOR - CREATE
     */
    public BSOrganizationEventParticipant(string _idUser, string _idDivision, BSUser _user = null, bool _isEvent = true, int _seed = 0)
        : base(BSOrganizationEventParticipant.CreateId(_idUser, _idDivision, _isEvent)) {
        // The id given to the base comes from CreateId: user "42", division "7" and an event give
        // "1_42_7". The creation time is stamped here because no JSON supplies it.
        initDateCreation();
        __user = _user;
        __idUser = _idUser;
        __idDivision = _idDivision;
        __isEvent = _isEvent;
        __seed = _seed;
    }

    /**
     * CONSTRUCTOR - JSON
     */
    public BSOrganizationEventParticipant(JSONObject _json) : base(_json) { }

    /**
     * GETTERS
     */
    public string get3rdPartyId() { return __3rdPartyId; }

    /**
     * SETTERS
     */
    public void set3rdPartyId(string _id) {
        __3rdPartyId = _id;
    }

    public void setTransponder(string _transponder) {
        __transponder = _transponder;
    }

    /**
     * UTILS
     */
    public bool hasBIBNumber() {
        return ISString.IsEmpty(__3rdPartyId) == false;
    }
    /// <summary>
    /// Returns true when any of three sources applies: a bib number, a stored transponder string,
    /// or a rented transponder.
    /// </summary>
    public bool needTransponder() {
        if (hasBIBNumber() == true)
            return true;
        if (ISString.IsEmpty(__transponder) == false)
            return true;
        if (__transponderRent == true)
            return true;
        return false;
    }
    public bool hasTeamGroup() {
        return ISString.IsEmpty(__teamGroup) == false;
    }

    public bool isUserEmpty() {
        return __idUser == USER_EMPTY;
    }

    /// <summary>
    /// The prefix is "1_" for an event entry and "0_" otherwise, so the same user and division
    /// produce two distinct ids depending on _isEvent.
    /// </summary>
    public static string CreateId(string _idUser, string _idEvent, bool _isEvent = true) {
        return (_isEvent ? "1_" : "0_") + _idUser + "_" + _idEvent;
    }

    /// <summary>
    /// Keeps the DateTime and its string form in step; the create constructor and initFromJSON both
    /// rely on this pair.
    /// </summary>
    protected void initDateCreation() {
        __dateCreation = BSAppConfig.Now();
        __dateCreationStr = ISString.DateToString(__dateCreation);
    }

    /**
     * INIT
     */

    // Init from JSON
    public override void initFromJSON(JSONObject _json) {
        // Tour points, the final-round id, the no-show flag, the trial rank, the heats and the
        // event flag are not in this payload and keep their current values.
        base.initFromJSON(_json);
        __3rdPartyId = ISAWS.GetValueFromJSON(_json, "id_3rd_party", "");
        // A missing bib, or the text "null" in any letter case, is stored as an empty string, so
        // hasBIBNumber reports false.
        if (string.IsNullOrEmpty(__3rdPartyId) == true || __3rdPartyId.ToLower() == "null") {
            __3rdPartyId = "";
        }

        // The transponder arrives as a number and is kept as text. A value of 0 or below,
        // including the fallback 0, becomes an empty string, so needTransponder and getTransponder
        // see no transponder.
        int transponder = ISAWS.GetValueFromJSONToInt(_json, "transponder", 0);
        __transponder = transponder > 0 ? "" + transponder : "";
        __transponderRent = ISAWS.GetValueFromJSONToInt(_json, "transponder_rent", 0) == 1;

        __idOrderItem = ISAWS.GetValueFromJSON(_json, "id_order_item", "");
        __participantCode = ISAWS.GetValueFromJSON(_json, "participant_code", "");
        __membershipCode = ISAWS.GetValueFromJSON(_json, "membership_code", "");
        __teamGroup = ISAWS.GetValueFromJSON(_json, "teamgroup", "");

        // The division id is stored under the key "id_event", and exportToJSON and getValues write
        // it back under that key.
        __idDivision = ISAWS.GetValueFromJSON(_json, "id_event", "");
        __idUser = ISAWS.GetValueFromJSON(_json, "id_user", "");
        __dateCreationStr = ISAWS.GetValueFromJSON(_json, "date_creation", "");
        // new DateTime() equals DateTime.MinValue, so an unparsable or missing date reaches the
        // check below and is replaced by the current time.
        __dateCreation = ISString.ParseDate(__dateCreationStr, new DateTime());
        if (__dateCreation == DateTime.MinValue) {
            initDateCreation();
        }
        __seed = ISAWS.GetValueFromJSONToInt(_json, "seed", 0);

        // Unknown or empty text falls back to main for the label and confirmed for the
        // registration.
        __label = StringToLabel(ISAWS.GetValueFromJSON(_json, "label", ""));
        __registration = StringToRegistration(ISAWS.GetValueFromJSON(_json, "registration", ""));

        // A missing rank becomes 0 here, not the -1 the field starts with. CompareTo treats only
        // -1 as unranked, while isStillActive and CompareWaitingList handle 0 like -1.
        __rank = ISAWS.GetValueFromJSONToInt(_json, "rank", 0);
        __prizeMoney = ISAWS.GetValueFromJSONToInt(_json, "prize_money", 0);

        // A nested user object is parsed into a new BSUser; without one, __user keeps its previous
        // value.
        if (_json.HasField("user")) {
            JSONObject jsonUser = _json.GetField("user");
            __user = new BSUser(jsonUser);
        }
    }

    // Convert to JSON
    public override JSONObject exportToJSON() {
        // Uses the same keys as initFromJSON, so the output can be read back. The transponder goes
        // out as its stored text and the rent flag as "1" or "0".
        JSONObject json = base.exportToJSON();

        json.AddField("id_3rd_party", __3rdPartyId);
        json.AddField("transponder", __transponder);
        json.AddField("transponder_rent", (__transponderRent == true) ? "1" : "0");
        json.AddField("id_order_item", __idOrderItem);
        json.AddField("participant_code", __participantCode);
        json.AddField("membership_code", __membershipCode);
        json.AddField("teamgroup", __teamGroup);

        json.AddField("id_event", __idDivision);
        json.AddField("id_user", __idUser);
        json.AddField("date_creation", __dateCreationStr);
        json.AddField("seed", __seed);
        // Enum names are written out, and StringToLabel and StringToRegistration parse them back
        // to the same values.
        json.AddField("label", __label.ToString());
        json.AddField("registration", __registration.ToString());
        json.AddField("rank", __rank);
        json.AddField("prize_money", __prizeMoney);

        if (__user != null) {
            json.AddField("user", __user.exportToJSON());
        }
        return json;
    }

    /**
     * GET JSON
     */
    public JSONObject getJSONForTourStop(string _tourDivisionStopId, string _tourDivisionId) {
        // Returns null when no points are stored for the tour division, so callers must check for
        // it. Otherwise the record carries the stop id, the user id, the current rank and the
        // points for that division.
        JSONObject json = null;
        if (isTourPointsAndRankValid(_tourDivisionId) == true) {
            json = new JSONObject();
            json.AddField("id_tourdivisionstop", _tourDivisionStopId);
            json.AddField("id_user", __idUser);
            json.AddField("rank", __rank);
            json.AddField("points", __tourPoints[_tourDivisionId]);
        }
        return json;
    }

    public bool isTourPointsAndRankValid(string _tourDivisionId) {
        return __tourPoints.ContainsKey(_tourDivisionId);
    }

    /// <summary>
    /// A heat already in the list is ignored, so adding the same heat twice keeps one entry.
    /// </summary>
    public void addHeat(BSEventMgtHeat _heat) {
        initHeats();
        if (__heats.Contains(_heat) == false) {
            __heats.Add(_heat);
        }
    }
    public void removeHeat(BSEventMgtHeat _heat) {
        initHeats();
        if (__heats.Contains(_heat) == true) {
            __heats.Remove(_heat);
        }
    }
    /// <summary>
    /// Replaces the newest heat in place. On an empty list it does nothing; it does not append.
    /// </summary>
    public void replaceLastHeat(BSEventMgtHeat _heat) {
        initHeats();
        if (__heats.Count > 0) {
            __heats[__heats.Count - 1] = _heat;
        }
    }

    /// <summary>
    /// Walks backwards from position Count - _index (the default 1 means the newest heat). It
    /// returns the first heat that is finished, or unfinished while the heat before it is finished,
    /// or else the first heat in the list. Example: heats [A finished, B running] give B, and [A
    /// running, B running] skip B and give A. An empty list, an _index of 0 or below, or an _index
    /// above Count gives null.
    /// </summary>
    public BSEventMgtHeat getLastHeat(int _index = 1) {
        initHeats();
        for (int i = __heats.Count - _index; i >= 0 && i < __heats.Count; i--) {
            // Check last heat, take previous one if not finished with a big protection ...
            bool isLastHeat = true;
            if (__heats[i].isFinished() == false && i >= 1) {
                if (__heats[i - 1].isFinished() == false)
                    isLastHeat = false;
            }

            // Good last heat
            if (isLastHeat == true) {
                return __heats[i];
            }
        }
        return null;
    }

    /// <summary>
    /// Scans from the oldest heat and returns the first whose round id matches, or null if none
    /// does.
    /// </summary>
    public BSEventMgtHeat getLastHeatInRound(string _roundId) {
        initHeats();
        for (int i = 0; i < __heats.Count; i++) {
            if (__heats[i].getRoundId() == _roundId)
                return __heats[i];
        }
        return null;
    }

    protected void initHeats() {
        if (__heats == null) {
            __heats = new List<BSEventMgtHeat>();
        }
    }

    /// <summary>
    /// Returns 0 for a null list without recreating it.
    /// </summary>
    public int getNbHeats() {
        if (__heats == null)
            return 0;
        return __heats.Count;
    }

    /// <summary>
    /// Active means at least one heat and no rank above 0; a rank of 0 or -1 still counts as
    /// active.
    /// </summary>
    public bool isStillActive() {
        if (__rank > 0)
            return false;
        if (getNbHeats() == 0)
            return false;
        return true;
    }

    /**
     * GETTERS
     */
    public string getIdUser() {
        return __idUser;
    }

    public string getIdDivision() {
        return __idDivision;
    }

    public string getName() {
        if (__user == null) {
            if (__idUser == USER_EMPTY)
                return "n/a";
            else
                return "@" + __idUser;
        }
        return __user.getName();
    }
    public string getShortName() {
        if (__user == null)
            return "";
        return __user.getShortName();
    }

    public Label getLabel() {
        return __label;
    }
    public bool isWaitingList() {
        return __label == Label.waitinglist;
    }

    /**
     * SETTERS
     */
    public void setLabel(Label _label) {
        __label = _label;
    }

    public void setRegistrationStatus(Registration _value) {
        __registration = _value;
    }

    /**
     * GETTERS
     */
    public Registration getRegistrationStatus() {
        return __registration;
    }

    public Dictionary<string, int> getTourPoints() {
        return __tourPoints;
    }

    public bool isEvent() {
        return __isEvent;
    }

    /// <summary>
    /// Restores the no-rank state that CompareTo and isStillActive recognise.
    /// </summary>
    public void resetRank() {
        __rank = -1;
        __rankFinalRound = "";
        __rankFromNoShow = false;
    }

    /// <summary>
    /// Records the rank together with the round it was decided in. _fromNoShow makes CompareTo
    /// place this participant ahead of others with the same rank.
    /// </summary>
    public void setRank(int _rank, string _roundId, bool _fromNoShow = false) {
        __rank = _rank;
        __rankFinalRound = _roundId;
        __rankFromNoShow = _fromNoShow;
    }

    /// <summary>
    /// Changes only the rank number and keeps the round and no-show flag set by setRank.
    /// </summary>
    public void updateRank(int _rank) {
        __rank = _rank;
    }

    public bool getRankFromNoShow() { return __rankFromNoShow; }


    public int getPrizeMoney() {
        return __prizeMoney;
    }

    /**
     * TEAM GROUP
     */
    public string getTeamGroup() { return __teamGroup; }
    public void setTeamGroup(string _value) { __teamGroup = _value; }

    /**
     * PRIZE MONEY AND TOUR POINTS
     */
    public void setPrizeMoneyAndTourPoints(int _prizeMoney, Dictionary<string, int> _points, bool _isNoShow, int _noShowPrizeMoney, Dictionary<string, int> _noShowPoints) {
        // For a no-show, the no-show amounts are used by default. If the heat before the latest
        // (getLastHeat(2)) has a round whose prize-money and points lists are long enough for that
        // heat's participant count, the last-place entry is used instead. Example: a heat with 4
        // riders gives index 3, the fourth entry of each list. The chosen values are then applied
        // through the two-argument overload.
        if (_isNoShow == true) {
            _prizeMoney = _noShowPrizeMoney;
            _points = _noShowPoints;
            // We check the number of participants... Could be different from the 'maxParticipantNoShow'
            BSEventMgtHeat finalHeat = getLastHeat(2);
            if (finalHeat != null) {
                BSEventMgtAction_round round = finalHeat.getRound();
                if (round != null) {
                    List<int> prizeMoneys = round.getPrizeMoney();
                    List<Dictionary<string, int>> tourPointsList = round.getTourPoints();
                    int index = finalHeat.getNbParticipants() - 1;
                    if (index < prizeMoneys.Count && index < tourPointsList.Count) {
                        _prizeMoney = prizeMoneys[index];
                        _points = tourPointsList[index];
                    }
                }
            }
        }
        setPrizeMoneyAndTourPoints(_prizeMoney, _points);
    }
    /// <summary>
    /// Prize money is added to the current amount, so calling this twice for one result doubles it.
    /// Tour points overwrite the stored value for each division. Zero or negative amounts and
    /// points are skipped, so this never lowers a stored value.
    /// </summary>
    public void setPrizeMoneyAndTourPoints(int _prizeMoney, Dictionary<string, int> _tourPoints) {
        if (_prizeMoney > 0) {
            addPrizeMoney(_prizeMoney);
        }
        foreach (KeyValuePair<string, int> pair in _tourPoints) {
            if (pair.Value > 0) {
                setTourPoints(pair.Key, pair.Value);
            }
        }
    }
    public void addPrizeMoney(int _amount) {
        __prizeMoney += _amount;
    }

    public void setPrizeMoney(int _amount) {
        __prizeMoney = _amount;
    }

    /// <summary>
    /// Adds or replaces the value for the division. Unlike the bulk setter, it also stores zero or
    /// negative points.
    /// </summary>
    public void setTourPoints(string _tourDivisionId, int _points) {
        if (__tourPoints.ContainsKey(_tourDivisionId)) {
            __tourPoints[_tourDivisionId] = _points;
        } else {
            __tourPoints.Add(_tourDivisionId, _points);
        }
    }

    public int getRank() {
        return __rank;
    }

    public string getRankFinalRound() {
        return __rankFinalRound;
    }

    /// <summary>
    /// Returns whether the seed actually changed; setting 3 over 3 returns false.
    /// </summary>
    public bool setSeed(int _seed) {
        int oldSeed = __seed;
        __seed = _seed;
        return oldSeed != __seed;
    }

    public void setSeedTrialRank(int _rank) {
        __seedTrialRank = _rank;
    }

    public int getSeed() {
        return __seed;
    }

    public int getSeedTrialRank() {
        return __seedTrialRank;
    }

    /**
     * Set / Get user
     */
    public void setUser(BSUser _user) {
        // Also overwrites __idUser with the user's id, so the object and the id stay in step.
        __user = _user;
        __idUser = _user.getId();
    }

    public BSUser getUser() {
        return __user;
    }

    public bool isTeam() {
        return __user != null && __user.isTeam() == true;
    }

    public string getTeamColorPrimary() {
        if (isTeam() == true && __user != null) {
            return __user.getTeamColorPrimary();
        }
        return "";
    }

    /**
     * COMPARE
     */
    public int SeedCompareTo(BSOrganizationEventParticipant _bItem, bool _reseedFromTrialRank = false) {
        // Negative puts this participant first, and a null other puts this one after it. With
        // equal labels, two trial entries compare by trial rank when reseeding is asked and both
        // ranks are set; otherwise seeds decide, and a seed of 1 or more beats 0. With different
        // labels, waitinglist goes last, then a seeded entry beats an unseeded one whatever its
        // label, then main beats wc, which beats trial. Example: a wc entry seeded 2 sorts ahead
        // of an unseeded main entry.
        if (_bItem == null) {
            return 1;
        }

        // Get label and seed
        Label labelA = getLabel();
        Label labelB = _bItem.getLabel();
        int seedA = this.getSeed();
        int seedB = _bItem.getSeed();

        // If same label, check seed
        if (labelA == labelB) {
            if (labelA == Label.trial && _reseedFromTrialRank == true) {
                int trialRankA = this.getSeedTrialRank();
                int trialRankB = _bItem.getSeedTrialRank();

                if (trialRankA != -1 && trialRankB != -1) {
                    return trialRankA.CompareTo(trialRankB);
                } else {
                    // When a trial rank is missing, the error is logged and the seed comparison
                    // below decides the order.
                    UnityEngine.Debug.LogError("our trial seed is not set!!");
                }
            }

            // seedA and seedB > 0 <<=> seedA and seedB are set
            if (seedA >= 1 && seedB >= 1) {
                return seedA.CompareTo(seedB);
            }

            // At this step, we know that at least one seed is not set by the user
            // A seed is set iff seed >= 1
            // The seeded rider is the best.
            else if (seedA >= 1 && seedB == 0) {
                return -1;
            } else if (seedB >= 1 && seedA == 0) {
                return 1;
            }

            // If this point is reached --> we are comparing an unseeded rider in both case
            return seedA.CompareTo(seedB);
        }
        // If different labels, check waitinglist first, then seed if one is not 0, then label
        else {
            // If one item is on the waiting list, the other one is better
            if (labelA == Label.waitinglist && labelB != Label.waitinglist) {
                return 1;
            }
            else if (labelA != Label.waitinglist && labelB == Label.waitinglist) {
                return -1;
            }

            if (seedA >= 1 && seedB >= 1) {
                return seedA.CompareTo(seedB);
            } else if (seedA >= 1 && seedB == 0) {
                return -1;
            } else if (seedB >= 1 && seedA == 0) {
                return 1;
            }

            // If one is main and the other one is not, main is better
            if (labelA == Label.main && labelB != Label.main) {
                return -1;
            } else if (labelA != Label.main && labelB == Label.main) {
                return 1;
            }

            // If one is wc and the other one is not, wc is better
            if (labelA == Label.wc && labelB != Label.wc) {
                return -1;
            } else if (labelA != Label.wc && labelB == Label.wc) {
                return 1;
            }

            // If one is trial and the other one is not, trial is better
            if (labelA == Label.trial && labelB != Label.trial) {
                return -1;
            } else if (labelA != Label.trial && labelB == Label.trial) {
                return 1;
            }

            // Compare the seed
            return seedA.CompareTo(seedB);
        }
    }

    /// <summary>
    /// Orders results by ascending rank, with -1 after every other rank, so rank 0 sorts ahead of
    /// rank 1. On an equal rank, a rank from a no-show comes first; if both or neither are
    /// no-shows, the seeding order decides.
    /// </summary>
    public int CompareTo(BSOrganizationEventParticipant _bItem) {
        if (_bItem == null) {
            return 1;
        }

        // Get rank and seed
        int rankA = getRank();
        int rankB = _bItem.getRank();

        // If same rank, check no show, then seed
        if (rankA == rankB) {
            bool isRankA = getRankFromNoShow();
            bool isRankB = _bItem.getRankFromNoShow();
            if (isRankA == isRankB) {
                return SeedCompareTo(_bItem);
            } else {
                if (isRankA == true)
                    return -1;
                else
                    return 1;
            }
        }
        else {
            // If no ranking is set (round in progress) --> Do not change the order
            if (rankA == -1) {
                return 1;
            }
            else if (rankB == -1) {
                return -1;
            }
            return rankA.CompareTo(rankB);
        }
    }

    /// <summary>
    /// Orders the waiting list, and entries without a user go last (two such entries compare
    /// equal). Two active entries compare by the position of their latest heat in its round,
    /// falling back to seeding when they share that heat. When only one is active, the inactive one
    /// comes first. Two inactive entries compare by rank when both ranks are above 0; otherwise
    /// this entry is placed first if its rank is 0 or below.
    /// </summary>
    public int CompareWaitingList(BSOrganizationEventParticipant _bItem) {
        if (_bItem == null) {
            return 1;
        }

        if (isUserEmpty() == true) {
            return _bItem.isUserEmpty() == true ? 0 : 1;
        }
        else if (_bItem.isUserEmpty() == true) {
            return -1;
        }

        // Take last heat in progress, or last participant round
        bool isStillActiveA = isStillActive();
        bool isStillActiveB = _bItem.isStillActive();

        if (isStillActiveA == true && isStillActiveB == true) {
            // getLastHeat uses its default index here, so a running heat whose predecessor has
            // finished counts as the latest.
            BSEventMgtHeat heatA = getLastHeat();
            BSEventMgtHeat heatB = _bItem.getLastHeat();
            if (heatA == heatB)
                return SeedCompareTo(_bItem);
            else {
                if (heatA == null)
                    return -1;
                else if (heatB == null)
                    return 1;

                return heatA.getIndexInRound().CompareTo(heatB.getIndexInRound());
            }
        }
        else {
            // A is getting eliminated and not B
            if (isStillActiveA == false && isStillActiveB == true) {
                return -1;
            }
            else if (isStillActiveA == true && isStillActiveB == false) {
                return 1;
            }
            else {
                // Get rank and seed
                int rankA = getRank();
                int rankB = _bItem.getRank();

                if (rankA > 0 && rankB > 0) {
                    return rankA.CompareTo(rankB);
                } else {
                    if(rankA <= 0) {
                        return -1;
                    } else if (rankB <= 0) {
                        return 1;
                    }
                }
                return SeedCompareTo(_bItem);
            }
        }
    }

    /// <summary>
    /// A division with no stored points gives 0.
    /// </summary>
    public int getTourPoints(string _tourDivisionId) {
        if (__tourPoints.ContainsKey(_tourDivisionId)) {
            return __tourPoints[_tourDivisionId];
        }
        return 0;
    }

    public override string getObjectType() {
        return OBJECT_TYPE;
    }

    /**
     * EDITING
     */
    // Get values
    public override Dictionary<string, string> getValues() {
        // Uses the JSON keys, except that the creation date is formatted from the DateTime rather
        // than taken from the stored string. Prize money, order item, participant code and
        // membership code are not included.
        Dictionary<string, string> values = base.getValues();
        values.Add("id_event", __idDivision);
        values.Add("id_user", __idUser);
        // "HH" is a 24-hour clock, so 14:00 and 02:00 give different text.
        values.Add("date_creation", __dateCreation.ToString("yyyy-MM-dd HH:mm:ss"));
        values.Add("registration", __registration.ToString());
        values.Add("label", __label.ToString());
        values.Add("seed", __seed.ToString());
        values.Add("rank", __rank.ToString());

        values.Add("id_3rd_party", __3rdPartyId);
        values.Add("transponder", __transponder);
        values.Add("transponder_rent", (__transponderRent == true) ? "1" : "0");
        values.Add("teamgroup", __teamGroup);

        return values;
    }

    // Get values to edit
    public Dictionary<string, string> getValuesToEdit() {
        // Exposes the three per-participant fields under "participant_" keys, which setValues
        // reads back.
        Dictionary<string, string> values = new Dictionary<string, string>();
        values.Add("participant_id_3rd_party", __3rdPartyId);
        values.Add("participant_transponder", __transponder);
        values.Add("participant_teamgroup", __teamGroup);
        return values;
    }

    // Set values
    public override void setValues(Dictionary<string, string> _values) {
        // Every key is optional, and an absent key leaves its field unchanged.
        base.setValues(_values);

        if (_values.ContainsKey("registration")) {
            __registration = StringToRegistration(_values["registration"]);
        }
        if (_values.ContainsKey("label")) {
            __label = StringToLabel(_values["label"]);
        }
        if (_values.ContainsKey("seed")) {
            // Text that does not parse gives seed 0, which means unseeded.
            __seed = ISString.ParseInt(_values["seed"], 0);
        }
        if (_values.ContainsKey("id_3rd_party")) {
            __3rdPartyId = _values["id_3rd_party"];
        }
        if (_values.ContainsKey("transponder")) {
            __transponder = _values["transponder"];
        }
        if (_values.ContainsKey("transponder_rent")) {
            // Renting is switched on only by a value that parses to 1; anything else switches it
            // off.
            __transponderRent = ISString.ParseInt(_values["transponder_rent"], 0) == 1;
        }
        if (_values.ContainsKey("id_order_item")) {
            __idOrderItem = _values["id_order_item"];
        }
        if (_values.ContainsKey("teamgroup")) {
            __teamGroup = _values["teamgroup"];
        }

        // Edit per participant
        if (_values.ContainsKey("participant_id_3rd_party")) {
            // The participant_ keys are applied after the plain keys, so when a form sends both,
            // these values win.
            __3rdPartyId = _values["participant_id_3rd_party"];
        }
        if (_values.ContainsKey("participant_transponder")) {
            __transponder = _values["participant_transponder"];
        }
        if (_values.ContainsKey("participant_teamgroup")) {
            __teamGroup = _values["participant_teamgroup"];
        }
    }

    public bool isLinkedToOrder() {
        return ISString.IsEmpty(__idOrderItem) == false;
    }

    /**
     * Utils
     */
    public static Label StringToLabel(string _value) {
        // Enum.Parse is case-sensitive here, so "Main" or an empty string throws and the catch
        // returns main. Numeric text such as "2" is also accepted and maps to the value with that
        // number.
        Label label;
        try {
            label = (Label)System.Enum.Parse(typeof(Label), _value);
        } catch {
            label = Label.main;
        }
        return label;
    }

    /// <summary>
    /// Follows the same parsing rules as StringToLabel, with confirmed as the fallback.
    /// </summary>
    public static Registration StringToRegistration(string _value) {
        Registration st;
        try {
            st = (Registration)System.Enum.Parse(typeof(Registration), _value);
        }
        catch {
            st = Registration.confirmed;
        }
        return st;
    }

    public static  Dictionary<string, string>  GetOptionsForLabel() {
        return ISString.EnumToOptions<Label>("common_participant_label_name_", true);
    }

    public static Dictionary<string, string> GetOptionsForRegistration() {
        return ISString.EnumToOptions<Registration>("common_participant_registration_name_", true);
    }

    /**
     * SEARCH UTILS
     */
    public bool matchesSearch(string[] _words) {
        // Matches against the lowercased display name from getName.
        return ISString.MatchesSearch(getName().ToLower(), _words);
    }

    /// <summary>
    /// Each user field getter passes "" when no user is loaded, then hands the text and _limit
    /// (default -1) to ISString.SubStr.
    /// </summary>
    public string getFirstName(int _limit = -1) {
        return ISString.SubStr(__user == null ? "" : __user.getFirstName(), _limit);
    }

    public string getLastName(int _limit = -1) {
        return ISString.SubStr(__user == null ? "" : __user.getLastName(), _limit);
    }

    public string getAddressStreet(int _limit = -1) {
        return ISString.SubStr(__user == null ? "" : __user.getAddressStreet(), _limit);
    }

    public string getAddressCity(int _limit = -1) {
        return ISString.SubStr(__user == null ? "" : __user.getAddressCity(), _limit);
    }

    public string getAddressState(int _limit = -1) {
        return ISString.SubStr(__user == null ? "" : __user.getAddressState(), _limit);
    }

    public string getAddressZip(int _limit = -1) {
        // Spaces are removed from the zip before the limit is applied, so the limit counts only
        // the remaining characters.
        return ISString.SubStr(__user == null ? "" : __user.getAddressZip().Replace(" ", ""), _limit);
    }

    public string getPhoneNumber(bool _onlyNumber = false, int _limit = -1) {
        return ISString.SubStr(__user == null ? "" : __user.getPhoneNumber(_onlyNumber), _limit);
    }

    public string getBirthdate(int _limit = -1) {
        return ISString.SubStr(__user == null ? "" : __user.getBirthdate(), _limit);
    }

    public string getBikeBrand(int _limit = -1) {
        return ISString.SubStr(__user == null ? "" : __user.getBikeBrand(), _limit);
    }

    public string getSponsors(int _limit = -1) {
        return ISString.SubStr(__user == null ? "" : __user.getSponsors(), _limit);
    }

    /// <summary>
    /// The participant's own transponder wins, and the user's is used only when that one is empty.
    /// </summary>
    public string getTransponder(int _limit = -1) {
        string transponder = __transponder;
        if (ISString.IsEmpty(transponder) == true)
            transponder = __user == null ? "" : __user.getTransponder(false);
        return ISString.SubStr(transponder, _limit);
    }

    public bool getTransponderRent() {
        return __transponderRent;
    }

    public string getEmail(int _limit = -1) {
        return ISString.SubStr(__user == null ? "" : __user.getEmail(), _limit);
    }

    // CLAIM ACCOUNT
    public bool mustVerify() {
        // Without a user there is nothing to verify, and isClaimed reports true.
        if (__user == null)
            return false;
        return __user.mustVerify();
    }

    /// <summary>
    /// No user counts as claimed; otherwise the result follows the user's verified state.
    /// </summary>
    public bool isClaimed() {
        if (__user == null)
            return true;
        return __user.isVerified();
    }

    public string getError() {
        return __error;
    }

    public void setError(string _error) {
        __error = _error;
    }

    /**
     * TEAM
     */
    public List<BSUserRoster> getRoster(bool _copy = false) {
        // Returns a new empty list when there is no user, so callers can iterate without a null
        // check.
        if (__user != null) {
            return __user.getTeamRoster(_copy);
        }
        return new List<BSUserRoster>();
    }

    /// <summary>
    /// Falls back to surf when no user is loaded.
    /// </summary>
    public BSApp.Sport getSport() {
        if (__user != null) {
            return __user.getSport();
        }
        return BSApp.Sport.surf;
    }

    /* 
     * EVENT FOR STATS
     */
    public Dictionary<string, string> generateEventStats(int _nbParticipants, int _flawless) {
        // Puts the participant's result and the counts given by the caller into a map of strings.
        // An unranked participant reports rank "-1" and an empty round id.
        Dictionary<string, string> values = new Dictionary<string, string>();

        values.Add("rank", getRank().ToString());
        values.Add("round_id", getRankFinalRound());
        values.Add("prize_money", getPrizeMoney().ToString());
        values.Add("nb_participants", _nbParticipants.ToString());
        values.Add("flawless", _flawless.ToString());

        return values;
    }

}
