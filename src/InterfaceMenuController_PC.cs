/*
 * Builds and drives the PC menu interface on top of InterfaceMenuController: it shows and hides
 * the scene's menu panels and turns each List_bt_menu held by the base class into on-screen
 * buttons. Display_Menu picks a button list and a hidden template by menu type. It destroys the
 * clones left in that template's container and instantiates one clone per active button. Every
 * click comes back through ButtonClicked, which reads the toggle state on the main-menu
 * Button_menu. Opening a submenu usually calls fermer_menus first, which switches off the other
 * open submenus and their toggles, then redraws the main menu. playerList is shared by the
 * Centralize list and the players' profiles list, and both fill it one player per callback.
 */
using System;
using UnityEngine.UI;
using UnityEngine;
using System.Linq;

/// <summary>
/// Start and Reinitialiser_menus_scene call SetActive on most of the panel fields below, so those
/// fields must be assigned in the scene or those calls fail.
/// </summary>
public class InterfaceMenuController_PC : InterfaceMenuController
{
	public GameObject Panel_MenuMain;
	/// <summary>
	/// Each Button_Template_* object stays hidden and is only cloned. Its parent is the container
	/// where Display_Menu places the clones, and that whole container is cleared on every redraw.
	/// </summary>
	public GameObject Button_Template_MenuMain;

	public GameObject Panel_MenuAnims;
	public Text MenuAnims_title;
	public GameObject Button_Template_MenuAnims;

	public GameObject Panel_MenuMounts;
	public GameObject Button_Template_MenuMounts;
	/// <summary>
	/// Shown only when Menu_mounts has more than 6 entries, for example 7.
	/// </summary>
	public GameObject Scrollbar_mounts;

	public GameObject Panel_MenuEffects;
	public GameObject Button_Template_MenuEffects;
	/// <summary>
	/// Shared by the effects list and the spells sublist, which are drawn into the same container;
	/// the 6-entry threshold is checked against whichever list is drawn.
	/// </summary>
	public GameObject Scrollbar_effects;

	public GameObject Panel_MenuVestiaire;
	public Text txt_type_vestiaire;
	/// <summary>
	/// Active only when vest_ctrlr reports more than one allowed cloakroom, since stepping makes no
	/// sense with a single one.
	/// </summary>
	public GameObject BtsPrevNext_MenuVestiaire;

	public GameObject Panel_MenuCentralize;
	/// <summary>
	/// Its RectTransform height is set to 35 per entry once the Centralize menu holds more than 15
	/// entries.
	/// </summary>
	public GameObject panel_centralize_list;
	public GameObject Button_Template_MenuCentralize;
	/// <summary>
	/// Toggled in Centralize_add_player_to_playerlist, not in Display_Menu, with the same threshold
	/// of more than 15 players.
	/// </summary>
	public GameObject Scrollbar_centralize;

	public GameObject Panel_MenuSceneTeleport;
	public GameObject Button_Template_MenuSceneTeleport;
	/// <summary>
	/// Shared by the teleport list and the lofts sublist, shown above 15 entries.
	/// </summary>
	public GameObject Scrollbar_teleport;

	public GameObject Panel_AccessScene;
	public GameObject Button_Template_AccessScene;

	public GameObject Panel_MenuOptions;


	public GameObject Panel_MenuOptions_Time;
	public GameObject Panel_MenuOptions_profile;
	/// <summary>
	/// This label and the other TXT_Button_* labels use the colour (1, 0.64, 0) while their panel
	/// is open and (0.788, 1, 1) while it is closed.
	/// </summary>
	public GameObject TXT_Button_MenuOptions_profile;
	public GameObject Panel_profile;

	public GameObject Panel_MenuOptions_photoplayer;
	public GameObject Panel_photoplayer; 
	/// <summary>
	/// picture_players_on_off copies this toggle's isOn straight onto Panel_photoplayer.
	/// </summary>
	public Toggle Panel_MenuOptions_photoplayer_toogle;

	public GameObject Panel_MenuOptions_Allphotoplayer;
	public GameObject TXT_Button_Allphotoplayer;
	public GameObject Panel_List_Allphotoplayer; 
	/// <summary>
	/// Chooses the scope of the profiles request: on gives "multi", off gives "mono".
	/// </summary>
	public Toggle Panel_List_Allphotoplayer_toogle_modegame;
	public Text Titre_Panel_Allphotoplayer;
	/// <summary>
	/// Cloned once per reported player. The clone is tagged "ProfilePlayer", and the template must
	/// have children named "PlayerPhoto" and "PlayerName".
	/// </summary>
	public GameObject Panel_profile_player_Template;

	public GameObject Panel_MenuOptions_init_vessels;
	public GameObject TXT_Button_MenuOptions_List_vessels;
	public GameObject Panel_List_vessels;
	public GameObject Button_Template_MenuInitPosVessel;

	public GameObject Panel_MenuOptions_spellkeys;
	public GameObject TXT_Button_MenuOptions_spellkeys;

	public GameObject Panel_Chat;
	public ChatController controler_chat_PC;
	public GameObject Panel_IA;
	public GameObject Panel_IAMessage;
	public GameObject Panel_Zappette;
	public GameObject Panel_Liste_Global_Spells;

	public GameObject Panel_Confirm;
	public GameObject Button_Template_MenuConfirm;
	

	/// <summary>
	/// Runs base.Start before anything else here, so that whatever the base class sets up exists
	/// when init_Menu_Option reads the Menu_*_actif flags and Display_Menu walks Menu_main.
	/// </summary>
	protected override void Start()
	{
		base.Start();
		Panel_MenuMain.SetActive(true);
		Panel_MenuAnims.SetActive(false);
		Panel_MenuEffects.SetActive(false);
		Panel_MenuVestiaire.SetActive(false);
		Panel_MenuMounts.SetActive(false);
		Panel_MenuCentralize.SetActive(false);
		Panel_MenuSceneTeleport.SetActive(false);
		Panel_List_Allphotoplayer.SetActive(false);
		Panel_MenuOptions.SetActive(false);
		Panel_List_vessels.SetActive(false);
		Panel_Chat.SetActive(false);
		Panel_Confirm.SetActive(false);
		Panel_AccessScene.SetActive(false);
		Panel_IA.SetActive(false);
		Panel_IAMessage.SetActive(false);
		Panel_Zappette.SetActive(false);
		Panel_photoplayer.SetActive(false);
		Panel_Liste_Global_Spells.SetActive(false);
		// Sets which entries of the options panel can be seen. The options panel itself stays
		// hidden until the Options toggle opens it.
		init_Menu_Option();
		Display_Menu(List_bt_menu.type_Menu_main);

	}

