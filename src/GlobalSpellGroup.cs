using UnityEngine;

/// <summary>
/// A group of scene objects switched together from the global spells panel or its key. A fleeting
/// group replays its objects (off, then on) instead of switching them.
/// </summary>
[System.Serializable]
public class GlobalSpellGroup {
	public string nom;
	public bool est_fugace;
	public KeyCode touche = KeyCode.None;
	public GameObject[] objets = new GameObject[0];

	public void basculer() {
		foreach (GameObject go in objets) {
			if (est_fugace) {
				go.SetActive (false);
				go.SetActive (true);
			} else {
				go.SetActive (!go.activeSelf);
			}
		}
	}
}
