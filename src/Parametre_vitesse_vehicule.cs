/// <summary>
/// The four speeds (F1 to F4) of a way of moving, named after the vehicle.
/// </summary>
[System.Serializable]
public class Parametre_vitesse_vehicule {
	public string nom_vehicule;
	public float vitesse_f1;
	public float vitesse_f2;
	public float vitesse_f3;
	public float vitesse_f4;

	public void set_nom_vehicule(string nom) {
		nom_vehicule = nom;
	}
}
