/*
 * Holds popup bases for text and score input. BSPopupInput shows one form field configured from a
 * descriptor and returns its validated string through a queued callback. BSPopupInputJudgeScore is
 * reused for score entry: init resets state, applies rules, run, maximum, judge and label
 * parameters, fills the widgets, then calls the subclass hook. Update polls typed input each frame
 * and maps Escape and Enter to close and OK. BSPopupInputScore builds the score from keys, digit
 * buttons and fixed half-point shortcuts through BSScoreInput.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base for popups asking for an input:
/// - with 2 optional buttons
/// - with a form field as content
/// </summary>
public abstract class BSPopupInput : ISPopupModule {

	public BSFormField m_input;

	protected Action<bool, string> __callback;
	/// <summary>
	/// Read by subclasses that confirm as soon as a value changes.
	/// </summary>
	protected bool __autoValidation;

	public override void onBtnClose() {
		callCallback(false);
	}

	protected override void init(Dictionary<string, object> _params) {
		// "auto_validation" is optional and defaults to false. "callback" and "config" must be
		// present, though a callback of another type casts to null and is then never queued.
		__autoValidation = _params.ContainsKey("auto_validation") ? (bool)_params["auto_validation"] : false;
		__callback = _params["callback"] as Action<bool, string>;
		BSDataFieldDescriptor config = _params["config"] as BSDataFieldDescriptor;
		// Field setup from the descriptor, style, initial value and focus run in this order.
		m_input.init(config, false);
		m_input.initStyle();
		m_input.initContent(config.m_value);
		m_input.setFocusOn();
	}

	public void onBtnOk() {
		callCallback(true);
	}

	// EXIT //

	protected virtual void callCallback(bool _ok) {
		// Cancel returns an empty string without validating. OK with an invalid field returns
		// early, leaving the popup open and the callback unsent. The popup closes before the
		// callback is queued.
		string res = "";
		if (_ok) {
			if (!m_input.validate()) {
				return;
			}
			res = m_input.getValue();
		}
		closePopup();
		if (__callback != null) {
			ISEventProcessor.QueueEvent(__callback, _ok, res);
		}
	}
}


/**
 * We have base class
 */
public abstract class BSPopupInputJudgeScore : ISPopupModule
{
    /// <summary>
    /// Keys read by init. Values are cast directly, so run, max, judge index, judge edit and judge
    /// count must be boxed ints and score a boxed float. "callback" is always required, and
    /// judge_nb is required when judge_edit is 1.
    /// </summary>
    public const string                         PARAM_CALLBACK          = "callback";
    public const string                         PARAM_SCORE             = "score";
    public const string                         PARAM_JUDGE_INDEX       = "judge_index";
    public const string                         PARAM_COLOR             = "color";
    public const string                         PARAM_RUN               = "run";
    public const string                         PARAM_JUDGE_EDIT        = "judge_edit";
    public const string                         PARAM_JUDGE_NB          = "judge_nb";
    public const string                         PARAM_RULES             = "rules";
    public const string                         PARAM_RUN_OBJECT        = "run_object";
    public const string                         PARAM_LABEL             = "label";
    public const string                         PARAM_MAX               = "max";
    public const string                         PARAM_RIDER_NAME        = "rider_name";

    public BSImg                                m_riderColor;
    public BSText                               m_riderRun;
    public BSText                               m_judgeInfo;
    public ISDropdown                           m_judgeDropdown;
    public BSText                               m_score;

    /// <summary>
    /// At most one of these two is set after init, chosen by whether a run object was passed.
    /// </summary>
    protected System.Action<bool, int, float>   __callback;     // for standard run
    protected System.Action<bool, BSEventMgtHeatRun>   __callbackRun; // when providing a run
    protected float                             __score;
    protected int                               __judgeIndex;
    protected bool                              __canChangeJudge;

    protected BSEventMgtScoringRules_judging __rules;
    protected BSEventMgtHeatRun                 __run;
    /// <summary>
    /// Defaults to 10. init only overwrites it when PARAM_MAX is present, so a value from an
    /// earlier showing carries over otherwise.
    /// </summary>
    protected int                               __scoreMax  = 10;
    
    /// <summary>
    /// Called first in init, so subclass input state is cleared before the parameters are applied.
    /// </summary>
    protected abstract void reset();

    // override this
    protected virtual void init()
    {
    }

    /// <summary>
    /// Polled every frame from Update, before the exit shortcuts are checked.
    /// </summary>
    protected virtual void updateInputs()
    {
    }

    /**
     * Get the popup name
     * @return The popup name
     */
    public override string getName() { return ""; }

