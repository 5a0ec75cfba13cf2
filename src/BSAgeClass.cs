/*
 * Describes a race division as a gender plus an inclusive age band, converts between that band and
 * short text codes, and tests whether an athlete fits it. CreateCode builds a code from a gender
 * letter and an under, above or range part, then swaps it for a legacy name when one exists.
 * CreateFromCode reverses this by checking legacy names first and otherwise parsing the letters.
 * No method here changes an instance after construction, and the constructor puts the two ages in
 * order. The query methods classify the band by whether its ends sit at 0 and at AGE_MAX_LIMIT.
 */
using System;
using System.Collections.Generic;
using UnityEngine;

public class BSAgeClass
{
    /// <summary>
    /// StringToGender parses these member names exactly, so renaming a member changes which strings
    /// it accepts.
    /// </summary>
    public enum Gender { man, woman, coed };
    /// <summary>
    /// These are the values getRangeType returns; the open band 0..99 reports TYPE_RANGE because it
    /// is neither under nor above.
    /// </summary>
    public const int TYPE_RANGE = 0;
    public const int TYPE_UNDER = 1;
    public const int TYPE_ABOVE = 2;

    /// <summary>
    /// CreateCode swaps computed codes for these legacy names, and CreateFromCode matches them
    /// literally, so the two mappings must agree: "jr" is man 0..17 in both.
    /// </summary>
    protected const string LEGACY_CODE_MEN = "men";
    protected const string LEGACY_CODE_WOMEN = "women";
    protected const string LEGACY_CODE_OC = "oc";
    protected const string LEGACY_CODE_JR = "jr";
    protected const string LEGACY_CODE_MAS = "mas";
    protected const string LEGACY_CODE_SEN = "sen";
    protected const string LEGACY_CODE_LEG = "leg";
    protected const string LEGACY_CODE_M1829 = "m1829";
    protected const string LEGACY_CODE_JW18 = "jw18";
    protected const string LEGACY_CODE_B1315 = "b1315";
    protected const string LEGACY_CODE_B1416 = "b1416";
    protected const string LEGACY_CODE_B1517 = "b1517";
    protected const string LEGACY_CODE_B16 = "b16";
    protected const string LEGACY_CODE_B17 = "b17";

    /// <summary>
    /// Computed codes start with the gender letter, then 'u' plus the max, 'a' plus the min, or min
    /// 't' max: "gu25", "ba5", "c12t35". CreateFromCode splits ranges on a literal 't', so changing
    /// SEP_RANGE alone breaks parsing.
    /// </summary>
    protected const char SEP_MAN = 'b'; 
    protected const char SEP_WOMAN = 'g'; 
    protected const char SEP_COED = 'c'; 
    protected const char SEP_UNDER = 'u'; 
    protected const char SEP_ABOVE = 'a'; 
    protected const char SEP_RANGE = 't';

    /// <summary>
    /// An age end sitting at either limit means that side of the band is open.
    /// </summary>
    public const int AGE_MIN_LIMIT = 0;
    public const int AGE_MAX_LIMIT = 99;

    protected string __code;
    protected int __ageMin; //0 limited under
    protected int __ageMax = AGE_MAX_LIMIT;
    protected Gender __gender;

    /// <summary>
    /// Ages are stored in order, so (30, 20) becomes 20..30. The code is kept as given and is not
    /// checked against the ages.
    /// </summary>
    public BSAgeClass(string _code, Gender _gender, int _ageMin, int _ageMax)
    {
        __code = _code;
        __gender = _gender;
        __ageMin = Mathf.Min(_ageMin, _ageMax);
        __ageMax = Mathf.Max(_ageMin, _ageMax);
    }

