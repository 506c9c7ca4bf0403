using UnityEngine;

/// <summary>
/// The groups of scene objects that the global spells panel removes and puts back.
/// </summary>
public class RemovablesController : MonoBehaviour {
	public RemovableGroup[] removable_groups = new RemovableGroup[0];

	public void activer_removable (string nom) {
		foreach (RemovableGroup r in removable_groups) {
			if (r.nom.Equals (nom)) {
				r.basculer ();
			}
		}
	}
}
