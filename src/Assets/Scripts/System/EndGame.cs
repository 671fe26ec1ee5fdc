/*
 * Fills the end-of-game screen once, at Start, from static ScoreManager results. The title reads
 * Victory or Defeat, coloured with the primary text colour of colonist or attack cards
 * respectively, and below it sits a multi-line stats block. GoToMainMenu loads the scene by its
 * name.
 */
using UnityEngine;
using TMPro;
using UnityEngine.SceneManagement;

public class EndGame : MonoBehaviour
{
	public TextMeshProUGUI m_Title;
	public TextMeshProUGUI m_Score;

	//----------------------------------------------------------------------------------------------------
	private void Start()
	{
		UpdateStats();
	}

	//==================================================================================================================
	private void Update()
	{
		
	}

	//==================================================================================================================
	private void UpdateStats()
	{
		if ( ScoreManager.GetIsVictory()) {
			m_Title.text = "Victory";
			m_Title.color = StaticData.GetPrimaryTextColour( ECardType.Colonist );
		}
		else {
			m_Title.text = "Defeat";
			m_Title.color = StaticData.GetPrimaryTextColour( ECardType.Attack );
		}

		string szStats = "";
		szStats += "Turns: " +                     ScoreManager.GetTurns();
		szStats += "\nBuildings\u00A0Constructed: "  + ScoreManager.GetConstructed();
		szStats += "\nBuildings\u00A0Upgraded: "     + ScoreManager.GetUpgraded();
		szStats += "\nBuildings\u00A0Demolished: "   + ScoreManager.GetDemolished();
		szStats += "\nTechnologies\u00A0Researched: " + ScoreManager.GetTechnologies();
		szStats += "\nExpeditions\u00A0Completed: "  + ScoreManager.GetExpeditions();
		szStats += "\nAttacks\u00A0Encountered: "    + ScoreManager.GetAttacks();
		szStats += "\nEnemies\u00A0Killed: "         + ScoreManager.GetEnemiesKilled();
		szStats += "\nColonists\u00A0Saved: "        + ScoreManager.GetColonists();
		szStats += "\nColonists\u00A0Lost: "         + ScoreManager.GetColonistDeaths();

		m_Score.text = szStats;
	}

	//------------------------------------------------------------------------------------------------------------------
	public void GoToMainMenu()
	{
		// Loading by name needs the scene to be included in the build settings.
		SceneManager.LoadScene( "Menu" );
	}
}