	/// <summary>
	/// Does the same reset as Start, but leaves Panel_photoplayer as it is and does not rerun
	/// init_Menu_Option. The player-picture panel and the options entries keep their state across
	/// this reset.
	/// </summary>
	protected override void Reinitialiser_menus_scene()
	{
		base.Reinitialiser_menus_scene();
		Panel_MenuMain.SetActive(true);
		Panel_MenuAnims.SetActive(false);
		Panel_MenuEffects.SetActive(false);
		Panel_MenuVestiaire.SetActive(false);
		Panel_MenuMounts.SetActive(false);
		Panel_MenuCentralize.SetActive(false);
		Panel_MenuSceneTeleport.SetActive(false);
		Panel_List_Allphotoplayer.SetActive(false);
		Panel_MenuOptions.SetActive(false);
		Panel_List_vessels.SetActive(false);
		Panel_Chat.SetActive(false);
		Panel_Confirm.SetActive(false);
		Panel_AccessScene.SetActive(false);
		Panel_IA.SetActive(false);
		Panel_IAMessage.SetActive(false);
		Panel_Zappette.SetActive(false);
		Panel_Liste_Global_Spells.SetActive(false);
		Display_Menu(List_bt_menu.type_Menu_main);

	}
	/// <summary>
	/// Runs after base.init_Main_Menu has filled Menu_main. The Chat button goes to index 0, so it
	/// is first. The global-spells index is computed after that insert: with 7 entries, Count - 2 =
	/// 5 places it ahead of the last two entries.
	/// </summary>
	protected override void init_Main_Menu()
	{
		base.init_Main_Menu();
		if (Menu_Chat_actif)
		{
			Menu_main.Insert_bt_menu(Menu_Main_bt_Chat, Button_menu.TYPE_BOUTON_CLASSIQUE, 0);
		}
		if (check_player_rights(Menu_Main_bt_GlobalSpells))
		{
			Menu_main.Insert_bt_menu(Menu_Main_bt_GlobalSpells, Button_menu.TYPE_BOUTON_CLASSIQUE, Menu_main.Count - 2);	// insert le menu spell(global) avant options et quit
		}

		// Runs whether or not the global-spells button was inserted, so the spells panel
		// controller is reset every time the main menu is built.
		init_global_spells_menu();
		// Appended last, after both inserts, so Quit always ends the list built here.
		Menu_main.Add_bt_menu(Menu_Main_bt_Quit, Button_menu.TYPE_BOUTON_1COUP);



	}
	/// <summary>
	/// Time, profile and player-picture entries depend only on their flag. The profiles list and
	/// vessel reset also need player rights and a session outside mono-player mode. Spell keys need
	/// the flag and rights.
	/// </summary>
	void init_Menu_Option()
	{
		if (Menu_Time_actif)
		{
			Panel_MenuOptions_Time.SetActive(true);
		}
		else
		{
			Panel_MenuOptions_Time.SetActive(false);
		}
		
		if (Menu_Profile_actif)
		{
			Panel_MenuOptions_profile.SetActive(true);
		}
		else
		{
			Panel_MenuOptions_profile.SetActive(false);
		}


		if (Menu_PlayersPicture_actif)
		{
			Panel_MenuOptions_photoplayer.SetActive(true);
		}
		else
		{
			Panel_MenuOptions_photoplayer.SetActive(false);
		}
		
		if (Menu_ListPlayersPicture_actif && check_player_rights(Menu_Options_list_AllplayersProfile) && !StaticSwitches.mode_monoplayer)
		{
			Panel_MenuOptions_Allphotoplayer.SetActive(true);
		}
		else
		{
			Panel_MenuOptions_Allphotoplayer.SetActive(false);
		}
		
		if (Menu_InitPositionVessels_actif && check_player_rights(Menu_Options_bt_init_vessels) && !StaticSwitches.mode_monoplayer)
		{
			Panel_MenuOptions_init_vessels.SetActive(true);
		}
		else
		{
			Panel_MenuOptions_init_vessels.SetActive(false);
		}

		if (Menu_spellkeysUnitor_actif && check_player_rights(Menu_Options_spellkeysUnitor))
		{
			Panel_MenuOptions_spellkeys.SetActive(true);
		}
		else
		{
			Panel_MenuOptions_spellkeys.SetActive(false);
		}
		
		
		
	}

	protected override void init_Anims_avatar_Menu()
	{
		base.init_Anims_avatar_Menu();
	}
	protected override void init_Effects_Menu()
	{
		base.init_Effects_Menu();
		
	}
	protected override void init_menu_Spells()
	{
		
		base.init_menu_Spells();
		
	}

	protected override void init_Mounts_Menu()
	{
		
		base.init_Mounts_Menu();
	}

	/// <summary>
	/// Does not call the base version. An empty liste_vestiaires_autorises means every cloakroom in
	/// vest_ctrlr is allowed. Otherwise a cloakroom is allowed only when its nom_vestiaire appears
	/// in that array.
	/// </summary>
	protected override void init_Cloackroom()
	{
		if (Menu_Vestiaire_actif)
		{
			if (liste_vestiaires_autorises.Length > 0)
			{
				foreach (Vestiaire vstr in vest_ctrlr.vestiaires)
				{
					if (ArrayExtention.Contains(liste_vestiaires_autorises, vstr.nom_vestiaire))
					{
						vstr.set_autorise_dans_scene(true);
					}
					else
					{
						vstr.set_autorise_dans_scene(false);
					}
				}
			
			}
			else
			{
				
				foreach (Vestiaire vstr in vest_ctrlr.vestiaires)
				{
					vstr.set_autorise_dans_scene(true);
				}
			}
			
			// If the current cloakroom has just become forbidden, RAZ_Vestiaire_localplayer runs
			// before the first allowed one is selected. With no current cloakroom, the first
			// allowed one is simply selected.
			if (vest_ctrlr.get_vestiaire_courant() != null)
			{
				if (!vest_ctrlr.get_vestiaire_courant().is_autorise_dans_scene())
				{
					vest_ctrlr.RAZ_Vestiaire_localplayer();
					vest_ctrlr.init_premier_vestiaire_autorise();
				}
			}
			else
			{
				vest_ctrlr.init_premier_vestiaire_autorise();
			}
			
			if (vest_ctrlr.get_NB_vestiaires_autorises() > 1)
			{
				BtsPrevNext_MenuVestiaire.SetActive(true);
			}
			else
			{
				BtsPrevNext_MenuVestiaire.SetActive(false);
			}
		}
		else
		{
			// With the cloakroom menu disabled, no cloakroom is marked allowed or forbidden here;
			// only the local player is reset.
			vest_ctrlr.RAZ_Vestiaire_localplayer();
		}
		
	}
	protected override void init_Anims_dance_avatar_Menu()
	{
		
		base.init_Anims_dance_avatar_Menu();
	}
	protected override void init_Menu_Quit()
	{
		base.init_Menu_Quit();
	}
	protected override void init_Menu_AccessScene()
	{
		base.init_Menu_AccessScene();
	}
	protected override void init_Centralize_Menu()
	{
		base.init_Centralize_Menu();
	}

