using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// Shows and hides the game's UI, on the LevelController.
/// </summary>
public class UIController : MonoBehaviour {
	public Sprite[] ladderIcons;
	public Sprite[] ladderStartPoints;

	[SerializeField]
	private Text m_TurnText;
	[SerializeField]
	private Canvas m_LadderUICanvas;
	[SerializeField]
	private GameObject m_TimerAndScoreUI;
	[SerializeField]
	private GameObject m_GameOverSummary;
	[SerializeField]
	private GameObject m_NextTurnButton;
	[SerializeField]
	private GameObject m_TimeUpPanel;
	[SerializeField]
	private GameObject m_MainMenu;

	public void SetTurnUI (int turns) {
		m_TurnText.text = "Turns left: " + turns;
	}

	// Every button of both columns is shown; GameController.ShuffleAndDeal then hides the power cards not dealt.
	public void ActivateLadderPrefabButtonsAndUI () {
		m_LadderUICanvas.enabled = true;
		GlobalVariables globalVariables = GetComponent<GlobalVariables>();
		for (int i = 0; i < globalVariables.ladderButtonColumn1.Count; i++) {
			globalVariables.ladderButtonColumn1[i].SetActive(true);
		}
		for (int i = 0; i < globalVariables.ladderButtonColumn2.Count; i++) {
			globalVariables.ladderButtonColumn2[i].SetActive(true);
		}
	}

	public void DeactivateLadderUICanvas () {
		m_LadderUICanvas.enabled = false;
	}

	public void ActivateTimerAndScoreUI (bool active) {
		m_TimerAndScoreUI.SetActive(active);
	}

	public void GameOverSummaryActive (bool active) {
		m_GameOverSummary.SetActive(active);
	}

	public void NextTurnButtonActive (bool active) {
		m_NextTurnButton.SetActive(active);
	}

	public void TimeUpPanelActive (bool active) {
		m_TimeUpPanel.SetActive(active);
	}

	public void MainMenuActive (bool active) {
		m_MainMenu.SetActive(active);
	}

	// The button with that ladderButtonInstantiationID stands at the same index in both columns.
	public void EquivalentLadderButtonActive (int id, bool active) {
		GlobalVariables globalVariables = GetComponent<GlobalVariables>();
		globalVariables.ladderButtonColumn1[id].SetActive(active);
		globalVariables.ladderButtonColumn2[id].SetActive(active);
	}
}
