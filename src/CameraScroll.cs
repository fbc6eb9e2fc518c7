using UnityEngine;

/// <summary>
/// On the player's camera, a child of the player.
/// </summary>
public class CameraScroll : MonoBehaviour {
	// Brings the camera back over the player; its own z is kept.
	public void SnapToPlayer () {
		Vector3 player = transform.parent.position;
		transform.position = new Vector3(player.x, player.y, transform.position.z);
	}
}
