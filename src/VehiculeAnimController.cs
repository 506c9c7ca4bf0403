using UnityEngine;

/// <summary>
/// Plays a vehicle's animations through its Animator, and tells it whether it has a driver.
/// </summary>
public class VehiculeAnimController : MonoBehaviour {
	Animator animator;

	void Awake () {
		animator = GetComponent<Animator> ();
	}

	public void Jouer_Animation (string param, int no) {
		animator.SetInteger (param, no);
	}

	public void setdriver_vehicule (bool driver) {
		animator.SetBool ("Driver", driver);
	}
}
