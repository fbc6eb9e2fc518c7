/*
 * Shows or hides a UI object, counting its dismissals and, for flagged popups, advancing the turn
 * through the GameController on the object tagged "LevelController".
 */
using UnityEngine;

public class UIStates : MonoBehaviour {
	[SerializeField]
	private bool m_ThisIsAsebPopup;
	[SerializeField]
	private int m_Uses = 0;

	public int uses { get { return m_Uses; } set { m_Uses = value; } }

	/// <summary>
	/// Hides the object only once uses is zero or below, then decrements, so uses 1 survives the
	/// first dismissal and hides on the second.
	/// </summary>
	public void Dismiss() {
		if (this.m_Uses <= 0) {
			this.gameObject.SetActive (false);
		}
		if (this.m_ThisIsAsebPopup) {
			this.NextTurn ();
		}
		this.m_Uses--;
	}

	public void Activate() {
		this.gameObject.SetActive (true);
	}

	public void ActivateCanvas(bool activate) {
		Canvas canvas = this.GetComponent<Canvas>();
		canvas.enabled = activate;
	}

	private void NextTurn() {
		GameObject levelController = GameObject.FindWithTag ("LevelController");
		GameController gameController = levelController.GetComponent<GameController> ();
		gameController.NextTurn ();
	}
}
