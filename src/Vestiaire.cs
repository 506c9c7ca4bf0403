using UnityEngine;

/// <summary>
/// A cloakroom: the outfit it puts on the local player, and whether the scene allows it.
/// </summary>
[System.Serializable]
public class Vestiaire {
	public string nom_vestiaire;
	public GameObject tenue;
	bool autorise_dans_scene = true;

	public void set_autorise_dans_scene(bool autorise) {
		autorise_dans_scene = autorise;
	}

	public bool is_autorise_dans_scene() {
		return autorise_dans_scene;
	}
}
