/// <summary>
/// Holds one head-to-head record against the rival user __userId: wins, losses, ties and their
/// total, plus the origin user and two chart styles. Records come from the "w", "l" and "t" fields
/// of a heat result's rivalry JSON or start at zero, and the add methods keep the total equal to
/// the sum of the three counts. CompareTo ranks records in descending order by a chosen key, with
/// the other counts as tie-breakers, for sorting in BSStatsData_heatResult.getRivalries.
/// </summary>
public class BSStatsDataHeatRival
{
	public enum Sort
	{
		highest_total,
		most_wins,
		most_losses
	}

	/// <summary>
	/// Stays null for records built from JSON until setUserIdOrigin is called; the string-only
	/// constructor sets "" by default.
	/// </summary>
	protected string __userIdOrigin = null;
	protected string __userId;
	protected int __total = 0;
	protected int __wins = 0;
	protected int __losses = 0;
	protected int __ties = 0;

	protected BSStatUIChartMaterialConfiguration.Style __colorLeft = BSStatUIChartMaterialConfiguration.Style.red;
	protected BSStatUIChartMaterialConfiguration.Style __colorRight = BSStatUIChartMaterialConfiguration.Style.red;

	public BSStatsDataHeatRival(string _userId, string _userIdOrigin = "")
	{
		__userId = _userId;
		__userIdOrigin = _userIdOrigin;
	}

	public BSStatsDataHeatRival(string _userId, JSONObject _json)
	{
		__userId = _userId;
		initFromJSON(_json);
	}

	protected void initFromJSON(JSONObject _json)
	{
		__wins = ISAWS.GetValueFromJSONToInt(_json, "w", 0);
		__losses = ISAWS.GetValueFromJSONToInt(_json, "l", 0);
		__ties = ISAWS.GetValueFromJSONToInt(_json, "t", 0);

		// The total is derived only here and in the add methods, which keeps it equal to wins plus
		// losses plus ties.
		__total = __wins + __losses + __ties;
	}

	public void setUserIdOrigin(string _userId)
	{
		__userIdOrigin = _userId;
	}

	public void setStyles(BSStatUIChartMaterialConfiguration.Style _colorLeft = BSStatUIChartMaterialConfiguration.Style.red, BSStatUIChartMaterialConfiguration.Style _colorRight = BSStatUIChartMaterialConfiguration.Style.red)
	{
		__colorLeft = _colorLeft;
		__colorRight = _colorRight;
	}

	public BSStatUIChartMaterialConfiguration.Style getStyleLeft()
	{
		return __colorLeft;
	}

	public BSStatUIChartMaterialConfiguration.Style getStyleRight()
	{
		return __colorRight;
	}

	public string getUserIdOrigin()
	{
		return __userIdOrigin;
	}

	public string getUserId()
	{
		return __userId;
	}

	public int getTotal()
	{
		return __total;
	}

	public int getWins()
	{
		return __wins;
	}

	public int getLosses()
	{
		return __losses;
	}

	public int getTies()
	{
		return __ties;
	}

	public void addWin(int _value = 1)
	{
		__wins += _value;
		__total += _value;
	}

	public void addLoss(int _value = 1)
	{
		__losses += _value;
		__total += _value;
	}

	public void addTie(int _value = 1)
	{
		__ties += _value;
		__total += _value;
	}

	public override string ToString()
	{
		// For example, 3 wins, 1 loss and 1 tie give "id: 3W / 1L / 1T (5)"; the ties part is
		// omitted when it is zero.
		string pStr = __userId + ": " + __wins + "W / " + __losses + "L";
		if (__ties > 0)
			pStr += " / " + __ties + "T";

		return pStr + " (" + __total + ")";
	}

	public int CompareTo(BSStatsDataHeatRival _bItem, BSStatsDataHeatRival.Sort _sortType)
	{
		// A null other item makes this record compare as greater, so a sort places it after the
		// null.
		if (_bItem == null)
		{
			return 1;
		}

		int _a = 0;
		int _b = 0;
		// Keys by mode: highest_total uses total, wins, losses, ties; most_wins uses wins, total,
		// losses, ties; any other value uses losses, total, wins, ties.
		if(_sortType == Sort.highest_total)
		{
			_a = getTotal(); _b = _bItem.getTotal();
			if(_a == _b)
			{
				_a = getWins(); _b = _bItem.getWins();
				if (_a == _b)
				{
					_a = getLosses(); _b = _bItem.getLosses();
					if (_a == _b)
					{
						_a = getTies(); _b = _bItem.getTies();
					}
				}
			}
		}
		else if(_sortType == Sort.most_wins)
		{
			_a = getWins(); _b = _bItem.getWins();
			if (_a == _b)
			{
				_a = getTotal(); _b = _bItem.getTotal();
				if (_a == _b)
				{
					_a = getLosses(); _b = _bItem.getLosses();
					if (_a == _b)
					{
						_a = getTies(); _b = _bItem.getTies();
					}
				}
			}
		}
		else
		{
			_a = getLosses(); _b = _bItem.getLosses();
			if (_a == _b)
			{
				_a = getTotal(); _b = _bItem.getTotal();
				if (_a == _b)
				{
					_a = getWins(); _b = _bItem.getWins();
					if (_a == _b)
					{
						_a = getTies(); _b = _bItem.getTies();
					}
				}
			}
		}

		// Comparing b to a reverses the order so larger counts sort first: 5 wins against 3
		// returns -1 and places this record ahead.
		return _b.CompareTo(_a);
	}
}
