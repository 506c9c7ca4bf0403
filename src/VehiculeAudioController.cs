using UnityEngine;

/// <summary>
/// The engine sound of a vehicle plays while it has a driver.
/// </summary>
public class VehiculeAudioController : MonoBehaviour {
	public void setdriver_vehicule (bool driver) {
		AudioSource audio = GetComponent<AudioSource> ();
		if (driver) {
			audio.Play ();
		} else {
			audio.Stop ();
		}
	}
}
