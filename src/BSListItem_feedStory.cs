/*
 * Fills a feed-story list row from the BSFeedStory given to setItem. initContent must run after
 * setItem and does nothing while no story is set. It reads the story's type ("event", "tour" or
 * "badge") and its trigger, and from them picks the title, subtitle, score, score label and image.
 * When the row is not content-focused, the story's subject user supplies the title and picture.
 * When it is focused, the event or tour itself supplies them. CanManageStory is the static test
 * for which stories this row accepts.
 */
using System;
using UnityEngine;

public class BSListItem_feedStory : BSListItem
{
	public const string PREFAB_NAME = "list_item_feedstory";

	public BSImg m_profile;

	public GameObject m_badgesImg;

	public BSText m_title;
	public BSText m_subtitle;
	public BSText m_score;
	public BSText m_lblScore;
	public BSText m_date;

	protected BSFeedStory __item;

	/// <summary>
	/// With _contentFocused false, the subject user's name and S3 profile head the row and
	/// event/tour stories only contribute a division subtitle; with true, the event or tour takes
	/// over title and image; badge stories overwrite title and image either way.
	/// </summary>
	public void initContent(bool _contentFocused)
	{
		if(__item == null)
		{
			return;
		}
		bool focused = _contentFocused;

		string headTitle = "";
		string headSubtitle = "";
		string headScore = "";
		string headScoreLbl = "";

		string subjectImageId = "";
		BSImg.S3Entity subjectLogoEntity = BSImg.S3Entity.user;
		if(!focused)
		{
			subjectImageId = __item.getSubjectId();
			subjectLogoEntity = BSImg.S3Entity.user;
			headTitle = BSApp.GetObjectName("user:" + subjectImageId);
		}

        string type = __item.getType();
        string trigger = __item.getTrigger();
		if(type == "event")
		{ 
			string eventId = __item.toString("event_id");
			string divisionId = __item.toString("eventdivision_id");

			if(focused)
			{
				headTitle = BSApp.GetObjectName("event:" + eventId);
				// Event divisions are resolved with "_" as separator, whereas tour divisions below
				// use ":".
				headSubtitle = BSDivisionObject.GetDivisionNameFromId(eventId, divisionId, "_");
				subjectImageId = eventId;
				subjectLogoEntity = BSImg.S3Entity.competition;
			}
			else
			{
				headSubtitle = BSDivisionObject.GetDivisionNameFromId(eventId, divisionId, "_");
			}

			// Only the event_result trigger shows a rank; other event triggers leave score and its
			// label empty. A rank of 3 shows as "#3".
			if(trigger == "event_result")
			{
				headScore = "#" +  __item.toInt("rank").ToString();
				headScoreLbl = ISLocalization.Localize("stact_feed_score_lbl_place");		
			}
		}
		else if(type == "tour")
		{
			string tourId = __item.toString("tour_id");
			string divisionId = __item.toString("tourdivision_id");

			if(focused)
			{
				headTitle = BSApp.GetObjectName("tour:" + tourId);
				headSubtitle = BSDivisionObject.GetDivisionNameFromId(tourId, divisionId, ":");
				subjectImageId = tourId;
				subjectLogoEntity = BSImg.S3Entity.tour;
			}
			else
			{
				headSubtitle = BSDivisionObject.GetDivisionNameFromId(tourId, divisionId, ":");
			}

            // An "update" trigger appends the stop count, e.g. "Pro - " followed by the localized
            // text with 4 substituted.
            if(trigger == "update")
            {
                int nbStops = __item.toInt("nb_stops");
                headSubtitle = headSubtitle + " - " + ISLocalization.LocalizeAndReplace("stact_feed_tour_update_stop_number", nbStops.ToString()); 
            }
			// Tours show the rank for every trigger, not only for updates.
			headScore = "#" +  __item.toInt("rank").ToString();
			headScoreLbl = ISLocalization.Localize("stact_feed_score_lbl_place");		
		}
		else if(type == "badge")
		{
			string badgeId = __item.toString("badge");
			int lvl = __item.toInt("level_new");

			subjectImageId = badgeId;

			// Badge texts come from localization keys built by appending the badge id.
			headTitle = ISLocalization.Localize("stact_common_badge_title_" + badgeId);
			headSubtitle = ISLocalization.Localize("stact_common_badge_description_" + badgeId);
			headScore = lvl.ToString();
			headScoreLbl = ISLocalization.Localize("stact_feed_score_lbl_lvl");
		}

		// Badges show the child of m_badgesImg named after the badge id instead of loading an S3
		// picture.
		if(type == "badge")
		{
			m_profile.gameObject.SetActive(false);
			m_badgesImg.SetActive(true);
			m_badgesImg.ShowChildWithName(subjectImageId);
		}
		else
		{
			m_profile.gameObject.SetActive(true);
			m_badgesImg.SetActive(false);
			m_profile.loadFromS3(subjectImageId, BSImg.S3Image.profile, subjectLogoEntity);
		}
		m_title.setText(headTitle, false);
		m_subtitle.setText(headSubtitle, false);

		m_score.setText(headScore, false);
		m_lblScore.setText(headScoreLbl, false);


		// The date is shown as the difference between the story's creation time and the current
		// UTC time.
		m_date.setText(BSDateTime.GetTimeDifferenceToStr(__item.getDateCreation(), DateTime.UtcNow), false);
	}

	//--------------------------------------------------------
	// INTERFACE PART
	//--------------------------------------------------------
	public override void setItem<T>(T _object)
	{
		// The as-cast leaves __item null for any other type, so initContent then returns without
		// touching the UI.
		__item = _object as BSFeedStory;
	}

	public override BSObject getItem()
	{
		return __item;
	}

	/// <summary>
	/// Event stories pass only with the event_result trigger, while any tour or badge story passes
	/// regardless of trigger; every other type returns false.
	/// </summary>
	public static bool CanManageStory(BSFeedStory _story)
	{
        string type = _story.getType();
        string trigger = _story.getTrigger();
		if(type == "event" && trigger == "event_result")
		{
			return true;
		}
		if(type == "tour")
		{
			return true;
		}
		if(type == "badge")
		{
			return true;
		}
		return false;
	}
}
