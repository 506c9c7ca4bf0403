/*
 * Drives the Android menu on top of InterfaceMenuController. A single PanelMenu is reused for
 * every sub-menu: Display_Menu destroys the previous clones and clones Button_Template once per
 * active Button_menu. Current_Menu records which list is on screen, and ButtonClicked uses it to
 * route a button name to its action. fermer_menus closes the menu, joystick, zapette, cloakroom
 * and options panels before another panel opens. Update resizes the panels when the device turns.
 * Scenes with a password go through the AccessSceneController on Panel_AccessScene.
 */
using System.Linq;
using UnityEngine;
using UnityEngine.UI;

public class InterfaceMenuController_Android : InterfaceMenuController {

	public GameObject Button_Template;
	public GameObject PanelMenu;
	public GameObject PanelJoystick;
	public Animator MenuPanelAnim;

	public GameObject bt_main_menu;
	public GameObject bt_joystick;
	public Text menu_title;
	public GameObject Button_chat;
	public GameObject panel_options;
	public GameObject Panel_photoplayer;
	public Toggle Panel_MenuOptions_photoplayer_toogle;

	public GameObject Panel_AccessScene;
	public GameObject Button_Template_AccessScene;

	public GameObject Panel_MenuVestiaire;
	public Text txt_type_vestiaire;
	public GameObject BtsPrevNext_MenuVestiaire;

	public GameObject Panel_zapette;

	/// <summary>
	/// The two orientation codes are the only values get_orientation_android returns;
	/// current_orientation starts vertical, so a device held in landscape is resized on the first
	/// Update.
	/// </summary>
	private const int orientation_vertical = 1;
	private const int orientation_horizontal = 2;
	private int current_orientation = orientation_vertical;

	public Sprite image_bt;
	public Sprite image_bt_clicked;

	/// <summary>
	/// Type code of the list currently shown. ButtonClicked reads it, Display_Menu sets it, and
	/// fermer_menu resets it to the main menu type.
	/// </summary>
	private int Current_Menu;

	InterfaceGlobalController interface_globale;

	/// <summary>
	/// Label of the back button appended to each sub-menu; in every sub-menu branch of
	/// ButtonClicked it leads to Display_Menu(Menu_main).
	/// </summary>
	public const string Menus_bt_Main_Menu = "Main Menu";

	// Use this for initialization
	protected override void Start () {

		base.Start ();

		interface_globale = gameObject.GetComponent<InterfaceGlobalController> ();
		PanelMenu.SetActive (false);
		Panel_AccessScene.SetActive (false);

		if (!Menu_Chat_actif){
			Button_chat.SetActive (false);
		}

		Panel_photoplayer.SetActive (false);
		panel_options.SetActive (false);

		// The quit and access-scene menus are built after base.Start, and the panels are then
		// closed so the scene opens with only the joystick showing.
		init_Menu_Quit ();
		init_Menu_AccessScene ();

		fermer_menus ();
		ouvrir_joystick ();
	}



	// Update is called once per frame
	void Update () {

		// Resizes only when the orientation category changes. Face up, face down and unknown count
		// as vertical, so laying the device flat after portrait triggers nothing.
		if(current_orientation != get_orientation_android()){
			current_orientation = get_orientation_android();
			Dimension_menu ();

		}
	}




	#region Create buttons
	/// <summary>
	/// Each init override calls the base version first and then adds its own button, so the added
	/// button comes after the entries the base adds.
	/// </summary>
	protected override void init_Main_Menu() {
		base.init_Main_Menu ();
		Menu_main.Add_bt_menu (Menu_Main_bt_Quit, Button_menu.TYPE_BOUTON_CLASSIQUE);
	}

	protected override void init_Anims_avatar_Menu() {
		base.init_Anims_avatar_Menu ();
		Menu_anims_avatar.Add_bt_menu (Menus_bt_Main_Menu, Button_menu.TYPE_BOUTON_CLASSIQUE);
	}

	protected override void init_Effects_Menu() {
		base.init_Effects_Menu ();
		Menu_effects.Add_bt_menu (Menus_bt_Main_Menu, Button_menu.TYPE_BOUTON_CLASSIQUE);
	}