	protected override void init_SceneTeleport_Menu()
	{
		base.init_SceneTeleport_Menu();
	}

	/// <summary>
	/// The panel must carry a ListGloabalSpellsController, or GetComponent returns null and the
	/// call fails.
	/// </summary>
	void init_global_spells_menu()
	{
		Panel_Liste_Global_Spells.GetComponent<ListGloabalSpellsController>().reinitialiser();
	}

	/// <summary>
	/// Rebuilds one menu, named by its List_bt_menu type, from its List_bt_menu. Unknown values
	/// fall back to the main menu. Only buttons whose IsActif() is true are drawn.
	/// </summary>
	void Display_Menu(int type_menu)
	{
		// Assigned only in the Centralize case, where it sizes the scrolling list.
		int NB_item;
		List_bt_menu menu;
		GameObject Button_template;

		switch (type_menu)
		{
			case List_bt_menu.type_Menu_main:
				menu = Menu_main;
				Button_template = Button_Template_MenuMain;
				break;
			case List_bt_menu.type_Menu_centralize:
				menu = Menu_centralize;
				Button_template = Button_Template_MenuCentralize;
				NB_item = Menu_centralize.Count;
				var sizePanel = panel_centralize_list.GetComponent<RectTransform>();
				// Example: 20 entries set the height to 35 × 20 = 700. At 15 or fewer the current
				// size is left untouched.
				if (NB_item > 15)
				{
					panel_centralize_list.GetComponent<RectTransform>().sizeDelta = new Vector2(sizePanel.sizeDelta.x, 35*NB_item);
				}
				break;
			case List_bt_menu.type_Menu_anims:
				menu = Menu_anims;
				Button_template = Button_Template_MenuAnims;
				break;
			case List_bt_menu.type_Menu_anims_dance:
				menu = Menu_anims_dance;
				Button_template = Button_Template_MenuAnims;
				break;
			case List_bt_menu.type_Menu_effects:
				menu = Menu_effects;
				Button_template = Button_Template_MenuEffects;
				if (Menu_effects.Count > 6)
				{
					Scrollbar_effects.SetActive(true);
				}
				else
				{
					Scrollbar_effects.SetActive(false);
				}
				break;
			case List_bt_menu.type_Menu_effets_spells:
				menu = Menu_effects_spells;
				Button_template = Button_Template_MenuEffects;
				if (Menu_effects_spells.Count > 6)
				{
					Scrollbar_effects.SetActive(true);
				}
				else
				{
					Scrollbar_effects.SetActive(false);
				}
				break;
			case List_bt_menu.type_Menu_mounts:
				menu = Menu_mounts;
				Button_template = Button_Template_MenuMounts;
				if (Menu_mounts.Count > 6)
				{
					Scrollbar_mounts.SetActive(true);
				}
				else
				{
					Scrollbar_mounts.SetActive(false);
				}
				break;
			case List_bt_menu.type_Menu_quit_confirm:
				menu = Menu_quit;
				Button_template = Button_Template_MenuConfirm;
				break;
			case List_bt_menu.type_Menu_init_pos_vessels:
				menu = Menu_init_pos_vessels;
				Button_template = Button_Template_MenuInitPosVessel;
				break;
			case List_bt_menu.type_Menu_SceneTeleport:
				menu = Menu_SceneTeleport;
				Button_template = Button_Template_MenuSceneTeleport;
				if (Menu_SceneTeleport.Count > 15)
				{
					Scrollbar_teleport.SetActive(true);
				}
				else
				{
					Scrollbar_teleport.SetActive(false);
				}
				break;
			case List_bt_menu.type_Menu_SceneTeleport_lofts:
				menu = Menu_SceneTeleport_Lofts;
				Button_template = Button_Template_MenuSceneTeleport;
				if (Menu_SceneTeleport_Lofts.Count > 15)
				{
					Scrollbar_teleport.SetActive(true);
				}
				else
				{
					Scrollbar_teleport.SetActive(false);
				}
				break;
			case List_bt_menu.type_Menu_AccessScene:
				menu = Menu_AccessScene;
				Button_template = Button_Template_AccessScene;
				break;
			default:
				menu = Menu_main;
				Button_template = Button_Template_MenuMain;
				break;

		}

		// Menus that share a template (anims and dance, effects and spells, teleport and lofts)
		// share one container. Drawing one of them replaces the buttons of the other.
		Clear_Menu(Button_template.transform.parent.gameObject.transform);
		// Clear_Menu removes only objects tagged "Bouton_menu", so the template survives as long
		// as it does not carry that tag. Hiding it keeps only the clones visible.
		Button_template.SetActive(false);

		foreach (Button_menu tmp in menu)
		{

			if (tmp.IsActif())
			{
				Add_button_to_menu(type_menu, Button_template, tmp);
			}

		}
	}



	


