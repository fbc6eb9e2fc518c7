using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// On the Player: walks Jacob through the waypoints still ahead of him.
/// </summary>
public class JacobMovementController : MonoBehaviour {
	[SerializeField]
	private float m_Speed = 3;

	private GlobalVariables m_GlobalVariables;
	private WayPointsController m_WayPointsController;
	private GameController m_GameController;
	// The waypoint he is heading for; the one before it is the one he stands on or last passed.
	private int m_NextWayPoint;
	private bool m_Moving;

	void Awake () {
		GameObject levelController = GameObject.FindWithTag("LevelController");
		m_GlobalVariables = levelController.GetComponent<GlobalVariables>();
		m_WayPointsController = levelController.GetComponent<WayPointsController>();
		m_GameController = levelController.GetComponent<GameController>();
	}

	// Each ladder centre reached raises the height; after the last waypoint the turn is finished.
	void Update () {
		if (!m_Moving) {
			return;
		}
		List<Vector3> wayPoints = m_WayPointsController.WayPoints;
		if (m_NextWayPoint < wayPoints.Count) {
			transform.position = Vector3.MoveTowards(transform.position, wayPoints[m_NextWayPoint], m_Speed * Time.deltaTime);
			if (transform.position == wayPoints[m_NextWayPoint]) {
				if (m_WayPointsController.WayPointIsLadderCenter[m_NextWayPoint]) {
					m_GlobalVariables.totalHeight++;
				}
				m_NextWayPoint++;
			}
		}
		if (m_NextWayPoint >= wayPoints.Count) {
			m_Moving = false;
			m_GameController.TurnFinished(true);
		}
	}

	public void StartMoving () {
		m_Moving = true;
	}

	/// <summary>
	/// Keeps the waypoints up to the next ladder centre at or after the one he is heading for (or, standing,
	/// the one he stands on), removes the rest from both lists together and stops the walk. Returns how many
	/// ladder centres were removed.
	/// </summary>
	public int DiscardRemainingWayPointsFromNextObjectCenter () {
		List<Vector3> wayPoints = m_WayPointsController.WayPoints;
		List<bool> isLadderCenter = m_WayPointsController.WayPointIsLadderCenter;
		int keep = m_Moving || m_NextWayPoint == 0 ? m_NextWayPoint : m_NextWayPoint - 1;
		while (keep < wayPoints.Count && !isLadderCenter[keep]) {
			keep++;
		}
		int removed = 0;
		for (int i = wayPoints.Count - 1; i > keep; i--) {
			if (isLadderCenter[i]) {
				removed++;
			}
			wayPoints.RemoveAt(i);
			isLadderCenter.RemoveAt(i);
		}
		m_Moving = false;
		return removed;
	}
}
