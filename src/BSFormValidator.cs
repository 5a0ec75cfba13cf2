/*
 * Checks a form value against its field descriptor and returns an error code, where the empty
 * string means valid. Validate skips fields with no code or with the code "id", flags empty values
 * unless they are optional, and otherwise dispatches on the descriptor's validation type to one
 * static check per type; types without a case pass. Checks that embed a limit build a localized
 * message instead of returning a bare code.
 */
using System.Text.RegularExpressions;

//-----------------------------------------------
//-----------------------------------------------
public class BSFormValidator
{
	//-----------------------------------------------
	public const string	ERROR_CODE_VALID          = "";
	//-----------------------------------------------
	public const string	ERROR_CODE_EMPTY          = "common_form_error_empty";
	//-----------------------------------------------
	public const string	ERROR_CODE_EMAIL_BAD      = "common_form_error_email_bad";
	//-----------------------------------------------
	public const string	ERROR_CODE_PASSWORD_SHORT = "common_form_error_password_too_short";
	//-----------------------------------------------
	public const string	ERROR_CODE_SCORE_RANGE    = "common_form_error_score_range";
	//-----------------------------------------------
	public const string	ERROR_CODE_INT_MAX    	  = "common_form_error_int_max";
	//-----------------------------------------------
	public const string	ERROR_CODE_INT_MIN    	  = "common_form_error_int_min";
	//-----------------------------------------------
	public const string	ERROR_CODE_OBJECT_ID      = "common_form_error_id_bad";
	//-----------------------------------------------
	public const string	ERROR_CODE_COLOR_DUPLICATES= "common_form_error_color_duplicates";
	//-----------------------------------------------
	public const string	ERROR_CODE_ROUNDOUTPUT_MANY= "common_form_error_round_output_toomany";
	//-----------------------------------------------
	public const string	ERROR_CODE_ROUNDOUTPUT_ENOUGH= "common_form_error_round_output_notenough";

	//-----------------------------------------------
	protected const int	PASSWORD_MIN_LENGTH = 6;
	//-----------------------------------------------
	protected const string	OBJECT_ID_REGEX = "^[a-zA-Z0-9_]+$";

	//-----------------------------------------------
	public static string Validate(BSDataFieldDescriptor _field, string _value, bool _isOptional = false)
	{
		string err = "";

		if (_field != null)
		{
			// Fields with no code or with the code "id" are never validated, even when empty.
			if (ISString.IsEmpty(_field.m_code) == true || _field.m_code == "id")
			{
				return err;
			}
		}

		// Emptiness is checked for every field, with or without a descriptor; a null descriptor
		// gets no other check.
		if (string.IsNullOrEmpty(_value))
		{
			if (_isOptional == false) 
			{
				err = ERROR_CODE_EMPTY;
			}
		}
		// specific validations
		else if (_field != null)
		{
			switch (_field.m_validationType)
			{
				case BSFormField.Type.ObjectId:			{ err = ValidateObjectId(_value); break; }
				case BSFormField.Type.Int:				{ err = ValidateInt(_value, _field.m_maxValue, _field.m_minValue); break; }
				case BSFormField.Type.Float:			{ err = ValidateFloat(_value, _field.m_maxValue, _field.m_minValue); break; }
				case BSFormField.Type.Email:			{ err = ValidateEmail(_value); break; }
				case BSFormField.Type.Password: 		{ err = ValidatePassword(_value); break; }
				case BSFormField.Type.RunScore: 		{ err = ValidateRunScore(_value); break; }
				case BSFormField.Type.UniqueColors: 	{ err = ValidateUniqueColors(_value); break; }
				case BSFormField.Type.UniqueColorsMulti:{ err = ValidateUniqueColorsMulti(_value); break; }
				// The descriptor's m_minValue carries the expected rider count here.
				case BSFormField.Type.RoundOutputRange: { err = ValidateRoundOutputRange(_value, _field.m_minValue); break; }
			}
		}


		return err;
	}