	/// <summary>
	/// Closes each open submenu panel and switches off its main-menu toggle, then redraws the main
	/// menu so the toggles look off. Panel_Chat, Panel_MenuOptions, Panel_Confirm and
	/// Panel_AccessScene are not touched, so they stay open when another submenu opens.
	/// </summary>
	public override void fermer_menus()
	{
		if (Panel_MenuAnims.activeSelf)
		{
			Menu_main.get_button(Menu_Main_bt_Player_Anims).SetIsOn(false);
			Panel_MenuAnims.SetActive(false);
		}

		if (Panel_MenuEffects.activeSelf)
		{
			Menu_main.get_button(Menu_Main_bt_Effects).SetIsOn(false);
			Panel_MenuEffects.SetActive(false);
		}
		if (Panel_MenuMounts.activeSelf)
		{
			Menu_main.get_button(Menu_Main_bt_Mounts).SetIsOn(false);
			Panel_MenuMounts.SetActive(false);
		}
		if (Panel_MenuVestiaire.activeSelf)
		{
			Menu_main.get_button(Menu_Main_bt_Cloackroom).SetIsOn(false);
			Panel_MenuVestiaire.SetActive(false);
		}

		if (Panel_MenuCentralize.activeSelf)
		{
			Menu_main.get_button(Menu_Main_bt_Centralize).SetIsOn(false);
			Panel_MenuCentralize.SetActive(false);
		}

		if (Panel_MenuSceneTeleport.activeSelf)
		{
			Menu_main.get_button(Menu_Main_bt_SceneTeleport).SetIsOn(false);
			Panel_MenuSceneTeleport.SetActive(false);
		}
		
		if (Panel_IA.activeSelf)
		{
			Panel_IA.SetActive(false);
		}
		if (Panel_IAMessage.activeSelf)
		{
			Panel_IAMessage.SetActive(false);
		}
		if (Panel_MenuVestiaire.activeSelf)
		{
			Panel_MenuVestiaire.SetActive(false);
		}
		if (Panel_Zappette.activeSelf)
		{
			Menu_main.get_button(Menu_Main_bt_Cloackroom).SetIsOn(false);
			Panel_Zappette.SetActive(false);
		}
		if (Panel_Liste_Global_Spells.activeSelf)
		{
			// The global-spells button exists only when init_Main_Menu found the rights for it.
			// Without the button, the panel is left as it is.
			Button_menu btn = Menu_main.get_button(Menu_Main_bt_GlobalSpells);
			if (btn != null) {
				btn.SetIsOn(false);
				Panel_Liste_Global_Spells.SetActive(false);
			}
		}
		// activer menu main
		Display_Menu(List_bt_menu.type_Menu_main);

	}



	void Clear_Menu(Transform parent)
	{
		RemoveMenuButtonsInChilds(parent);
	}

	/// <summary>
	/// Recurses before testing the tag, so a tagged button nested at any depth under parent is
	/// removed. Destroy only takes effect at the end of the frame, so the old clones still exist
	/// while the new ones are added in the same frame.
	/// </summary>
	void RemoveMenuButtonsInChilds(Transform parent)
	{
		foreach (Transform child in parent)
		{
			RemoveMenuButtonsInChilds(child);
			if (child.gameObject.tag == "Bouton_menu")
			{
				Destroy(child.gameObject);
			}

		}
	}

	void Add_button_to_menu(int type_menu, GameObject Button_Template, Button_menu button)
	{
		GameObject btn_real_menu = Instantiate(Button_Template);
		btn_real_menu.SetActive(true);
		// The tag is what lets the next Clear_Menu on this container find and destroy this clone.
		btn_real_menu.tag = "Bouton_menu";

		// The template must carry a ButtonMenuController. SetMenuParent stores type_menu, which is
		// the menu_parent value later passed back to ButtonClicked.
		ButtonMenuController controller = btn_real_menu.GetComponent<ButtonMenuController>();
		controller.SetButtonMenu(button);
		controller.SetMenuParent(type_menu);
		controller.Update_Button_screen();

		// The chat controller keeps a handle on the chat button's text; since buttons are
		// recreated on every Display_Menu of the main menu, this handle is refreshed each time the
		// main menu is rebuilt.
		if (button.Name.Equals(Menu_Main_bt_Chat))
		{
			controler_chat_PC.setBTChatText(controller.ButtonText);
		}

		// SetParent keeps the world transform by default, which can change localScale. The scale
		// is therefore set afterwards: main-menu buttons get 1, and other menus copy the
		// template's scale.
		btn_real_menu.transform.SetParent(Button_Template.transform.parent);
		if (type_menu == List_bt_menu.type_Menu_main)
		{
			btn_real_menu.transform.localScale = new Vector3(1, 1, 1);
		}
		else
		{
			btn_real_menu.transform.localScale = Button_Template.transform.localScale;
		}

	}

	/// <summary>
	/// Flips the main-menu toggle and then runs the same path as a click. ButtonClicked reads the
	/// new IsOn value to decide between opening and closing.
	/// </summary>
	public override void Clic_bt_seat(string name)
	{
		var button = Menu_main.get_button(name);
		button.SetIsOn(!button.IsOn);
		ButtonClicked(List_bt_menu.type_Menu_main, name);
	}

	public override void Clic_bt_effect(String name)
	{
		var button = Menu_effects.get_button(name);
		button.SetIsOn(!button.IsOn);
		ButtonClicked(List_bt_menu.type_Menu_effects, name);
	}

	/// <summary>
	/// When the effects panel is open, its container is redrawn with the spells sublist, replacing
	/// the effects buttons if those were showing.
	/// </summary>
	public override void MAJ_bts_spells(string nom_bt_active)
	{
		base.MAJ_bts_spells(nom_bt_active);

		if (Panel_MenuEffects.activeSelf)
		{
			Display_Menu(List_bt_menu.type_Menu_effets_spells);
		}
	}

	/// <summary>
	/// Does nothing if Menu_main has no mounts button. When the button is disabled while its panel
	/// is open, the toggle is flipped; it was on while the panel was open, so it ends up off.
	/// </summary>
	public override void activer_menu_Mounts(bool actif)
	{

		Button_menu btn_mount_menu = Menu_main.get_button(Menu_Main_bt_Mounts);
		if (btn_mount_menu != null) {
			btn_mount_menu.SetActif(actif);
			if ((!actif) && (Panel_MenuMounts.activeSelf))
			{
				Panel_MenuMounts.SetActive(false);
				btn_mount_menu.SetIsOn(!btn_mount_menu.IsOn);
			}
			Display_Menu(List_bt_menu.type_Menu_main);
		}

	}

	/// <summary>
	/// Does nothing unless Menu_Anims_actif is set. The anims panel's title is taken from the text
	/// of the main-menu anims button.
	/// </summary>
	public override void MAJ_menu_anims()
	{
		if (Menu_Anims_actif)
		{
			base.MAJ_menu_anims();
			Button_menu btn_mn_anims = Menu_main.get_button(Menu_Main_bt_Player_Anims);
			MenuAnims_title.text = btn_mn_anims.Text;
			// An open anims panel is closed and its toggle switched off. The user reopens it to
			// see the rebuilt list, which Display_Menu has already drawn into the hidden
			// container.
			if (Panel_MenuAnims.activeSelf)
				{
					// "fermer" le menu ouvert afin qu'il s'actualise
					Panel_MenuAnims.SetActive(false);
					Menu_main.get_button(Menu_Main_bt_Player_Anims).SetIsOn(false); 
				}
			Display_Menu(List_bt_menu.type_Menu_anims); 
			Display_Menu(List_bt_menu.type_Menu_main);
		}
	}

