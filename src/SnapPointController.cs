using UnityEngine;

/// <summary>
/// On every ladder piece: the snap point where the next piece's centre goes, a child that is hidden
/// while a piece sits on it.
/// </summary>
public class SnapPointController : MonoBehaviour {
	[SerializeField]
	private GameObject m_SnapPoint;

	[SerializeField]
	private bool m_FirstLadderPiece;

	// The first piece's centre is Jacob's first waypoint.
	void Awake () {
		if (m_FirstLadderPiece) {
			GameObject.FindWithTag("LevelController").GetComponent<WayPointsController>().AddToWayPoints(gameObject);
		}
	}

	// Closes the snap point and returns where the next piece goes. A closed one can be taken again, so
	// placing never gets stuck on the first piece once every placed piece is gone.
	public Vector3 Cap () {
		m_SnapPoint.SetActive(false);
		return m_SnapPoint.transform.position;
	}

	// Opens the snap point again after the pieces above were removed.
	public void Uncap () {
		m_SnapPoint.SetActive(true);
	}
}
