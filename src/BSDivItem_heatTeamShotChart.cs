/*
 * Draws a shot chart for the two participants of a heat. The chosen chart kind and the chosen team
 * or player decide which court drawing is used and which shot strings are passed to the court
 * manager. A selection key comes from buildPlayerSelectionOptions: it is "i" for a whole
 * participant or "i:userId" for one lineup player. getAllShots splits that key back into an index
 * and a filter id for getShots. updateContent runs from the base refresh cycle and after each
 * popup choice; it checks the stored key again, updates both labels and redraws the court.
 */
using System.Collections.Generic;
using UnityEngine;
using System;

public class BSDivItem_heatTeamShotChart : BSDivItem_heatWidgetUpdate {

    public new const string PREFAB_NAME = "div_heat_team_shot_chart";

    public BSText m_lblChart;
    public BSText m_lblPlayer;
    public BSCourtLocatorMgr m_courtMgr;

    /// <summary>
    /// Holds "" before any choice, "i" for participant index i, or "i:userId" for one player; the
    /// keys match those built by buildPlayerSelectionOptions.
    /// </summary>
    protected string __selectedPlayer = "";
    /// <summary>
    /// Starts at the enum's default value. Its name is used both to build label keys and for the
    /// substring tests "area", "heat" and "target_" below.
    /// </summary>
    protected BSPlayConfiguration.ShotChart __selectedChart;

    protected override void updateContent() {

        if (m_lblChart != null) {
            // The label key is the prefix plus the enum name, so target_heat gives
            // "common_shortchart_target_heat".
            m_lblChart.setText("common_shortchart_" + __selectedChart.ToString(), true);
        }

        Dictionary<string, string> _players = buildPlayerSelectionOptions();
        // A key missing from the current options, such as the initial "", is replaced through
        // ISUtils.GetAt at position 0, with "" as the fallback argument.
        if (!_players.ContainsKey(__selectedPlayer)) {
            __selectedPlayer = ISUtils.GetAt(_players, 0, "");
        }
        if (m_lblPlayer != null) {
            string _playerName = "n/a";
            // An empty key shows "n/a"; any other key is read straight from the options built
            // above.
            if (!ISString.IsEmpty(__selectedPlayer)) {
                _playerName = _players[__selectedPlayer];
            }
            m_lblPlayer.setText(_playerName);
        }

        refreshCourt();
    }

    protected void refreshCourt() {
        BSSports.CourtLocation _courtLoc = getCourtType();
        // Sports that are not basketball, soccer, handball or rugby give the empty location, which
        // hides the whole court.
        if (_courtLoc != BSSports.CourtLocation.empty) {
            m_courtMgr.gameObject.SetActive(true);
            m_courtMgr.selectCourt(_courtLoc);
            List<string> _shots = getAllShots();
            // area and target_area draw areas with false, heat and target_heat draw areas with
            // true, and location and target_location fall through to point locations.
            if (__selectedChart.ToString().Contains("area")) {
                m_courtMgr.displayShotAreas(_shots, false);
            } else if (__selectedChart.ToString().Contains("heat")) {
                m_courtMgr.displayShotAreas(_shots, true);
            } else {
                m_courtMgr.displayShotLocations(_shots);
            }
        } else {
            m_courtMgr.gameObject.SetActive(false);
        }
    }

    protected List<string> getAllShots() {
        // Player on which we'll get shots
        int _pIdx = -1;
        string _pUserId = "";
        // Split always returns at least one element, so "" parses to index 0 through the ParseInt
        // default. "1:abc" gives index 1 with filter "abc", and "0" gives index 0 with filter "".
        string[] _t = __selectedPlayer.Split(':');
        if (_t.Length >= 1) {
            _pIdx = ISString.ParseInt(_t[0], 0);
        }
        if (_t.Length >= 2) {
            _pUserId = _t[1];
        }
        // Target location?
        int _location = 1;
        // Location code 1 asks for where shots were taken and 2 for their target; target_ chart
        // kinds use 2.
        if (__selectedChart.ToString().Contains("target_")) {
            _location = 2;
        }
        // Get shots
        return getShots(_pIdx, _location, _pUserId);
    }

    protected BSSports.CourtLocation getCourtType() {
        BSSports.CourtLocation _ret = BSSports.CourtLocation.empty;
        BSApp.Sport _sport = getHeatSport();
        if (BSSports.IsSportBasketball(_sport)) {
            _ret = BSSports.CourtLocation.basketball;
        } else if (BSSports.IsSportSoccer(_sport)) {
            _ret = BSSports.CourtLocation.soccer;
            // For soccer and handball, target_ chart kinds switch to the goal drawing so that it
            // matches location code 2.
            if (__selectedChart.ToString().Contains("target_")) {
                _ret = BSSports.CourtLocation.soccer_goal_w_out;
            }
        } else if (BSSports.IsSportHandball(_sport)) {
            _ret = BSSports.CourtLocation.handball_half;
            if (__selectedChart.ToString().Contains("target_")) {
                _ret = BSSports.CourtLocation.handball_goal;
            }
        } else if (BSSports.IsSportRugby(_sport)) {
            _ret = BSSports.CourtLocation.rugby_full;
        }
        return _ret;
    }

