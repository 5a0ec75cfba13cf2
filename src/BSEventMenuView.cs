using System.Collections.Generic;

/*! \ingroup group_view
 *	@{
 */
/*! \addtogroup group_view_pages
 *	@{
 */

/*! \class BSEventMenuView ES_EventMenuView.cs "Assets/_Island/Scripts/Views/Page/Event/ES_EventMenuView.cs"
 * \brief View for admin event menu page
 */
public class BSEventMenuView : BSAppScreenPageListView
{
	/// <summary>
	/// One slot per team. Seed 1 is index 0 and seed 2 is index 1.
	/// </summary>
	protected BSListItem_participant[] __teamParticipants = new BSListItem_participant[2];

	/*!
	 * \brief Create team participants
	 * \param _p1 First participant
	 * \param _p2 Second participant
	 */
	public void createTeamParticipants(BSOrganizationEventParticipant _p1, BSOrganizationEventParticipant _p2) {
		// Must run before setTeamParticipant, getTeamParticipantAtSeed or getTeamIds, which read
		// these slots.
		__teamParticipants[0] = addItem<BSOrganizationEventParticipant>(_p1, "list_item_participant", null, true, true) as BSListItem_participant;
		__teamParticipants[1] = addItem<BSOrganizationEventParticipant>(_p2, "list_item_participant", null, true, true) as BSListItem_participant;
	}

	/*!
	 * \brief Set a participant for a team
	 * \param _participant
	 */
	public void setTeamParticipant(BSOrganizationEventParticipant _participant) {
		// Seeds outside 1..2 give an index outside the array and are ignored.
		int index = _participant.getSeed() - 1;
		if (index >= 0 && index < __teamParticipants.Length) {
			__teamParticipants[index].setItem(_participant);
		}
	}

	/*!
	 * \brief Get participant at seed
	 * \param _seed
	 * \return Participant
	 */
	public BSOrganizationEventParticipant getTeamParticipantAtSeed(int _seed) {
		int index = _seed - 1;
		if (index >= 0 && index < __teamParticipants.Length) {
			return __teamParticipants[index].getItem() as BSOrganizationEventParticipant;
		}
		return null;
	}

	/*!
	 * \brief Get the teams ID
	 * \return Teams IDs
	 */
	public List<string> getTeamIds() {
		List<string> ids = new List<string>();

		for(int i = 0; i < __teamParticipants.Length; i++) {
			BSOrganizationEventParticipant item = __teamParticipants[i].getItem() as BSOrganizationEventParticipant;
			// Empty slots are skipped, so the list holds 2 ids only when both teams are set.
			if (item != null && !item.isUserEmpty()) {
				ids.Add(item.getIdUser());
			}
		}

		return ids;
	}
}

//! \}
//! \}
