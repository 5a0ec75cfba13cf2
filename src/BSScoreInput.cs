/*
 * Builds a run score from digits typed one at a time, keeping a rolling buffer of at most
 * __nbChars characters. After each change the buffer is parsed, scaled by FormatRunScore and
 * capped at the maximum set by setMax.
 */
using UnityEngine;

public class BSScoreInput 
{

    protected float __score;
    protected string __currentTyping = "";
    /// <summary>
    /// The default of 10 goes with decimal mode and two characters, the same settings setMax(10)
    /// produces.
    /// </summary>
    protected float __max = 10;
    protected int __nbChars = 2;
    protected bool __useDecimals = true;

    public BSScoreInput()
    {}

	public void
	setMax(int _maxValue)
    {
        // The maximum is clamped to 0..1000. Decimal mode is on only when the maximum is exactly
        // 10. The buffer holds 2 characters below 100, 3 below 1000 and 4 otherwise, so setMax(50)
        // gives 2 and setMax(1000) gives 4.
        __max = Mathf.Clamp(_maxValue, 0, 1000);
        __useDecimals = (__max == 10);
        if(__max < 100)
        {
            __nbChars = 2;
        }
        else if(__max < 1000)
        {
            __nbChars = 3;
        }
        else
            __nbChars = 4;
        
    }

    public float
    getScore()
    {
        return __score;
    }
    
    public string
    getScoreStr()
    {
        // Whole-number mode truncates, so 7.9 is shown as 7.
        if(__useDecimals)
            return __score.ToString("0.0");
        else
            return ((int)__score).ToString();
    }

    public bool
    isScoreValid()
    {
        // A score of zero counts as no score.
        return __score > 0;
    }
    
    public void
    reset()
    {
        __currentTyping = "";
        __score = 0;
    }

    

    public float 
    delChar()
    {
        if(__currentTyping.Length > 0)
            __currentTyping = __currentTyping.Substring(0, __currentTyping.Length-1);

        calculateScore();

        return __score;
    }

    public float
    charTyped(char _char)
    {
        
        addChar(_char);

        return __score;
    }

    public float
    stringTyped(string _str)
    {
        if(!string.IsNullOrEmpty(_str))
        {
            char[] str = _str.ToCharArray();
            for(int i = 0; i < str.Length; i++)
            {
                // Non-digits are dropped, and the score is computed only once, after all digits
                // have been added.
                if(char.IsDigit(str[i]))
                    addChar(str[i], false);
            }

            calculateScore();
        }

        return __score;
    }

    protected void
    addChar(char _char, bool _calculateScore = true)
    {

        // Once the buffer is full, the oldest digit is dropped, so with two characters "75"
        // followed by "8" becomes "58".
        if(__currentTyping.Length == 0)
            __currentTyping = _char.ToString();
        else if(__currentTyping.Length < __nbChars)
        {
            __currentTyping += _char.ToString();
        }
        else
        {
            __currentTyping = __currentTyping.Substring(1, __currentTyping.Length-1) + _char.ToString();
        }

        // A buffer of only zeros such as "00" clears both the input and the score, while a single
        // "0" is kept.
        if(__currentTyping.Length > 1)
        {

            bool isZeroOnly = true;
            for(int i = 0; i < __currentTyping.Length; i++)
            {
                
                if(__currentTyping.Substring(i,1) != "0")
                {
                    isZeroOnly = false;
                    break;
                }
            }

            if(isZeroOnly)
                reset();
        }


        if(_calculateScore)
            calculateScore();

    }

    protected void
    calculateScore()
    {
        float floatValue = (float)__currentTyping.ParseFloat(0f, __useDecimals);

        __score = FormatRunScore(floatValue, __max);
        // A score above the maximum is capped and the buffer is rewritten to match. With a maximum
        // of 50, typing 75 leaves 50.
        if(__score > __max)
        {
            __score = __max;
            __currentTyping = ((int)__max).ToString();
        }

    }

    /// <summary>
    /// Only a maximum of 10 rescales the value: 7 stays 7, 85 becomes 8.5 and 250 becomes 2.5. Any
    /// other maximum returns the value unchanged.
    /// </summary>
    public static float FormatRunScore(float _value, float _max)
    {
        if(_max == 10)
        {
            if(_value <= 10)
            {
                return _value;
            }
            else if(_value < 100)
            {
                return _value / 10;
            }
            else
            {
                return _value / 100;
            }
        }
        else
        {
            return _value;
        }

    }

}