    protected override void init(Dictionary<string, object> _params)
    {
        reset();
        // The popup instance is reused, so the last showing's run and callbacks are dropped.
        __run = null;
        __callback = null;
        __callbackRun = null;

        if (_params.ContainsKey(PARAM_RULES))
        {
            // Left unchanged when absent, so rules from an earlier showing stay in effect.
            __rules = (_params[PARAM_RULES] as BSEventMgtScoringRules_judging);
        }

        if (_params.ContainsKey(PARAM_RUN_OBJECT))
        {
            BSEventMgtHeatRun run = (_params[PARAM_RUN_OBJECT] as BSEventMgtHeatRun);
            if (run != null)
            {
                // The run callback later receives the object returned by CreateFromCopy, not the
                // run that was passed in.
                __run = BSEventMgtHeatRun.CreateFromCopy(run);
            }
        }

        if (_params.ContainsKey(PARAM_MAX))
        {
            __scoreMax = (int)_params[PARAM_MAX];
        }

        // Without a run the callback gets ok, judge index and score; with one it gets ok and the
        // run. A callback of the other delegate type casts to null, and nothing is queued on
        // close.
        if (__run == null)
        {
            __callback = _params[PARAM_CALLBACK] as System.Action<bool, int, float>;
        }
        else
        {
            __callbackRun = _params[PARAM_CALLBACK] as System.Action<bool, BSEventMgtHeatRun>;
        }

        if (_params.ContainsKey(PARAM_JUDGE_INDEX))
        {
            __judgeIndex = (int)_params[PARAM_JUDGE_INDEX];
        }
        else
        {
            __judgeIndex = 0;
        }

        string riderColor = "";
        if (_params.ContainsKey(PARAM_COLOR))
        {
            // rider color
            riderColor = _params[PARAM_COLOR] as string;
            // The color string is kept for the rider label fallback below.
            m_riderColor.setColor(riderColor);
            m_riderColor.gameObject.SetActive(true);
        }
        else
        {
            m_riderColor.gameObject.SetActive(false);
        }

        if (_params.ContainsKey(PARAM_RUN))
        {
            // rider round
            int run = (int)_params[PARAM_RUN];
            // The label is "name -- ", or without a name the localized upper-case color name and "
            // -- ", followed by the rules' category text or a localized wave number. Runs are
            // zero-based, so run 2 without category text shows wave 3.
            string s = "";

            string riderName = "";
            if (_params.ContainsKey(PARAM_RIDER_NAME))
            {
                riderName = _params[PARAM_RIDER_NAME] as string;
            }

            if (!string.IsNullOrEmpty(riderName))
            {
                s = riderName + " -- ";
            }
            else if (!string.IsNullOrEmpty(riderColor))
            {
                s = ISLocalization.Localize("common_color_" + riderColor, "").ToUpper() + " -- ";
            }

            string categoryName = "";
            if (__rules != null)
            {
                categoryName = __rules.getCategoryNameAndIndexForRun(run);
            }
            if (!ISString.IsEmpty(categoryName))
            {
                s += categoryName;
            }
            else
            {
                s += ISLocalization.LocalizeAndReplace("headjudge_scoring_ask_score_wave_number", run+1);
            }

            m_riderRun.setText(s, false);
        }
        else if (_params.ContainsKey(PARAM_LABEL))
        {
            m_riderRun.setText(_params[PARAM_LABEL] as string, false);
        }
        else
        {
            m_riderRun.empty();
        }

        // judge field
        __canChangeJudge = false;
        // Unless both widgets exist, neither is changed and the judge can't be edited.
        if (m_judgeInfo != null && m_judgeDropdown != null)
        {
            if (_params.ContainsKey(PARAM_JUDGE_EDIT))
            {
                // should we change judge??
                __canChangeJudge = ((int)_params[PARAM_JUDGE_EDIT] == 1);

                // show only the right widget
                m_judgeInfo.gameObject.SetActive(false);
                m_judgeDropdown.gameObject.SetActive(__canChangeJudge);

                if (__canChangeJudge)
                {
                    // nb judges
                    int nbJudges = (int)_params[PARAM_JUDGE_NB];
                    // Options are keyed by zero-based index strings with one-based labels. With
                    // nbJudges 3 the keys are "0", "1" and "2", shown as judges 1 to 3, and the
                    // current index is preselected.
                    Dictionary<string, string> judgesDico = new Dictionary<string, string>();
                    for(int i=0; i<nbJudges; i++)
                    {
                        judgesDico.Add(i.ToString(), ISLocalization.LocalizeAndReplace("headjudge_scoring_ask_score_judge_number", i+1));
                    }
                    m_judgeDropdown.initOptions(judgesDico);
                    m_judgeDropdown.setValue(__judgeIndex.ToString());
                }
                else
                {
                    m_judgeInfo.setTextAndReplace("headjudge_scoring_ask_score_judge_number", __judgeIndex+1);
                }
            }
            else
            {
                // hide
                if (m_judgeInfo != null)
                {
                    m_judgeInfo.gameObject.SetActive(false);
                }
                if (m_judgeDropdown != null)
                {
                    m_judgeDropdown.gameObject.SetActive(false);
                }
            }
        }

        float scoreIni = 0f;
        if (_params.ContainsKey(PARAM_SCORE))
        {
            // Unboxing an int here would throw InvalidCastException, so the value must be a float.
            scoreIni = (float)_params[PARAM_SCORE];
        }
        setScore(scoreIni);

        init();
    }

