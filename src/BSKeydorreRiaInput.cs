/*
 * Lets a judge enter scores from the keyboard: digits build a score in a BSScoreInput, and one of
 * six punctuation keys picks a rider by its position in RIDER_SHORTCUTS. Update reads
 * Input.inputString each frame while reading is enabled. Once the score is valid and a rider is
 * chosen, the score goes to the scoring controller given to setScoring and the input resets.
 * Escape, Delete or Backspace clear the pending input, Return or keypad Enter submit it, and the
 * shortcut display refreshes every frame.
 */
using System;
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

/**
* Manages score input from keyboard.
**/
public class BSKeydorreRiaInput : MonoBehaviour
{
    /// <summary>
    /// The array position is the rider index, e.g. '*' selects rider 1 and '.' rider 5; there are
    /// shortcuts for six riders only.
    /// </summary>
    public static char[] RIDER_SHORTCUTS = new char[] { '/', '*', '-', '+', ',', '.' };
    public BSText m_shortcutScore;
    public BSImg m_shortcutColor;
    protected BSAdminAppScoringCtrlJudge __scoring;
    protected BSScoreInput __scoreInput = new BSScoreInput();
    /// <summary>
    /// -1 means no rider chosen yet.
    /// </summary>
    protected int __riderIndex = -1;
    protected bool __readInput = true;
    public void setScoring(BSAdminAppScoringCtrlJudge _scoring)
    {
        this.__scoring = _scoring;
    }
    public void resetInputStatus()
    {
        this.__scoreInput.reset();
        this.__riderIndex = -1;
    }
    protected void validateInputStatus()
    {
        // A valid score and a chosen rider are both required; otherwise the pending input stays so
        // more keys can complete it.
        if (this.__scoreInput.isScoreValid() && this.__riderIndex >= 0)
        {
            if (this.__scoring != null)
            {
                this.__scoring.scoreInputFromShortcut(this.__riderIndex, this.__scoreInput.getScore());
            }
            // Resets even without a scoring controller, so the next typing starts fresh.
            this.resetInputStatus();
        }
    }
    protected int charToRiderIndex(char _char)
    {
        for (int i = 0; i < RIDER_SHORTCUTS.Length; ++i)
        {
            if (_char == RIDER_SHORTCUTS[i])
            {
                return i;
            }
        }
        return -1;
    }
    public void setReadInputRange(int _range)
    {
        // The range is forwarded as the score input's maximum.
        this.__scoreInput.setMax(_range);
    }
    public void readInput(bool _read)
    {
        this.__readInput = _read;
    }
    protected void Update()
    {
        if (this.__readInput)
        {
            if (!String.IsNullOrEmpty(Input.inputString))
            {
                // Several characters can arrive in one frame and are handled in order, e.g. "75+"
                // types 7 and 5, then selects rider 2 and submits if the score is valid.
                char[] chars = Input.inputString.ToCharArray();
                for (int i = 0; i < chars.Length; ++i)
                {
                    if (char.IsDigit(chars[i]))
                    {
                        this.__scoreInput.charTyped(chars[i]);
                    }
                    else
                    {
                        // Characters that are neither digits nor shortcuts are ignored.
                        int riderIndex = this.charToRiderIndex(chars[i]);
                        if (riderIndex != -1)
                        {
                            this.__riderIndex = riderIndex;
                            // Choosing a rider submits at once when a score is ready. If the rider
                            // is chosen first, the score waits for Enter or another shortcut
                            // press.
                            if (this.__scoreInput.isScoreValid())
                            {
                                this.validateInputStatus();
                            }
                        }
                    }
                }
            }
            // Clearing is checked before submitting, so a clear key released in the same frame as
            // Enter wins.
            if (Input.GetKeyUp(KeyCode.Escape) || Input.GetKeyUp(KeyCode.Delete) || Input.GetKeyUp(KeyCode.Backspace))
            {
                this.resetInputStatus();
            }
            else if (Input.GetKeyUp(KeyCode.Return) || Input.GetKeyUp(KeyCode.KeypadEnter))
            {
                this.validateInputStatus();
            }
        }
        // The display is updated even while reading is disabled.
        this.updateUI();
    }
    protected void updateUI()
    {
        if (this.m_shortcutScore != null)
        {
            if (this.__scoreInput.isScoreValid())
            {
                this.m_shortcutScore.setText(this.__scoreInput.getScoreStr(), false);
            }
            else
            {
                this.m_shortcutScore.empty();
            }
        }
        if (this.m_shortcutColor != null)
        {
            string rashguardColor = "";
            if (this.__scoring != null)
            {
                // The current rider index is passed as is, including -1 when none is chosen.
                rashguardColor = this.__scoring.getRiderIndexColor(this.__riderIndex);
            }
            // An empty color hides the swatch.
            if (!String.IsNullOrEmpty(rashguardColor))
            {
                this.m_shortcutColor.gameObject.SetActive(true);
                this.m_shortcutColor.setColor(rashguardColor);
            }
            else
            {
                this.m_shortcutColor.gameObject.SetActive(false);
            }
        }
    }
}
