/*
 * Shows end-of-game results and forwards them for posting. GetScores finds the object tagged
 * "LevelController", copies its EndOfGameScoreHolder values into m_scoreValues, writes each value
 * into the matching Text in m_scoreButtons and sets whether the post button is interactable.
 * ClearScores zeroes the holder, resets every label to "None" and disables posting.
 * SendScoresToPELNOZAKiiScores reads m_scoreValues, so GetScores must run after the last
 * ClearScores.
 */
using UnityEngine;
using UnityEngine.UI;

public class EndOfGameScoreReceiver : MonoBehaviour {

	[SerializeField]
	private GameObject m_kiiInitializer;

	[SerializeField]
	private GameObject m_postScoreButton;

	[SerializeField]
	private int[] m_scoreValues;

	[SerializeField]
	private GameObject[] m_scoreButtons;

	public void GetScores (){
		GameObject foundLevelObject = GameObject.FindGameObjectWithTag("LevelController");
		EndOfGameScoreHolder scoreHolder = foundLevelObject.GetComponent <EndOfGameScoreHolder>();
		m_scoreValues = scoreHolder.ValuesArray();
		PopulateButtons();

		Button buttonComp = m_postScoreButton.GetComponent <Button>();
		buttonComp.interactable = true;

		// Sums all values so that a game that scored nothing cannot be posted; for example {0, 0,
		// 0} sums to 0 and disables the button.
		int scoreCheck = 0;
		for (int i = 0; i < m_scoreValues.Length; i++) {
			scoreCheck += m_scoreValues[i];
		}

		if (scoreCheck == 0) {
			buttonComp.interactable = false;
		}
	}

	public void ClearScores() {
		GameObject foundLevelObject = GameObject.FindGameObjectWithTag("LevelController");
		EndOfGameScoreHolder scoreHolder = foundLevelObject.GetComponent <EndOfGameScoreHolder>();
		scoreHolder.ClearEndGameScore();
		m_scoreValues = null;

		for (int i = 0; i < m_scoreButtons.Length; i++) {
			Text scoreText = m_scoreButtons[i].GetComponent <Text>();
			scoreText.text = "None";
		}

		Button buttonComp = m_postScoreButton.GetComponent <Button>();
		buttonComp.interactable = false;
	}

	/// <summary>
	/// Indexes m_scoreButtons by value position, so it needs at least as many buttons as there are
	/// values (three from ValuesArray).
	/// </summary>
	public void PopulateButtons() {
		for (int i = 0; i < m_scoreValues.Length; i ++) {
			Text scoreText = m_scoreButtons[i].GetComponent <Text>();
			scoreText.text = m_scoreValues[i].ToString();
		}
	}

	/// <summary>
	/// The holder order is score, height, SEB, so this passes the values reversed as SEB, height,
	/// score.
	/// </summary>
	public void SendScoresToPELNOZAKiiScores() {
		PELNOZAKiiScores pelnozaKiiScores = m_kiiInitializer.GetComponent <PELNOZAKiiScores>();
		pelnozaKiiScores.AddScore(m_scoreValues[2], m_scoreValues[1], m_scoreValues[0]);
	}
}
