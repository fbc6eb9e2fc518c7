using UnityEngine;

/// <summary>
/// Makes the ladder pieces that the ladder buttons name, on the LevelController.
/// </summary>
public class InstantiateLadderPieces : MonoBehaviour {
	[SerializeField]
	private GameObject[] m_LadderPiecePrefabs;

	// The piece goes on the open snap point at the top of the ladder: that of the last placed piece, or of
	// the first ladder piece, the only one in the scene while none is placed.
	public void InstantiatePrefab (int instantiationID, GameObject button) {
		GlobalVariables globalVariables = GetComponent<GlobalVariables>();
		int count = globalVariables.ladderPieces.Count;
		GameObject top = count > 0 ? globalVariables.ladderPieces[count - 1] : GameObject.FindWithTag("Ladder");
		Vector3 snapPoint = top.GetComponent<SnapPointController>().Cap();

		GameObject piece = Instantiate(m_LadderPiecePrefabs[instantiationID], snapPoint, Quaternion.identity);
		globalVariables.ladderPieces.Add(piece);
		GetComponent<WayPointsController>().AddToWayPoints(piece);
		globalVariables.soundPlayer.PlaySingleSound(globalVariables.soundPlayer.ladderPlace);
	}
}