    public string getCode()
    {
        return __code;
    }
    public Gender getGender()
    {
        return __gender;
    }
    public int getRangeType()
    {
        // Above is tested before under. The band 0..99 satisfies neither and falls through to
        // TYPE_RANGE.
        if (isAbove()) return TYPE_ABOVE;
        if (isUnder()) return TYPE_UNDER;
        return TYPE_RANGE;
    }
    public bool isUnder()
    {
        // Lower end open and upper end bounded: 0..17 is under, 0..99 is not.
        return __ageMin == 0 && __ageMax < AGE_MAX_LIMIT;
    }
    public bool isAbove()
    {
        return __ageMin > 0 && __ageMax == AGE_MAX_LIMIT;
    }
    public bool isRange()
    {
        // Both ends must be bounded, so the open class and one-sided bands give false.
        return __ageMin > 0 && __ageMax < AGE_MAX_LIMIT;
    }
    public bool isYoung()
    {
        // Young means the division can hold someone under 18: under17 is young, above16 is young,
        // and 18t29 is not. The open class (men, women, oc) is not young.
        if (isUnder()) return (__ageMax < 18);
        if (isAbove()) return (__ageMin < 18);
        // A two-sided band starting at 18 or later cannot hold a minor: 18..29 gives false.
        if (__ageMin > 17) return false;
        // Here the minimum is 17 or less, so a maximum under 18 makes the whole band young, as
        // with 15..17.
        if (__ageMax < 18) return true;
        // Reached for a band with minimum 0..17 and maximum 18 or more. 12..35 is a range and
        // gives true; 0..99 is not a range and gives false.
        return isRange();
    }

    public int getAgeMin()
    {
        return __ageMin;
    }
    public int getAgeMax()
    {
        return __ageMax;
    }

    /// <summary>
    /// Sorts by gender (man, then woman, then coed), then by ascending minimum age, then by
    /// descending maximum age, so 0..99 comes before 0..17. A null argument returns -1, which
    /// places this item first.
    /// </summary>
    public int CompareTo(BSAgeClass _bItem)
    {
        if (_bItem == null) return -1;

        Gender _gender = _bItem.getGender();
        if (_gender == __gender)
        {
            int _age = _bItem.getAgeMin();
            if (_age == __ageMin)
            {
                _age = _bItem.getAgeMax();
                if (_age < __ageMax) return -1;
                if (_age > __ageMax) return 1;
                return 0; // perfect match
            }
            // With different minimums the lower one sorts first: this 13..15 against 14..16 gives
            // -1.
            if (__ageMin < _age) return -1;
            return 1;
        }
        if (__gender == Gender.man) return -1;
        if (_gender == Gender.man) return 1;
        if (__gender == Gender.woman) return -1;
        if (_gender == Gender.woman) return 1;
        if (__gender == Gender.coed) return -1;
        if (_gender == Gender.coed) return 1;
        return 0;
    }

    public override string ToString()
    {
        return "Division '" + __code + "': age=" +
            __ageMin.ToString() + "-" + __ageMax.ToString() + ", gender=" + __gender.ToString();
    }

    /// <summary>
    /// Enum.Parse is case-sensitive here, so "Woman" fails. Numeric strings such as "1" parse to
    /// the matching member. Any failure, including null, falls back to man.
    /// </summary>
    public static Gender StringToGender(string _value)
    {
        try
        {
            return (Gender)Enum.Parse(typeof(Gender), _value);
        }
        catch
        {
        }
        return Gender.man;
    }

