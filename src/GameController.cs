/*
 * Runs a round-based ladder-climbing game on the level controller object. StartGame clears the
 * level, picks a random era, SEB and start position, then spawns the player and the first ladder
 * piece. Each NextTurn places obstacles, starts the timer, deals power cards and points the
 * cameras at the player. EndTurn starts the player moving, and TurnFinished either scores the turn
 * or handles a time-out. On the last turn it stores the results in the EndOfGameScoreHolder on
 * this object. Start caches the components that every other method uses, so it must run first.
 */
using UnityEngine;
using System.Collections.Generic;

public class GameController : MonoBehaviour {
	private GlobalVariables m_LevelControllerGlobalVars;
	private UIController m_LevelControllerUIController;
	private GameObject m_PlayerObject;
	private JacobMovementController m_jacobMovementcontroller;
	private WayPointsController m_WayPointsController;
	private SoundPlayer m_SoundPlayer;
	private InformationUIPanels m_InformationUIPanels;
	
	[SerializeField]
	private List<GameObject> m_PowerCards = new List<GameObject>();
	
	[SerializeField]
	private List<GameObject> m_Obstacles = new List<GameObject>();
	
	private CameraScroll[] m_CameraScroll;
	private CameraZoom[] m_CameraZoom;
	
	private Vector3 m_StartingPosition;
	
	[SerializeField]
	private Vector3 m_playerSpawnOfset;

	private GameObject m_UICamera;


	// Use this for initialization
	void Start () {
		m_LevelControllerGlobalVars = GetComponent<GlobalVariables>();
		m_LevelControllerUIController = GetComponent<UIController>();

		m_Obstacles = m_LevelControllerGlobalVars.obstacles;
		m_WayPointsController = GetComponent<WayPointsController>();

		m_SoundPlayer = m_LevelControllerGlobalVars.soundPlayer;
		m_InformationUIPanels = GetComponent<InformationUIPanels>();

		m_UICamera = GameObject.FindWithTag("UICamera");
	}
	
	// Update is called once per frame
	void Update () {

	}

	/// <summary>
	/// ClearLevel resets SocialEconomicBackground to 0, so it has to run before the new SEB is
	/// chosen.
	/// </summary>
	public void StartGame () {
		m_InformationUIPanels.DisplayMainMenuInfoPanel(false);
		m_InformationUIPanels.DisplayMainMenuInfoPanelButton(false);
		ClearLevel();
		int randomEra = Random.Range(0, m_LevelControllerGlobalVars.soundScapeManagers.Length);
		m_LevelControllerGlobalVars.chosenEra = randomEra;
		// The integer Random.Range excludes its upper bound, so this gives 1 to 6. The panel index
		// below subtracts 1 to get 0 to 5.
		int randomSEB = Random.Range(1,7);
		m_LevelControllerGlobalVars.SocialEconomicBackground = randomSEB;
		m_StartingPosition = m_LevelControllerGlobalVars.RandomStartingPosition();
		m_LevelControllerGlobalVars.ResetTurns();
		m_LevelControllerUIController.SetTurnUI(m_LevelControllerGlobalVars.TurnsLeft);
		
		m_InformationUIPanels.DisplaySEBUIPanel(randomSEB-1, true);
		m_SoundPlayer.PlaySingleSound(m_SoundPlayer.sebAppear);

		SpawnJacob ();
		SpawnFirstLadderPiece ();
		
		GameObject cameraFocusPoint = m_LevelControllerGlobalVars.cameraScrollFocusPoint;
		cameraFocusPoint.SetActive(true);
	}

	private void SpawnFirstLadderPiece() {
		Instantiate(m_LevelControllerGlobalVars.firstLadderPiecePrefab, m_StartingPosition, transform.rotation);
	}

	/// <summary>
	/// Places the player at the start position minus m_playerSpawnOfset. It caches the camera
	/// components that SnapToPlayer, NextTurn and EndTurn loop over, so those need StartGame to
	/// have run first.
	/// </summary>
	private void SpawnJacob () {
		m_PlayerObject = Instantiate(m_LevelControllerGlobalVars.PlayerPrefab, m_StartingPosition-m_playerSpawnOfset, transform.rotation);
		m_jacobMovementcontroller = m_PlayerObject.GetComponent<JacobMovementController>();
		m_CameraScroll = m_PlayerObject.GetComponentsInChildren<CameraScroll>();
		m_CameraZoom = m_PlayerObject.GetComponentsInChildren<CameraZoom>();
		m_SoundPlayer.SetTargetCamera(m_PlayerObject.GetComponentInChildren<Camera>());

	}

