/*
 * Shows one play from a heat's feed. setItem only stores the play, so setContent must follow with
 * the heat. setContent sets the jersey color, resets the icon and profile picture, hides the time
 * and builds the description. buildDescription finds the team's participant through the play's
 * team index, shows a matching icon or else the user's picture, fills a localized template and
 * splits the "a|b" score. autoResize then sizes the row from the text layout's height.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_play : BSListItem
{
	public const string				PREFAB_NAME = "list_item_play";
	/// <summary>
	/// Background alpha used by showBackground when the background is shown; hiding it sets alpha
	/// to 0.
	/// </summary>
	public float					m_bgAlpha = 0.2f;

    public Image                    m_color = null;
	public BSImg					m_userProfile = null;
	public GameObject				m_icons = null;
	public BSText					m_time = null;
	public BSText					m_description = null;
	public BSText					m_score = null;
	public RectTransform			m_textLayout = null;

	protected BSEventMgtHeatPlay					__item = null;

	public void showBackground(bool _show)
	{
		if (m_background != null)
		{
			m_background.setAlpha(_show ? m_bgAlpha : 0.0f);
		}
	}

	public override void setItem<T>(T _object)
	{
		__item = _object as BSEventMgtHeatPlay;
	}

	public bool setContent(BSEventMgtHeat _heat)
	{
		setJerseyColor (_heat);
		setIcon ("");
		showUserProfile (false);
		setDuration ();
		// Returns false when the description is empty, which happens when the heat has no
		// participant for the play's team index.
		return !string.IsNullOrEmpty(setDescription (_heat));
	}

	protected string setDescription(BSEventMgtHeat _heat, BSEventMgtHeatPlay _linkedPlay = null)
	{
		string		descriptionScore = "";
		string		description = buildDescription (_heat, ref descriptionScore, _linkedPlay);
		m_description.setText(description, false);
		if (m_score != null)
		{
			m_score.setText (descriptionScore);
			// The text area's right offset keeps 330 units free when a score is shown and 50
			// otherwise, so the description wraps before the score.
			float xMax = descriptionScore.IsEmpty() ? 50.0f : 330.0f;
			m_textLayout.offsetMax = new Vector2 (-xMax, m_textLayout.offsetMax.y);
		}
		return description;
	}

    protected void setJerseyColor(BSEventMgtHeat _heat)
    {
        string teamColor = "";
        teamColor = BSAppUI.InitRashguardColor(_heat.getParticipant(__item.getTeamIndex()), m_color);
        // The color image is shown only when InitRashguardColor returned a non-empty color.
        m_color.gameObject.SetActive(teamColor != "");
    }

	protected bool setIcon(string _code)
	{
		// The result is read as "an icon child exists for this code". setContent passes an empty
		// code to reset before the description picks an icon.
		return m_icons.ShowChildWithName (_code);
	}

	protected void showUserProfile(bool _show, string _userId = "")
	{
		if (m_userProfile != null)
		{
			m_userProfile.gameObject.SetActive (_show);
			if (_show)
			{
				m_userProfile.loadFromS3(_userId, BSImg.S3Image.profile, BSImg.S3Entity.user, null, false, true);
			}
		}
	}
	
	protected void setDuration()
	{
		bool showDuration = false;
		m_time.gameObject.SetActive (showDuration);
	}
	
	protected string buildDescription(BSEventMgtHeat _heat, ref string _score, BSEventMgtHeatPlay _linkedPlay = null)
	{
		string					description = "";
		_score = "";

		BSEventMgtHeatParticipant		participant = _heat.getParticipant(__item.getTeamIndex());
		if (participant != null)
		{
			BSEventMgtHeatPlay		play = __item;
			string 					userId = participant.getUserId();

			bool					iconFound = setIcon(play.getId());
			// The profile picture stands in for the icon only when no icon child matched the play
			// id.
			showUserProfile(!iconFound, userId);

			string 				player_1 = BSPlayConfiguration.GetPlayerName(play.getPlayerId1());
			string 				player_2 = BSPlayConfiguration.GetPlayerName(play.getPlayerId2());
			string 				player_3 = BSPlayConfiguration.GetPlayerName(play.getPlayerId3());
			if (iconFound && play.getPlayerId1(true) != participant.getUserId())	// Show team name if the play player is not the current team user
			{
				player_1 += " (" + participant.getName() + ")";
			}			
			string				addInfo_1 = BSPlayConfiguration.GetAdditionalInfoValue(play, 1);
			string				addInfo_2 = BSPlayConfiguration.GetAdditionalInfoValue(play, 2);
			string				linkedTrick_player_1 = "";
			string				linkedTrick_player_2 = "";
			string				linkedTrick_player_3 = "";
			string				linkedTrick_addInfo_1 = "";
			string				linkedTrick_addInfo_2 = "";

			// The template key is built in steps: the play id, then "_basic" when the heat's input
			// level is non-zero, then "_" plus any linked play id. For example, play "x" at input
			// level 1 linked to play "y" gives "feedevent_type_x_basic_y".
			string 				locStr = "feedevent_type_" + play.getId();

			if (_heat.getBvaldador().getInputLevel() != 0) {
				locStr += "_basic";
			}
			
			if (_linkedPlay != null)
			{
				locStr += "_" + _linkedPlay.getId ();
				linkedTrick_player_1 = BSPlayConfiguration.GetPlayerName(_linkedPlay.getPlayerId1());
				linkedTrick_player_2 = BSPlayConfiguration.GetPlayerName(_linkedPlay.getPlayerId2());
				linkedTrick_player_3 = BSPlayConfiguration.GetPlayerName(_linkedPlay.getPlayerId3());
				linkedTrick_addInfo_1 = BSPlayConfiguration.GetAdditionalInfoValue(_linkedPlay, 1);
				linkedTrick_addInfo_2 = BSPlayConfiguration.GetAdditionalInfoValue(_linkedPlay, 2);
			}
			
			// Player 1 goes into %v and the other placeholders are plain replacements. Without a
			// linked play, the %l placeholders are replaced with empty strings and drop out of the
			// text.
			description = ISLocalization.LocalizeAndReplace (locStr, player_1, "%v");
			
			description = description.Replace ("%p2", player_2);
			description = description.Replace ("%p3", player_3);
			description = description.Replace ("%a1", addInfo_1);
			description = description.Replace ("%a2", addInfo_2);
			description = description.Replace ("%lv", linkedTrick_player_1);
			description = description.Replace ("%lp2", linkedTrick_player_2);
			description = description.Replace ("%lp3", linkedTrick_player_3);
			description = description.Replace ("%la1", linkedTrick_addInfo_1);
			description = description.Replace ("%la2", linkedTrick_addInfo_2);
			
			if (!description.EndsWith ("."))
				description = description + ".";

			m_time.gameObject.SetActive (false);
			// Scoring plays are drawn bold in both the description and the score.
			setHighlighted(play.isScoringPlay());

			string score = play.getScores ();
			if (!score.IsEmpty ())
			{
				// Scores are stored as "a|b", so "2|1" shows "2 - 1". Any other number of parts
				// leaves the score empty.
				string[] scores = score.Split (new char[]{'|'});
				if (scores.Length == 2)
				{
					_score = scores [0] + " - " + scores [1];
				}
			}
		}

		return description;
	}

	public void setHighlighted(bool _highlight)
	{
		m_description.fontStyle = _highlight ? FontStyle.Bold : FontStyle.Normal;
		if (m_score != null)
		{
			m_score.fontStyle = _highlight ? FontStyle.Bold : FontStyle.Normal;
		}
	}

	public override BSObject getItem()
	{
		return __item;
	}

	public override void autoResize()
	{
		// Height is the text layout's height plus 35 above and 35 below, with a minimum of 130.
		// For example, a text of height 40 gives 110, which is raised to 130.
		float h = 130.0f;
		if (m_textLayout != null)
		{
			h = m_textLayout.rect.height + 35.0f + 35.0f;
			if (h < 130.0f)
			{
				h = 130.0f;
			}
		}
		GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, h);
	}
}