    /// <summary>
    /// Orders the ages, appends the gender letter and then the age part, and finally looks the
    /// result up in the legacy table. (woman, 0, 25) gives "gu25"; (man, 17, 99) builds "ba17",
    /// which becomes "b17"; (coed, 0, 99) builds "c", which becomes "oc".
    /// </summary>
    public static string CreateCode(Gender _gender, int _ageMin, int _ageMax)
    {
        string _ret = "";

        int _min = Mathf.Min(_ageMin, _ageMax);
        int _max = Mathf.Max(_ageMin, _ageMax);

        if (_gender == Gender.woman) _ret += SEP_WOMAN; else if (_gender == Gender.coed) _ret += SEP_COED;
            else _ret += SEP_MAN;
        // The open band 0..99 adds nothing, leaving only the gender letter, which the legacy table
        // maps to "men", "women" or "oc".
        if (_min == 0 && _max < AGE_MAX_LIMIT) _ret += SEP_UNDER + _max.ToString();
        else if (_min > 0 && _max == AGE_MAX_LIMIT) _ret += SEP_ABOVE + _min.ToString();
        else if (_min > 0 && _max < AGE_MAX_LIMIT) _ret += _min.ToString() + SEP_RANGE + _max.ToString();

        // Check if has a legacy code
        Dictionary<string, string> _divs = new Dictionary<string, string>();
        _divs.Add(SEP_MAN.ToString(), LEGACY_CODE_MEN);
        _divs.Add(SEP_WOMAN.ToString(), LEGACY_CODE_WOMEN);
        _divs.Add(SEP_COED.ToString(), LEGACY_CODE_OC);
        // The leading "" makes the chars join as text; char + char on its own would add them as
        // numbers.
        _divs.Add("" + SEP_MAN + SEP_UNDER + "17", LEGACY_CODE_JR);
        _divs.Add("" + SEP_MAN + "30" + SEP_RANGE + "39", LEGACY_CODE_MAS);
        _divs.Add("" + SEP_MAN + "40" + SEP_RANGE + "49", LEGACY_CODE_SEN);
        _divs.Add("" + SEP_MAN + SEP_ABOVE + "50", LEGACY_CODE_LEG);
        _divs.Add("" + SEP_MAN + "18" + SEP_RANGE + "29", LEGACY_CODE_M1829);
        _divs.Add("" + SEP_WOMAN + SEP_UNDER + "17", LEGACY_CODE_JW18);
        _divs.Add("" + SEP_MAN + "13" + SEP_RANGE + "15", LEGACY_CODE_B1315);
        _divs.Add("" + SEP_MAN + "14" + SEP_RANGE + "16", LEGACY_CODE_B1416);
        _divs.Add("" + SEP_MAN + "15" + SEP_RANGE + "17", LEGACY_CODE_B1517);
        _divs.Add("" + SEP_MAN + SEP_ABOVE + "16", LEGACY_CODE_B16);
        _divs.Add("" + SEP_MAN + SEP_ABOVE + "17", LEGACY_CODE_B17);

        // Only exact matches are replaced; codes such as "gu25" pass through unchanged.
        if (_divs.ContainsKey(_ret)) _ret = _divs[_ret];
        return _ret;
    }

