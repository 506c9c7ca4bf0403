/// <summary>
/// One menu entry. A TYPE_BOUTON_1POINT button is an on/off toggle whose text tells what the next
/// click does: "OBE On" while off, "OBE Off" while on (or "Seat On"/"Seat Off" from Text_origine).
/// </summary>
public class Button_menu {
	public const int TYPE_BOUTON_1POINT = 1;
	public const int TYPE_BOUTON_1COUP = 2;
	public const int TYPE_BOUTON_CLASSIQUE = 3;

	public string Name { get; set; }
	public string Text { get; set; }
	public string Text_origine { get; set; }
	public bool IsOn { get; set; }
	public int Type { get; set; }
	public bool Actif { get; set; }

	public void SetIsOn(bool on) {
		IsOn = on;
		if (Type == TYPE_BOUTON_1POINT) {
			string texte = string.IsNullOrEmpty (Text_origine) ? Name : Text_origine;
			Text = texte + (on ? " Off" : " On");
		}
	}

	public void SetActif(bool actif) {
		Actif = actif;
	}

	public bool IsActif() {
		return Actif;
	}

	public void SetText(string text) {
		Text = text;
	}
}
