using System.Collections;
using UnityEngine;
using UnityEngine.SceneManagement;

/// <summary>
/// The scenes of the game and the teleport between them. Entering a scene hands its options to the
/// current interface; single-player restores the mounts and vessels left there, online asks the
/// server for the scene's state.
/// </summary>
public class MultiSceneControler : MonoBehaviour {
	public SceneObject[] liste_scenes = new SceneObject[0];
	bool options_premiere_scene_appliquees = false;

	void Update () {
		// Every Start has run before the first Update, so the interface has built its menus.
		if (!options_premiere_scene_appliquees) {
			options_premiere_scene_appliquees = true;
			entrer_dans_scene (SceneManager.GetActiveScene ().name);
		}
	}

	SceneObject get_scene_AFFICHEE(string nom_affiche) {
		foreach (SceneObject sc in liste_scenes) {
			if (sc.nom_scene_AFFICHEENGAME.Equals (nom_affiche)) {
				return sc;
			}
		}
		return null;
	}

	public SceneInterfaceProperties get_options_scene_AFFICHEE(string nom_affiche) {
		SceneObject sc = get_scene_AFFICHEE (nom_affiche);
		return sc == null ? null : sc.options_scene;
	}

	public string get_nom_scene_UNITY(string nom_affiche) {
		SceneObject sc = get_scene_AFFICHEE (nom_affiche);
		return sc == null ? null : sc.nom_scene_UNITY;
	}

	public void teleport_to_scene(string nom_affiche) {
		string nom_scene = get_nom_scene_UNITY (nom_affiche);
		if (nom_scene != null) {
			DontDestroyOnLoadManager.detruire_objets ();
			SceneManager.LoadScene (nom_scene);
			appliquer_options_scene (nom_scene);
			StartCoroutine (entrer_dans_scene_chargee (nom_scene));
		}
	}

	// The old scene's objects go at the end of this frame: what the new scene holds is restored or
	// asked for once they are gone.
	IEnumerator entrer_dans_scene_chargee(string nom_scene) {
		yield return null;
		restaurer_scene (nom_scene);
	}

	void entrer_dans_scene(string nom_scene) {
		appliquer_options_scene (nom_scene);
		restaurer_scene (nom_scene);
	}

	void appliquer_options_scene(string nom_scene) {
		foreach (SceneObject sc in liste_scenes) {
			if (sc.nom_scene_UNITY.Equals (nom_scene)) {
				get_interface ().MAJ_options_scene (sc.options_scene);
			}
		}
	}

	void restaurer_scene(string nom_scene) {
		VesselController vessel_ctrl = GetComponent<VesselController> ();
		SpellController spell_ctrl = GetComponent<SpellController> ();
		if (StaticSwitches.mode_monoplayer) {
			spell_ctrl.instancier_spellMontures_scene (nom_scene);
			vessel_ctrl.get_liste_positions_vessels_scenes ().instancier_vessels_scene (nom_scene, this);
		} else {
			vessel_ctrl.Get_Vessels_Scene ();
			vessel_ctrl.Get_VesselsPerso_Scene ();
			spell_ctrl.RequestPlayerPersonalSpells ();
			spell_ctrl.RequestMissingRemotesPersonalVehicles ();
			vessel_ctrl.MAJ_room_vessel_in_translation ();
		}
	}

	InterfaceMenuController get_interface() {
		GameObject go = GameObject.FindWithTag ("GlobalInterfaceController");
		return go.GetComponent<GlobalInterfaceController> ().current_interface_controller;
	}
}