	/// <summary>
	/// base.acceder_a_scene always runs first. Only password scenes go through the access panel;
	/// any other scene is teleported to directly.
	/// </summary>
	protected override void acceder_a_scene(string nom_affiche)
	{
		base.acceder_a_scene(nom_affiche);
		
		if (is_scene_motdepasse(nom_affiche))
		{
			// The Unity scene name is looked up from the displayed name and handed to the access
			// panel along with it.
			string nom_unity = scene_ctrler.get_nom_scene_UNITY(nom_affiche);
			init_Menu_AccessScene();
			Display_Menu(List_bt_menu.type_Menu_AccessScene);
			// fermer_menus ends by redrawing the main menu. The access panel is shown afterwards,
			// and fermer_menus never hides that panel.
			fermer_menus();
			AccessSceneController controller = Panel_AccessScene.GetComponent<AccessSceneController>();
			controller.afficher_panel_access(nom_affiche, nom_unity);

		}
		else
		{
			scene_ctrler.teleport_to_scene(nom_affiche);
		}
	}


	/// <summary>
	/// base updates the mount button state. The list is redrawn only while its panel is visible;
	/// otherwise it is redrawn on the next open.
	/// </summary>
	public override void MAJ_Bt_Mount(string nom, bool on)
	{
		base.MAJ_Bt_Mount(nom, on);
		if (Panel_MenuMounts.activeSelf)
		{
			Display_Menu(List_bt_menu.type_Menu_mounts);
		}
	}

	/// <summary>
	/// Redraws the effects list even if the spells sublist is showing in that shared container at
	/// the moment.
	/// </summary>
	public override void MAJ_Bt_Effect(string nom, bool on)
	{
		base.MAJ_Bt_Effect(nom, on);
		if (Panel_MenuEffects.activeSelf)
		{
			Display_Menu(List_bt_menu.type_Menu_effects);
		}
	}


	public void launch_time()
	{
		classe_time.next_time();
	}

	/// <summary>
	/// Flips the static ItemsSpellsController.spells__actifs. The label shows the state the next
	/// click switches to: after turning spells off it reads "On", and after turning them on it
	/// reads "Off".
	/// </summary>
	public void activer_spellkeys()
	{
		if (ItemsSpellsController.spells__actifs == true)
		{
			ItemsSpellsController.spells__actifs = false;
			TXT_Button_MenuOptions_spellkeys.GetComponent<Text>().text = "On";
			TXT_Button_MenuOptions_spellkeys.GetComponent<Text>().color = new Color(0.788f, 1.0f, 1.0f);
		}
		else
		{
			ItemsSpellsController.spells__actifs = true;
			TXT_Button_MenuOptions_spellkeys.GetComponent<Text>().text = "Off";
			TXT_Button_MenuOptions_spellkeys.GetComponent<Text>().color = new Color(1.0f, 0.64f, 0.0f);
		}


	}

	



	/// <summary>
	/// Called before opening either the profile panel or the vessel panel, so at most one of the
	/// two is open at a time and the other's label goes back to the closed colour.
	/// </summary>
	void disable_panels_options()
	{
		Panel_profile.SetActive(false);
		Panel_List_vessels.SetActive(false);
		TXT_Button_MenuOptions_profile.GetComponent<Text>().color = new Color(0.788f, 1.0f, 1.0f);
		TXT_Button_MenuOptions_List_vessels.GetComponent<Text>().color = new Color(0.788f, 1.0f, 1.0f);
	}


	public void edit_profile()
	{
		if (Panel_profile.activeSelf)
		{
			Panel_profile.SetActive(false);
			TXT_Button_MenuOptions_profile.GetComponent<Text>().color = new Color(0.788f, 1.0f, 1.0f);
		}
		else
		{
			disable_panels_options();
			Panel_profile.SetActive(true);
			TXT_Button_MenuOptions_profile.GetComponent<Text>().color = new Color(1.0f, 0.64f, 0.0f);
		}
		

	}

	/// <summary>
	/// Opening the panel starts a fresh vessel request through afficher_menu_init_vessels before
	/// the panel is shown.
	/// </summary>
	public void init_vessels_position()
	{
		if (Panel_List_vessels.activeSelf)
		{
			Panel_List_vessels.SetActive(false);
			TXT_Button_MenuOptions_List_vessels.GetComponent<Text>().color = new Color(0.788f, 1.0f, 1.0f);
		}
		else
		{
			disable_panels_options();
			afficher_menu_init_vessels();
			Panel_List_vessels.SetActive(true);
			TXT_Button_MenuOptions_List_vessels.GetComponent<Text>().color = new Color(1.0f, 0.64f, 0.0f);
		}

	}

	/// <summary>
	/// Each call adds one button and redraws the whole list. Five names therefore mean five full
	/// rebuilds of the vessel container.
	/// </summary>
	public void init_and_display_PosVessels_Menu(string nom_vessel)
	{
		Menu_init_pos_vessels.Add_bt_menu(nom_vessel, Button_menu.TYPE_BOUTON_1COUP);
		Display_Menu(List_bt_menu.type_Menu_init_pos_vessels);
	}

	/// <summary>
	/// Adds no buttons itself. The list starts empty, and entries appear only through
	/// init_and_display_PosVessels_Menu. A GameObject tagged "ntwkCtrl" with a VesselController
	/// must exist.
	/// </summary>
	void afficher_menu_init_vessels()
	{
		Menu_init_pos_vessels.Clear();
		Button_Template_MenuInitPosVessel.SetActive(false);
		Menu_init_pos_vessels.setTitle("Vessels :");
		Menu_init_pos_vessels.setTypeMenu(List_bt_menu.type_Menu_init_pos_vessels);

		VesselController vesselctrl = UnityEngine.GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
		vesselctrl.ask_list_vessels_in_zone();
	}

	public void picture_players_on_off()
	{


		if (Panel_MenuOptions_photoplayer_toogle.isOn)
		{
			Panel_photoplayer.SetActive(true);

		}
		else
		{
			Panel_photoplayer.SetActive(false);
		}


	}

	/// <summary>
	/// Opening goes through init_Panel_List_Allphotosplayer, which also sets the panel active.
	/// Closing only hides the panel and leaves the previous profile panels in place until the next
	/// open.
	/// </summary>
	public void Display_List_PlayersProfiles()
	{
		if (!Panel_List_Allphotoplayer.activeSelf)
		{
			init_Panel_List_Allphotosplayer();
			TXT_Button_Allphotoplayer.GetComponent<Text>().color = new Color(1.0f, 0.64f, 0.0f);
		}
		else
		{
			Panel_List_Allphotoplayer.SetActive(false);
			TXT_Button_Allphotoplayer.GetComponent<Text>().color = new Color(0.788f, 1.0f, 1.0f);
		}

		
	}
	
