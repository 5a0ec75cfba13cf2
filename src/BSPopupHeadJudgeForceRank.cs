/*
 * Lets the user set a finishing rank for every participant of a heat and returns the ranks only
 * when they form a complete ordering. init builds one rank input per participant, in the order
 * getParticipants(true) returns them, with default ranks 1, 2, 3 and so on. On OK, callCallback
 * collects the ranks in that same order. If any rank from 1 to the participant count is unused, it
 * shows an error and keeps the popup open.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.Events;

public class BSPopupHeadJudgeForceRank : ISPopupModule {

    public const string PARAM_CALLBACK = "callback";
    public const string PARAM_HEAT = "heat";
    
    public BSText m_error;
    public ISUIVerticalLayout m_layout;

    protected System.Action<bool, int[]> __callback;
    /// <summary>
    /// Rank widgets in participant order; index i of the returned rank array matches item i of this
    /// list.
    /// </summary>
    protected List<BSHeatParticipantRankInput> __widgets = new List<BSHeatParticipantRankInput>();

    //###
    // ---
    // INIT
    // Methods used to initialize the module
    // ---
    //###

    public override string getName()
    {
        return ""; // Singleton popup
    }

    protected override void init(Dictionary<string, object> _params)
    {
        // Retrieve params
        __callback = _params[PARAM_CALLBACK] as System.Action<bool, int[]>;

        // Reset
        m_error.empty();
        m_layout.emptyLayout();
        __widgets.Clear();

        List<BSEventMgtHeatParticipant> participants = (_params[PARAM_HEAT] as BSEventMgtHeat).getParticipants(true);
        for(int i = 0; i < participants.Count; i++)
        {
            addParticipant(participants[i], participants.Count, i + 1);
        }
    }

    protected void addParticipant(BSEventMgtHeatParticipant _participant, int _nbParticipants, int _defaultRank)
    {
        GameObject _rankInputGO = ISUIController.Instance.createGameObject("heat_participant_rank_input", ISUIController.PrefabType.ListItem, m_layout.gameObject);
        if(_rankInputGO != null)
        {
            BSHeatParticipantRankInput _rankInput = _rankInputGO.GetComponent<BSHeatParticipantRankInput>();
            if (_rankInput != null)
            {
                m_layout.addItem(_rankInputGO);
                __widgets.Add(_rankInput);

                _rankInput.setItem(_participant, _nbParticipants, _defaultRank);
            }
        }
    }

    //###
    // ---
    // USER INPUTS
    // Methods used to manage user inputs (keyboard and click)
    // ---
    //###
    
    public override void onBtnClose()
    {
        callCallback(false);
    }

    public void onBtnOk()
    {
        callCallback(true);
    }

    //###
    // ---
    // DESTROY
    // Methods used to destroy the module
    // ---
    //###

    protected void callCallback(bool _ok)
    {
        // Every rank from 1 to N must appear. With N widgets and N slots, full coverage also rules
        // out duplicates. With three widgets, ranks 2, 1, 3 mark every slot, but ranks 1, 3, 3
        // leave slot index 1 unset and fail. Out-of-range ranks such as 0 or 4 mark nothing.
        bool _success = true;
        // Stays null on cancel, so the callback receives null ranks whenever _ok is false.
        int[] _ranks = null;
        if(_ok)
        {
            bool[] _used = ISUtils.CreateArray(__widgets.Count, false);

            _ranks = new int[__widgets.Count];
            for(int i = 0; i < __widgets.Count; i++)
            {
                int _rank = __widgets[i].getRank();
                _ranks[i] = _rank;
                _rank--;
                if(_rank >= 0 && _rank < _used.Length)
                {
                    _used[_rank] = true;
                }
            }

            for(int i = 0; i < _used.Length; i++)
            {
                if(!_used[i])
                {
                    _success = false;
                    break;
                }
            }
        }

        if(!_success)
        {
            m_error.setText("headjudge_scoring_popup_forcerank_error", true);
            return;
        }

        // Close select menu
        closePopup();

        // Notify callback
        if (__callback != null)
        {
            ISEventProcessor.QueueEvent(
                __callback,
                _ok,
                _ranks);
        }
    }

    protected override void closePopup()
    {
        hide();
    }
}