    /// <summary>
    /// With __scoreMax 10 one decimal is shown; otherwise the value is truncated. For example, 7.5
    /// shows "7.5" for max 10 and "7" for max 100, while the stored value keeps the fraction.
    /// </summary>
    protected void setScore(float _score)
    {
        __score = _score;

        // check max
        string sScore = (__scoreMax == 10 ? __score.ToString("0.0") : ((int)__score).ToString());
        m_score.setText(sScore, false);
    }

    /// <summary>
    /// The integer overload shows no decimal, whatever the maximum.
    /// </summary>
    protected void setScore(int _score)
    {
        __score = (float)_score;

        m_score.setText(_score.ToString(), false);
    }

    public void Update()
    {
        updateInputs();
        manageExitShortcuts();
    }

    /// <summary>
    /// Checked on key release. Escape wins if it is released in the same frame as Enter.
    /// </summary>
    protected void manageExitShortcuts()
    {
        if (Input.GetKeyUp(KeyCode.Escape))
        {
            onBtnClose();
        }
        else if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
        {
            onBtnOk();
        }
    }

    /**
     * Cancel button tapped/clicked
     */
    public override void onBtnClose()
    {
        callCallback(false);
    }

    /**
     * OK button tapped/clicked
     */
    public void onBtnOk()
    {
        callCallback(true);
    }

    /// <summary>
    /// When editing is allowed, the judge index is re-read from the dropdown's key string. No
    /// validation happens here: both OK and cancel close, then queue the callback with _ok telling
    /// which.
    /// </summary>
    protected void callCallback(bool _ok)
    {
        if (__canChangeJudge)
        {
            __judgeIndex = ISString.ParseInt(m_judgeDropdown.getValue());
        }

        closePopup();

        if (__callback != null)
        {
            ISEventProcessor.QueueEvent(__callback, _ok, __judgeIndex, __score);
        }
        else if (__callbackRun != null)
        {
            ISEventProcessor.QueueEvent(__callbackRun, _ok, __run);
        }
    }

    /**
     * Close the popup
     */
    protected override void closePopup()
    {
        hide();
    }

    /// <summary>
    /// The index comes from the dropdown's selected key, not from _index.
    /// </summary>
    public void onJudgeChanged(int _index)
    {
        __judgeIndex = ISString.ParseInt(m_judgeDropdown.getValue());
        judgeHasChanged();
    }

    protected virtual void judgeHasChanged()
    {
        
    }
}

public class BSPopupInputScore : BSPopupInputJudgeScore
{
    /// <summary>
    /// Kept across showings and cleared through reset at the start of init.
    /// </summary>
    protected BSScoreInput                      __scoreInput    = new BSScoreInput();

    protected override void reset() 
    {
        __scoreInput.reset();
    }

    protected override void init()
    {
        // Runs after the parameters are applied, so the final maximum is used.
        __scoreInput.setMax(__scoreMax);
    }

    protected override void updateInputs()
    {
        // Input.inputString holds this frame's typed characters, so several keys in one frame are
        // fed together.
        if (!string.IsNullOrEmpty(Input.inputString))
        {
            float result = __scoreInput.stringTyped(Input.inputString);
            setScore(result);
        }
    }

    /// <summary>
    /// Every digit button goes through here, and the displayed score is whatever BSScoreInput
    /// returns.
    /// </summary>
    protected void charType(char _char)
    {
        float result = __scoreInput.charTyped(_char);
        setScore(result);
    }

    public void onBtnDel()
    {
        float result = __scoreInput.delChar();
        setScore(result);
    }

    public void onBtnDigit0()
    {
        charType('0');
    }

    public void onBtnDigit1()
    {
        charType('1');
    }

    public void onBtnDigit2()
    {
        charType('2');
    }

    public void onBtnDigit3()
    {
        charType('3');
    }

    public void onBtnDigit4()
    {
        charType('4');
    }

    public void onBtnDigit5()
    {
        charType('5');
    }

    public void onBtnDigit6()
    {
        charType('6');
    }

    public void onBtnDigit7()
    {
        charType('7');
    }

    public void onBtnDigit8()
    {
        charType('8');
    }

    public void onBtnDigit9()
    {
        charType('9');
    }

    public void onBtnFavorite1()
    {
        // The favorite buttons set fixed scores from 0.5 to 7.5 directly, without going through
        // BSScoreInput.
        setScore(0.5f);
    }

    public void onBtnFavorite2()
    {
        setScore(1.5f);
    }

    public void onBtnFavorite3()
    {
        setScore(2.5f);
    }

    public void onBtnFavorite4()
    {
        setScore(3.5f);
    }

    public void onBtnFavorite5()
    {
        setScore(4.5f);
    }

    public void onBtnFavorite6()
    {
        setScore(5.5f);
    }

    public void onBtnFavorite7()
    {
        setScore(6.5f);
    }

    public void onBtnFavorite8()
    {
        setScore(7.5f);
    }
}