	//-----------------------------------------------
	public static string ValidateRoundOutputRange(string _value, int _nbRiders = -1)
	{
		// The player count comes from BSEventMgtAction. With no rider count (-1) any positive
		// total is accepted; otherwise the total must equal the count, and the message says
		// whether there are too many or too few.
		int found = BSEventMgtAction.GetNbPlayersFromRoundOutputRange(_value);
		if (_nbRiders == -1 && found > 0)
		{
			return ERROR_CODE_VALID;
		}
		if (_nbRiders == found)
		{
			return ERROR_CODE_VALID;
		}
		else if (found > _nbRiders)
		{
			return ISLocalization.LocalizeAndReplace(ERROR_CODE_ROUNDOUTPUT_MANY, _nbRiders, "%v");
		}
		else
		{
			return ISLocalization.LocalizeAndReplace(ERROR_CODE_ROUNDOUTPUT_ENOUGH, _nbRiders, "%v");
		}
	}

	//-----------------------------------------------
	public static string ValidateUniqueColorsMulti(string _value)
	{
		// Groups split by '|' are checked on their own, so a color may repeat across groups:
		// "red,blue|red,green" passes, while "red,red|blue" fails.
		string[] values = _value.Split('|');
		foreach (string v in values)
		{
			if (ValidateUniqueColors(v) == ERROR_CODE_COLOR_DUPLICATES)
			{
				return ERROR_CODE_COLOR_DUPLICATES;
			}
		}
		return ERROR_CODE_VALID;
	}

	//-----------------------------------------------
	public static string ValidateUniqueColors(string _value)
	{
		// Compares every pair once: in "red,blue,red" indexes 0 and 2 match, and one duplicate is
		// enough to fail.
		string[] values = _value.Split(',');
		int doublons = 0;
		for (int i = 0; i < values.Length; i++)
		{
			for (int j = i + 1; j < values.Length; j++)
			{
				if (values[i] == values[j])
				{
					doublons ++;
				}
			}
		}

		if (doublons > 0)
		{
			return ERROR_CODE_COLOR_DUPLICATES;
		}

		return ERROR_CODE_VALID;
	}

	//-----------------------------------------------
	public static string ValidateObjectId(string _value)
	{
		Regex regex = new Regex(OBJECT_ID_REGEX);
		bool s = regex.IsMatch(_value);
		if (s == false)
		{
			return ERROR_CODE_OBJECT_ID;
		}
		return ERROR_CODE_VALID;
	}

	//-----------------------------------------------
	public static string ValidateInt(string _value, int _max = -1, int _min = -1)
	{
		int i = ISString.ParseInt(_value);
		// -1 turns a bound off on either side; e.g. with max 10, "12" yields the max message with
		// 10 for %v.
		if (_max != -1 && i > _max)
		{
			return ISLocalization.LocalizeAndReplace(ERROR_CODE_INT_MAX, _max.ToString(), "%v");
		}

		if (_min != -1 && i < _min)
		{
			return ISLocalization.LocalizeAndReplace(ERROR_CODE_INT_MIN, _min.ToString(), "%v");
		}

		return ERROR_CODE_VALID;
	}

	//-----------------------------------------------
	public static string ValidateFloat(string _value, float _max = -1, float _min = -1)
	{
		// Same rule as ValidateInt applied to floats, reusing its max and min message codes.
		float f = ISString.ParseFloat(_value);
		if (_max != -1 && f > _max)
		{
			return ISLocalization.LocalizeAndReplace(ERROR_CODE_INT_MAX, _max.ToString(), "%v");
		}

		if (_min != -1 && f < _min)
		{
			return ISLocalization.LocalizeAndReplace(ERROR_CODE_INT_MIN, _min.ToString(), "%v");
		}

		return ERROR_CODE_VALID;
	}

	//-----------------------------------------------
	public static string ValidateRunScore(string _value)
	{
		float f = ISString.ParseFloat(_value);
		// Accepts 0 to 999 inclusive.
		if (f < 0 || f > 999)
		{
			return ERROR_CODE_SCORE_RANGE;
		}

		return ERROR_CODE_VALID;
	}

	//-----------------------------------------------
	public static string ValidateEmail(string _value)
	{
		bool valid = ISString.IsValidEmail(_value);

		if (valid == false)
		{
			return ERROR_CODE_EMAIL_BAD;
		}

		return ERROR_CODE_VALID;
	}

	//-----------------------------------------------
	public static string ValidatePassword(string _value)
	{
		var valid = (_value.Length >= PASSWORD_MIN_LENGTH);

		if (valid == false)
		{
			return ERROR_CODE_PASSWORD_SHORT;
		}

		return ERROR_CODE_VALID;
	}
}