	protected override void init_menu_Spells() {
		base.init_menu_Spells ();
		Menu_effects_spells.Add_bt_menu (Menus_bt_Main_Menu, Button_menu.TYPE_BOUTON_CLASSIQUE);
	}

	protected override void init_Mounts_Menu () {
		base.init_Mounts_Menu ();
		Menu_mounts.Add_bt_menu (Menus_bt_Main_Menu, Button_menu.TYPE_BOUTON_CLASSIQUE);
	}

	protected override void init_Anims_dance_avatar_Menu() {
		base.init_Anims_dance_avatar_Menu ();
		Menu_anims_dance.Add_bt_menu (Menus_bt_Main_Menu, Button_menu.TYPE_BOUTON_CLASSIQUE);
	}

	protected override void init_Menu_Quit() {
		base.init_Menu_Quit ();
	}

	/// <summary>
	/// Clones previously made for this panel are destroyed first, so calling this again does not
	/// stack duplicate buttons. The template is hidden and serves only as the prototype.
	/// </summary>
	protected override void init_Menu_AccessScene(){

		base.init_Menu_AccessScene();

		RemoveMenuButtonsInChilds(this.Panel_AccessScene.transform);

		Current_Menu = Menu_AccessScene.getTypeMenu ();

		Button_Template_AccessScene.SetActive (false);

		foreach (Button_menu b in Menu_AccessScene) {

			if (b.IsActif()) {
				GameObject button = Instantiate (Button_Template_AccessScene);
				button.SetActive (true);
				// This tag is what RemoveMenuButtonsInChilds looks for when clearing generated
				// buttons.
				button.tag = "Bouton_menu";

				ButtonMenuController_Android butt = button.GetComponent<ButtonMenuController_Android> ();
				butt.SetButtonMenu (b);
				butt.Update_Button_screen ();

				button.transform.SetParent (Button_Template_AccessScene.transform.parent);
				// SetParent keeps world scale by default, so local scale is reset to 1 to stop the
				// clone taking the parent canvas's scale.
				button.transform.localScale = new Vector3(1,1,1);
			}
		}
	}

	protected override void init_Centralize_Menu () {
		base.init_Centralize_Menu ();
		this.Menu_centralize.Add_bt_menu (Menus_bt_Main_Menu, Button_menu.TYPE_BOUTON_CLASSIQUE);
	}

	protected override void init_SceneTeleport_Menu() {
		base.init_SceneTeleport_Menu ();
		// The lofts list gets a back button only when it has entries.
		if (this.Menu_SceneTeleport_Lofts.Count > 0) {
			this.Menu_SceneTeleport_Lofts.Add_bt_menu (Menus_bt_Main_Menu, Button_menu.TYPE_BOUTON_CLASSIQUE);
		}
		this.Menu_SceneTeleport.Add_bt_menu (Menus_bt_Main_Menu, Button_menu.TYPE_BOUTON_CLASSIQUE);
	}

	/// <summary>
	/// With the cloakroom menu enabled, an empty liste_vestiaires_autorises allows every cloakroom;
	/// otherwise only the listed names are allowed. For example, the list ["A"] with cloakrooms A
	/// and B allows A only. If the current cloakroom is not allowed, the player's cloakroom is
	/// reset and the first allowed one is set. When the menu is disabled, the local player's
	/// cloakroom is always reset.
	/// </summary>
	protected override void init_Cloackroom() {
		if (Menu_Vestiaire_actif) {
			if (liste_vestiaires_autorises.Length > 0) {
				foreach (Vestiaire v in vest_ctrlr.vestiaires) {
					if (liste_vestiaires_autorises.Contains (v.nom_vestiaire)) {
						v.set_autorise_dans_scene (true);
					} else {
						v.set_autorise_dans_scene (false);
					}
				}
			} else {
				foreach (Vestiaire v in vest_ctrlr.vestiaires) {
					v.set_autorise_dans_scene (true);
				}
			}

			if (vest_ctrlr.get_vestiaire_courant() != null) {
				if (!vest_ctrlr.get_vestiaire_courant ().is_autorise_dans_scene ()) {
					vest_ctrlr.RAZ_Vestiaire_localplayer ();
					vest_ctrlr.init_premier_vestiaire_autorise ();
				}

			} else {
				vest_ctrlr.init_premier_vestiaire_autorise ();
			}

			//init Buttons si seulement vestiaire courant pour enlever les boutons precedent et suivant (si non autorise)
			if (vest_ctrlr.get_NB_vestiaires_autorises () > 1) {
				// Previous and next buttons are shown only with two or more allowed cloakrooms;
				// with one, as in the ["A"] case, they are hidden.
				BtsPrevNext_MenuVestiaire.SetActive (true);
			} else {
				BtsPrevNext_MenuVestiaire.SetActive (false);
			}
		} else {
			vest_ctrlr.RAZ_Vestiaire_localplayer ();
		}
	}
	#endregion


