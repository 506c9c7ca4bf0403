using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Objects that a scene load destroys; what is not listed (the vehicle the player rides) goes
/// along to the next scene.
/// </summary>
public static class DontDestroyOnLoadManager {
	static List<GameObject> liste_objets_a_detruire = new List<GameObject> ();

	public static void add_to_list__objects_to_destroy(GameObject go) {
		if (!liste_objets_a_detruire.Contains (go)) {
			liste_objets_a_detruire.Add (go);
		}
	}

	public static void remove_from_list__objects_to_destroy(GameObject go) {
		liste_objets_a_detruire.Remove (go);
	}

	public static void detruire_objets() {
		foreach (GameObject go in liste_objets_a_detruire) {
			if (go != null) {
				Object.Destroy (go);
			}
		}
		liste_objets_a_detruire.Clear ();
	}
}
