using UnityEngine;

/// <summary>
/// Moves the local player, or the vehicle it drives, at the speed Vitesse gives. Out of body the
/// player moves as ether, with no gravity.
/// </summary>
public class MoveController : MonoBehaviour {
	public bool drivingVessel;
	public bool gravityField = true;
	public bool grounded = true;
	public bool obe_actif;
	public float vitesse = 1.0f;

	Animator animateur;
	Transform transform_controle;

	void Awake () {
		InitComponents ();
	}

	/// <summary>
	/// Control goes back to the player's own animator and transform.
	/// </summary>
	public void InitComponents () {
		animateur = GetComponentInChildren<Animator> ();
		transform_controle = transform;
	}

	public void prendre_controle_vehicule (CharacterController controller, VehiculeAnimController animator, Transform transform_vehicule) {
		animateur = animator != null ? animator.GetComponent<Animator> () : null;
		transform_controle = transform_vehicule;
	}

	/// <summary>
	/// Moves forward by the current speed for the given time (the key held for that long).
	/// </summary>
	void avancer (float duree) {
		transform_controle.position = transform_controle.position + transform_controle.forward * vitesse * duree;
	}

	public void start_stop_Obe () {
		obe_actif = !obe_actif;
		gravityField = !obe_actif;
	}

	public void StartIdle () {
		if (animateur != null) {
			animateur.SetInteger ("Mvnt", 0);
		}
	}

	public void StartFlyIdle () {
		if (animateur != null) {
			animateur.SetInteger ("Mvnt", 10);
		}
	}

	void Update () {
		if (Input.GetKeyDown (KeyCode.UpArrow)) {
			avancer (1.0f);
		}
	}
}