	private int get_orientation_android() {

		switch (Input.deviceOrientation) {

		case DeviceOrientation.LandscapeLeft : 
			return orientation_horizontal;
		case DeviceOrientation.LandscapeRight : 
			return orientation_horizontal;
		case DeviceOrientation.Portrait : 
			return orientation_vertical;
		case DeviceOrientation.PortraitUpsideDown : 
			return orientation_vertical;
		}

		//défaut
		return orientation_vertical;
	}
		

	/// <summary>
	/// After the base reset, the menu panel is hidden and the joystick is reopened, which also
	/// closes the zapette.
	/// </summary>
	protected override void Reinitialiser_menus_scene (){

		base.Reinitialiser_menus_scene ();

		PanelMenu.SetActive (false);
		ouvrir_joystick ();
	}


	private void Clear_Menu() {
		RemoveMenuButtonsInChilds(this.PanelMenu.transform);
	}

	//To Detroy all buttons froms characters arrays
	private void RemoveMenuButtonsInChilds(Transform parent){

		foreach (Transform child in parent) {
			RemoveMenuButtonsInChilds (child);

			if (child.gameObject.tag == "Bouton_menu") {
				Destroy (child.gameObject);
			}
		}
	}

	/// <summary>
	/// Order matters: the old clones are cleared, the panel is sized and Current_Menu is set before
	/// the new buttons are created.
	/// </summary>
	private void Display_Menu(List_bt_menu List_bt_menu_Android) {

		Clear_Menu ();
		Dimension_menu ();
		Current_Menu = List_bt_menu_Android.getTypeMenu();

		Create_screen_menu (List_bt_menu_Android);
	}



	private void Display_AccessSceneMenu() {

		// The other panels are closed first, and Current_Menu is set so that Confirm and Cancel
		// clicks reach the access-scene branch of ButtonClicked.
		fermer_menus ();
		Panel_AccessScene.SetActive (true);

		Current_Menu = List_bt_menu.type_Menu_AccessScene;
	}


	/// <summary>
	/// Détermine la hauteur du menu à afficher suivant rotation du device.
	/// </summary>
	private void Dimension_menu() {

		// The height is 420 in portrait and 320 in landscape. It is applied to the menu, cloakroom
		// and zapette panels, and each panel keeps its width.
		float menu_height = 420;

		RectTransform rect = PanelMenu.GetComponent<RectTransform> ();
		RectTransform rect_v = Panel_MenuVestiaire.GetComponent<RectTransform> ();
		RectTransform rect_z = Panel_zapette.GetComponent<RectTransform> ();

		if (current_orientation == orientation_horizontal) {
			menu_height = menu_height - 100;
		} 

		rect.sizeDelta = new Vector2 (rect.sizeDelta.x, menu_height);
		rect_v.sizeDelta = new Vector2 (rect_v.sizeDelta.x, menu_height);
		rect_z.sizeDelta = new Vector2 (rect_z.sizeDelta.x, menu_height);

	}


	private void Create_screen_menu(List_bt_menu list) {

		menu_title.text = list.getTitle ();
		Button_Template.SetActive (false);


		foreach (Button_menu b in list) {

			// Buttons whose IsActif is false get no clone and so do not appear.
			if (b.IsActif()) {
				Add_button_to_screen_menu(b);
			}
		}
	}


