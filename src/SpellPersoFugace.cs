using UnityEngine;

/// <summary>
/// Marks a short-lived effect: the spawned copy removes itself after duree seconds.
/// </summary>
public class SpellPersoFugace : MonoBehaviour {
	public float duree = 3.0f;

	void Start () {
		Destroy (gameObject, duree);
	}
}
