/*
 * Fills a two-team header from a heat's first two participants, setting each team's name and
 * primary color swatch. A null heat hides the whole header object.
 */
using UnityEngine;

//! Ball sports teams header script

//-----------------------------------------------------
public class BSBvaldaDorTeamsHeader : MonoBehaviour{
	//-----------------------------------------------------
	public BSText[] m_teamNames;
	public BSImg[] m_teamColors;

	//-----------------------------------------------------
	public void initTeams(BSEventMgtHeat _heat){
		bool show = false;
		// The header always has two slots, prefilled empty so that missing participants show blank
		// names.
		string[] names = new string[]{"", ""};
		string[] colors = new string[]{"", ""};

		if(_heat != null){
			show = true;

			for(int i = 0; i < names.Length; i++){
				BSEventMgtHeatParticipant participant = _heat.getParticipant(i);
				if(participant != null){
					names[i] = participant.getName();
					colors[i] = participant.getTeamColorPrimary();
				}
			}
		}

		gameObject.SetActive(show);
		if(show){
			
			for(int i = 0; i < names.Length; ++i){
				// Bounds checks let the prefab hold fewer than two labels or swatches without
				// indexing errors.
				if(i < m_teamNames.Length){
					m_teamNames[i].setText(names[i]);
				}
				if(i < m_teamColors.Length){
					// An empty color hides the swatch; otherwise the hex string is converted
					// through ISUtils.HexToColor.
					if(!ISString.IsEmpty(colors[i])){
						m_teamColors[i].gameObject.SetActive(true);
						m_teamColors[i].setColor(ISUtils.HexToColor(colors[i]));
					}else{
						m_teamColors[i].gameObject.SetActive(false);
					}
				}
			}
		}
	}
}