	/// <summary>
	/// playerList is the same list the Centralize menu and get_player_in_list use, so clearing it
	/// here also removes the players gathered for Centralize.
	/// </summary>
	void init_Panel_List_Allphotosplayer()
	{
		playerList.Clear();
		Clear_Panel_PlayersProfiles(Panel_List_Allphotoplayer.transform);
		Titre_Panel_Allphotoplayer.text = "Players Profiles :";

		// The request carries the label "Profiles" and the mode read from the toggle. Players come
		// back one at a time through ListProfiles_add_player_to_playerlist.
		classe_centralize.AskOnGamePlayers("Profiles", get_mode_List_Allphotosplayer());

		Panel_List_Allphotoplayer.SetActive(true);
	}

	string get_mode_List_Allphotosplayer()
	{
		string mode = string.Empty;
		if (Panel_List_Allphotoplayer_toogle_modegame.isOn)
		{
			mode = "multi";
		}
		else
		{
			mode = "mono";
		}

		return mode;
	}
	
	void Clear_Panel_PlayersProfiles(Transform parent)
	{
		foreach (Transform child in parent)
		{
			Clear_Panel_PlayersProfiles(child);
			if (child.gameObject.tag == "ProfilePlayer")
			{
				// Destroy takes effect at the end of the frame, so the walk over the children is not
				// shifted by the panels it removes.
				Destroy(child.gameObject);
			}

		}

	}


	/// <summary>
	/// Called when the mono/multi toggle changes. It rebuilds the list from scratch with the new
	/// mode.
	/// </summary>
	public void change_mode_profiles()
	{
		init_Panel_List_Allphotosplayer();
		
	}

	/// <summary>
	/// Adds one player per call. Only username and the two ids are stored in playerList; avtype and
	/// genre are used only to fetch the photo.
	/// </summary>
	public void ListProfiles_add_player_to_playerlist(string username, string sfs_id, string room_id, string avtype, string genre)
	{
		playerList.Add(new Player { username = username, sfs_ID = sfs_id, room_ID = room_id });

		// The template is switched on just long enough to clone it, then switched off again. This
		// keeps the template hidden while its clones live in the same container.
		Panel_profile_player_Template.SetActive(true);
		Transform panelAllPlayers_list_transform = Panel_profile_player_Template.transform.parent;
		GameObject panelPlayerprofile = Instantiate(Panel_profile_player_Template);
		// Setting parent keeps the world transform, the same as SetParent with its default
		// argument.
		panelPlayerprofile.transform.parent = panelAllPlayers_list_transform;
		panelPlayerprofile.tag = "ProfilePlayer";

		Panel_profile_player_Template.SetActive(false);

		GameObject photoplayer = panelPlayerprofile.transform.Find("PlayerPhoto").gameObject;
		GameObject namePlayer = panelPlayerprofile.transform.Find("PlayerName").gameObject;
		namePlayer.GetComponent<Text>().text = username;
		ProfileController.download_photo_Player_list_profiles(this, photoplayer, username, avtype, genre, SFS2X_Connection.Connection);

		panelPlayerprofile.SetActive(true);
		string mode = get_mode_List_Allphotosplayer();

		string str_location = string.Empty;
		if (mode.Equals("mono"))
		{
			str_location = "scene";
		}
		else
		if (mode.Equals("multi"))
		{
			str_location = "game";
		}
		// Example: with 3 players received and the toggle on, the title reads "Players Profiles :
		// ( 3 players in the game)". In mono mode the word is "scene".
		Titre_Panel_Allphotoplayer.text = "Players Profiles :"+ "   ( " + playerList.Count +" players in the "+ str_location+")";

	}

	/// <summary>
	/// Called once per player. Only the call where Count equals nb_joueurs exactly sorts the list
	/// and draws the menu. With nb_joueurs = 3, the first two calls only add.
	/// </summary>
	public override void Centralize_add_player_to_playerlist(string user, string sfs_id, string room_id, int nb_joueurs)
	{
		playerList.Add(new Player { username = user, sfs_ID = sfs_id, room_ID = room_id });
		if (playerList.Count == nb_joueurs)
		{
			// Sorting by username fixes the order in which MAJ_Menu_centralize lists the players.
			playerList = playerList.OrderBy(un_player => un_player.username).ToList();
			MAJ_Menu_centralize();

			if (playerList.Count > 15)
			{
				Scrollbar_centralize.SetActive(true);
			}
			else
			{
				Scrollbar_centralize.SetActive(false);
			}
		}
	}

	/// <summary>
	/// base rebuilds Menu_centralize; this override then draws it on screen.
	/// </summary>
	protected override void MAJ_Menu_centralize()
	{
		base.MAJ_Menu_centralize();
		Display_Menu(List_bt_menu.type_Menu_centralize);
	}


	// ============	IA
	public void ouvrir_pannel_IA()
	{
		// Closes every other submenu before the IA panel's controller is initialised and the panel
		// shown.
		fermer_menus();
		Panel_IA.GetComponent<IAController>().init();
		Panel_IA.SetActive(true);

	}

	public void fermer_panel_IA()
	{
		Panel_IA.SetActive(false);
	}

	/// <summary>
	/// Other menus are closed only when the message panel is about to open. The toggle itself is
	/// done by the IAMessageController on the panel's parent.
	/// </summary>
	public void panel_IAMessage_OnOff()
	{
		if (!Panel_IAMessage.activeSelf)
		{
			fermer_menus();
		}
		Panel_IAMessage.transform.parent.gameObject.GetComponent<IAMessageController>().OnIAMessageClick();
	}

	// ============	 vestiaire
	public override void ouvrir_vestiaire()
	{
		fermer_menus();
		Panel_MenuVestiaire.SetActive(true);
	}

	public override void fermer_vestiaire()
	{
		if (Panel_MenuVestiaire.activeSelf)
		{
			Panel_MenuVestiaire.SetActive(false);
		}
	}

	public override Text get_txt_type_vestiaire()
	{
		return txt_type_vestiaire;
	}

	public override GameObject get_panel_player_profile()
	{
		return Panel_photoplayer;
	}

	public override GameObject get_Panel_Zappette()
	{
		return Panel_Zappette;
	}

