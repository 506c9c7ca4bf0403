using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Speed levels F1 to F4 of the current way of moving (the avatar, or the vehicle it drives),
/// applied to the local player's MoveController.
/// </summary>
public class Vitesse : MonoBehaviour {
	public Parametre_vitesse_vehicule parametres_avatar;
	public List<Parametre_vitesse_vehicule> parametres_vehicules = new List<Parametre_vitesse_vehicule> ();
	Parametre_vitesse_vehicule parametres_courants;
	int niveau = 1;

	void Awake () {
		parametres_courants = parametres_avatar;
	}

	public void vitesse_f1 () { appliquer (1); }
	public void vitesse_f2 () { appliquer (2); }
	public void vitesse_f3 () { appliquer (3); }
	public void vitesse_f4 () { appliquer (4); }

	/// <summary>
	/// A vehicle without speeds of its own keeps those of the avatar.
	/// </summary>
	public void activate_vitesse_vehicule (string nom_vehicule) {
		parametres_courants = parametres_avatar;
		foreach (Parametre_vitesse_vehicule p in parametres_vehicules) {
			if (p.nom_vehicule.Equals (nom_vehicule)) {
				parametres_courants = p;
			}
		}
		appliquer (niveau);
	}

	public void activate_vitesse_avatar () {
		parametres_courants = parametres_avatar;
		appliquer (niveau);
	}

	public void ajouter_parametre_particulier_vehicule (Parametre_vitesse_vehicule p) {
		if (!parametres_vehicules.Contains (p)) {
			parametres_vehicules.Add (p);
		}
	}

	public void supprimer_parametre_particulier_vehicule (Parametre_vitesse_vehicule p) {
		parametres_vehicules.Remove (p);
	}

	void appliquer (int no) {
		niveau = no;
		float[] vitesses = new float[] { parametres_courants.vitesse_f1, parametres_courants.vitesse_f2, parametres_courants.vitesse_f3, parametres_courants.vitesse_f4 };
		GameObject.Find ("LocalPlayer").GetComponent<MoveController> ().vitesse = vitesses [no - 1];
	}
}