	private void Add_button_to_screen_menu(Button_menu button) {

		GameObject buttonG = Instantiate (Button_Template);
		buttonG.SetActive (true);
		buttonG.tag = "Bouton_menu";

		ButtonMenuController_Android butt = buttonG.GetComponent<ButtonMenuController_Android> ();
		butt.SetButtonMenu (button);
		butt.Update_Button_screen ();

		buttonG.transform.SetParent (Button_Template.transform.parent);
		buttonG.transform.localScale = new Vector3(1,1,1);


	}

	// Définition du laucnher : on, off ou message : action suivant nom du click
	public override void Clic_bt_seat (string name) {

		// The button's state in the main menu is flipped before the name is dispatched, so the
		// handler sees the new state.
		Button_menu button = Menu_main.get_button (name);
		button.SetIsOn (!button.IsOn);

		ButtonClicked (name);
	}

	public override void Clic_bt_effect (string name) {

		Button_menu button = Menu_effects.get_button (name);
		button.SetIsOn (!button.IsOn);

		// The effect's state is stored and the menu closes; no effect is launched here.
		fermer_menu ();
	}

	public override void MAJ_bts_spells(string nom_bt_active) {
		base.MAJ_bts_spells (nom_bt_active);
	}

	public override void activer_menu_Mounts (bool actif) {

		Button_menu b = Menu_main.get_button (Menu_Main_bt_Mounts);
		// If the main menu has no mounts button, the call does nothing and the menu stays open.
		if (b != null) {
			b.SetActif (actif);
			fermer_menu ();
		}
	}

	public override void MAJ_menu_anims() {
		if (Menu_Anims_actif) {
			base.MAJ_menu_anims ();
		}	
	}

	public override void MAJ_bt_seatOff (string name, bool changer_etat) {
		base.MAJ_bt_seatOff (name, changer_etat);
	}

	protected override void acceder_a_scene(string nom_affiche) {
		fermer_menus ();

		base.acceder_a_scene (nom_affiche);
		// With a password, the Unity scene name is looked up and the access panel asks for it.
		// Otherwise the teleport happens at once.
		if (is_scene_motdepasse (nom_affiche)) {
			string nom_UNITY = scene_ctrler.get_nom_scene_UNITY(nom_affiche);

			Display_AccessSceneMenu ();

			AccessSceneController accesscontroller = Panel_AccessScene.GetComponent<AccessSceneController> ();
			accesscontroller.afficher_panel_access (nom_affiche, nom_UNITY);

		}else {
			scene_ctrler.teleport_to_scene(nom_affiche);
		}
	}

	public override void MAJ_Bt_Mount (string nom, bool on) {

		base.MAJ_Bt_Mount (nom, on);

		// The panel is rebuilt only when the mounts list is what is showing, so its on and off
		// colours update live; otherwise only the model changes.
		if ((menu_ouvert () == true) && (Current_Menu == List_bt_menu.type_Menu_mounts)) {
			Display_Menu (Menu_mounts);
		}
	}

	public override void MAJ_Bt_Effect(string nom, bool on) {
		
		base.MAJ_Bt_Effect (nom, on);

		if ((menu_ouvert () == true) && (Current_Menu == List_bt_menu.type_Menu_effects)) {
			Display_Menu (Menu_effects);
		}
	}


	public override void Centralize_add_player_to_playerlist(string user, string sfs_id, string room_id,
		int nb_joueurs) {
		// One player is added per call. Only the call that brings the count to exactly nb_joueurs
		// sorts the list by username and rebuilds the menu. For example, with nb_joueurs 3, the
		// third call triggers the rebuild.
		playerList.Add (new Player { username = user, sfs_ID = sfs_id, room_ID = room_id });
		if (playerList.Count == nb_joueurs) {
			playerList = playerList.OrderBy (un_player => un_player.username).ToList ();
			MAJ_Menu_centralize ();
		}
	}

	protected override void MAJ_Menu_centralize() {
		
		base.MAJ_Menu_centralize ();

		// The back button is appended after the base rebuild and the list is then displayed at
		// once.
		this.Menu_centralize.Add_bt_menu (Menus_bt_Main_Menu, Button_menu.TYPE_BOUTON_CLASSIQUE);
		Display_Menu (Menu_centralize);
	}