	/// <summary>
	/// Reads the ChatController on this GameObject, not the controler_chat_PC field.
	/// </summary>
	public override GameObject get_mumble_object()
	{
		return GetComponent<ChatController>().Mumble_component;
	}


     /// <summary>
     /// Central click handler; menu_parent is the List_bt_menu type, as for Display_Menu, and nom
     /// is the button name.
     /// </summary>
     public override void ButtonClicked(int menu_parent, String nom)
    {
		// Logs every click, whatever the menu.
		Debug.Log(nom + " button clicked.");
        switch (menu_parent)
        {
            case List_bt_menu.type_Menu_main:
                switch (nom)
                {
                    case Menu_Main_bt_Chat:
                        // Chat and Options are kept exclusive. Opening Chat closes Options,
                        // switches its toggle off and redraws the main menu so that toggle looks
                        // off.
                        if (Menu_main.get_button(Menu_Main_bt_Chat).IsOn)
                        {
                            if (Panel_MenuOptions.activeSelf)
                            {
                                Panel_MenuOptions.SetActive(false);
                                Menu_main.get_button(Menu_Main_bt_Options).SetIsOn(false);
                                Display_Menu(List_bt_menu.type_Menu_main);
                            }
                            Panel_Chat.SetActive(true);
							controler_chat_PC.initButtonChatColor();
                        }
                        else
                        {
                            Panel_Chat.SetActive(false);
							controler_chat_PC.initButtonChatColor();
							controler_chat_PC.desactiver_msg_chat();
                        }
                        break;
                    // Opening Centralize turns the player camera off; closing it turns the camera
                    // back on.
                    case Menu_Main_bt_Centralize:
                        if (Menu_main.get_button(Menu_Main_bt_Centralize).IsOn)
                        {
                            init_Centralize_Menu();
                            fermer_menus();
                            Display_Menu(List_bt_menu.type_Menu_centralize);
                            launch_menu_centralize();
							unactivate_camera_player();
							Panel_MenuCentralize.SetActive(true);
							
                        }
                        else
                        {
							activate_camera_player();
							Panel_MenuCentralize.SetActive(false);
                        }
                        break;
                    case Menu_Main_bt_SceneTeleport:
                        if (Menu_main.get_button(Menu_Main_bt_SceneTeleport).IsOn)
                        {
                            init_SceneTeleport_Menu();
                            Display_Menu(List_bt_menu.type_Menu_SceneTeleport);
                            fermer_menus();
                            Panel_MenuSceneTeleport.SetActive(true);
                        }
                        else
                        {
                            Panel_MenuSceneTeleport.SetActive(false);
                        }
                        break;
                   
                    case Menu_Main_bt_Options:
                        if (Menu_main.get_button(Menu_Main_bt_Options).IsOn)
                        {
                            if (Panel_Chat.activeSelf)
                            {
                                Panel_Chat.SetActive(false);
                                Menu_main.get_button(Menu_Main_bt_Chat).SetIsOn(false);
                                Display_Menu(List_bt_menu.type_Menu_main);
                            }
                            Panel_MenuOptions.SetActive(true);
                            // Opening Options always starts with the profile subpanel hidden.
                            // Closing it resets both subpanels through disable_panels_options.
                            Panel_profile.SetActive(false);
                        }
                        else
                        {
                            disable_panels_options();
                            Panel_MenuOptions.SetActive(false);
                        }


                        break; 
                    
                    case Menu_Main_bt_Player_Anims:
                        if (Menu_main.get_button(Menu_Main_bt_Player_Anims).IsOn)
                        {
                            
                            // The anims list is rebuilt before the panel is drawn, so the panel
                            // always opens with current entries.
                            MAJ_menu_anims();

                            
                            // fermer_menus must run before SetActive(true). In the reverse order
                            // it would find this panel active, hide it and switch its own toggle
                            // back off.
                            fermer_menus();
                            Display_Menu(List_bt_menu.type_Menu_anims);
                            Panel_MenuAnims.SetActive(true);
                        }
                        else
                        {
                            Panel_MenuAnims.SetActive(false);
                        }



                        break;
                    case Menu_Main_bt_Effects:
                        if (Menu_main.get_button(Menu_Main_bt_Effects).IsOn)
                        {                            
                            fermer_menus();
                            Display_Menu(List_bt_menu.type_Menu_effects);
                            Panel_MenuEffects.SetActive(true);
                        }
                        else
                        {
                            Panel_MenuEffects.SetActive(false);
                        }

                        break;
                    case Menu_Main_bt_Mounts:
                        if (Menu_main.get_button(Menu_Main_bt_Mounts).IsOn)
                        {
                            fermer_menus(); 
                            Display_Menu(List_bt_menu.type_Menu_mounts);
                            Panel_MenuMounts.SetActive(true);

                        }
                        else
                        {

                            Panel_MenuMounts.SetActive(false);
                        }
                        break;
                    case Menu_Main_bt_Cloackroom:
                        if (Menu_main.get_button(Menu_Main_bt_Cloackroom).IsOn)
                        {
                            fermer_menus();
                            
                            Panel_MenuVestiaire.SetActive(true);
						}
                        else
                        {
                            
                            Panel_MenuVestiaire.SetActive(false);
						}
                        break;
                    case Menu_Main_bt_GlobalSpells: //spell(global)
                        if (Menu_main.get_button(Menu_Main_bt_GlobalSpells).IsOn)
                        {
                            fermer_menus();

                            Panel_Liste_Global_Spells.GetComponent<ListGloabalSpellsController>().init_listes_spells_scene();
                            Panel_Liste_Global_Spells.SetActive(true);
                        }
                        else
                        {

                            Panel_Liste_Global_Spells.SetActive(false);
                        }
                        break;
                    // The OffSeat call needs the object named nom_vehicule. The seat button is
                    // still updated and the main menu redrawn even when that object is not found.
                    case Menu_Main_bt_FlyingObject_seat:
                        GameObject target_flying_ship = GameObject.Find(nom_vehicule);
                        if (target_flying_ship != null)
                        {
                            DB_SeatOnMyOwnObject dbseatmyownobject = target_flying_ship.GetComponentInChildren<DB_SeatOnMyOwnObject>();
                            dbseatmyownobject.OffSeat();
                            nom_vehicule = string.Empty;
                        }
                        MAJ_bt_seatOff(Menu_Main_bt_FlyingObject_seat, true);
                        Display_Menu(List_bt_menu.type_Menu_main);
                        break;
                    case Menu_Main_bt_Home:
                        // The player leaves any seat before launch_home runs.
                        Clic_bt_seatOff();
                        classe_home.launch_home();
                        break;
                    case Menu_Main_bt_Quit:
                        // While the confirm panel is already shown, further Quit clicks do
                        // nothing, so the confirm buttons are not rebuilt.
                        if (!Panel_Confirm.activeSelf)
                        {
                            fermer_menus();
                            init_Menu_Quit();
                            Display_Menu(List_bt_menu.type_Menu_quit_confirm);
                            Panel_Confirm.SetActive(true);
                        }

                        break;
                    default:
                        // Test si c'est un menu "Rider" logué (ie cliquable, ie à traiter)
                        // Rq : Les boutons "Rider" Anims sont traités à part
                        if (nom.Contains("seat"))
                        {
                            // The seat is released only when the player is linked to a vehicle and
                            // a seat script is held. Afterwards the anims list, the seat button
                            // and the mounts button are brought back to their unseated state.
                            GameObject vehicule_linked = VehiculeSeatController.vehicule_linked_to_player;
                            if ((vehicule_linked != null) && (vehicule_seat_script != null))
                            {
                                vehicule_seat_script.OffSeat();
                                vehicule_seat_script = null;
                                MAJ_menu_anims();
                                MAJ_bt_seatOff(nom, true);
                                activer_menu_Mounts(true);
                            }
                        }
                        break;
                }
                break;
            case List_bt_menu.type_Menu_anims:
                switch (nom)
                {
                    // The first anims button opens the dance sublist in the same container instead
                    // of playing an animation.
                    case Menu_Anims_AV_bt_Anim1:
                        Display_Menu(List_bt_menu.type_Menu_anims_dance);
                        break;
                    default:
                        // The button's number picks the animation. It plays on the linked vehicle
                        // with "Anim", or on the local player's avatar with "PAnim" when no
                        // vehicle is linked.
                        int no = Menu_anims.get_no_button(nom);

                        if (VehiculeSeatController.vehicule_linked_to_player != null)
                        {
                            VehiculeAnimController parent_ship = VehiculeSeatController.vehicule_linked_to_player.GetComponent<VehiculeAnimController>();
                            parent_ship.Jouer_Animation("Anim", no);

                        }
                        else
                        {
                            AvatarAnimController parent_local_player = GameObject.Find("LocalPlayer").GetComponentInChildren<AvatarAnimController>();
                            if (parent_local_player)
                            {
                                parent_local_player.Jouer_Animation("PAnim", no);
                            }
                        }

                        break; // end default
                }
                break;
            case List_bt_menu.type_Menu_anims_dance:
                int no_anim = Menu_anims_dance.get_no_button(nom);
                AvatarAnimController parent_local_player_dance = GameObject.Find("LocalPlayer").GetComponentInChildren<AvatarAnimController>();
                if (parent_local_player_dance)
                {
                    parent_local_player_dance.Jouer_Animation("Danse", no_anim);
                }
                break;
            case List_bt_menu.type_Menu_centralize:
                // The button name is used as the key for finding the player in playerList.
                Player player_select = get_player_in_list(nom);
                classe_centralize.PrepareTransfert(player_select);
                break;
            case List_bt_menu.type_Menu_SceneTeleport:
                switch (nom)
                {
                    // The lofts button opens a sublist in the same container; every other name is
                    // treated as a scene to reach.
                    case Menu_Scenes_bt_SceneTeleport_Lofts:
                        Display_Menu(List_bt_menu.type_Menu_SceneTeleport_lofts);
                        break;
                    default:
                        acceder_a_scene(nom);
                        break;
                }
                break;
            case List_bt_menu.type_Menu_SceneTeleport_lofts:
                acceder_a_scene(nom);
                break;
            case List_bt_menu.type_Menu_AccessScene:
                AccessSceneController controller = Panel_AccessScene.GetComponent<AccessSceneController>();
                switch (nom)
                {
                    case Menu_AccessScene_bt_Confirm:
                        controller.confirm();
                        break;
                    case Menu_AccessScene_bt_Cancel:
                        controller.cancel();
                        break;
                }
                break;
            case List_bt_menu.type_Menu_init_pos_vessels:
                VesselController vesselctrl = UnityEngine.GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
                vesselctrl.initialiserPositionVessel(nom);
                break;
            case List_bt_menu.type_Menu_effects:
                switch (nom)
                {
                    case Menu_Effects_bt_OBE:
						// The toggle has already been flipped, so its new state chooses between
						// EtherOn and EtherOff.
						if (Menu_effects.Button_IsOn(Menu_Effects_bt_OBE))
                        {
                            classe_obe.EtherOn();
                        }
                        else
                        {
                            classe_obe.EtherOff();
                        }
                        break;
                    case Menu_Effects_bt_Spells:
                        Display_Menu(List_bt_menu.type_Menu_effets_spells);
                        break;
                    default:
                            classe_spells_2.lancer_spell(nom);
                        break;
                    
                }
                break;
            case List_bt_menu.type_Menu_effets_spells:
				// The button number is shifted down by one before lancer_spell_perso. Example:
				// button number 3 passes 2.
				int no_spell = Menu_effects_spells.get_no_button(nom);
                // MAJ_bts_spells runs before the spell is launched. It marks this button as the
                // active one and redraws the list if the effects panel is open.
                MAJ_bts_spells(nom);
                classe_spells_2.lancer_spell_perso(no_spell-1);
                break;
             case List_bt_menu.type_Menu_mounts:
					// After the mount spell, the matching seat button is found by adding "_seat"
					// to the name, so "X" looks up "X_seat". That name must exist in Menu_main.
					classe_spells_2.lancer_spell(nom);
					string key_bt_seat = nom + "_seat";
					// An active seat button is disabled, the anims list refreshed and the main
					// menu redrawn. These are the seat buttons the "seat" branch of the main menu
					// handles.
					if (Menu_main.get_button(key_bt_seat).IsActif())
					{
						Menu_main.get_button(key_bt_seat).SetActif(false);
						MAJ_menu_anims();
                        Display_Menu(List_bt_menu.type_Menu_main);
					}



                break; 
            case List_bt_menu.type_Menu_quit_confirm:
                switch (nom)
                {
                    case Menu_Confirm_Quit_bt_Cancel:
                        Panel_Confirm.SetActive(false);
                        break;
                    case Menu_Confirm_Quit_bt_Confirm:
                        // Application.Quit closes the player build. It has no effect when running
                        // inside the Unity editor.
                        Application.Quit();
                        break;
                }
                break;

        }
    }

}
