/*
 * Renders one row of a heat's feed from a BSEventMgtFeedEvent. The row shows the rider's jersey
 * colour, an icon or user picture, the time in the heat, a description and an optional score.
 * setItem stores the event, and setContent then resets the row and builds it against the heat
 * passed in. When another event is paired with this one, mergeWithLinkedEvent rewrites the
 * description only. buildDescription switches on the event type, chooses a localization key and
 * fills its placeholders from the event's numbered params. It may also change the icon, the
 * picture, the bold highlighting and the time visibility, so it has to run last. autoResize sizes
 * the row from the measured text layout.
 */
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_feed_event : BSListItem
{
	public const string PREFAB_NAME = "list_item_feed_event";

	public Image m_color;
	/// <summary>
	/// Alpha applied to the background when showBackground(true); false sets it to 0.
	/// </summary>
	public float m_bgAlpha = 0.2f;
	public BSImg m_userProfile;
	public GameObject m_icons;
	public BSText m_time;
	public BSText m_description;
	public BSText m_score;

	public RectTransform m_textLayout;

    protected BSEventMgtFeedEvent __item;

	public void showBackground(bool _show)
	{
		if (m_background != null)
		{
			m_background.setAlpha(_show ? m_bgAlpha : 0.0f);
		}
	}

	public override void setItem<T>(T _object)
	{
		__item = _object as BSEventMgtFeedEvent;
	}

	/// <summary>
	/// The icon is cleared and the picture hidden before the description is built, because
	/// buildDescription may show them again; setDuration also runs first so a play event can hide
	/// the time afterwards. Returns false when the description comes out empty, as for an unhandled
	/// type or a priority list whose length does not match the riders.
	/// </summary>
	public bool setContent(BSEventMgtHeat _heat)
	{
		int type = __item.getType();
		setJerseyColor(_heat);
		setIcon("");
		showUserProfile(false);
		setDuration(type);
		return !string.IsNullOrEmpty(setDescription(type, _heat));
	}

	/// <summary>
	/// Only the description is rebuilt; the linked event matters solely to the
	/// TYPE_BVALDADOR_ADD_PLAY case, which switches to the "linked_" key variants.
	/// </summary>
	public void mergeWithLinkedEvent(BSEventMgtHeat _heat, BSEventMgtFeedEvent _otherItem)
	{
		int type = __item.getType();
		setDescription(type, _heat, _otherItem);
	}

	/// <summary>
	/// buildDescription fills score through the ref argument. When a score label exists, the text
	/// area's right edge is pulled in by 330 when a score is shown and by 50 when it is empty; for
	/// example a score of "3 - 1" sets offsetMax.x to -330.
	/// </summary>
	protected string setDescription(int _type, BSEventMgtHeat _heat, BSEventMgtFeedEvent _linkedEvent = null)
	{
		string score = "";
		string description =  buildDescription(_type, _heat, ref score, _linkedEvent);
		m_description.setText(description, false);

		if(m_score != null)
		{
			m_score.setText(score, true);

			float scoreWidth = ISString.IsEmpty(score) ? 50 : 330;
			m_textLayout.offsetMax = new Vector2(-scoreWidth, m_textLayout.offsetMax.y);
		}
		return description;
	}

	protected void setJerseyColor(BSEventMgtHeat _heat)
	{
		bool pShowRider = __item.isEventWithRider();
		string riderColor = "";
		if(pShowRider)
		{
			// The colour swatch is shown only when the event carries a rider and
			// InitRashguardColor returns a non-empty colour for that participant.
			riderColor = BSAppUI.InitRashguardColor(_heat.getParticipant(__item.getRiderIndex()), m_color);
		}
		m_color.gameObject.SetActive(riderColor != "");
	}

	/// <summary>
	/// Returns whether a child named _code was shown; the play case uses this to choose between an
	/// icon and the user picture.
	/// </summary>
	protected bool setIcon(string _code)
	{
		return m_icons.ShowChildWithName(_code);
	}

	protected void showUserProfile(bool _show, string _userId = "")
	{
		if(m_userProfile != null)
		{
			m_userProfile.gameObject.SetActive(_show);
			if(_show)
			{
				m_userProfile.loadFromS3(_userId, BSImg.S3Image.profile, BSImg.S3Entity.user);
			}
		}
	}

	protected void setDuration(int _type)
	{
		// Status-change events have no time; every other type shows the event's time in the heat,
		// formatted by FormatTime.
		bool showEventTime = _type != BSEventMgtFeedEvent.TYPE_EVENT_STATUS;
		m_time.gameObject.SetActive(showEventTime);
		if(showEventTime)
		{
			float eventTime = __item.getDtFromHeat();
			m_time.setText(eventTime.FormatTime(true), false);
		}
	}

	protected string buildDescription(int _type, BSEventMgtHeat _heat, ref string _score, BSEventMgtFeedEvent _linkedEvent = null)
	{
		string description = "";
		// Cleared up front, so only the play case can hand a score back.
		_score = "";
		switch(_type)
		{
			case BSEventMgtFeedEvent.TYPE_EVENT_STATUS:
			{
				// Status events carry the old status in param 1, the new one in param 2 and an
				// optional custom name in param 3.
				int oldStatus = __item.getParamToInt(1);
				int newStatus = __item.getParamToInt(2);
				string customName = __item.getParam(3);
				description = BSListItem_event.GetEventStatus(oldStatus, newStatus, customName);
				break;
			}
			// Timer events use only a fixed text and the timer icon; add-time and set-time also
			// substitute param 1 into the text.
			case BSEventMgtFeedEvent.TYPE_HEAT_START:				description = ISLocalization.Localize("feedevent_type_heat_start"); 								setIcon("icon_timer"); break;
			case BSEventMgtFeedEvent.TYPE_HEAT_PAUSE:				description = ISLocalization.Localize("feedevent_type_heat_pause"); 								setIcon("icon_timer"); break;
			case BSEventMgtFeedEvent.TYPE_HEAT_RESUME:				description = ISLocalization.Localize("feedevent_type_heat_resume"); 								setIcon("icon_timer"); break;
			case BSEventMgtFeedEvent.TYPE_HEAT_OVER:					description = ISLocalization.Localize("feedevent_type_heat_over"); 									setIcon("icon_timer"); break;
			case BSEventMgtFeedEvent.TYPE_HEAT_FINISHED:				description = ISLocalization.Localize("feedevent_type_heat_finished"); 								setIcon("icon_timer"); break;
			case BSEventMgtFeedEvent.TYPE_HEAT_FINISHED_PENDING:	description = ISLocalization.Localize("feedevent_type_heat_finished_pending"); 						setIcon("icon_timer"); break;
			case BSEventMgtFeedEvent.TYPE_HEAT_SKIPPED:		description = ISLocalization.Localize("feedevent_type_heat_skipped"); 								setIcon("icon_timer"); break;
			case BSEventMgtFeedEvent.TYPE_HEAT_FORCE_FINISHED:		description = ISLocalization.Localize("feedevent_type_heat_force_finished"); 						setIcon("icon_timer"); break;
			case BSEventMgtFeedEvent.TYPE_HEAT_RESET: 				description = ISLocalization.Localize("feedevent_type_heat_reset"); 								setIcon("icon_timer"); break;
			case BSEventMgtFeedEvent.TYPE_HEAT_ADD_TIME: 			description = ISLocalization.LocalizeAndReplace("feedevent_type_heat_add_time", __item.getParam(1));setIcon("icon_timer"); break;
			case BSEventMgtFeedEvent.TYPE_HEAT_SET_TIME: 			description = ISLocalization.LocalizeAndReplace("feedevent_type_heat_set_time", __item.getParam(1));setIcon("icon_timer"); break;
			case BSEventMgtFeedEvent.TYPE_PRIORITY_CHANGED:
			{
				// Param 1 holds one comma-separated priority value per participant, in participant
				// order; when the count differs from the riders, nothing is written and the
				// description stays empty.
				int[] priorities = ISString.SplitToInt(__item.getParam(1), ',');
				List<BSEventMgtHeatParticipant> riders = _heat.getParticipants();
				if(priorities.Length == riders.Count)
				{
					List<List<string>> formattedPriorities = new List<List<string>>();
					// Bucket i collects the non-empty riders whose value is i - 1, so bucket 0
					// holds -1, bucket 1 holds 0, and buckets from 2 hold 1 up to riders.Count.
					// With riders A, B, C and "2,1,0": bucket 3 {A}, bucket 2 {B}, bucket 1 {C}.
					for (int i = 0; i <= riders.Count + 1; i++)
					{
						List<string> priority = new List<string>();
						for (int j = 0; j < riders.Count; j++)
						{
							if(priorities[j] == i - 1 && !riders[j].isUserEmpty())
							{
								priority.Add(riders[j].getName(false, true));
							}
						}
						formattedPriorities.Add(priority);
					}
					description = ISLocalization.Localize("feedevent_type_priority_changed_intro");
					// Positive values are listed in ascending order, each with its number and %n
					// replaced by the names; the example gives "1: B", then "2: A", then C under
					// the nopriority text; value -1 riders come last under the sharedpriority
					// text.
					for (int i = 2; i < formattedPriorities.Count; i++)
					{
						if(formattedPriorities[i].Count > 0)
						{
							string tr = ISLocalization.LocalizeAndReplace("feedevent_type_priority_changed_priority", (i - 1).ToString());
							string riderNames = ISString.Serialize(formattedPriorities[i], ", ");
							tr = tr.Replace("%n", riderNames);
							description += " " + tr;
						}
					}
					if(formattedPriorities[1].Count > 0)
					{
						string riderNames = ISString.Serialize(formattedPriorities[1], ", ");
						string tr = ISLocalization.LocalizeAndReplace("feedevent_type_priority_changed_nopriority", riderNames);
						description += " " + tr;
					}
					if(formattedPriorities[0].Count > 0)
					{
						string riderNames = ISString.Serialize(formattedPriorities[0], ", ");
						string tr = ISLocalization.LocalizeAndReplace("feedevent_type_priority_changed_sharedpriority", riderNames);
						description += " " + tr;
					}
					setIcon("icon_priority");
				}
				break;
			}
			case BSEventMgtFeedEvent.TYPE_SCORE_FINAL:
			{
				//rider, wave, final score
				string rider = _heat.getParticipantName(__item.getRiderIndex());
				// Wave label: the judging category name and index when the heat is judged,
				// otherwise the zero-based index plus one, so wave 0 reads "1".
				string wave = _heat.isJudging() ? _heat.getJudging().getCategoryNameAndIndexForRun(__item.getWaveIndex()) : (__item.getWaveIndex() + 1).ToString();
				string score = BSAppConfig.FormatScore(__item.getParamToFloat(1), false);

				int prevRank = -1;
				float prevTotalScore = -1;
				// Param 3 may hold "rank;total". "2;15.5" gives rank 2 and total 15.5, selects the
				// newtotalrank key and bolds the row; any other shape leaves both at -1 and the
				// plain key.
				string prevData = __item.getParam(3);
				if(!string.IsNullOrEmpty(prevData))
				{
					string[] prevValues = prevData.Split(';');
					if(prevValues.Length == 2)
					{
						prevRank = ISString.ParseInt(prevValues[0]);
						prevTotalScore = ISString.ParseFloat(prevValues[1]);
					}
				}

				bool highlight = false;
				string key = "feedevent_type_score_final";
				// Bold is used only when a previous rank is present; a total alone switches the
				// key without highlighting.
				if(prevRank != -1 && prevTotalScore != -1)
				{
					key = "feedevent_type_score_final_newtotalrank";
					highlight = true;
				}
				else if(prevRank != -1)
				{
					key = "feedevent_type_score_final_newrank";
					highlight = true;
				}
				else if(prevTotalScore != -1)
				{
					key = "feedevent_type_score_final_newtotal";
				}

				description = ISLocalization.LocalizeAndReplace(key, rider);
				description = description.Replace("%w", wave);
				description = description.Replace("%s", score);
				// %t and %r are replaced even when their values are -1; keys that lack these
				// placeholders are unaffected.
				description = description.Replace("%t", BSAppConfig.FormatScore(prevTotalScore, false));
				description = description.Replace("%r", prevRank.ToString());
				setHighlighted(highlight);	
				break;
			}
			case BSEventMgtFeedEvent.TYPE_SCORE_WAITING:
			case BSEventMgtFeedEvent.TYPE_SCORE_JUDGE:
			case BSEventMgtFeedEvent.TYPE_SCORE_REMOVE:
			case BSEventMgtFeedEvent.TYPE_SCORE_INTERFERENCE:
			{
				string rider = _heat.getParticipantName(__item.getRiderIndex());
				string wave = _heat.isJudging() ? _heat.getJudging().getCategoryNameAndIndexForRun(__item.getWaveIndex()) : (__item.getWaveIndex() + 1).ToString(); 
				string judge = "";
				// Only judge scores carry a judge, a zero-based param 1 shown one-based, and a
				// score in param 2; the other three types substitute empty strings.
				if(_type == BSEventMgtFeedEvent.TYPE_SCORE_JUDGE)
				{
					judge = (__item.getParamToInt(1) + 1).ToString();
				}
				string score = "";
				if(_type == BSEventMgtFeedEvent.TYPE_SCORE_JUDGE)
				{
					score = BSAppConfig.FormatScore(__item.getParamToFloat(2), false);
				}

				string key = "feedevent_type_score_waiting";
				if(_type == BSEventMgtFeedEvent.TYPE_SCORE_JUDGE)
				{
					key = "feedevent_type_score_judge";			
				}
				else if(_type == BSEventMgtFeedEvent.TYPE_SCORE_REMOVE)
				{
					key = "feedevent_type_score_remove";			
				}
				else if(_type == BSEventMgtFeedEvent.TYPE_SCORE_INTERFERENCE)
				{
					// Param 1 equal to exactly -15 selects the priority variant of the
					// interference text; any other value selects the normal one.
					if(__item.getParamToFloat(1) == -15.0f)
					{
						key = "feedevent_type_score_interference_priority";
					}
					else
					{
						key = "feedevent_type_score_interference_normal";
					}
				}
				description = ISLocalization.LocalizeAndReplace(key, rider);
				description = description.Replace("%w", wave);
				description = description.Replace("%j", judge);
				description = description.Replace("%s", score);
				break;
			}
			case BSEventMgtFeedEvent.TYPE_INTERFERENCE_FINAL:
			{
				// Text is produced only when param 2 is 1, and then only if the heat's judging
				// holds an interference matching this rider, wave and the param 1 type; otherwise
				// the description stays empty.
				if(__item.getParamToInt(2) == 1)
				{
					string rider = _heat.getParticipantName(__item.getRiderIndex());
					string wave = _heat.isJudging() ? _heat.getJudging().getCategoryNameAndIndexForRun(__item.getWaveIndex()) : (__item.getWaveIndex() + 1).ToString(); 

					int type = __item.getParamToInt(1);
					BSEventMgtHeatInterference interference = _heat.getJudging().findInterference(__item.getRiderIndex(), __item.getWaveIndex(), type);
					if(interference != null)
					{
						description = interference.getInfoDetailed();
					}
				}
				break;
			}
			case BSEventMgtFeedEvent.TYPE_INTERFERENCE_DEL:
			{
				int type = __item.getParamToInt(1);
				string wave = _heat.isJudging() ? _heat.getJudging().getCategoryNameAndIndexForRun(__item.getWaveIndex()) : (__item.getWaveIndex() + 1).ToString(); 

				// The before-slot text is the default; the during and after slots replace it.
				string key = "feedevent_type_interference_delete_before";
				if(type == BSEventMgtHeatInterference.SLOT_DURING)
				{
					key = "feedevent_type_interference_delete_during";
				}
				else if(type == BSEventMgtHeatInterference.SLOT_AFTER)
				{
					key = "feedevent_type_interference_delete_after";
				}
				description = ISLocalization.LocalizeAndReplace(key, wave);
				break;
			}
			case BSEventMgtFeedEvent.TYPE_RUN_WHAMMY_ADD:
			case BSEventMgtFeedEvent.TYPE_RUN_WHAMMY_DEL:
			{
				string wave = _heat.isJudging() ? _heat.getJudging().getCategoryNameAndIndexForRun(__item.getWaveIndex()) : (__item.getWaveIndex() + 1).ToString(); 
				string key = "feedevent_type_whammy_set";
				if(_type == BSEventMgtFeedEvent.TYPE_RUN_WHAMMY_DEL)
				{
					key = "feedevent_type_whammy_del";
				}
				description = ISLocalization.LocalizeAndReplace(key, wave);
				break;
			}
			case BSEventMgtFeedEvent.TYPE_DEDUCTION_ADD:
			{
				string rider = _heat.getParticipantName(__item.getRiderIndex());
				// Deductions read their reason text from param 2 and the penalty from param 3.
				int penalty = __item.getParamToInt(3); 
				string description_ = __item.getParam(2);
				description = ISLocalization.LocalizeAndReplace("feedevent_type_deduction_add", rider);
				description = description.Replace("%d", description_);
				description = description.Replace("%p", penalty.ToString());
				break;
			}
			case BSEventMgtFeedEvent.TYPE_RUN_START:
			case BSEventMgtFeedEvent.TYPE_RUN_STOP:
			{
				string rider = _heat.getParticipantName(__item.getRiderIndex());
				string wave = _heat.isJudging() ? _heat.getJudging().getCategoryNameAndIndexForRun(__item.getWaveIndex()) : (__item.getWaveIndex() + 1).ToString(); 

				string key = _type == BSEventMgtFeedEvent.TYPE_RUN_START ? "feedevent_type_run_start" : "feedevent_type_run_stop";
				description = ISLocalization.LocalizeAndReplace(key, rider);
				description = description.Replace("%r", wave);
				break;
			}
			case BSEventMgtFeedEvent.TYPE_RUN_TRICK:
			{
				string rider = _heat.getParticipantName(__item.getRiderIndex());
				string wave = _heat.isJudging() ? _heat.getJudging().getCategoryNameAndIndexForRun(__item.getWaveIndex()) : (__item.getWaveIndex() + 1).ToString(); 
				// Param 2 is a trick code turned into a label by GetTrickName; a positive param 3
				// selects the variant that also shows points.
				string tricName = __item.getParam(2);
				int penalty = __item.getParamToInt(3); 
				string trickLabel = BSApp.GetTrickName(tricName);
				string key = penalty > 0 ? "feedevent_type_run_trick_pts" : "feedevent_type_run_trick";
				description = ISLocalization.LocalizeAndReplace(key, rider);
				description = description.Replace("%r", wave);
				description = description.Replace("%t", trickLabel);
				description = description.Replace("%p", penalty.ToString());
				break;
			}
			case BSEventMgtFeedEvent.TYPE_SCORE_RUN_TIME:
			{
				string rider = _heat.getParticipantName(__item.getRiderIndex());
				string wave = _heat.isJudging() ? _heat.getJudging().getCategoryNameAndIndexForRun(__item.getWaveIndex()) : (__item.getWaveIndex() + 1).ToString();
                float time = __item.getParamToFloat(1);
				string key = "feedevent_type_run_time";
				description = ISLocalization.LocalizeAndReplace(key, rider);
				description = description.Replace("%r", wave);
				// Param 1 is the run time, formatted by BSRaceModel.OutputTime.
				description = description.Replace("%t", BSRaceModel.OutputTime(time, false, false));
				break;
			}
			case BSEventMgtFeedEvent.TYPE_SCORE_RUN_PENALTIES:
			{
				string wave = _heat.isJudging() ? _heat.getJudging().getCategoryNameAndIndexForRun(__item.getWaveIndex()) : (__item.getWaveIndex() + 1).ToString();
				description = ISLocalization.LocalizeAndReplace("feedevent_type_run_penalties_set", wave.ToLower(), "%r");
				Debug.LogError("Penalties => " + __item.getParam(1));
				// Param 1 holds '|'-separated penalties, one per participant that is present and
				// has a user and judging; skipped participants consume no value, zero values are
				// consumed but not printed, and the loop stops when values run out.
				List<float> penalties = __item.getParam(1).DeserializeListToFloat('|');
				List<BSEventMgtHeatParticipant> riders = _heat.getParticipants();
                int penaltyIndex = 0;
                int nbPenalties = 0;
				for (int i = 0; i < riders.Count; i++)
				{
                    if(penaltyIndex >= penalties.Count)
                    {
                        break;
                    }
					if(riders[i] == null || riders[i].isUserEmpty() || riders[i].isJudgingEmpty())
					{
						continue;
					}
					if(penalties[penaltyIndex] > 0.0f)
					{
                        // Names are appended straight after the localized text. For riders A, an
                        // empty slot, then B with "0|2.5", A takes 0 and B gets "B: -2.5 pts"
                        // without a leading comma; "0.##" would turn 2.456 into 2.46.
                        if(nbPenalties > 0)
                        {
                            description += ", ";
                        }
						description += riders[i].getName(false, false) + ": -" + penalties[penaltyIndex].ToString("0.##") + " pts";
                        nbPenalties++;
					}
                    penaltyIndex ++;
				}
				break;
			}
			case BSEventMgtFeedEvent.TYPE_CROWD_START:
			{
				string rider = _heat.getParticipantName(__item.getRiderIndex());
				string wave = _heat.isJudging() ? _heat.getJudging().getCategoryNameAndIndexForRun(__item.getWaveIndex()) : (__item.getWaveIndex() + 1).ToString(); 
				// Crowd start reads an integer from param 2, while crowd stop below reads a float
				// from param 1 shown with up to two decimals.
				int upTime = __item.getParamToInt(2); 

				string key = "feedevent_type_crowd_start";
				description = ISLocalization.LocalizeAndReplace(key, rider);
				description = description.Replace("%r", wave);
				description = description.Replace("%t", upTime.ToString());
				break;
			}
			case BSEventMgtFeedEvent.TYPE_CROWD_STOP:
			{
				string rider = _heat.getParticipantName(__item.getRiderIndex());
				string wave = _heat.isJudging() ? _heat.getJudging().getCategoryNameAndIndexForRun(__item.getWaveIndex()) : (__item.getWaveIndex() + 1).ToString(); 
				float upTime = __item.getParamToFloat(1); 

				string key = "feedevent_type_crowd_stop";
				description = ISLocalization.LocalizeAndReplace(key, rider);
				description = description.Replace("%r", wave);
				description = description.Replace("%p", upTime.ToString("0.##"));
				break;
			}
			case BSEventMgtFeedEvent.TYPE_BVALDADOR_ADD_PLAY:
			{
				// Nothing is written when the heat has no participant at the rider index. The
				// play's icon is the child named after the play id, and the user picture is shown
				// only when no such icon exists.
				BSEventMgtHeatParticipant rider = _heat.getParticipant(__item.getRiderIndex());
				if(rider != null)
				{
					BSEventMgtHeatPlay play = BSEventMgtHeatPlay.CreateFromFeedEvent(__item);
					string userId = rider.getUserId();
					bool hasIcon = setIcon(play.getId());
					showUserProfile(!hasIcon, userId);
					string riderName = BSPlayConfiguration.GetPlayerName(play.getPlayerId1(false));
					string riderName2 = BSPlayConfiguration.GetPlayerName(play.getPlayerId2(false));

					// With an icon shown, the row's rider name is appended in parentheses whenever
					// the play's first player differs from that rider.
					if(hasIcon && play.getPlayerId1(true) != rider.getUserId())
					{
						riderName += " (" + rider.getName(false, true) + ")";
					}

					// A linked event switches to the "feedevent_type_linked_" key and also fills
					// %lv and %lp2 with the linked play's two player names.
					if(_linkedEvent != null)
					{
						BSEventMgtHeatPlay otherPlay = BSEventMgtHeatPlay.CreateFromFeedEvent(_linkedEvent);
						string otherRider1 = BSPlayConfiguration.GetPlayerName(otherPlay.getPlayerId1(false));
						string otherRider2 = BSPlayConfiguration.GetPlayerName(otherPlay.getPlayerId2(false));

						description = ISLocalization.LocalizeAndReplace("feedevent_type_linked_" + play.getId(), riderName);
						description = description.Replace("%p2", riderName2);
						description = description.Replace("%lv", otherRider1);
						description = description.Replace("%lp2", otherRider2);
					}
					else
					{
						description = ISLocalization.LocalizeAndReplace("feedevent_type_" + play.getId(), riderName);
						description = description.Replace("%p2", riderName2);
					}
					// Overrides what setDuration set earlier, since setContent calls it before
					// building the description.
					m_time.gameObject.SetActive(false);
					setHighlighted(play.isScoringPlay());

					// A score of "3|1" becomes "3 - 1"; an empty score or any other number of
					// parts leaves the score empty.
					string score = play.getScores();
					if(!score.IsEmpty())
					{
						string[] values = score.Split('|');
						if(values.Length == 2)
						{
							_score = values[0] + " - " + values[1];
						}
					}

				}
				break;
			}
		}
		return description;
	}

	/// <summary>
	/// Bolds the description and, when present, the score; false restores normal weight.
	/// </summary>
	public void setHighlighted(bool _highlight)
	{
		m_description.fontStyle = _highlight ? FontStyle.Bold : FontStyle.Normal;
		if(m_score != null)
		{
			m_score.fontStyle = _highlight ? FontStyle.Bold : FontStyle.Normal;
		}
	}

	//--------------------------------------------------------
	// INTERFACE PART
	//--------------------------------------------------------
	public override BSObject getItem()
	{
		return __item;
	}

	/// <summary>
	/// The height is the text layout's measured height plus 70, never below 130; 40 gives 110,
	/// raised to 130, and 100 gives 170. Without a text layout it stays 130.
	/// </summary>
	public override void autoResize()
	{
		float height = 130.0f;
		if(m_textLayout != null)
		{
			height = m_textLayout.rect.height + 35 + 35;
		}

		 if(height < 130.0f)
        {
            height = 130.0f; 
        }

		//adapt container size
		GetComponent<RectTransform>().SetSizeWithCurrentAnchors(RectTransform.Axis.Vertical, height);
	}
}