	public override GameObject get_panel_player_profile() {
		return Panel_photoplayer;
	}

	public override GameObject get_Panel_Zappette() {
		return Panel_zapette;
	}

	public override GameObject get_mumble_object() {
		return gameObject.GetComponent<ChatController> ().Mumble_component;
	}

	// A click made by the code (a mount that a scene forbids) goes to the menu it names.
	public override void ButtonClicked(int menu_parent, string nom) {
		// Setting Current_Menu first makes the name be read in that menu's branch of the switch
		// below.
		Current_Menu = menu_parent;
		ButtonClicked (nom);
	}

	public override void ButtonClicked(string nom) {
		
		Debug.Log (nom + " button clicked.");

		// Dispatch uses two levels, first the menu type and then the button name. A name that
		// matches nothing in its branch does nothing, apart from the "seat" rule in the main menu.
		switch (Current_Menu) {

		case List_bt_menu.type_Menu_main:
			switch (nom) {
			
			case Menu_Main_bt_Options:
				fermer_menus ();
				panel_options.SetActive (true);
				break;
			
			case Menu_Main_bt_Centralize :
				init_Centralize_Menu();
				Display_Menu (Menu_centralize);
				launch_menu_centralize ();
				break;
			
			case Menu_Main_bt_SceneTeleport :
				init_SceneTeleport_Menu();
				Display_Menu (Menu_SceneTeleport);
				break;

			case Menu_Main_bt_Player_Anims :
				MAJ_menu_anims ();
				Display_Menu (Menu_anims);
				break;
				
			case Menu_Main_bt_Effects :
				Display_Menu (Menu_effects);
				break;
				
			case Menu_Main_bt_Mounts :
				Display_Menu (Menu_mounts);
				break;

			case Menu_Main_bt_Cloackroom :
				fermer_menus ();
				Panel_MenuVestiaire.SetActive(true);
				break;

			case Menu_Main_bt_FlyingObject_seat:
				// The vehicle is found by nom_vehicule, and the name is cleared after leaving the
				// seat. The seat button is updated even when no object is found.
				GameObject target_flying_ship = GameObject.Find(nom_vehicule);
				if (target_flying_ship != null) {
					DB_SeatOnMyOwnObject dbseatmyownobject = target_flying_ship.GetComponentInChildren<DB_SeatOnMyOwnObject>();
					dbseatmyownobject.OffSeat();
					nom_vehicule = string.Empty;
				}
				MAJ_bt_seatOff (Menu_Main_bt_FlyingObject_seat, true);
				break;

			case Menu_Main_bt_Home :
				Clic_bt_seatOff();
				classe_home.launch_home ();
				fermer_menu ();
				break;
				
			case Menu_Main_bt_Quit :
				Display_Menu (Menu_quit);
				break;

			default :
				// Any other main menu name containing "seat" is treated as a seat button. When a
				// vehicle is linked, the player leaves it, the animation menu and the seat button
				// are refreshed, and the mounts button is re-enabled, which also closes the menu.
				if (nom.Contains("seat")) {
					GameObject vehicule_linked = VehiculeSeatController.vehicule_linked_to_player;
					if (vehicule_linked != null) {
						vehicule_seat_script.OffSeat();
						vehicule_seat_script = null;
						MAJ_menu_anims ();
						MAJ_bt_seatOff(nom, true);
						activer_menu_Mounts(true);
						fermer_menu ();
					}
				}
				break;
			}
			break;


		case List_bt_menu.type_Menu_anims :
			switch (nom) {

			case Menus_bt_Main_Menu :
				Display_Menu (Menu_main);
				break;

			case Menu_Anims_AV_bt_Anim1 :
				Display_Menu (Menu_anims_dance);
				break;

			default :
				// The animation number comes from the button's position in Menu_anims. If the
				// player is linked to a vehicle, the vehicle plays "Anim"; otherwise the local
				// player's avatar plays "PAnim".
				int noAnime = Menu_anims.get_no_button (nom);
				
				
				if (VehiculeSeatController.vehicule_linked_to_player != null) {
					VehiculeAnimController parent_ship = VehiculeSeatController.vehicule_linked_to_player.GetComponent<VehiculeAnimController> ();
					parent_ship.Jouer_Animation("Anim", noAnime);
				} else {
					AvatarAnimController parent_local_player = GameObject.Find ("LocalPlayer").GetComponentInChildren<AvatarAnimController> ();
					if (parent_local_player) {
						parent_local_player.Jouer_Animation("PAnim", noAnime);
					}
				}

				fermer_menu ();
				break;
			}
			break;


		case List_bt_menu.type_Menu_anims_dance :
			switch (nom) {
				
			case Menus_bt_Main_Menu :
				Display_Menu (Menu_main);
				break;

			default :
				// Dances always play on the local player's avatar with "Danse", even when a
				// vehicle is linked.
				int no_anim = Menu_anims_dance.get_no_button (nom);
				
				AvatarAnimController parent_local_player_dance = GameObject.Find ("LocalPlayer").GetComponentInChildren<AvatarAnimController> ();
				if (parent_local_player_dance) {
					parent_local_player_dance.Jouer_Animation("Danse", no_anim);
				}
				
				fermer_menu ();
				break;
			}
			break;



		case List_bt_menu.type_Menu_effects :
			switch (nom) {

			case Menus_bt_Main_Menu :
				Display_Menu (Menu_main);
				break;

			case Menu_Effects_bt_OBE :

				// Reads the stored on state of the button to choose between EtherOn and EtherOff.
				if (Menu_effects.Button_IsOn (Menu_Effects_bt_OBE)) {
					classe_obe.EtherOn ();
				} else {
					classe_obe.EtherOff ();
				}
				fermer_menu ();
				break;


			case Menu_Effects_bt_Spells :
				Display_Menu (Menu_effects_spells);
				break;

			default :
				// Any other effect name is launched as a spell by name.
				classe_spells_2.lancer_spell(nom);
				fermer_menu ();
				break;
			}
			break;

		case List_bt_menu.type_Menu_effets_spells :
			switch (nom) {
				
			case Menus_bt_Main_Menu :
				Display_Menu (Menu_main);
				break;
				
			default :

				int no_spell = Menu_effects_spells.get_no_button(nom);

				// The spell buttons are updated before the spell is cast with an index one below
				// the button number.
				MAJ_bts_spells(nom);

				classe_spells_2.lancer_spell_perso(no_spell - 1);

				fermer_menu ();
				break;
			}
			break;

			
		case List_bt_menu.type_Menu_mounts :
			switch (nom) {
				
			case Menus_bt_Main_Menu :
				Display_Menu (Menu_main);
				break;
				
			default :
				classe_spells_2.lancer_spell(nom);

				// A mount's seat button in the main menu is keyed as the mount name plus "_seat".
				// Launching the mount hides that seat button and refreshes the animation menu.
				string key_bt_seat = nom + "_seat";

				if (Menu_main.get_button(key_bt_seat).IsActif()) {
					Menu_main.get_button(key_bt_seat).SetActif(false);
					MAJ_menu_anims ();
				}

				fermer_menu ();
				break;
			}
			break;


		case List_bt_menu.type_Menu_quit_confirm :
			switch (nom) {

			// Cancel only closes the menu, which also resets Current_Menu to the main menu.
			case Menu_Confirm_Quit_bt_Cancel :
				fermer_menu ();
				break;

			case Menu_Confirm_Quit_bt_Confirm :
				Application.Quit ();
				break;
			}
			break;


		case List_bt_menu.type_Menu_centralize :
			switch (nom) {
				
			case Menus_bt_Main_Menu :
				Display_Menu (Menu_main);
				break;
				
			default :
				// Player buttons are named after entries in playerList, and the name is resolved
				// back to a Player for the transfer.
				Player p = get_player_in_list (nom);
				classe_centralize.PrepareTransfert (p);
				break;
			}
			break;

		case List_bt_menu.type_Menu_SceneTeleport :
			switch (nom) {
				
			case Menus_bt_Main_Menu :
				Display_Menu (Menu_main);
				break;
				
			case Menu_Scenes_bt_SceneTeleport_Lofts :
				Display_Menu (Menu_SceneTeleport_Lofts);
				break;
				
			default :
				// Any scene name goes through acceder_a_scene, which handles both protected and
				// open scenes.
				acceder_a_scene(nom);
				break;
			}
			break;
			
		case List_bt_menu.type_Menu_SceneTeleport_lofts :
			switch (nom) {
				
			case Menus_bt_Main_Menu :
				Display_Menu (Menu_main);
				break;
				
			default :
				acceder_a_scene(nom);
				break;
			}
			break;

		case List_bt_menu.type_Menu_AccessScene :
			// Confirm and Cancel are forwarded to the controller on the access panel, which holds
			// the scene names.
			AccessSceneController accesscontroller = Panel_AccessScene.GetComponent<AccessSceneController> ();
			switch (nom) {
				
			case Menu_AccessScene_bt_Confirm :
				accesscontroller.confirm ();
				break;
				
			case Menu_AccessScene_bt_Cancel :
				accesscontroller.cancel ();
				break;
			}
			break;
		}
	}

