using UnityEngine;

/// <summary>
/// Number of the movement animation the vehicle's Animator plays now.
/// </summary>
public class AnimController : MonoBehaviour {
	public int get_no_current_anim_mvnt () {
		return GetComponent<Animator> ().GetInteger ("Mvnt");
	}
}