	public void SnapToPlayer () {
		for (int i = 0; i < m_CameraScroll.Length; i ++) {
			m_CameraScroll[i].SnapToPlayer();
		}
	}

	/// <summary>
	/// Obstacles are placed before power cards are dealt, and the cameras snap and zoom to the
	/// player only after the UI is active.
	/// </summary>
	public void NextTurn() {
		LifeGetsInTheWay();
		StartTurnTimer();
		m_LevelControllerUIController.ActivateLadderPrefabButtonsAndUI();
		ShuffleAndDeal();
		m_LevelControllerUIController.ActivateTimerAndScoreUI(true);
		for (int i = 0; i < m_CameraScroll.Length; i ++) {
			m_CameraScroll[i].SnapToPlayer();
		}

		for (int j = 0; j < m_CameraZoom.Length; j ++) {
			m_CameraZoom [j].ZoomToPlayer();
		}
		m_SoundPlayer.PlaySingleSound(m_SoundPlayer.sebClose);
	}

	/// <summary>
	/// First hides the last PowerCardCount buttons of each column, then shows the last
	/// numberOfPowerCards again. For example, with columns of 5 and PowerCardCount 3, indices 4, 3
	/// and 2 are hidden; if 2 cards are dealt, indices 4 and 3 are shown.
	/// </summary>
	private void ShuffleAndDeal () {
		for (int i = 0; i < m_LevelControllerGlobalVars.PowerCardCount; i ++) {
			m_LevelControllerGlobalVars.ladderButtonColumn1[m_LevelControllerGlobalVars.ladderButtonColumn1.Count-1-i].SetActive(false);
			m_LevelControllerGlobalVars.ladderButtonColumn2[m_LevelControllerGlobalVars.ladderButtonColumn2.Count-1-i].SetActive(false);
		}

		int numberOfPowerCards = m_LevelControllerGlobalVars.NumberOfPowerCards(m_LevelControllerGlobalVars.PowerCardCount);
		Debug.Log ("We got " + numberOfPowerCards + " POWER PIECES this turn");
		for (int i = 0; i < numberOfPowerCards; i ++) {
			m_LevelControllerGlobalVars.ladderButtonColumn1[m_LevelControllerGlobalVars.ladderButtonColumn1.Count-1-i].SetActive(true);
			m_LevelControllerGlobalVars.ladderButtonColumn2[m_LevelControllerGlobalVars.ladderButtonColumn2.Count-1-i].SetActive(true);
		}

	}

	/// <summary>
	/// Hides every obstacle, then shows only the first NumberOfObstacles(count) of them and moves
	/// each one near the newest ladder piece.
	/// </summary>
	private void LifeGetsInTheWay () {
		for (int i = 0; i < m_Obstacles.Count; i++) {
			m_Obstacles[i].SetActive(false);
		}

		int numberOfObstacles = m_LevelControllerGlobalVars.NumberOfObstacles(m_Obstacles.Count);
		Debug.Log ("We got " + numberOfObstacles + " obstacle cards this turn");
		for (int i = 0; i < numberOfObstacles; i ++) {
			m_Obstacles[i].SetActive(true);
			SetObstaclePosition(m_Obstacles[i]);
		}
	}

	private void SetObstaclePosition (GameObject obstacle) {

		//IMPORTANT!!! -1 because i increment ladderPieces count earlier than I should
		int index = m_LevelControllerGlobalVars.ladderPieces.Count-1;
		// If there are no ladder pieces, the obstacle keeps whatever position it already had.
		if (m_LevelControllerGlobalVars.ladderPieces.Count > 0) {
			GameObject obstacleTarget = m_LevelControllerGlobalVars.ladderPieces[index];

			Vector3 obstaclePosition = obstacleTarget.transform.position;
			obstaclePosition.y += m_LevelControllerGlobalVars.obstacleUnitsMinUp;

			// Adding 1 makes the maximum reachable. With minUp 2 and maxUp 3, y rises by 2 to 5
			// units, and x shifts anywhere from obstacleUnitsLeft to obstacleUnitsRight inclusive.
			int randomUp = Random.Range(0,m_LevelControllerGlobalVars.obstacleUnitsMaxUp+1);
			obstaclePosition.y += randomUp;

			int randomLeftOrRight = Random.Range(m_LevelControllerGlobalVars.obstacleUnitsLeft,m_LevelControllerGlobalVars.obstacleUnitsRight+1);
			obstaclePosition.x += randomLeftOrRight;

			obstacle.transform.position = obstaclePosition;
		} else {
			
		}
	}

	private void StartTurnTimer () {
		m_LevelControllerGlobalVars.StartTurnTimer();
	}

