/*
 * Plays the Android interface end to end. Each test starts the game with the --android option and
 * drives it with text commands such as "click <label>". It then checks the text screen from
 * Demarrage.Ecran and the state of controllers it finds by name or tag. One test first plays the
 * same menu choices on the PC interface, so the Android menus are held to the world the PC ones
 * leave behind. Most tests end by requiring Host.Exceptions to be empty.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// The Android interface, tried as a new user would: the game started with --android.
/// </summary>
public class AndroidTests {

	/// <summary>
	/// Looked up by the panel's name on every call rather than kept, so a test that starts the game
	/// again gets the panel found after that start.
	/// </summary>
	static InterfaceMenuController_Android Android () {
		return GameObject.Find ("Panel_interface_Android").GetComponent<InterfaceMenuController_Android> ();
	}

	/// <summary>
	/// Sends the click as a text command and returns the screen right after it, so one line can
	/// both act and check what the click shows.
	/// </summary>
	static string Clic (string texte) {
		Demarrage.Commande ("click " + texte);
		return Demarrage.Ecran ();
	}

	// The menu's animator parameter menuOpen, as the code sets it.
	static bool Menu_ouvert (InterfaceMenuController_Android m) {
		// Only a stored boolean true counts as open; a missing key, false or any other value reads
		// as closed.
		return m.MenuPanelAnim.Parameters.Any (p => p.Key == "menuOpen" && true.Equals (p.Value));
	}

	// What the screen shows of the world, without the panels.
	static string Monde () {
		// Drops every line that mentions Panel_, so a PC run and an Android run, whose panels
		// differ, can be compared on the world alone.
		return string.Join ("\n", Demarrage.Ecran ().Split ('\n').Where (l => !l.Contains ("Panel_")));
	}

	/// <summary>
	/// At start the joystick panel shows four speed buttons and the global controller reports
	/// joystick_on. The player's speed is 1 and button 1 wears the clicked picture.
	/// </summary>
	[Fact]
	public void The_joystick_opens_at_start_on_speed_1_and_its_buttons_switch_speed_and_pictures () {
		Demarrage.Demarrer (new[] { "--android" });
		JoystickController j = GameObject.Find ("Panel_Joystick").GetComponent<JoystickController> ();
		MoveController move = GameObject.FindWithTag ("Player").GetComponent<MoveController> ();
		Assert.Contains ("Panel_Joystick: [1] [2] [3] [4]", Demarrage.Ecran ());
		Assert.True (Android ().GetComponent<InterfaceGlobalController> ().joystick_on);
		Button[] boutons = { j.bt_f1, j.bt_f2, j.bt_f3, j.bt_f4 };
		Assert.Equal (1f, move.vitesse);
		Assert.Same (j.image_bt_clicked, j.bt_f1.GetComponent<Image> ().sprite);
		// Clicking from 4 down to 1 makes every click change the speed. After each click exactly
		// the clicked button wears image_bt_clicked; for 3 the sprites read image_bt, image_bt,
		// image_bt_clicked, image_bt.
		for (int no = 4; no >= 1; no--) {
			Clic (no.ToString ());
			Assert.Equal (no, move.vitesse);
			Assert.Equal (Enumerable.Range (1, 4).Select (k => k == no ? j.image_bt_clicked : j.image_bt), boutons.Select (b => b.GetComponent<Image> ().sprite));
		}
		// The run must leave Host.Exceptions empty.
		Assert.Empty (Host.Exceptions);
	}

	[Fact]
	public void The_menu_opens_and_closes_and_its_submenus_lead_back_and_do_what_the_PC_ones_do () {
		// The same choices are played first on the PC interface, where the labels are clicked
		// directly, and the resulting world is kept for the comparison below.
		Demarrage.Demarrer (new string[0]);
		foreach (string t in new[] { "Effects", "Aura On", "Spells", "Glow On", "Mounts", "Horse On", "Player Anims", "Dance", "Salsa", "Scenes", "Lofts", "Loft 1" }) {
			Clic (t);
		}
		string monde_PC = Monde ();

		Demarrage.Demarrer (new[] { "--android" });
		InterfaceMenuController_Android m = Android ();
		InterfaceGlobalController g = m.GetComponent<InterfaceGlobalController> ();
		Clic ("Menu");
		// Opening the menu does several things at once. It turns the joystick off, sets menu_on,
		// shows PanelMenu, sets the animator's menuOpen and gives the menu button the clicked
		// picture.
		Assert.True (m.PanelMenu.activeSelf && g.menu_on && !g.joystick_on && Menu_ouvert (m));
		Assert.Same (m.image_bt_clicked, m.bt_main_menu.GetComponent<Image> ().sprite);
		Clic ("Mounts");
		// Main Menu from inside a submenu leads back to the top panel, titled Menu with Options
		// first.
		Assert.Contains ("Panel_Menu: \"Menu\" [Options]", Clic ("Main Menu"));
		Clic ("Menu");
		// A second press closes everything again, and the button goes back to image_bt.
		Assert.False (m.PanelMenu.activeSelf || g.menu_on || Menu_ouvert (m));
		Assert.Same (m.image_bt, m.bt_main_menu.GetComponent<Image> ().sprite);
		// each submenu on the way is drawn with its Main Menu button
		foreach (string chemin in new[] { "Effects|Aura On", "Effects|Spells|Glow On", "Mounts|Horse On", "Player Anims|Dance|Salsa", "Scenes|Lofts|Loft 1" }) {
			Clic ("Menu");
			string[] pas = chemin.Split ('|');
			// All steps but the last are submenus and must show a Main Menu button. For
			// "Effects|Spells|Glow On", Effects and Spells are checked and Glow On is the action
			// clicked last.
			foreach (string p in pas.Take (pas.Length - 1)) {
				Assert.Contains ("[Main Menu]", Clic (p));
			}
			Clic (pas.Last ());
		}
		// The Android menus must leave the same world as the PC run, panels aside.
		Assert.Equal (monde_PC, Monde ());
		Clic ("Menu");
		// Quit asks for confirmation, and only Confirm ends the game, seen as Host.Quitted.
		Assert.Contains ("Panel_Menu: \"Quit ?\" [Cancel] [Confirm]", Clic ("Quit"));
		Clic ("Confirm");
		Assert.True (Host.Quitted);
		Assert.Empty (Host.Exceptions);
	}

	/// <summary>
	/// Options replaces the Menu panel with the options panels, and Player picture toggles its
	/// panel on and off. Profile replaces the options list with the profile panel. Main Menu
	/// returns to the top menu and closes the options.
	/// </summary>
	[Fact]
	public void Options_open_the_options_panel_whose_buttons_show_the_profile_and_the_player_picture () {
		Demarrage.Demarrer (new[] { "--android" });
		Clic ("Menu");
		string ecran = Clic ("Options");
		Assert.Contains ("Panel_options: [Main Menu]", ecran);
		Assert.Contains ("Panel_MenuOptions: [Time] [Profile] [Player picture]", ecran);
		Assert.DoesNotContain ("Panel_Menu:", ecran);
		Assert.Contains ("Panel_photoplayer:", Clic ("Player picture"));
		Assert.DoesNotContain ("Panel_photoplayer:", Clic ("Player picture"));
		ecran = Clic ("Profile");
		Assert.Contains ("Panel_profile: [Load picture]", ecran);
		Assert.DoesNotContain ("Panel_MenuOptions:", ecran);
		ecran = Clic ("Main Menu");
		Assert.Contains ("Panel_Menu: \"Menu\" [Options]", ecran);
		Assert.DoesNotContain ("Panel_options:", ecran);
		Assert.Empty (Host.Exceptions);
	}

	/// <summary>
	/// Landscape must give the three menu panels a height of 320 and portrait a height of 420.
	/// </summary>
	[Fact]
	public void The_menu_height_follows_the_device_orientation () {
		Demarrage.Demarrer (new[] { "--android" });
		InterfaceMenuController_Android m = Android ();
		Clic ("Menu");
		foreach (var (orientation, hauteur) in new[] { (DeviceOrientation.LandscapeLeft, 320f), (DeviceOrientation.Portrait, 420f) }) {
			// Host.DeviceOrientation is what Input.deviceOrientation reports in the stub. One
			// frame is run so the interface can react before the heights are checked.
			Host.DeviceOrientation = orientation;
			Host.Frame ();
			Assert.All (new[] { m.PanelMenu, m.Panel_MenuVestiaire, m.Panel_zapette }, p => Assert.Equal (hauteur, p.GetComponent<RectTransform> ().sizeDelta.y));
		}
		Assert.Empty (Host.Exceptions);
	}

	/// <summary>
	/// The GlobalInterfaceController must point at the Android controller and name Login_Android as
	/// the login scene, where the PC interface gives login.
	/// </summary>
	[Fact]
	public void The_login_scene_of_the_Android_interface_is_Login_Android () {
		Demarrage.Demarrer (new[] { "--android" });
		GlobalInterfaceController g = GameObject.FindWithTag ("GlobalInterfaceController").GetComponent<GlobalInterfaceController> ();
		Assert.Same (Android (), g.current_interface_controller);
		Assert.Equal ("Login_Android", g.get_nom_scene_login ());
	}

	[Fact]
	public void Centralize_lists_the_players_sorted_once_all_came () {
		// The two receive commands feed GtPl messages, each with nb=2. Once both are in, the list
		// is sorted by name, so Ann Ray comes first though she arrived second.
		Demarrage.Demarrer (new[] { "--android", "--online", "--level", "111111" });
		Clic ("Menu");
		Clic ("Centralize");
		Demarrage.Commande ("receive GtPl user=Bo Li sfs_id=9 room_id=1 nb=2");
		Demarrage.Commande ("receive GtPl user=Ann Ray sfs_id=8 room_id=1 nb=2");
		Assert.Contains ("Panel_Menu: \"Centralize\" [Ann Ray] [Bo Li] [Main Menu]", Demarrage.Ecran ());
		Assert.Empty (Host.Exceptions);
	}

	[Fact]
	public void A_scene_that_forbids_mounts_dismisses_the_mount_as_on_PC () {
		Demarrage.Demarrer (new[] { "--android" });
		// The horse is summoned, then the player goes to Forest and back to Plaza. The horse must
		// be gone from the world, and Mounts must offer Horse On again.
		foreach (string t in new[] { "Menu", "Mounts", "Horse On", "Menu", "Scenes", "Forest", "Menu", "Scenes", "Plaza", "Menu" }) {
			Clic (t);
		}
		Assert.DoesNotContain ("Horse (", Monde ());
		Assert.Contains ("[Horse On]", Clic ("Mounts"));
		Assert.Empty (Host.Exceptions);
	}
}