	public void time_clic () {
		classe_time.next_time ();
	}

	public void fermer_menu() {

		// Acts only while the menu is open, so calling it while the menu is closed leaves
		// Current_Menu unchanged.
		if (PanelMenu.activeSelf) {
			this.interface_globale.set_menu_on(false);

			bt_main_menu.GetComponent<Image>().sprite = image_bt;
			MenuPanelAnim.SetBool ("menuOpen", false);
			PanelMenu.SetActive (false);
			Current_Menu = Menu_main.getTypeMenu ();
		}
	}

	bool menu_ouvert() {
		return PanelMenu.activeSelf;
	}

	public void ouvrir_menu() {
		// Closing all panels first means opening the menu also hides the joystick.
		fermer_menus ();
		this.interface_globale.set_menu_on(true);

		bt_main_menu.GetComponent<Image>().sprite = image_bt_clicked;

		PanelMenu.SetActive (true);
		Display_Menu (Menu_main);
		MenuPanelAnim.SetBool ("menuOpen", true);


	}

	public void ouvrir_joystick() {
		// The joystick and the zapette are never left open together by this method.
		fermer_zappette ();
		PanelJoystick.SetActive (true);
		this.interface_globale.set_joystick_on (true);
		bt_joystick.GetComponent<Image>().sprite = image_bt_clicked;
	}

