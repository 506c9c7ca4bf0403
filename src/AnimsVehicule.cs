using UnityEngine;

/// <summary>
/// The animations a vehicle offers while the player sits on it, in menu order.
/// </summary>
public class AnimsVehicule : MonoBehaviour {
	public string[] liste_noms_animations = new string[0];
}