	public void EndTurn () {
		for (int i = 0; i < m_CameraScroll.Length; i ++) {
			m_CameraScroll[i].SnapToPlayer();
		}
		m_jacobMovementcontroller.StartMoving();

	}

	/// <summary>
	/// A true argument means the player finished moving: the turn is scored and counted, and the
	/// game ends when no turns remain. A false argument is the time-out path.
	/// </summary>
	public void TurnFinished (bool calledByMovement) {
		m_SoundPlayer.StopLoopedSound();
		if (calledByMovement) {

			m_LevelControllerGlobalVars.AddTimerScore();
			m_LevelControllerGlobalVars.ResetTurnTimer();
			m_LevelControllerGlobalVars.TurnsLeft--;
			m_LevelControllerUIController.SetTurnUI(m_LevelControllerGlobalVars.TurnsLeft);
			// The stored results are read later by EndOfGameScoreReceiver, which finds this object
			// by its "LevelController" tag.
			if (m_LevelControllerGlobalVars.TurnsLeft <= 0) {
				m_LevelControllerUIController.GameOverSummaryActive(true);
				EndOfGameScoreHolder scoreHolder = GetComponent< EndOfGameScoreHolder>();
				int score = (int)m_LevelControllerGlobalVars.score;
				int height = m_LevelControllerGlobalVars.totalHeight;

				scoreHolder.SetEndGameScore(score, height, m_LevelControllerGlobalVars.SocialEconomicBackground);
			} else {
				m_LevelControllerUIController.NextTurnButtonActive(true);
			}
		} else {
			// On time-out, discards any held piece, removes the ladder pieces beyond the player's
			// next waypoint and uncaps the newest remaining piece so building can continue from
			// it.
			if (m_LevelControllerGlobalVars.currentlyHeldItem != null) {
				Destroy(m_LevelControllerGlobalVars.currentlyHeldItem);
				m_LevelControllerGlobalVars.currentlyHeldItem = null;
			}
			m_LevelControllerUIController.DeactivateLadderUICanvas();
			int numberOfLadderPiecesToRemove = m_jacobMovementcontroller.DiscardRemainingWayPointsFromNextObjectCenter();
			m_LevelControllerGlobalVars.RemoveAndDestroyNumberOfLadderPieces(numberOfLadderPiecesToRemove);
			// The index is clamped to 0. If the list is empty, the access throws, the catch only
			// logs it, and no piece is uncapped.
			int snappingIndex = m_LevelControllerGlobalVars.ladderPieces.Count-1;
			if (snappingIndex < 0) {
				snappingIndex = 0;
			}

			try {
				Debug.Log ("getting my exception in here?");
				GameObject ladderPiece = m_LevelControllerGlobalVars.ladderPieces[snappingIndex];
				SnapPointController snapPoint = ladderPiece.GetComponent<SnapPointController>();
				snapPoint.Uncap();
			}
			catch (System.Exception ex) {
				Debug.Log (ex);
				Debug.Log ("this means there's no objects left in the list so we're reverting to the first ladder piece");
			}


			m_LevelControllerUIController.TimeUpPanelActive(true);
		}
	}

	public void EndGame () {
		ClearLevel();
		m_LevelControllerGlobalVars.ResetTurnTimer();
		m_SoundPlayer.StopLoopedSound();
		m_SoundPlayer.StopSingleSound();
		m_LevelControllerUIController.MainMenuActive(true);
		m_LevelControllerUIController.ActivateTimerAndScoreUI(false);
		m_InformationUIPanels.DisplayMainMenuInfoPanelButton(true);
	}

	/// <summary>
	/// Destroys every object tagged "Ladder", the player found by its tag, the waypoints and the
	/// score state.
	/// </summary>
	private void ClearLevel () {
		m_WayPointsController.ClearWayPoints();
		
		GameObject[] ladderPieceObjects= GameObject.FindGameObjectsWithTag("Ladder");
		for (int i = 0; i < ladderPieceObjects.Length; i++) {
			Destroy(ladderPieceObjects[i]);
		}
		ladderPieceObjects = null;
		
		GameObject player = GameObject.FindWithTag("Player");
		Destroy (player);

		m_LevelControllerGlobalVars.SocialEconomicBackground = 0;
		m_LevelControllerGlobalVars.ResetScore();
		m_LevelControllerGlobalVars.ClearLadderAndObstacleLists();
		// The player's camera is destroyed along with the player, so sound is retargeted to the UI
		// camera.
		m_SoundPlayer.SetTargetCamera(m_UICamera.GetComponent<Camera>());
	}


}