	public void fermer_joystick() {

		if (PanelJoystick.activeSelf == true) {
			PanelJoystick.SetActive (false);
			this.interface_globale.set_joystick_on (false);

			bt_joystick.GetComponent<Image>().sprite = image_bt;
		}

	}

	/// <summary>
	/// Closes every panel managed here; each close method checks whether its panel is active first.
	/// </summary>
	public override void fermer_menus(){

		fermer_menu ();
		fermer_joystick ();
		fermer_zappette ();
		fermer_vestiaire ();
		fermer_options ();
	}

	public void Menu_Button_Click() {
		if (PanelMenu.activeSelf) {
			fermer_menu ();
		} else {
			ouvrir_menu ();
		}
	}


	public void Jojstick_Button_Click() {
		if (PanelJoystick.activeSelf) {
			fermer_joystick ();
		} else {
			ouvrir_joystick ();
		}
	}

	public void fermer_zappette() {
		if (this.Panel_zapette.activeSelf == true) {
			this.Panel_zapette.SetActive (false);
		}
	}

	public override void ouvrir_vestiaire() {
		Panel_MenuVestiaire.SetActive (true);
	}

	public override Text get_txt_type_vestiaire() {
		return txt_type_vestiaire;
	}

	public override void fermer_vestiaire() {
		if (Panel_MenuVestiaire.activeSelf) {
									
			Panel_MenuVestiaire.SetActive (false);
		}
	}

	public void picture_players_on_off () {
		// Makes the photo panel's visibility match the toggle.
		if (Panel_MenuOptions_photoplayer_toogle.isOn) {
			Panel_photoplayer.SetActive(true);
		}
			
		if (!Panel_MenuOptions_photoplayer_toogle.isOn) {
			Panel_photoplayer.SetActive(false);
		}
	}

	public void fermer_options () {
		if (panel_options.activeSelf) {
			panel_options.SetActive (false);
		}
	}
}