    protected BSApp.Sport getHeatSport() {
        BSEventMgtHeat _heat = getItem();
        if (_heat != null) {
            return _heat.getSport();
        }
        // With no heat the sport is surf, which maps to no court, so refreshCourt hides the court.
        return BSApp.Sport.surf;
    }

    /// <summary>
    /// Returns an empty list when the heat, the participant or its shot data is missing.
    /// </summary>
    protected List<string> getShots(int _participantIndex = 0, int _location = 1, string _filterId = "") {
        List<string> _ret = new List<string>();
        BSEventMgtHeat _heat = getItem();
        if (_heat != null) {
            BSEventMgtHeatParticipant _part = _heat.getParticipant(_participantIndex);
            if (_part != null && !_part.isBvaldaDorEmpty()) {
                _ret = _part.getBvaldaDor().getShots(_location, _filterId);
            }
        }
        return _ret;
    }

    /// <summary>
    /// Entries for whole participants ("0", "1") come first, then one per lineup player
    /// ("0:userId"), for participant indices 0 and 1 only. Dictionary.Add expects each user id to
    /// appear once per lineup.
    /// </summary>
    protected Dictionary<string, string> buildPlayerSelectionOptions() {
        Dictionary<string, string> _ret = new Dictionary<string, string>();
        BSEventMgtHeat _heat = getItem();
        if (_heat != null) {
            // Teams
            for (int i = 0; i < 2; i++) {
                BSEventMgtHeatParticipant _part = _heat.getParticipant(i);
                if (_part != null && !_part.isUserEmpty()) {
                    _ret.Add(i.ToString(), _part.getName(false, true));
                }
            }
            // Players
            for (int i = 0; i < 2; i++) {
                BSEventMgtHeatParticipant _part = _heat.getParticipant(i);
                if (_part != null && !_part.isUserEmpty()) {
                    string _tName = _part.getName(false, true);
                    string _tId = i.ToString() + ":";
                    List<BSUserRoster> _lineup = BSPlayConfiguration.BuildFinalLineup(_part.getRoster(false), _part.getLineup(false), "all");
                    for (int _j = 0; _j < _lineup.Count; _j++) {
                        string _pId = _tId + _lineup[_j].getIdUser();
                        // The display text is the team name, " - ", then the roster name, for
                        // example "Team - Player".
                        string _pName = _tName + " - " + BSHeatUserRoster_headerCell.CreateRosterName(_lineup[_j], true, true, false);
                        _ret.Add(_pId, _pName);
                    }
                }
            }
        }
        return _ret;
    }

    public void onBtnChangeChart() {
        Dictionary<string, string> _all = new Dictionary<string, string>();
        _all.Add(BSPlayConfiguration.ShotChart.location.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.location.ToString());
        _all.Add(BSPlayConfiguration.ShotChart.area.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.area.ToString());
        _all.Add(BSPlayConfiguration.ShotChart.heat.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.heat.ToString());

        // The three target_ kinds are offered only for sports that have a target location.
        if (BSSports.SportHasTargetLocation(getHeatSport())) {
            _all.Add(BSPlayConfiguration.ShotChart.target_location.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.target_location.ToString());
            _all.Add(BSPlayConfiguration.ShotChart.target_area.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.target_area.ToString());
            _all.Add(BSPlayConfiguration.ShotChart.target_heat.ToString(), "common_shortchart_" + BSPlayConfiguration.ShotChart.target_heat.ToString());
        }

        // The popup opens with the current chart preselected, and each option's text is its label
        // key.
        BSAppUI.GetInstance().popupInputDropDown(
            "stact_event_stats_shotchart_popup_chart_title",
            "stact_event_stats_shotchart_popup_chart_field",
            _all,
            __selectedChart.ToString(),
            delegate (bool _ok, string _newChart) {
                if (_ok) {
                    BSPlayConfiguration.ShotChart _shotChart = BSApp.StringToShotChart(_newChart);
                    // Content is redrawn only when the chosen chart differs from the current one.
                    if (_shotChart != __selectedChart) {
                        __selectedChart = _shotChart;
                        updateContent();
                    }
                }
            },
            false,
            true
        );
    }

    public void onBtnChangePlayer() {
        Dictionary<string, string> _all = buildPlayerSelectionOptions();
        BSAppUI.GetInstance().popupInputDropDown(
            "stact_event_stats_shotchart_popup_chart_title",
            "stact_event_stats_shotchart_popup_player_field",
            _all,
            __selectedPlayer.ToString(), 
            delegate (bool _ok, string _newPlayer) {
                // Cancelling, or choosing the same key, leaves the selection unchanged and skips
                // the redraw.
                if (_ok && _newPlayer != __selectedPlayer) {
                    __selectedPlayer = _newPlayer;
                    updateContent();
                }
            },
            false,
            true
        );
    }

}