    /// <summary>
    /// Rebuilds a division from a code, keeping the code string as given. When ISString.IsEmpty
    /// accepts the code, the result is man 0..99.
    /// </summary>
    public static BSAgeClass CreateFromCode(string _code)
    {
        if (ISString.IsEmpty(_code))
        {
            return new BSAgeClass(_code, Gender.man, AGE_MIN_LIMIT, AGE_MAX_LIMIT);
        }

        // Try legacy code convertion
        if (_code == LEGACY_CODE_MEN) return new BSAgeClass(_code, Gender.man, AGE_MIN_LIMIT, AGE_MAX_LIMIT);
        if (_code == LEGACY_CODE_WOMEN) return new BSAgeClass(_code, Gender.woman, AGE_MIN_LIMIT, AGE_MAX_LIMIT);
        if (_code == LEGACY_CODE_OC) return new BSAgeClass(_code, Gender.coed, AGE_MIN_LIMIT, AGE_MAX_LIMIT);
        if (_code == LEGACY_CODE_JR) return new BSAgeClass(_code, Gender.man, AGE_MIN_LIMIT, 17);
        if (_code == LEGACY_CODE_MAS) return new BSAgeClass(_code, Gender.man, 30, 39);
        if (_code == LEGACY_CODE_SEN) return new BSAgeClass(_code, Gender.man, 40, 49);
        if (_code == LEGACY_CODE_LEG) return new BSAgeClass(_code, Gender.man, 50, AGE_MAX_LIMIT);
        if (_code == LEGACY_CODE_M1829) return new BSAgeClass(_code, Gender.man, 18, 29);
        if (_code == LEGACY_CODE_JW18) return new BSAgeClass(_code, Gender.woman, AGE_MIN_LIMIT, 17);
        if (_code == LEGACY_CODE_B1315) return new BSAgeClass(_code, Gender.man, 13, 15);
        if (_code == LEGACY_CODE_B1416) return new BSAgeClass(_code, Gender.man, 14, 16);
        if (_code == LEGACY_CODE_B1517) return new BSAgeClass(_code, Gender.man, 15, 17);
        if (_code == LEGACY_CODE_B16) return new BSAgeClass(_code, Gender.man, 16, AGE_MAX_LIMIT);
        if (_code == LEGACY_CODE_B17) return new BSAgeClass(_code, Gender.man, 17, AGE_MAX_LIMIT);

        // Compute code
        Gender _gender = Gender.man;
        int _ageMin = AGE_MIN_LIMIT;
        int _ageMax = AGE_MAX_LIMIT;
        char[] _chars = _code.ToCharArray();
        if (_chars.Length >= 3)
        {
            // Any first letter other than 'g' or 'c' leaves the gender as man.
            if (_chars[0] == SEP_WOMAN) _gender = Gender.woman;
            else if (_chars[0] == SEP_COED) _gender = Gender.coed;
            if (_chars[1] == SEP_UNDER)
            {
                // Under codes store the max age as is, matching CreateCode: "gu25" gives 0..25.
                _ageMax = ISString.ParseInt(_code.Substring(2));
            }
            else if (_chars[1] == SEP_ABOVE)
            {
                _ageMin = ISString.ParseInt(_code.Substring(2));
            }
            else
            {
                // Splits the part after the gender letter on 't': "b45t78" gives ["45","78"], so
                // 45..78. Any other piece count leaves 0..99, and the constructor reorders
                // reversed ages.
                string[] _mM = _code.Substring(1).Split('t');
                if(_mM.Length == 2)
                {
                    _ageMin = ISString.ParseInt(_mM[0]);
                    _ageMax = ISString.ParseInt(_mM[1]);
                }
            }
        }
        return new BSAgeClass(_code, _gender, _ageMin, _ageMax);
    }
    /// <summary>
    /// CreateCode maps the first fourteen entries to legacy names. The last five stay as computed
    /// codes: "gu25", "c12t35", "b5t25", "b45t78", "ba5".
    /// </summary>
    public static List<string> GetStandardClasses()
    {
        List<string> _ret = new List<string>();
        _ret.Add(CreateCode(Gender.man, AGE_MIN_LIMIT, AGE_MAX_LIMIT));
        _ret.Add(CreateCode(Gender.woman, AGE_MIN_LIMIT, AGE_MAX_LIMIT));
        _ret.Add(CreateCode(Gender.coed, AGE_MIN_LIMIT, AGE_MAX_LIMIT));
        _ret.Add(CreateCode(Gender.man, AGE_MIN_LIMIT, 17));
        _ret.Add(CreateCode(Gender.man, 30, 39));
        _ret.Add(CreateCode(Gender.man, 40, 49));
        _ret.Add(CreateCode(Gender.man, 50, AGE_MAX_LIMIT));
        _ret.Add(CreateCode(Gender.man, 18, 29));
        _ret.Add(CreateCode(Gender.woman, AGE_MIN_LIMIT, 17));
        _ret.Add(CreateCode(Gender.man, 13, 15));
        _ret.Add(CreateCode(Gender.man, 14, 16));
        _ret.Add(CreateCode(Gender.man, 15, 17));
        _ret.Add(CreateCode(Gender.man, 16, AGE_MAX_LIMIT));
        _ret.Add(CreateCode(Gender.man, 17, AGE_MAX_LIMIT));
        _ret.Add(CreateCode(Gender.woman, AGE_MIN_LIMIT, 25));
        _ret.Add(CreateCode(Gender.coed, 12, 35));
        _ret.Add(CreateCode(Gender.man, 5, 25));
        _ret.Add(CreateCode(Gender.man, 45, 78));
        _ret.Add(CreateCode(Gender.man, 5, AGE_MAX_LIMIT));

        return _ret;
    }

    /// <summary>
    /// Gender is checked first: a coed division accepts any gender, and others need an exact match.
    /// Ages of 0 or less, or 99 and above, skip the age test and match on gender alone. The open
    /// band accepts every age because it is none of range, under or above. For 40..49, age 50 gives
    /// false and age 0 gives true.
    /// </summary>
    public bool matches(int _age, Gender _gender)
    {
        if (__gender != Gender.coed && _gender != __gender) return false; // bad gender
        if(_age > 0 && _age < AGE_MAX_LIMIT) 
        {
            if (isRange())
            {
                if (_age < __ageMin || _age > __ageMax) return false; // bad range
            }
            else if (isUnder())
            {
                // Under is inclusive of __ageMax, like range; under17 (0..17) accepts 17.
                if (_age > __ageMax) return false; // bad under
            }
            else if (isAbove())
            {
                if (_age < __ageMin) return false; // bad above
            }
        }
        return true;
    }

}
