/*
 * A ranking row for a tour division participant: profile picture, rank, name, points, age info and
 * country, plus the rank and points for one tour stop. Every display field is null-checked, so
 * prefab variants can leave cells out. setItem fills the overall data and then calls
 * displayTourStopResult with an empty stop id. Callers can later call it again with a real stop id
 * to show that stop's columns.
 */
using UnityEngine;
using UnityEngine.UI;

public class BSListItem_tourParticipantRanking:BSListItem
{
	//--------------------------
	// CONSTANTS
	//--------------------------
	public const string PREFAB_NAME = "list_item_tour_participant_ranking";

    //--------------------------
    // PUBLIC MEMBERS
    //--------------------------
    public BSImg m_pic;
    public BSText m_rank;
    public BSText m_name;
    public BSText m_points;
    public BSImgCountry m_countryImg;
    public BSText m_info;
	public BSText m_stopRank;
	public BSText m_stopPoints;
    //--------------------------
    // PROTECTED MEMBERS
    //--------------------------
    protected BSTourDivisionParticipant __item;
	//--------------------------
	// GETTERS / SETTERS
	//--------------------------
	public override void setItem<T>(T _object)
	{
		__item = _object as BSTourDivisionParticipant;

        if(m_pic != null)
        {
            // The picture is requested from the participant's user id even when the user object
            // lookup below returns null.
            m_pic.loadFromS3(__item.getIdUser(), BSImg.S3Image.profile, BSImg.S3Entity.user);
        }

		string rank = "", name = "", points = "", info = "", countryCode = "aa";
		BSUser user = __item.getUser();
		// Without a user, every text stays blank and the country falls back to "aa".
		if(user != null)
		{
			int intRank = __item.getRank();
			// With a separate rank cell, the rank goes there; without one, it is folded into the
			// name, for example rank 3 gives "#3 " followed by the name.
			if(m_rank != null)
			{
				rank = intRank.ToString();
				name = user.getName();
			}
			else
			{
				name = "#" + intRank + " " + user.getName();
			}

            // Info
            info = "";

            int age = user.getAge();
            // Age appears only when it is positive, as the localized age text with the number
            // substituted.
            if(age > 0) info += ISLocalization.LocalizeAndReplace("list_item_athlete_info_age", age.ToString());

            countryCode = user.getCountryCode();
			points = __item.getPoints().ToString();
		}

		if(m_rank != null) m_rank.setText(rank, false);
		if(m_name != null) m_name.setText(name, false);
		if(m_points != null) m_points.setText(points, false);
        if(m_info != null) m_info.setText(info, false);

        if(m_countryImg != null) m_countryImg.setCountry(countryCode);

		// The stop columns are filled from whatever getResult returns for an empty id, and are
		// blank if it returns null.
		displayTourStopResult("");
	}

	public void displayTourStopResult(string _tourStopId)
	{
		string stopRank = "";
		string stopPoints = "";

		// When no result exists for the stop, both stop cells are cleared instead of keeping the
		// previous stop's values.
		BSTourDivisionStopParticipant res = __item.getResult(_tourStopId);
		if(res != null)
		{
			stopRank = res.getRankStr();
			stopPoints = res.getPointsStr();
		}

		if(m_stopRank != null) m_stopRank.setText(stopRank, false);
		if(m_stopPoints != null) m_stopPoints.setText(stopPoints, false);
	}

	public override BSObject getItem()
	{
		return __item;
	}
}
