using UnityEngine;

/// <summary>
/// Plays the avatar's animations through its Animator: menu anims and dances by number, sitting
/// by seat type, and back to walk/idle.
/// </summary>
public class AvatarAnimController : MonoBehaviour {
	Animator animator;

	void Awake () {
		animator = GetComponent<Animator> ();
	}

	public void Jouer_Animation (string param, int no) {
		animator.SetInteger (param, no);
	}

	public void sit_avatar (float no_type_seat) {
		animator.SetInteger ("Seat", (int)no_type_seat);
	}

	public void walk_idle_avatar () {
		animator.SetInteger ("Seat", 0);
		animator.SetInteger ("PAnim", 0);
		animator.SetInteger ("Danse", 0);
	}
}
