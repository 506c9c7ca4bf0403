using UnityEngine;

/// <summary>
/// A vessel's guided tour: it goes from stage to stage at its speed until the tour is interrupted.
/// </summary>
public class VisiteGuidee : MonoBehaviour {
	public Transform[] etapes = new Transform[0];
	public float vitesse = 2.0f;
	public bool visite_interrompue;
	int etape_suivante;

	public void interrompre_reprendre_visite (bool interrompre) {
		visite_interrompue = interrompre;
	}

	void Update () {
		if (visite_interrompue || etapes.Length == 0) {
			return;
		}
		Vector3 vers_etape = etapes [etape_suivante].position - transform.position;
		float pas = vitesse * Time.deltaTime;
		if (vers_etape.magnitude <= pas) {
			transform.position = etapes [etape_suivante].position;
			etape_suivante = (etape_suivante + 1) % etapes.Length;
		} else {
			transform.position = transform.position + vers_etape.normalized * pas;
		}
	}
}
