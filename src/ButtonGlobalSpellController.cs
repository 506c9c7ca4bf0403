/*
 * A spell button that forwards each click to global_spells_ctrlr by its name. When est_fugace is
 * false, it also toggles its own colour and label between an on state and an off state, tracked in
 * couleur_courante.
 */
using UnityEngine;
using UnityEngine.UI;


public class ButtonGlobalSpellController : MonoBehaviour {

	public Color color_bt_on;
	public Color color_bt_off;
	private Color couleur_courante;

	public bool is_on;

	public ListGloabalSpellsController global_spells_ctrlr;
	public Text ButtonText;

	public string nom;

	bool est_fugace;

	/// <summary>
	/// Awake this instance.
	/// To keep intrinsic color of the button and to avoid modification at the opening of the UI.
	/// </summary>
	void Awake () {
		// Starting at the off colour makes the first toggle switch to the on colour.
		couleur_courante = color_bt_off;
	}



	public void init(string nom, bool fugace) {

		this.nom = nom;
		this.est_fugace = fugace;


		if (est_fugace) {
			ButtonText.text = nom;

		} else {
			// The label names the action the next click performs, so a button that is off reads
			// "On".
			ButtonText.text = nom + " On";
		}
	}

	public void Button_Click() {
		global_spells_ctrlr.activer_spell (nom);

		// Buttons with est_fugace set keep their plain label and colour after a click.
		if (!est_fugace) {
			Update_Button_screen ();
		}
	}

	public void Update_Button_screen() {

		var colors = gameObject.GetComponent<Button>().colors;
		string m;

		// The current state is read from couleur_courante, not from is_on, and is_on mirrors it
		// after each toggle.
		if (couleur_courante == color_bt_off) {
			colors.normalColor = color_bt_on;
			couleur_courante = color_bt_on;
			m = "  Off";
			is_on = true;
		} else {
			colors.normalColor = color_bt_off;
			couleur_courante = color_bt_off;
			m = "  On";
			is_on = false;
		}
		gameObject.GetComponent<Button>().colors = colors;
		ButtonText.text = nom + m;
	}
}
