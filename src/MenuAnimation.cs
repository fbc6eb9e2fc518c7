/*
 * Sets the attached Animator's "selected" bool so the menu plays its enter or exit animation.
 */
using UnityEngine;

public class MenuAnimation : MonoBehaviour {
	private Animator animator;

	void Start() {
		this.animator = GetComponent<Animator>();
	}

	public void EnterExitMenu(bool isSelected) {
		this.animator.SetBool("selected", isSelected);
	}
}
