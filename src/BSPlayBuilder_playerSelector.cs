/*
 * Lets the user pick a team or player of the heat. setHeat stores the heat and the selection
 * callback, and show(true) rebuilds the content. loadContent asks getListOfPlayers for each of the
 * two participants, then shows both lists side by side, one list in the single container, or
 * nothing. With auto-select, a single candidate is passed straight to the callback instead. Each
 * button reports its id string, either "team:" plus the user id or "player:" plus user id, number
 * and position.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSPlayBuilder_playerSelector : MonoBehaviour
{
    public BSText m_title;

    public GameObject m_single;
    
    public GameObject m_double;
    public GameObject m_doubleTeam0;
    public GameObject m_doubleTeam1;
    
    public void setHeat(BSEventMgtHeat _heat, Action<string> _callback)
    {
        __heat = _heat;
        __callback = _callback;
    }

    public void show(
        bool _show, string _content = "empty",
        string _lbl = "", int _currentParticipantIndex = -1,
        string _selection = "",
        bool _autoSelectIfOneOption = false
    )
    {
        gameObject.SetActive(_show);

        if (_show)
        {
            loadContent(_content, _lbl, _currentParticipantIndex, _selection, _autoSelectIfOneOption);
        }
    }

    protected void loadContent(
        string _content, string _lbl, int _currentParticipantIndex,
        string _selection, bool _autoSelectIfOneOption
    )
    {
        // Both containers are emptied and hidden first, so only the branch below that matches is
        // visible.
        resetContent();

        m_title.setText(_lbl);

        List<string> player0 = new List<string>();
        List<string> player1 = new List<string>();
        if (__heat != null)
        {
            player0 = getListOfPlayers(0, _content, _currentParticipantIndex);
            player1 = getListOfPlayers(1, _content, _currentParticipantIndex);
        }

        // Both participants have candidates, so the two-column layout is used.
        if ((player0.Count > 0) && (player1.Count > 0))
        {
            m_double.SetActive(true);
            addPlayersToList(player0, m_doubleTeam0, _selection);
            addPlayersToList(player1, m_doubleTeam1, _selection);
        }
        else if ((player0.Count > 0) || (player1.Count > 0))
        {
            m_single.SetActive(true);

            // Auto-select only happens when a single participant has candidates; player0 is
            // checked first. The single container has already been activated but stays empty when
            // the callback fires.
            if (player0.Count == 1)
            {
                if (_autoSelectIfOneOption)
                {
                    __callback(player0[0]);
                    return;
                }
            }
            if (player1.Count == 1)
            {
                if (_autoSelectIfOneOption)
                {
                    __callback(player1[0]);
                    return;
                }
            }

            if (player0.Count > 0)
            {
                addPlayersToList(player0, m_single, _selection);
            }
            else if (player1.Count > 0)
            {
                addPlayersToList(player1, m_single, _selection);
            }
        }
    }

    protected void addPlayersToList(List<string> _players, GameObject _list, string _selection)
    {
        for (int i = 0; i < _players.Count; ++i)
        {
            // The highlight requires an exact string match with _selection.
            addButtonForPlayer(_players[i], _list, __callback, _players[i] == _selection);
        }
    }

    protected void addButtonForPlayer(string _playerId, GameObject _list, Action<string> _callback, bool _highlight)
    {
        GameObject o = ISUIController.Instance.createGameObject(
                    BSPlayerButton.PREFAB_NAME,
                    ISUIController.PrefabType.ScoringWidget,
                    _list);
        if (o != null)
        {
            BSPlayerButton btn = o.GetComponent<BSPlayerButton>();
            if (btn != null)
            {
                btn.init(_playerId, _callback, _highlight);
            }
        }
    }

    protected List<string> getListOfPlayers(int _participantIndex, string _content, int _currentParticipantIndex)
    {
        List<string> result = new List<string>();

        // Opposite-team content lists every participant except the current one, other content only
        // the current one. Example: current 0 with opposite content fills index 1 and leaves index
        // 0 empty; with the default -1 and non-opposite content both lists are empty.
        if (BSPlayConfiguration.IsOppositeTeam(_content))
        {
            if (_participantIndex == _currentParticipantIndex)
            {
                return result;
            }
        }
        else
        {
            if (_participantIndex != _currentParticipantIndex)
            {
                return result;
            }
        }

        BSEventMgtHeatParticipant currentParticipant = __heat.getParticipant(_participantIndex);
        if (currentParticipant != null)
        {
            // These two content values produce a single team entry instead of a lineup.
            if ((_content == "team") || (_content == "team_opposite"))
            {
                result.Add("team:" + currentParticipant.getUserId());
            }
            else
            {
                // load full lineup
                List<BSUserRoster> fullLineup = currentParticipant.getRoster(false);
                Dictionary<string, string> rosterLineupByPosition = currentParticipant.getLineup(false);

                // load the correct final lineup
                List<BSUserRoster> finalLineup = BSPlayConfiguration.BuildFinalLineup(
                    fullLineup,
                    rosterLineupByPosition,
                    _content);

                // add the team instead of substitutes
                bool addTeamInFinalQuery = true;
                // With exactly one lineup member no team entry is added; with zero or several the
                // team entry comes first.
                if (finalLineup.Count == 1)
                {
                    // Manage the scenario of 1 lineup parameter and 1 not active users + team => could happen in some bvaldador features.
                    addTeamInFinalQuery = false;
                }

                if (addTeamInFinalQuery)
                {
                    result.Add("team:" + currentParticipant.getUserId());
                }

                for (int i = 0; i < finalLineup.Count; ++i)
                {
                    // Each field is separated by ':', the format that BSPlayerButton splits.
                    result.Add("player:" + finalLineup[i].getIdUser() + ":" + finalLineup[i].getNumber() + ":" + finalLineup[i].getPosition());
                }
            }
        }

        return result;
    }

    protected void resetContent()
    {
        ISUnityUtils.DestroyChildren(m_single);
        ISUnityUtils.DestroyChildren(m_doubleTeam0);
        ISUnityUtils.DestroyChildren(m_doubleTeam1);
        m_single.SetActive(false);
        m_double.SetActive(false);
    }

    /// <summary>
    /// Set by setHeat; a null heat makes loadContent show nothing.
    /// </summary>
    protected BSEventMgtHeat __heat;
    protected Action<string> __callback;
}
