using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// The round's settings and state, on the LevelController: the turn clock, the score, the placed ladder
/// pieces and the two columns of ladder buttons.
/// </summary>
public class GlobalVariables : MonoBehaviour {
	// Set in the scene. GameController.Start takes this list, so it is never emptied or replaced.
	public List<GameObject> obstacles = new List<GameObject>();
	public SoundPlayer soundPlayer;
	// One per era; only the length is read.
	public GameObject[] soundScapeManagers;
	public GameObject cameraScrollFocusPoint;
	public GameObject firstLadderPiecePrefab;
	public GameObject PlayerPrefab;
	public int PowerCardCount;
	public int obstacleUnitsMinUp;
	public int obstacleUnitsMaxUp;
	public int obstacleUnitsLeft;
	public int obstacleUnitsRight;

	[SerializeField]
	private int m_NumberOfTurns = 5;
	[SerializeField]
	private float m_TurnTime = 30;
	[SerializeField]
	private Vector3 m_StartingPositionMin;
	[SerializeField]
	private Vector3 m_StartingPositionMax;
	[SerializeField]
	private float m_LadderButtonSpacing = 91;

	public int chosenEra;
	public int SocialEconomicBackground;
	public int TurnsLeft;
	public float score;
	public int totalHeight;
	// The pieces placed this game, in order. The first ladder piece is not in it.
	public List<GameObject> ladderPieces = new List<GameObject>();
	public List<GameObject> ladderButtonColumn1 = new List<GameObject>();
	public List<GameObject> ladderButtonColumn2 = new List<GameObject>();
	public GameObject currentlyHeldItem;

	private float m_TimeLeft;
	private bool m_TimerRunning;

	// When the turn clock runs out, the turn ends without Jacob reaching the top.
	void Update () {
		if (m_TimerRunning) {
			m_TimeLeft -= Time.deltaTime;
			if (m_TimeLeft <= 0) {
				m_TimeLeft = 0;
				m_TimerRunning = false;
				GetComponent<GameController>().TurnFinished(false);
			}
		}
	}

	public Vector3 RandomStartingPosition () {
		return new Vector3(Random.Range(m_StartingPositionMin.x, m_StartingPositionMax.x),
		                   Random.Range(m_StartingPositionMin.y, m_StartingPositionMax.y),
		                   Random.Range(m_StartingPositionMin.z, m_StartingPositionMax.z));
	}

	public void ResetTurns () {
		TurnsLeft = m_NumberOfTurns;
	}

	// The integer Random.Range excludes its maximum, so both counts range from 0 to max.
	public int NumberOfPowerCards (int max) {
		return Random.Range(0, max + 1);
	}

	public int NumberOfObstacles (int max) {
		return Random.Range(0, max + 1);
	}

	public void StartTurnTimer () {
		m_TimeLeft = m_TurnTime;
		m_TimerRunning = true;
		soundPlayer.PlayLoopedSound(soundPlayer.timerTick);
	}

	public void ResetTurnTimer () {
		m_TimerRunning = false;
		m_TimeLeft = m_TurnTime;
	}

	// The seconds left on the clock are the turn's score.
	public void AddTimerScore () {
		score += m_TimeLeft;
	}

	public void ResetScore () {
		score = 0;
		totalHeight = 0;
	}

	public void RemoveAndDestroyNumberOfLadderPieces (int number) {
		for (int i = 0; i < number && ladderPieces.Count > 0; i++) {
			GameObject piece = ladderPieces[ladderPieces.Count - 1];
			ladderPieces.RemoveAt(ladderPieces.Count - 1);
			Destroy(piece);
		}
	}

	public void ClearLadderAndObstacleLists () {
		ladderPieces.Clear();
		for (int i = 0; i < obstacles.Count; i++) {
			obstacles[i].SetActive(false);
		}
	}

	public void AddToLadderButtonsC1 (GameObject button) {
		ladderButtonColumn1.Add(button);
	}

	public void AddToLadderButtonsC2 (GameObject button) {
		ladderButtonColumn2.Add(button);
	}

	// Stands each column's buttons one under another, in list order.
	public void SetLadderUIPiecePositions () {
		for (int i = 0; i < ladderButtonColumn1.Count; i++) {
			ladderButtonColumn1[i].transform.localPosition = new Vector3(0, -i * m_LadderButtonSpacing, 0);
		}
		for (int i = 0; i < ladderButtonColumn2.Count; i++) {
			ladderButtonColumn2[i].transform.localPosition = new Vector3(0, -i * m_LadderButtonSpacing, 0);
		}
	}
}
