using UnityEngine;
using UnityEngine.UI;

/// <summary>
/// The chat panel and the Chat button's text, which the menu hands over each time it redraws it.
/// </summary>
public class ChatController : MonoBehaviour {
	public GameObject Mumble_component;
	public Text msg_chat;
	public Color couleur_bt = Color.white;
	Text bt_chat_text;

	public void setBTChatText (Text text) {
		bt_chat_text = text;
	}

	public void initButtonChatColor () {
		if (bt_chat_text != null) {
			bt_chat_text.color = couleur_bt;
		}
	}

	public void desactiver_msg_chat () {
		msg_chat.text = string.Empty;
	}
}
