/*
 * The controller keeps one current cloakroom from the inspector array and wears it by activating
 * its outfit object after hiding the previous one, so porter is the one path that changes the
 * choice. The allowed list is rebuilt from each cloakroom's scene flag on every call, so positions
 * in it shift when flags change.
 */
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Puts on the local player the outfit of the current cloakroom, and goes through the cloakrooms
/// that the scene allows.
/// </summary>
public class Vestiaire_controller : MonoBehaviour {
	public Vestiaire[] vestiaires = new Vestiaire[0];
	Vestiaire vestiaire_courant;

	public Vestiaire get_vestiaire_courant() {
		return vestiaire_courant;
	}

	public void RAZ_Vestiaire_localplayer() {
		if (vestiaire_courant != null && vestiaire_courant.tenue != null) {
			vestiaire_courant.tenue.SetActive (false);
		}
		vestiaire_courant = null;
		afficher_nom (string.Empty);
	}

	public void init_premier_vestiaire_autorise() {
		List<Vestiaire> autorises = get_vestiaires_autorises ();
		if (autorises.Count > 0) {
			porter (autorises [0]);
		}
	}

	public int get_NB_vestiaires_autorises() {
		return get_vestiaires_autorises ().Count;
	}

	public void vestiaire_precedent() {
		changer_vestiaire (-1);
	}

	public void vestiaire_suivant() {
		changer_vestiaire (1);
	}

	void changer_vestiaire(int sens) {
		List<Vestiaire> autorises = get_vestiaires_autorises ();
		if (autorises.Count > 0) {
			int index = autorises.IndexOf (vestiaire_courant);
			// Without a current cloakroom, next gives the first and previous the last.
			int nouveau = index < 0 ? (sens > 0 ? 0 : autorises.Count - 1) : (index + sens + autorises.Count) % autorises.Count;
			porter (autorises [nouveau]);
		}
	}

	List<Vestiaire> get_vestiaires_autorises() {
		List<Vestiaire> autorises = new List<Vestiaire> ();
		foreach (Vestiaire v in vestiaires) {
			if (v.is_autorise_dans_scene ()) {
				autorises.Add (v);
			}
		}
		return autorises;
	}

	void porter(Vestiaire v) {
		// The outfit worn before is hidden and the name cleared first, so wearing the same
		// cloakroom again still ends with its outfit shown.
		RAZ_Vestiaire_localplayer ();
		vestiaire_courant = v;
		if (v.tenue != null) {
			v.tenue.SetActive (true);
		}
		afficher_nom (v.nom_vestiaire);
	}

	void afficher_nom(string nom) {
		GameObject go = GameObject.FindWithTag ("GlobalInterfaceController");
		if (go != null) {
			InterfaceMenuController imc = go.GetComponent<GlobalInterfaceController> ().current_interface_controller;
			if (imc != null && imc.get_txt_type_vestiaire () != null) {
				imc.get_txt_type_vestiaire ().text = nom;
			}
		}
	}
}
