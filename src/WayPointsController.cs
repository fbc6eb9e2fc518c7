/*
 * Records the path the player follows as two parallel lists. Each added object contributes its
 * current position and a flag saying whether it is tagged "Ladder". Both lists share an index.
 */
using UnityEngine;
using System.Collections.Generic;

public class WayPointsController : MonoBehaviour {
	[SerializeField]
	private List<Vector3> m_WayPoints = new List<Vector3>();
	
	[SerializeField]
	private List<bool> m_isLadderPoint = new List<bool>();

	/// <summary>
	/// Returns the live list, so changes made by callers affect this controller.
	/// </summary>
	public List<Vector3> WayPoints {
		get {
			return m_WayPoints;
		}
	}

	public List<bool> WayPointIsLadderCenter {
		get {
			return m_isLadderPoint;
		}
	}

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void ClearWayPoints() {
		m_WayPoints.Clear ();
		m_isLadderPoint.Clear ();
	}



	/// <summary>
	/// The position is copied at call time, so later movement of the object does not change the
	/// stored waypoint.
	/// </summary>
	public void AddToWayPoints (GameObject newWPObject) {
		Vector3 newWayPoint = newWPObject.transform.position;
		m_WayPoints.Add(newWayPoint);
		bool isLadderPoint = newWPObject.tag == "Ladder";
		m_isLadderPoint.Add (isLadderPoint);
	}
}
