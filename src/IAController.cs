using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The IA panel; init shows its greeting again each time the panel opens.
/// </summary>
public class IAController : MonoBehaviour {
	public Text texte;
	public string message_accueil = "Hello, how can I help you ?";

	public void init () {
		texte.text = message_accueil;
	}
}
