using UnityEngine;

/// <summary>
/// On the player's camera.
/// </summary>
public class CameraZoom : MonoBehaviour {
	[SerializeField]
	private float m_CloseUpSize = 4;

	public void ZoomToPlayer () {
		GetComponent<Camera>().orthographicSize = m_CloseUpSize;
	}
}
