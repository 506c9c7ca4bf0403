/*
 * Binds a UI button to a Button_menu model. A click flips the model's IsOn, repaints the button
 * and reports menu_parent and the model's Name to menu_controller. SetButtonMenu must run before
 * Update_Button_screen or Button_Click, because both read my_button.
 */
using UnityEngine;
using UnityEngine.UI;

public class ButtonMenuController : MonoBehaviour {

	public Color color_bt_on;
	public Color color_bt_off;

	public Text ButtonText;

	public InterfaceMenuController_PC menu_controller;

	private int menu_parent;

	private Button_menu my_button;

	public Button_menu get_My_Button_menu() {
		return this.my_button;
	}

	public void SetText(string text) {
		this.ButtonText.text = text;
	}

	public void SetButtonMenu(Button_menu bt) {
		this.my_button = bt;
	}

	public void SetMenuParent(int parent) {
		this.menu_parent = parent;
	}

	public void Update_Button_screen() {
		SetText (this.my_button.Text);

		var colors = gameObject.GetComponent<Button>().colors;

		// Only 1POINT and CLASSIQUE buttons show the on colour; every other type is always painted
		// with the off colour.
		if ((my_button.Type == Button_menu.TYPE_BOUTON_1POINT) || (my_button.Type == Button_menu.TYPE_BOUTON_CLASSIQUE)) {
			if (my_button.IsOn) {
				colors.normalColor = color_bt_on;
			} else {
				colors.normalColor = color_bt_off;
			}
		} else {
			colors.normalColor = color_bt_off;
		}

		gameObject.GetComponent<Button>().colors = colors;
	}

	public void Button_Click() {

		// The model is toggled before the repaint and the notification, so both see the new state.
		my_button.SetIsOn (!my_button.IsOn);
		Update_Button_screen ();
		this.menu_controller.ButtonClicked (menu_parent, my_button.Name);
	}
}
