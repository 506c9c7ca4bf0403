using UnityEngine;

/// <summary>
/// Shows or hides the IA message panel.
/// </summary>
public class IAMessageController : MonoBehaviour {
	public GameObject Panel_IAMessage;

	public void OnIAMessageClick () {
		Panel_IAMessage.SetActive (!Panel_IAMessage.activeSelf);
	}
}
