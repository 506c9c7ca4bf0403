// The host's part: the Android interface of the scene (picked on an Android device).
using UnityEngine;
using UnityEngine.UI;

public static partial class ConstructeurScene {

	/// <summary>
	/// A menu button of the Android interface, drawn and clicked by ButtonMenuController_Android.
	/// </summary>
	static GameObject Modele_menu_Android (string nom, GameObject parent, InterfaceMenuController_Android menu) {
		// Same template as the PC one, but with the Android controller, its
		// menu_controller_Android link and the click method "Button_Click_Android".
		return Modele_menu<ButtonMenuController_Android> (nom, parent, "Button_Click_Android", c => c.menu_controller_Android = menu);
	}

	static void Construire_interface_Android (GameObject canvas, GlobalInterfaceController gic, GameObject player, GameObject camera, GameObject ntwk) {
		// Sits beside Panel_interface_PC under the same canvas and has a ChatController of its
		// own.
		GameObject android = Objet ("Panel_interface_Android", canvas, typeof (InterfaceMenuController_Android), typeof (InterfaceGlobalController), typeof (ChatController));
		InterfaceMenuController_Android m = android.GetComponent<InterfaceMenuController_Android> ();
		gic.Panel_interface_Android = android;
		gic.contr_Android = m;
		m.local_player = player;
		m.main_camera = camera;
		// Two blank named sprites, which the joystick panel also receives.
		m.image_bt = Image_vide ("image_bt");
		m.image_bt_clicked = Image_vide ("image_bt_clicked");
		// Depends on Construire_interface having already created Panel_photoplayer under this
		// canvas.
		m.Panel_photoplayer = canvas.transform.Find ("Panel_photoplayer").gameObject;

		m.bt_main_menu = Bouton ("Button_menu", android, "Menu", m, "Menu_Button_Click");
		m.bt_joystick = Bouton ("Button_joystick", android, "Joystick", m, "Jojstick_Button_Click");
		// A plain object rather than a Bouton; only the chat's message Text sits under it.
		m.Button_chat = Objet ("Button_chat", android);
		ChatController chat = android.GetComponent<ChatController> ();
		chat.msg_chat = Texte ("Message", m.Button_chat, string.Empty);
		chat.Mumble_component = Objet ("Mumble", android);

		// the menu: its buttons are clones of the template, beside it
		m.PanelMenu = Objet ("Panel_Menu", android, typeof (RectTransform), typeof (Animator));
		m.MenuPanelAnim = m.PanelMenu.GetComponent<Animator> ();
		m.menu_title = Texte ("Title", m.PanelMenu, string.Empty);
		m.Button_Template = Modele_menu_Android ("Button_Template", m.PanelMenu, m);

		m.PanelJoystick = Objet ("Panel_Joystick", android, typeof (JoystickController));
		JoystickController joystick = m.PanelJoystick.GetComponent<JoystickController> ();
		joystick.image_bt = m.image_bt;
		joystick.image_bt_clicked = m.image_bt_clicked;
		// i runs from 0 to 3 and makes Button_F1 to Button_F4, each labelled with its number and
		// passing that number as the argument to button_speed_clicked. For example, i = 2 gives
		// Button_F3 with the argument "3".
		Button[] vitesses = new Button[4];
		for (int i = 0; i < 4; i++) {
			string no = (i + 1).ToString ();
			vitesses [i] = Bouton ("Button_F" + no, m.PanelJoystick, no, joystick, "button_speed_clicked", no).GetComponent<Button> ();
		}
		joystick.bt_f1 = vitesses [0];
		joystick.bt_f2 = vitesses [1];
		joystick.bt_f3 = vitesses [2];
		joystick.bt_f4 = vitesses [3];

		// options: the list of options, or the profile
		m.panel_options = Objet ("Panel_options", android, typeof (OptionsAndroidController));
		OptionsAndroidController options = m.panel_options.GetComponent<OptionsAndroidController> ();
		// The label comes from the controller's Menus_bt_Main_Menu member, so the button shows
		// whatever text that member holds.
		Bouton ("Main_Menu", m.panel_options, InterfaceMenuController_Android.Menus_bt_Main_Menu, m, "ouvrir_menu");
		options.panel_options = Objet ("Panel_MenuOptions", m.panel_options);
		Bouton ("Time", options.panel_options, "Time", m, "time_clic");
		Bouton ("Profile", options.panel_options, "Profile", options, "ouvrir_panel_profile");
		GameObject toggle = Bouton ("PlayerPicture", options.panel_options, "Player picture", m, "picture_players_on_off");
		m.Panel_MenuOptions_photoplayer_toogle = toggle.AddComponent<Toggle> ();
		options.panel_profile = Objet ("Panel_profile", m.panel_options);
		// Wired to the ProfileController on the PC side's InterfaceController object, found
		// through gic.
		Bouton ("Load", options.panel_profile, "Load picture", gic.GetComponent<ProfileController> (), "load_photo");

		// The same builders as the PC interface give the Android panel its own access and
		// cloakroom panels.
		m.Panel_AccessScene = Panneau_acces (android, ntwk);
		m.Button_Template_AccessScene = Modele_menu_Android ("Button_Template", m.Panel_AccessScene, m);

		m.Panel_MenuVestiaire = Panneau_vestiaire (android, ntwk, out m.txt_type_vestiaire, out m.BtsPrevNext_MenuVestiaire);
		m.Panel_zapette = Objet ("Panel_zapette", android, typeof (RectTransform));
	}
}
