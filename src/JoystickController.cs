/*
 * Manages four speed buttons. The clicked button gets image_bt_clicked, the others get image_bt,
 * and the matching Vitesse method is called on the object tagged "ntwkCtrl". Start selects speed 1
 * without clearing the other images.
 */
using UnityEngine;
using UnityEngine.UI;

public class JoystickController : MonoBehaviour {

	private GameObject game_controller;

	public Button bt_f1, bt_f2, bt_f3, bt_f4;
	public Button zoom_in, zoom_out;
	public Sprite image_bt, image_bt_clicked;

	// Use this for initialization
	void Start () {
		// The controller object is found once here and reused by every click.
		game_controller = GameObject.FindWithTag ("ntwkCtrl");

		bt_f1.GetComponent<Image>().sprite = image_bt_clicked;
		game_controller.GetComponentInChildren<Vitesse> ().vitesse_f1 ();
	}





	// Update is called once per frame
	void Update () {
	}

	void init_images_buttons_speed(){

		// Resetting all four images before highlighting one leaves exactly one button highlighted.
		bt_f1.GetComponent<Image>().sprite = image_bt;
		bt_f2.GetComponent<Image>().sprite = image_bt;
		bt_f3.GetComponent<Image>().sprite = image_bt;
		bt_f4.GetComponent<Image>().sprite = image_bt;
	}

	public void button_speed_clicked(string text) {
		// The argument is a string: "3" highlights bt_f3 and calls vitesse_f3. Any value other
		// than "1" to "4" changes nothing.
		switch (text) {
		case "1" :
			init_images_buttons_speed ();
			bt_f1.GetComponent<Image>().sprite = image_bt_clicked;
			game_controller.GetComponentInChildren<Vitesse>().vitesse_f1 ();
			break;
		case "2" :
			init_images_buttons_speed ();
			bt_f2.GetComponent<Image>().sprite = image_bt_clicked;
			game_controller.GetComponentInChildren<Vitesse>().vitesse_f2 ();
			break;
		case "3" :
			init_images_buttons_speed ();
			bt_f3.GetComponent<Image>().sprite = image_bt_clicked;
			game_controller.GetComponentInChildren<Vitesse>().vitesse_f3 ();
			break;
		case "4" :
			init_images_buttons_speed ();
			bt_f4.GetComponent<Image>().sprite = image_bt_clicked;
			game_controller.GetComponentInChildren<Vitesse>().vitesse_f4 ();
			break;
		}
	}
}
