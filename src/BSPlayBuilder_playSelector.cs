/*
 * Builds two columns of play buttons, one per team, for the current heat. setHeat stores the
 * callbacks and loads the sport's plays, and show stores the input level, possession flags and
 * demo flag before rebuilding. reloadList derives a possession visibility level and rebuilds each
 * team's column with either group and ungrouped play buttons, or the plays of the selected group
 * plus a cancel button. Clicking a group stores it and rebuilds. A selected group with exactly one
 * valid play is auto-selected. Play clicks are passed to the callback with the team index, flipped
 * when __reverseTeamIndex is set. Demo mode suppresses every click callback.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSPlayBuilder_playSelector : MonoBehaviour
{
    /// <summary>
    /// One button container per team; indices line up with the two-entry possession array.
    /// </summary>
    public GameObject[] m_teams;

    /// <summary>
    /// An empty group together with index -1 means no group is selected and the general list is
    /// shown.
    /// </summary>
    protected string __selectedGroup = "";
    protected int __selectedGroupTeamIndex = -1;

    protected Action<int, BSPlayConfiguration> __callback;
    protected Action<int, DateTime> __callbackPossession;
    protected List<BSPlayConfiguration> __plays;

    // To know if plays depend on possession
    protected int __inputLevel;
    /// <summary>
    /// Expected to hold exactly two flags; any other length, or null, is treated as no possession
    /// information.
    /// </summary>
    protected bool[] __possession;

    // Useful for demo mode
    protected bool __reverseTeamIndex;
    /// <summary>
    /// When true, play, group and possession clicks are ignored.
    /// </summary>
    protected bool __demoMode;

    public void show(bool _show, int _inputLevel, bool[] _possession, bool _demoMode = false)
    {
        // These fields are stored before resetGroup because reloadList reads all of them.
        __inputLevel = _inputLevel;
        __possession = _possession;
        __demoMode = _demoMode;
        gameObject.SetActive(_show);

        if (_show)
        {
            resetGroup();
        }
    }

    public void resetGroup()
    {
        __selectedGroup = "";
        __selectedGroupTeamIndex = -1;
        reloadList();
    }

    public void setHeat(BSEventMgtHeat _heat, Action<int, BSPlayConfiguration> _callback, Action<int, DateTime> _callbackPossession)
    {
        __callback = _callback;
        __callbackPossession = _callbackPossession;
        __selectedGroup = "";
        __selectedGroupTeamIndex = -1;

        __plays = null;
        if (_heat != null)
        {
            // When the heat is null, __plays stays null and every rebuild only clears the columns.
            __plays = BSPlayConfigurationMgr.GetPlaysForSport(_heat.getSport());
        }
    }

    /// <summary>
    /// True only when exactly one team holds possession: {true,false} or {false,true}; {true,true}
    /// and {false,false} return false.
    /// </summary>
    protected bool possessionIsSet()
    {
        if (__possession == null)
        {
            return false;
        }
        if (__possession.Length != 2)
        {
            return false;
        }
        if (__possession[0] == __possession[1])
        {
            return false;
        }
        return true;
    }

    /// <summary>
    /// _index is expected to be 0 or 1; the possession array is indexed directly.
    /// </summary>
    protected bool hasPossessionAt(int _index)
    {
        if (__possession == null)
        {
            return false;
        }
        if (__possession.Length != 2)
        {
            return false;
        }
        return __possession[_index];
    }

    protected void reloadList()
    {
        // Input level above 1 gives 0. Level 1 or lower gives 1, which shows no buttons, unless
        // possession is set or a group is selected; in that case it gives 2. Example: level 1,
        // possession {false,true}, no group leads to 2.
        int possessionVisibility = 0;
        if (__inputLevel <= 1)
        {
            // coming from player selection
            possessionVisibility = 1;
            if (possessionIsSet() || !ISString.IsEmpty(__selectedGroup))
            {
                possessionVisibility = 2;
            }
        }

        // Taking in account possession visibility, we may need to shift the team index
        __reverseTeamIndex = false;
        // The loop stops at the first team that yields an auto-selectable play, so any later team
        // is not rebuilt in that pass.
        for (int i = 0; i < m_teams.Length; ++i)
        {

            bool hasPossession = hasPossessionAt(i);
            // Outside reserved groups, team 0 is treated as holding possession. At level 2, if
            // team 0 does not actually hold it, indices are flipped. Example: possession
            // {false,true}, i=0 makes hasPossession true and hasPossessionAt(0) false, so the flag
            // is set and a click on column 0 is reported as team 1.
            if (!BSPlayConfiguration.IsReservedGroup(__selectedGroup))
            {
                // we need to inverse team index for reserved.
                hasPossession = (i == 0);

                if (possessionVisibility == 2)
                {
                    // one play in group with possession visibility 2 : we need to reverse index
                    if ((hasPossession) && (!hasPossessionAt(i)))
                    {
                        __reverseTeamIndex = true;
                    }
                }
            }

            BSPlayConfiguration firstPosValidPlay = reloadListAt(i, possessionVisibility, hasPossession);
            if (firstPosValidPlay != null)
            {
                // Goes through onPlayClicked so that demo mode and index reversal apply to the
                // auto-selected play as well.
                onPlayClicked(i, firstPosValidPlay);
                break;
            }
        }
    }

    protected BSPlayConfiguration reloadListAt(int _index, int _possessionVisibility, bool _hasPossession)
    {
        BSPlayConfiguration firstPosValidPlay = null;

        // The column is cleared first, so level 1 and a null play list both leave it empty.
        ISUnityUtils.DestroyChildren(m_teams[_index]);

        // load buttons into the layout
        if (_possessionVisibility == 1)
        {
            return firstPosValidPlay;
        }

        if (__plays != null)
        {
            if (!ISString.IsEmpty(__selectedGroup))
            {
                // Specific group (or possession)
                if (__selectedGroupTeamIndex == _index)
                {
                    addButtonToCancel(_index);

                    List<BSPlayConfiguration> validPlays = new List<BSPlayConfiguration>();

                    for (int i = 0; i < __plays.Count; ++i)
                    {
                        if (__plays[i].getGroup() == __selectedGroup)
                        {
                            if (addButtonForPlay(_index, __plays[i], _possessionVisibility, _hasPossession))
                            {
                                validPlays.Add(__plays[i]);
                            }
                        }
                    }

                    // Exactly one visible play is returned for auto-selection; zero or several
                    // give null.
                    if (validPlays.Count == 1)
                    {
                        firstPosValidPlay = validPlays[0];
                    }
                }
            }
            else
            {
                // Each group name gets one button, labelled and coloured from the first play
                // carrying it. Reserved groups are hidden at level 2, and plays without a group
                // get their own buttons.
                List<string> resetGroups = new List<string>();

                // General
                for (int i = 0; i < __plays.Count; ++i)
                {
                    string group = __plays[i].getGroup();
                    if (!ISString.IsEmpty(group))
                    {
                        if (_possessionVisibility != 2 || !BSPlayConfiguration.IsReservedGroup(group))
                        {
                            if (!resetGroups.Contains(group))
                            {
                                addButtonForPlayGroup(_index, __plays[i], _possessionVisibility, _hasPossession);
                                resetGroups.Add(group);
                            }
                        }
                    }
                    else
                    {
                        addButtonForPlay(_index, __plays[i], _possessionVisibility, _hasPossession);
                    }
                }
            }
        }

        return firstPosValidPlay;
    }

    /// <summary>
    /// Creates a possession button in the team's column wired to onBtnPossession.
    /// </summary>
    protected void addButtonToPossession(int _teamIndex)
    {
        GameObject o = ISUIController.Instance.createGameObject(
                    BSPlayButton.PREFAB_NAME,
                    ISUIController.PrefabType.ScoringWidget,
                    m_teams[_teamIndex]);
        if (o != null)
        {
            BSPlayButton btn = o.GetComponent<BSPlayButton>();
            if (btn != null)
            {
                btn.initPossession(_teamIndex, onBtnPossession);
            }
        }
    }

    public void onBtnPossession(int _teamIndex)
    {
        if (__demoMode)
        {
            return;
        }
        if (__callbackPossession != null)
        {
            // The click time is taken in UTC at the moment of the click.
            __callbackPossession(_teamIndex, DateTime.UtcNow);
        }
    }

    protected void addButtonToCancel(int _teamIndex)
    {
        GameObject o = ISUIController.Instance.createGameObject(
                    BSPlayButton.PREFAB_NAME,
                    ISUIController.PrefabType.ScoringWidget,
                    m_teams[_teamIndex]);
        if (o != null)
        {
            BSPlayButton btn = o.GetComponent<BSPlayButton>();
            if (btn != null)
            {
                btn.initCancel(resetGroup);
            }
        }
    }

    /// <summary>
    /// Returns true only when the play passes the input-level and possession filters and the prefab
    /// holds a BSPlayButton; reloadListAt counts these to decide on auto-selection.
    /// </summary>
    protected bool addButtonForPlay(int _teamIndex, BSPlayConfiguration _play, int _possessionVisibility, bool _hasPossession)
    {
        if (!_play.isInputLevel(__inputLevel))
        {
            return false;
        }

        if (!_play.hasPossessionVisiblity(_possessionVisibility, _hasPossession))
        {
            return false;
        }

        GameObject o = ISUIController.Instance.createGameObject(
                    BSPlayButton.PREFAB_NAME,
                    ISUIController.PrefabType.ScoringWidget,
                    m_teams[_teamIndex]);
        if (o != null)
        {
            BSPlayButton btn = o.GetComponent<BSPlayButton>();
            if (btn != null)
            {
                btn.init(_teamIndex, _play, onPlayClicked);
                return true;
            }
        }

        return false;
    }

    protected void addButtonForPlayGroup(int _teamIndex, BSPlayConfiguration _play, int _possessionVisibility, bool _hasPossession)
    {
        if (!_play.isInputLevel(__inputLevel))
        {
            return;
        }

        if (!_play.hasPossessionVisiblity(_possessionVisibility, _hasPossession))
        {
            return;
        }

        GameObject o = ISUIController.Instance.createGameObject(
                    BSPlayButton.PREFAB_NAME,
                    ISUIController.PrefabType.ScoringWidget,
                    m_teams[_teamIndex]);
        if (o != null)
        {
            BSPlayButton btn = o.GetComponent<BSPlayButton>();
            if (btn != null)
            {
                btn.initForGroup(_teamIndex, _play, onGroupClicked);
            }
        }
    }

    public void onPlayClicked(int _teamIndex, BSPlayConfiguration _play)
    {
        if (__demoMode)
        {
            return;
        }

        if (__reverseTeamIndex)
        {
            // Maps 0 to 1 and 1 to 0.
            _teamIndex = 1 - _teamIndex;
        }

        if (__callback != null)
        {
            __callback(_teamIndex, _play);
        }
    }

    public void onGroupClicked(int _teamIndex, string _group)
    {
        if (__demoMode)
        {
            return;
        }

        __selectedGroup = _group;
        __selectedGroupTeamIndex = _teamIndex;
        // Rebuilding with a group selected may immediately auto-select that group's single valid
        // play.
        reloadList();
    }

    /// <summary>
    /// Opens the first group whose name ends with _action; if none matches, only an error is
    /// logged.
    /// </summary>
    public void openGroupFromTool(int _teamIndex, string _action)
    {
        // Quick win, click on reserved group button
        string group = findGroupFromReserved(_action);
        if (!ISString.IsEmpty(group))
        {
            onGroupClicked(_teamIndex, group);
            return;
        }

        Debug.LogError("Error: can't find the group finishing with " + _action);
    }

    /// <summary>
    /// Returns the first match in play order, or "" when there are no plays or no match.
    /// </summary>
    protected string findGroupFromReserved(string _action)
    {
        if (__plays == null)
        {
            return "";
        }

        for (int i = 0; i < __plays.Count; ++i)
        {
            string group = __plays[i].getGroup();
            if (group.EndsWith(_action))
            {
                return group;
            }
        }

        return "";
    }
}
