/*
 * Builds and maintains the local player's in-game button menus as lists of Button_menu entries,
 * and keeps them in line with the current scene, the vehicle the player sits in and the effects
 * that are running. Start finds the helper components on the object tagged ntwkCtrl and builds
 * each menu once. MAJ_options_scene later switches off any running effect or mount that the new
 * scene's SceneInterfaceProperties forbid, copies those options into the Menu_*_actif flags, and
 * rebuilds the menus that depend on them. Rebuilds reuse existing Button_menu objects by name, so
 * toggle state carries over. Click handling and panels are left to virtual methods that have empty
 * or null-returning bodies here, for subclasses to override.
 */
using System.Collections.Generic;
using System;
using UnityEngine;
using UnityEngine.SceneManagement;
using UnityEngine.UI;



/// <summary>
/// Base menu controller; subclasses override the virtual hooks and init methods to show the lists
/// and react to clicks.
/// </summary>
public class InterfaceMenuController : MonoBehaviour {

    /// <summary>
    /// Each Menu_*_actif flag decides whether a menu or entry is built. The true values here are
    /// defaults. MAJ_options_scene overwrites the scene-related flags; Chat, Options, Time,
    /// Profile, Home and the other player flags are never written in this class.
    /// </summary>
    protected bool Menu_Centralize_actif = true;
    protected bool Menu_Chat_actif = true;
    protected bool Menu_Options_actif = true;
    protected bool Menu_OBE_actif;
    protected bool Menu_Time_actif = true;
    protected bool Menu_Profile_actif = true;
    protected bool Menu_PlayersPicture_actif = true;
    protected bool Menu_ListPlayersPicture_actif = true;
    protected bool Menu_InitPositionVessels_actif = true;
    protected bool Menu_spellkeysUnitor_actif = true;
    protected bool Menu_SceneTeleport_actif;
    protected bool Menu_Home_actif = true;
    protected bool Menu_Anims_actif;
    protected bool Menu_Effects_actif;
    protected bool Menu_Spells_actif;
    protected bool Menu_Mounts_actif;
    protected bool Menu_Vestiaire_actif;

    protected bool Menu_SpellsClassiques_actif;
    protected bool Menu_SpellsAvatarsAActiver_actif;

    /// <summary>
    /// Copied from the scene's liste_noms_vestiaires in MAJ_options_scene on every scene change.
    /// </summary>
    protected string[] liste_vestiaires_autorises;

    /// <summary>
    /// The rebuilt menus (main, effects, spells, mounts) are not edited in place. Each rebuild
    /// empties the old list and assigns a fresh one, so any other reference held to the old list
    /// sees it empty afterwards.
    /// </summary>
    protected List_bt_menu Menu_main = new List_bt_menu();
    protected List_bt_menu Menu_init_pos_vessels = new List_bt_menu();
    protected List_bt_menu Menu_anims_avatar = new List_bt_menu();
    protected List_bt_menu Menu_anims_dance = new List_bt_menu();
    protected List_bt_menu Menu_centralize = new List_bt_menu();
    protected List_bt_menu Menu_SceneTeleport = new List_bt_menu();
	protected List_bt_menu Menu_SceneTeleport_Lofts = new List_bt_menu();
	protected List_bt_menu Menu_AccessScene = new List_bt_menu();
    protected List_bt_menu Menu_effects = new List_bt_menu();
    protected List_bt_menu Menu_effects_spells = new List_bt_menu();
    /// <summary>
    /// No initializer: stays null until MAJ_menu_anims assigns either Menu_anims_avatar or a menu
    /// built from a vehicle's animations.
    /// </summary>
    protected List_bt_menu Menu_anims;
    protected List_bt_menu Menu_mounts = new List_bt_menu();
    protected List_bt_menu Menu_quit = new List_bt_menu();

    public GameObject local_player;
    public GameObject main_camera;
    public GameObject network_controller;

    protected obe classe_obe;
    protected SpellController classe_spells_2;
    protected SkyboxSwitch classe_time;
    protected HomeController classe_home;
    protected CentralizationController classe_centralize;
    protected VehiculeSeatController vehicule_seat_script;
    protected MultiSceneControler scene_ctrler;
    protected Vestiaire_controller vest_ctrlr;
    protected string levelCod;

    /// <summary>
    /// Cleared by launch_menu_centralize and read by MAJ_Menu_centralize and get_player_in_list.
    /// This class adds no entries itself.
    /// </summary>
    protected List<Player> playerList = new List<Player>();

    /// <summary>
    /// Set by MAJ_bt_seat_vehicule before the seat button is updated.
    /// </summary>
    protected string nom_vehicule = string.Empty;



    /// <summary>
    /// These strings serve both as Button_menu.Name and, for plain buttons, as the visible text.
    /// get_button compares them exactly, so a renamed constant must match every name built
    /// elsewhere.
    /// </summary>
    public const string Menu_Main_bt_Chat = "Chat";
    public const string Menu_Main_bt_Centralize = "Centralize";
    public const string Menu_Main_bt_SceneTeleport = "Scenes";
    public const string Menu_Main_bt_Options = "Options";
    public const string Menu_Main_bt_Player_Anims = "Player Anims";
    public const string Menu_Main_bt_Effects = "Effects";
    public const string Menu_Main_bt_Cloackroom = "Cloakroom";
    public const string Menu_Main_bt_Mounts = "Mounts";
    public const string Menu_Main_bt_GlobalSpells = "GlobalSpells";
    /// <summary>
    /// Clic_bt_seatOff builds this same name from "GreatShuttle" plus "_seat".
    /// </summary>
    public const string Menu_Main_bt_Great_Shuttle_seat = "GreatShuttle_seat";
    public const string Menu_Main_bt_FlyingObject_seat = "Object_seat";
    
    public const string Menu_Main_bt_Home = "Home";
    public const string Menu_Main_bt_Quit = "Quit";

    public const string Menu_Options_list_AllplayersProfile = "AllPlayersProfile";
    public const string Menu_Options_bt_init_vessels = "InitVessels";
    public const string Menu_Options_spellkeysUnitor = "SpellkeysUnitor";

    public const string Menu_Scenes_bt_SceneTeleport_Lofts = "Lofts";

    public const string Menu_AccessScene_bt_Cancel = "Cancel";
    public const string Menu_AccessScene_bt_Confirm = "Ok";


    public const string Menu_Effects_bt_OBE = "OBE";
    public const string Menu_Effects_bt_Spells = "Spells";

    /// <summary>
    /// Avatar gestures, used only by init_Anims_avatar_Menu.
    /// </summary>
    public const string Menu_Anims_AV_bt_Anim1 = "Dance";
    public const string Menu_Anims_AV_bt_Anim2 = "Blow Kiss";
    public const string Menu_Anims_AV_bt_Anim3 = "Head No";
    public const string Menu_Anims_AV_bt_Anim4 = "Head Yes";
    public const string Menu_Anims_AV_bt_Anim5 = "Idle Question";
    public const string Menu_Anims_AV_bt_Anim6 = "Kneel";
    public const string Menu_Anims_AV_bt_Anim7 = "Wave";
    public const string Menu_Anims_AV_bt_Anim8 = "Lotus Medit";
    public const string Menu_Anims_AV_bt_Anim9 = "Turn";
    public const string Menu_Anims_AV_bt_Anim10 = "Circle";

    /// <summary>
    /// Male dance list, 12 entries, chosen when StaticSwitches.avatarGenre is "M".
    /// </summary>
    public const string Menu_Anims_Dance_AV_H_bt_Dance1 = "Salsa";
    public const string Menu_Anims_Dance_AV_H_bt_Dance2 = "Salsa 2";
    public const string Menu_Anims_Dance_AV_H_bt_Dance3 = "Onplace";
    public const string Menu_Anims_Dance_AV_H_bt_Dance4 = "Rumba";
    public const string Menu_Anims_Dance_AV_H_bt_Dance5 = "Sautille";
    public const string Menu_Anims_Dance_AV_H_bt_Dance6 = "Jackson";
    public const string Menu_Anims_Dance_AV_H_bt_Dance7 = "Moonwalk";
    public const string Menu_Anims_Dance_AV_H_bt_Dance8 = "Disco";
    public const string Menu_Anims_Dance_AV_H_bt_Dance9 = "Disco 2";
    public const string Menu_Anims_Dance_AV_H_bt_Dance10 = "Disco 3";
    public const string Menu_Anims_Dance_AV_H_bt_Dance11 = "Disco 4";
    public const string Menu_Anims_Dance_AV_H_bt_Dance12 = "Valse";

    /// <summary>
    /// Female dance list, 11 entries, used for any avatarGenre other than "M".
    /// </summary>
    public const string Menu_Anims_Dance_AV_F_bt_Dance1 = "Sexy";
    public const string Menu_Anims_Dance_AV_F_bt_Dance2 = "Salsa";
    public const string Menu_Anims_Dance_AV_F_bt_Dance3 = "Onplace";
    public const string Menu_Anims_Dance_AV_F_bt_Dance4 = "Rumba";
    public const string Menu_Anims_Dance_AV_F_bt_Dance5 = "Sautille";
    public const string Menu_Anims_Dance_AV_F_bt_Dance6 = "Jackson";
    public const string Menu_Anims_Dance_AV_F_bt_Dance7 = "Moonwalk";
    public const string Menu_Anims_Dance_AV_F_bt_Dance8 = "Disco";
    public const string Menu_Anims_Dance_AV_F_bt_Dance9 = "Samba 1";
    public const string Menu_Anims_Dance_AV_F_bt_Dance10 = "Samba 2";
    public const string Menu_Anims_Dance_AV_F_bt_Dance11 = "Valse";

    public const string Menu_Confirm_Quit_bt_Cancel = "Cancel";
    public const string Menu_Confirm_Quit_bt_Confirm = "Confirm";




	/// <summary>
	/// main_camera must already be assigned, and an object tagged ntwkCtrl must exist. Any
	/// network_controller set in the inspector is replaced by the tagged one. classe_spells_2 has
	/// to be found before the init calls, because the main, effects, spells and mounts menus all
	/// read its spell lists.
	/// </summary>
	protected virtual void Start ()
	{
        
		levelCod = StaticSwitches.levelCode;
		network_controller = GameObject.FindWithTag ("ntwkCtrl");
		classe_obe = network_controller.GetComponent<obe>();
		classe_spells_2 = network_controller.GetComponent<SpellController>();
		classe_time = main_camera.GetComponent<SkyboxSwitch>();
		classe_home = network_controller.GetComponent<HomeController>();
		classe_centralize = network_controller.GetComponent<CentralizationController>();
		scene_ctrler = network_controller.GetComponent<MultiSceneControler>();
		vest_ctrlr = network_controller.GetComponent<Vestiaire_controller>();

        // Menu_main is still empty at this point, so every seat button is created fresh, hidden
        // (Actif false).
        init_Main_Menu();
		init_Centralize_Menu ();
		init_Anims_avatar_Menu();
		init_Anims_dance_avatar_Menu();
		init_Effects_Menu ();
		init_menu_Spells ();
		init_Mounts_Menu();
	}

	/// <summary>
	/// Rebuilds only the menus whose content depends on scene flags. MAJ_menu_anims runs last
	/// because it looks up the Player Anims button in the Menu_main that has just been rebuilt.
	/// </summary>
	protected virtual void Reinitialiser_menus_scene(){
		init_Main_Menu ();
		init_Effects_Menu ();
		init_Mounts_Menu();
		init_Cloackroom ();

        MAJ_menu_anims();
    }



    /// <summary>
    /// Builds the main menu in order: Options, Centralize, Scenes, Player Anims, Effects, Mounts,
    /// Cloakroom, the seat buttons and Home. The list is built into a new List_bt_menu and swapped
    /// in at the end, so lookups in the old Menu_main still work while the new one is being built.
    /// </summary>
    protected virtual void init_Main_Menu()
    {
        List_bt_menu Menu_temp = new List_bt_menu();
        Menu_temp.setTitle("Menu");
        Menu_temp.setTypeMenu(List_bt_menu.type_Menu_main);

        

        if (Menu_Options_actif)
        {
            Menu_temp.Add_bt_menu(Menu_Main_bt_Options, Button_menu.TYPE_BOUTON_CLASSIQUE);

        }
        // Centralize needs three things: the scene flag, the rights from check_player_rights, and
        // a game not in mono-player mode.
        if(Menu_Centralize_actif && check_player_rights(Menu_Main_bt_Centralize) && !StaticSwitches.mode_monoplayer)
        {
            Menu_temp.Add_bt_menu(Menu_Main_bt_Centralize, Button_menu.TYPE_BOUTON_CLASSIQUE);
        }
        if (Menu_SceneTeleport_actif)
        {
            Menu_temp.Add_bt_menu(Menu_Main_bt_SceneTeleport, Button_menu.TYPE_BOUTON_CLASSIQUE);
        }
        if (Menu_Anims_actif)
        {
            Menu_temp.Add_bt_menu(Menu_Main_bt_Player_Anims, Button_menu.TYPE_BOUTON_CLASSIQUE);
        }
        if(Menu_Effects_actif)
        {
            Menu_temp.Add_bt_menu(Menu_Main_bt_Effects, Button_menu.TYPE_BOUTON_CLASSIQUE);
        }
        if (Menu_Mounts_actif)
        {
			Menu_temp.Add_bt_menu (Menu_Main_bt_Mounts, Button_menu.TYPE_BOUTON_CLASSIQUE);
		}
		if (Menu_Vestiaire_actif) {
			Menu_temp.Add_bt_menu (Menu_Main_bt_Cloackroom, Button_menu.TYPE_BOUTON_CLASSIQUE);
		}
		// One seat button per mount spell, named spell plus "_seat" (a mount "Horse" gives
		// "Horse_seat"). An existing button is carried over so its on/visible state survives. A
		// new one is created with IsOn true, Actif false and Text_origine "Seat".
		List<string> liste_noms_spells_montures = classe_spells_2.liste_spells_montures.get_noms_liste_spells_montures();
		foreach (string nom_spell in liste_noms_spells_montures) {
			string nom_bt = nom_spell + "_seat";
			if(Menu_main.get_button(nom_bt) != null)
			{
				Menu_temp.Add (Menu_main.get_button (nom_bt));
			}
			else
			{
				Menu_temp.Add_bt_menu(nom_bt,"Seat",true,Button_menu.TYPE_BOUTON_1POINT,false);
			}
		}
        // The Great Shuttle and flying-object seat buttons are always added, whatever the flags,
        // and are only shown once MAJ_bt_seatOff flips them to active.
        if(Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat) != null)
        {
            Menu_temp.Add(Menu_main.get_button(Menu_Main_bt_Great_Shuttle_seat));
        }
        else
        {
            Menu_temp.Add_bt_menu(Menu_Main_bt_Great_Shuttle_seat, "Seat", true, Button_menu.TYPE_BOUTON_1POINT, false);
        }
        if (Menu_main.get_button(Menu_Main_bt_FlyingObject_seat) != null)
        {
            Menu_temp.Add(Menu_main.get_button(Menu_Main_bt_FlyingObject_seat));
        }
        else
        {
            Menu_temp.Add_bt_menu(Menu_Main_bt_FlyingObject_seat, "Seat", true, Button_menu.TYPE_BOUTON_1POINT, false);
        }
        // Home is a one-shot button and always comes last when enabled.
        if (Menu_Home_actif)
        {
			Menu_temp.Add_bt_menu (Menu_Main_bt_Home, Button_menu.TYPE_BOUTON_1COUP);
		}
        // Empties the old list so that stale holders see no buttons, then replaces it.
        Menu_main.clear_menu();
        Menu_main = Menu_temp;
    }


    /// <summary>
    /// Appends the ten gestures to the existing list without clearing it. Start is its only caller
    /// here.
    /// </summary>
    protected virtual void init_Anims_avatar_Menu()
    {
        Menu_anims_avatar.setTitle(Menu_Main_bt_Player_Anims);
        Menu_anims_avatar.setTypeMenu(List_bt_menu.type_Menu_anims);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim1, Button_menu.TYPE_BOUTON_1COUP);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim2, Button_menu.TYPE_BOUTON_1COUP);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim3, Button_menu.TYPE_BOUTON_1COUP);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim4, Button_menu.TYPE_BOUTON_1COUP);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim5, Button_menu.TYPE_BOUTON_1COUP);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim6, Button_menu.TYPE_BOUTON_1COUP);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim7, Button_menu.TYPE_BOUTON_1COUP);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim8, Button_menu.TYPE_BOUTON_1COUP);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim9, Button_menu.TYPE_BOUTON_1COUP);
        Menu_anims_avatar.Add_bt_menu(Menu_Anims_AV_bt_Anim10, Button_menu.TYPE_BOUTON_1COUP);
    }



    /// <summary>
    /// Effects menu in order: OBE, classic spells, avatar spells to activate, then the Spells
    /// entry. Existing buttons are looked up in the current Menu_effects by name and reused, which
    /// keeps a running effect shown as on after a scene change.
    /// </summary>
    protected virtual void init_Effects_Menu()
    {
        List_bt_menu Menu_temp = new List_bt_menu();
        Menu_temp.setTitle(Menu_Main_bt_Effects);
        Menu_temp.setTypeMenu(List_bt_menu.type_Menu_effects);
        if (Menu_OBE_actif)
        {
            if (Menu_effects.get_button(Menu_Effects_bt_OBE) != null)
            {
                Menu_temp.Add(Menu_effects.get_button(Menu_Effects_bt_OBE));
            }
            else
            {
                // A new toggle button gets the text "OBE On" from Add_bt_menu.
                Menu_temp.Add_bt_menu(Menu_Effects_bt_OBE, Button_menu.TYPE_BOUTON_1POINT);
            }
        }
        if (Menu_SpellsClassiques_actif)
        {
            List<string> liste_noms_spells_classiques = classe_spells_2.liste_spells_classiques.get_noms_liste_spells_classiques();

            foreach (string nom_spell in liste_noms_spells_classiques)
            {
                if(Menu_effects.get_button(nom_spell) != null)
                {
                    Menu_temp.Add(Menu_effects.get_button(nom_spell));
                }
                else
                {
                    Menu_temp.Add_bt_menu(nom_spell, Button_menu.TYPE_BOUTON_1POINT);
                }
                
            }
        }
        // Uses the same reuse-by-name lookup as the classic spells, in the same Menu_effects list.
        if (Menu_SpellsAvatarsAActiver_actif)
        {
            List<string> liste_noms_spells_classiques = classe_spells_2.liste_spells_avatar_a_activer.get_noms_liste_spells_avatar_a_activer();

            foreach (string nom_spell in liste_noms_spells_classiques)
            {
                if (Menu_effects.get_button(nom_spell) != null)
                {
                    Menu_temp.Add(Menu_effects.get_button(nom_spell));
                }
                else
                {
                    Menu_temp.Add_bt_menu(nom_spell, Button_menu.TYPE_BOUTON_1POINT);
                }

            }
        }
        // Unlike the toggles above, the Spells entry is a one-shot button.
        if (Menu_Spells_actif)
        {
            if(Menu_effects.get_button(Menu_Effects_bt_Spells) != null)
            {
                Menu_temp.Add(Menu_effects.get_button(Menu_Effects_bt_Spells));
            }
            else
            {
                Menu_temp.Add_bt_menu(Menu_Effects_bt_Spells, Button_menu.TYPE_BOUTON_1COUP);
            }
        }
        Menu_effects.clear_menu();
        Menu_effects = Menu_temp;
    }




    /// <summary>
    /// Lists the local player's personal spells as toggles. All of its buttons are created new, so
    /// no on/off state is carried over. It runs only from Start, not from
    /// Reinitialiser_menus_scene.
    /// </summary>
    protected virtual void init_menu_Spells()
    {
        List_bt_menu Menu_temp = new List_bt_menu();
        Menu_temp.setTitle(Menu_Effects_bt_Spells);
        Menu_temp.setTypeMenu(List_bt_menu.type_Menu_effets_spells);
        string[] liste_noms_spells_perso = classe_spells_2.spells_perso_avatar.get_liste_noms_spells_perso_localplayer();
        foreach (string nom_spell_perso in liste_noms_spells_perso)
        {
            Menu_temp.Add_bt_menu(nom_spell_perso, Button_menu.TYPE_BOUTON_1POINT);
        }
        Menu_effects_spells.clear_menu();
        Menu_effects_spells = Menu_temp;
    }












    /// <summary>
    /// One toggle per mount spell, with buttons reused from the old Menu_mounts by name so that a
    /// mount in use stays shown as on.
    /// </summary>
    protected virtual void init_Mounts_Menu()
    {
        List_bt_menu Menu_temp = new List_bt_menu();
        Menu_temp.setTitle (Menu_Main_bt_Mounts);
		Menu_temp.setTypeMenu (List_bt_menu.type_Menu_mounts);


		List<string> liste_noms_spells_montures = classe_spells_2.liste_spells_montures.get_noms_liste_spells_montures();
		foreach (string nom_spell_monture in liste_noms_spells_montures) {
            if(Menu_mounts.get_button(nom_spell_monture) != null)
            {
                Menu_temp.Add(Menu_mounts.get_button(nom_spell_monture));
            }
            else
            {
                Menu_temp.Add_bt_menu(nom_spell_monture, Button_menu.TYPE_BOUTON_1POINT);
            }
            
		}
		Menu_mounts.clear_menu ();
        Menu_mounts = Menu_temp;
    }

	/// <summary>
	/// Empty hook that runs on every scene rebuild, for subclasses that fill a cloakroom menu.
	/// </summary>
	protected virtual void init_Cloackroom(){
	}




    /// <summary>
    /// Replaces Menu_anims_dance with a new list. StaticSwitches.avatarGenre must be non-null,
    /// because Equals is called on it.
    /// </summary>
    protected virtual void init_Anims_dance_avatar_Menu()
    {
		Menu_anims_dance = new List_bt_menu();
        Menu_anims_dance.setTitle(Menu_Main_bt_Player_Anims);
        Menu_anims_dance.setTypeMenu(List_bt_menu.type_Menu_anims_dance);
        if(StaticSwitches.avatarGenre.Equals("M"))
        {
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance1, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance2, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance3, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance4, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance5, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance6, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance7, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance8, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance9, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance10, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance11, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_H_bt_Dance12, Button_menu.TYPE_BOUTON_1COUP);
        }
        else
        {
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance1, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance2, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance3, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance4, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance5, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance6, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance7, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance8, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance9, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance10, Button_menu.TYPE_BOUTON_1COUP);
            Menu_anims_dance.Add_bt_menu(Menu_Anims_Dance_AV_F_bt_Dance11, Button_menu.TYPE_BOUTON_1COUP);
        }
    }


    /// <summary>
    /// Replaces Menu_quit with a two-button confirmation, Cancel placed before Confirm.
    /// </summary>
    protected virtual void init_Menu_Quit()
    {
        Menu_quit = new List_bt_menu();
        Menu_quit.setTitle ("Quit ?");
        Menu_quit.setTypeMenu (List_bt_menu.type_Menu_quit_confirm);
        Menu_quit.Add_bt_menu (Menu_Confirm_Quit_bt_Cancel, Button_menu.TYPE_BOUTON_1COUP);
		Menu_quit.Add_bt_menu (Menu_Confirm_Quit_bt_Confirm, Button_menu.TYPE_BOUTON_1COUP);
	}

	/// <summary>
	/// Replaces Menu_AccessScene with a Cancel/Ok pair, in that order.
	/// </summary>
	protected virtual void init_Menu_AccessScene()
	{
		Menu_AccessScene = new List_bt_menu();
		Menu_AccessScene.setTitle ("Access Scene");
		Menu_AccessScene.setTypeMenu (List_bt_menu.type_Menu_AccessScene);
        Menu_AccessScene.Add_bt_menu (Menu_AccessScene_bt_Cancel, Button_menu.TYPE_BOUTON_1COUP);
		Menu_AccessScene.Add_bt_menu (Menu_AccessScene_bt_Confirm, Button_menu.TYPE_BOUTON_1COUP);
	}




    /// <summary>
    /// Empties the same list object instead of replacing it. Buttons are added later by
    /// MAJ_Menu_centralize.
    /// </summary>
    protected virtual void init_Centralize_Menu()
    {
        Menu_centralize.Clear();
        Menu_centralize.setTitle(Menu_Main_bt_Centralize);
        Menu_centralize.setTypeMenu(List_bt_menu.type_Menu_centralize);
    }

	/// <summary>
	/// Builds the scene list from scene_ctrler.liste_scenes, skipping the active scene by its Unity
	/// name and any scene not flagged for the menu. Lofts go to a separate list. Example: with
	/// scenes A (active), B (loft) and C, Scenes holds [C, Lofts] and Lofts holds [B]. The Lofts
	/// entry is added only if at least one loft was found.
	/// </summary>
	protected virtual void init_SceneTeleport_Menu()
	{
		Menu_SceneTeleport = new List_bt_menu();
		Menu_SceneTeleport_Lofts = new List_bt_menu ();
		Menu_SceneTeleport.setTitle ("Scene Teleport");
		Menu_SceneTeleport_Lofts.setTitle ("Lofts Teleport");
		Menu_SceneTeleport.setTypeMenu (List_bt_menu.type_Menu_SceneTeleport);
		Menu_SceneTeleport_Lofts.setTypeMenu (List_bt_menu.type_Menu_SceneTeleport_lofts);

		string nom_scene_actuelle = SceneManager.GetActiveScene ().name;

        foreach (SceneObject sceneObj in scene_ctrler.liste_scenes)
			{
			// Compares the Unity scene name, while the button shows the display name
			// nom_scene_AFFICHEENGAME.
			if (!sceneObj.nom_scene_UNITY.Equals(nom_scene_actuelle)) {
					string nom_bt = sceneObj.nom_scene_AFFICHEENGAME;


					SceneInterfaceProperties options_scene = sceneObj.options_scene;
					if(options_scene.inclure_dans_menu_scenes) {
						if (options_scene.est_un_loft) {
							Menu_SceneTeleport_Lofts.Add_bt_menu (nom_bt, Button_menu.TYPE_BOUTON_1COUP);
						} else {
							Menu_SceneTeleport.Add_bt_menu (nom_bt, Button_menu.TYPE_BOUTON_1COUP);
						}
					}
				}
			}
		if (Menu_SceneTeleport_Lofts.Count > 0) {
			Menu_SceneTeleport.Add_bt_menu (Menu_Scenes_bt_SceneTeleport_Lofts, Button_menu.TYPE_BOUTON_1COUP);
		}
	}






	/// <summary>
	/// Grants each listed button only for an exact levelCod match, except Centralize, which also
	/// accepts any levelCod containing "01Reg". Any other button name returns false. levelCod must
	/// be set (Start copies it) before Centralize is checked, because Contains is called on it.
	/// </summary>
	protected bool check_player_rights(string nom_bt)
	{
		switch(nom_bt)
		{
		case Menu_Options_spellkeysUnitor:
			if (levelCod == "111111") {
				return true;
			} else {
				return false;
			}
		case Menu_Options_list_AllplayersProfile:
			if (levelCod == "111111") {
				return true;
			} else {
				return false;
			}
		case Menu_Options_bt_init_vessels:
			if (levelCod == "111111") {
				return true;
			} else {
				return false;
			}
		case Menu_Main_bt_Centralize:
			if (levelCod == "111111" || levelCod.Contains("01Reg")) {
				return true;
			} else {
				return false;
			}
		case Menu_Main_bt_GlobalSpells:
			if (levelCod == "111111") {
                return true;
			} else {
				return false;
			}
		default:
			return false;
		}
    }




    /// <summary>
    /// Empty hook for subclasses.
    /// </summary>
    public virtual void fermer_menus()
    {

    }
    /// <summary>
    /// Makes the personal spells behave like a radio group: every button except the named one is
    /// set off, and the named one is left as it is. Example: with A, B and C and "B" passed in, A
    /// and C go off. Passing string.Empty turns them all off.
    /// </summary>
    public virtual void MAJ_bts_spells(string nom_bt_active)
    {
        foreach(Button_menu bt in Menu_effects_spells)
        {
            if(!bt.Name.Equals(nom_bt_active))
            {
                bt.SetIsOn(false);
            }
        }
    }
    
    /// <summary>
    /// Empty hook. The calls in this class pass false while the player is on a vehicle.
    /// </summary>
    public virtual void activer_menu_Mounts(bool actif)
    {
    }
	/// <summary>
	/// Sets up the Player Anims entry. On a vehicle with an AnimsVehicule component, the button
	/// reads the mount spell's name plus " Anims" (for example "Horse Anims") and Menu_anims is
	/// rebuilt from that component's animation names. On a vehicle without the component the button
	/// is hidden and Menu_anims is left as it was. Off a vehicle, the avatar gestures are used.
	/// Menu_main must hold the Player Anims button whenever Menu_Anims_actif is true, which
	/// init_Main_Menu ensures.
	/// </summary>
	public virtual void MAJ_menu_anims()
	{
		if (Menu_Anims_actif) {
			string texte_bt_menu_anims = string.Empty;
			Button_menu bt_menu_anims = Menu_main.get_button(Menu_Main_bt_Player_Anims);

            // A static shared across the game that points to the vehicle the local player is
            // linked to, or null.
            if (VehiculeSeatController.vehicule_linked_to_player != null)
            {
                string nom_vehicule_link_player = SpellController.liste_spells_owners.get_nom_spell_monture(VehiculeSeatController.vehicule_linked_to_player);

                texte_bt_menu_anims = nom_vehicule_link_player + " Anims";
                AnimsVehicule anims_vehicule_link_player = VehiculeSeatController.vehicule_linked_to_player.GetComponent<AnimsVehicule>();
                if (anims_vehicule_link_player != null)
                {
                    bt_menu_anims.SetActif(true);
                    List_bt_menu Menu_temp = new List_bt_menu();
                    Menu_temp.setTitle(texte_bt_menu_anims);
                    Menu_temp.setTypeMenu(List_bt_menu.type_Menu_anims);
                    foreach (string nom_anim in anims_vehicule_link_player.liste_noms_animations)
                    {
                        Menu_temp.Add_bt_menu(nom_anim, Button_menu.TYPE_BOUTON_1COUP);
                    }
                    Menu_anims = Menu_temp;
                }
                else
                {
                    bt_menu_anims.SetActif(false);
                }
                    
            }
            else
            {
                bt_menu_anims.SetActif(true);
                Menu_anims = Menu_anims_avatar;
                texte_bt_menu_anims = Menu_Main_bt_Player_Anims;
            }
            bt_menu_anims.SetText(texte_bt_menu_anims);
            // The menu title is always reset to Player Anims; only the button's text carries the
            // vehicle name.
            Menu_anims.setTitle(Menu_Main_bt_Player_Anims);
        }

	}


    /// <summary>
    /// Hook for a seat button click. Clic_bt_seatOff calls it with the name of the seat to leave.
    /// </summary>
    public virtual void Clic_bt_seat(string name)
    {

    }
	/// <summary>
	/// Empty hook for effect button clicks.
	/// </summary>
	public virtual void Clic_bt_effect(string name)
	{

	}
    /// <summary>
    /// Flips the named seat button's visibility on every call and, if asked, its on state, so calls
    /// are expected to come in pairs (sit, then leave). The name must be present in Menu_main,
    /// because the result of get_button is used without a check.
    /// </summary>
    public virtual void MAJ_bt_seatOff(string name, bool changer_etat)
    {
        Button_menu bt = Menu_main.get_button(name);
        

        bt.SetActif(!bt.IsActif());
        if (changer_etat)
        {
            bt.SetIsOn(!bt.IsOn);
        }

        // The Player Anims button, where the scene has one, stays visible off a vehicle, and on a
        // vehicle only if it has an AnimsVehicule component.
        if (VehiculeSeatController.vehicule_linked_to_player != null)
        {
            
            AnimsVehicule anims_vehicule_link_player = VehiculeSeatController.vehicule_linked_to_player.GetComponent<AnimsVehicule>();
            if (anims_vehicule_link_player == null)
            {
                Menu_main.get_button(Menu_Main_bt_Player_Anims)?.SetActif(false);
            }
        }
        else
        {
            Menu_main.get_button(Menu_Main_bt_Player_Anims)?.SetActif(true);
        }
    }

    /// <summary>
    /// Stores the vehicle name, then updates the seat button in the same way as MAJ_bt_seatOff.
    /// </summary>
    public void MAJ_bt_seat_vehicule(string name, bool changer_etat, string nom_v)
    {
        nom_vehicule = nom_v;
        MAJ_bt_seatOff(name, changer_etat);
    }

    /// <summary>
    /// The base version only lets go of a vessel seat. Subclasses extend it with the actual scene
    /// change.
    /// </summary>
    protected virtual void acceder_a_scene(string nom_affiche)
    {
        detacher_player_vessel_si_passager();
    }

    /// <summary>
    /// True only when both lookups find the display name and the scene is marked with mot_de_passe.
    /// An unknown name gives false.
    /// </summary>
    protected bool is_scene_motdepasse(string nom_affiche)
    {
        SceneInterfaceProperties options_scene = scene_ctrler.get_options_scene_AFFICHEE(nom_affiche);
        string nom_scene = scene_ctrler.get_nom_scene_UNITY(nom_affiche);
        if(options_scene != null && nom_scene != null)
        {
            if(options_scene.mot_de_passe)
            {
                return true;
            }
            else
            {
                return false;
            }
        }
        else
        {
            return false;
        }
    }

    /// <summary>
    /// Must run before MAJ_options_scene overwrites the flags, because it compares the current
    /// flags with the incoming scene options. Any effect that is on is stopped if its own section
    /// is dropped, or if the whole Effects menu is dropped. Example: with OBE on and a new scene
    /// whose Menu_Effects_actif is false, EtherOff is called even if that scene still allows OBE.
    /// </summary>
    public void desactiver_spells_si_necessaire(SceneInterfaceProperties options_scene)
    {
        if ((Menu_OBE_actif && !options_scene.Menu_OBE_actif && Menu_effects.Button_IsOn(Menu_Effects_bt_OBE)) || ( Menu_effects.Button_IsOn(Menu_Effects_bt_OBE) && !options_scene.Menu_Effects_actif))
        {
            classe_obe.EtherOff();
        }
        List<string> liste_noms_spells_classiques = classe_spells_2.liste_spells_classiques.get_noms_liste_spells_classiques();
        foreach (string nom_spell in liste_noms_spells_classiques)
        {
            // A running classic spell that is no longer allowed is passed back to lancer_spell.
            if ((Menu_SpellsClassiques_actif && !options_scene.Menu_SpellsClassiques_actif && Menu_effects.Button_IsOn(nom_spell)) || (Menu_effects.Button_IsOn(nom_spell) && !options_scene.Menu_Effects_actif))
            {
                classe_spells_2.lancer_spell(nom_spell);
            }
        }
        liste_noms_spells_classiques = classe_spells_2.liste_spells_avatar_a_activer.get_noms_liste_spells_avatar_a_activer();
        foreach (string nom_spell in liste_noms_spells_classiques)
        {
            if ((Menu_SpellsAvatarsAActiver_actif && !options_scene.Menu_SpellsAvatarAActiver_actif && Menu_effects.Button_IsOn(nom_spell)) || (Menu_effects.Button_IsOn(nom_spell) && !options_scene.Menu_Effects_actif))
            {
                classe_spells_2.lancer_spell(nom_spell);
            }
        }
        // Personal spells are switched off as a whole rather than one button at a time, and all
        // their buttons with them. No IsOn check is made here.
        if ((Menu_Spells_actif && !options_scene.Menu_Spells_Perso_actif) || (!options_scene.Menu_Effects_actif) )
        {
            classe_spells_2.desactiver_Local_spells_perso();
            MAJ_bts_spells(string.Empty);
        }
        // Both halves of this test come down to the mount button being on while the new scene
        // forbids mounts. Clic_bt_menu_Mount flips the button and forwards the click.
        List<string> liste_noms_spells_monture = classe_spells_2.liste_spells_montures.get_noms_liste_spells_montures();
        foreach (string nom_spell in liste_noms_spells_monture)
        {
            if ((Menu_Mounts_actif && !options_scene.Menu_Mounts_actif && Menu_mounts.Button_IsOn(nom_spell)) || (Menu_mounts.Button_IsOn(nom_spell) && !options_scene.Menu_Mounts_actif))
            {
                Clic_bt_menu_Mount(nom_spell);
            }
        }
    }

    /// <summary>
    /// Order matters here: running effects are stopped using the old flags, the flags are then
    /// copied from the scene, and only after that are the menus rebuilt from them.
    /// </summary>
    public void MAJ_options_scene(SceneInterfaceProperties options_scene)
    {
        desactiver_spells_si_necessaire(options_scene);

        Menu_SceneTeleport_actif = options_scene.Menu_SceneTeleport_actif;
        Menu_Centralize_actif = options_scene.Menu_Centralize_actif;
        Menu_Anims_actif = options_scene.Menu_Anims_actif;
        Menu_Effects_actif = options_scene.Menu_Effects_actif;
        Menu_OBE_actif = options_scene.Menu_OBE_actif;
        Menu_SpellsClassiques_actif = options_scene.Menu_SpellsClassiques_actif;
        Menu_SpellsAvatarsAActiver_actif = options_scene.Menu_SpellsAvatarAActiver_actif;
        Menu_Spells_actif = options_scene.Menu_Spells_Perso_actif;
        Menu_Mounts_actif = options_scene.Menu_Mounts_actif;
        Menu_Vestiaire_actif = options_scene.Menu_Vestiaire_actif;
        liste_vestiaires_autorises = options_scene.liste_noms_vestiaires;
        Reinitialiser_menus_scene();
        // The rebuild restores the mounts menu, so it is disabled again while the player is linked
        // to a vehicle.
        if(StaticSwitches.LinkedToVehicule)
        {
            activer_menu_Mounts(false);
        }
    }


    /// <summary>
    /// Stored so that detacher_player_vessel_si_passager can later check the seat type and leave
    /// the seat.
    /// </summary>
    public void setSeatScript(VehiculeSeatController seat_script)
    {
        vehicule_seat_script = seat_script;
    }
    public VehiculeSeatController getSeatScript()
    {
        return vehicule_seat_script;
    }



    /// <summary>
    /// Order matters: the seat button is flipped first, and MAJ_menu_anims runs last. By then
    /// VehiculeSeatController.vehicule_linked_to_player must already point to the vehicle, so that
    /// the vehicle's animations are picked up.
    /// </summary>
    public void SeatOn_vehicule(string nom_seat, VehiculeSeatController script_seat)
    {
        MAJ_bt_seatOff(nom_seat, false);
        setSeatScript(script_seat);
        activer_menu_Mounts(false);
        MAJ_menu_anims();
    }

    /// <summary>
    /// Acts only when the stored seat script's exact runtime type is VesselSeatController;
    /// subclasses of it do not match GetType. A pilot of a moving vessel pauses any guided visit on
    /// that vessel. A passenger leaves the seat and flips the matching seat button.
    /// </summary>
    private void detacher_player_vessel_si_passager()
    {
        if (StaticSwitches.LinkedToVessel && vehicule_seat_script != null && vehicule_seat_script.GetType().Equals(typeof(VesselSeatController)))
        {
            VesselController vessel_ctrl = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();

            if (vessel_ctrl.is_local_player_pilot_of_vesselInTranslation())
            {
                VisiteGuidee visite_guidee = ((VesselSeatController)vehicule_seat_script).vehicule.GetComponent<VisiteGuidee>();
                if (visite_guidee != null)
                {
                    visite_guidee.interrompre_reprendre_visite(true);
                }
            }
            else if (vessel_ctrl.is_local_player_passenger_of_vesselInTranslation())
            {
                string nom_bt = Menu_Main_bt_Great_Shuttle_seat;
                string nom_vehic = vehicule_seat_script.vehicule.name;
                // The player's own vessel is named "Vessel_" plus their sfs_id and uses the
                // "Vessel_seat" button; any other vessel uses the Great Shuttle seat button.
                if (nom_vehic.Equals("Vessel_" + StaticSwitches.sfs_id))
                {
                    nom_bt = "Vessel_seat";
                }
                vehicule_seat_script.OffSeat();
                MAJ_bt_seatOff(nom_bt, false);
            }
        }
    }

    /// <summary>
    /// Flips the mount button first, so that ButtonClicked already sees the new state. The button
    /// must exist in Menu_mounts.
    /// </summary>
    public void Clic_bt_menu_Mount(string nom_spell)
    {
        Button_menu bt = Menu_mounts.get_button(nom_spell);
        bt.SetIsOn(!bt.IsOn);
        ButtonClicked(List_bt_menu.type_Menu_mounts, nom_spell);
    }

    /// <summary>
    /// Works out which seat button to act on for the vehicle the player is leaving. A vessel-tagged
    /// vehicle that is not the player's own vessel maps to "GreatShuttle". Anything else maps to
    /// its mount spell's name, so a mount "Horse" leads to Clic_bt_seat("Horse_seat"). If no name
    /// is found, nothing happens.
    /// </summary>
    public void Clic_bt_seatOff()
    {
        GameObject vehicle = VehiculeSeatController.vehicule_linked_to_player;
        if (vehicle != null)
        {
            string nom_spell = string.Empty;
            if (!vehicle.name.Equals("Vessel_" + StaticSwitches.sfs_id) && (vehicle.tag.Equals("Vessel") || vehicle.tag.Equals("VesselInTranslation"))) // on descend du Great Shuttle
            {
                nom_spell = "GreatShuttle";
            }
            else
            {
                Spell_monture spell = SpellController.liste_spells_owners.getSpell_monture(vehicle);
                if (spell != null)
                {
                    nom_spell = spell.nom;
                }
            }

            if (!nom_spell.Equals(string.Empty))
            {
                Clic_bt_seat(nom_spell + "_seat");
            }
        }
    }

	/// <summary>
	/// Sets the mount button to the given state without forwarding a click. The name must exist in
	/// Menu_mounts.
	/// </summary>
	public virtual void MAJ_Bt_Mount(string nom, bool on)
	{
		Button_menu bt = Menu_mounts.get_button(nom);
		bt.SetIsOn(on);
	}

	/// <summary>
	/// Same as MAJ_Bt_Mount but for Menu_effects. The name must be present there.
	/// </summary>
	public virtual void MAJ_Bt_Effect(string nom, bool on)
	{
		Button_menu bt = Menu_effects.get_button(nom);
		bt.SetIsOn(on);
	}

	/// <summary>
	/// Empties playerList before asking for the players in game, so the answer starts from an empty
	/// list.
	/// </summary>
	protected void launch_menu_centralize()
	{
		playerList.Clear();
		classe_centralize.AskOnGamePlayers(Menu_Main_bt_Centralize, "mono");
	}
	/// <summary>
	/// Empty hook for subclasses that receive the players one by one.
	/// </summary>
	public virtual void Centralize_add_player_to_playerlist(string user, string sfs_id, string room_id, int nb_joueurs)
	{
		
	}

	/// <summary>
	/// Empties the same Menu_centralize object and adds one one-shot button per player, in
	/// playerList order, labelled with the username.
	/// </summary>
	protected virtual void MAJ_Menu_centralize()
	{
		Menu_centralize.Clear();
		foreach (Player pl in playerList)
		{
			Menu_centralize.Add_bt_menu(pl.username, Button_menu.TYPE_BOUTON_1COUP);
		}
	}
	/// <summary>
	/// Returns the first player whose username equals nom exactly, or null.
	/// </summary>
	protected Player get_player_in_list(string nom)
	{
		foreach(Player pl in playerList)
		{
			if(nom.Equals(pl.username))
			{
				return pl;
			}
		}
		return null;
	}

    /// <summary>
    /// Panel getters that return null here; subclasses that own the panels override them.
    /// </summary>
    public virtual GameObject get_Panel_Zappette()
    {
        return null;
    }
    
    public virtual GameObject get_panel_player_profile()
    {
        return null;
    }
    public virtual void ouvrir_vestiaire()
	{

	}
	public virtual void fermer_vestiaire()
	{
		
	}
	public virtual Text get_txt_type_vestiaire()
	{
		return null;
	}
    public virtual GameObject get_mumble_object()
    {
        return null;
    }
	// MENU_VESTIAIRE
	public void activate_camera_player()
	{
		// main_camera must carry a WowCamera_003 component; these two methods switch that
		// component on and off.
		main_camera.GetComponent<WowCamera_003>().enabled = true;
	}
	public void unactivate_camera_player()
	{
		main_camera.GetComponent<WowCamera_003>().enabled = false;
	}
	// END MENU_VESTIAIRE


    protected class List_bt_menu : List<Button_menu>
    {
        /// <summary>
        /// Menu kinds, passed to setTypeMenu and, as menu_parent, to ButtonClicked, so a handler
        /// can tell which menu a name came from.
        /// </summary>
        public const int type_Menu_main = 1;
        public const int type_Menu_centralize = 2;
        public const int type_Menu_anims = 3;
        public const int type_Menu_anims_dance = 4;
        public const int type_Menu_effects = 5;
        public const int type_Menu_mounts = 6;
        public const int type_Menu_quit_confirm = 7;
        public const int type_Menu_init_pos_vessels = 8;
        public const int type_Menu_effets_spells = 9;
        public const int type_Menu_SceneTeleport = 10;
        public const int type_Menu_SceneTeleport_lofts = 11;
        public const int type_Menu_AccessScene = 12;

        /// <summary>
        /// Stays an empty string until setTitle is called.
        /// </summary>
        string title = System.String.Empty;
        int type_menu;

        public List_bt_menu()
        {

        }

        public void Add_bt_menu(Button_menu bt)
        {
            Add(bt);
        }

        /// <summary>
        /// Toggle buttons (TYPE_BOUTON_1POINT) get " On" added to their text, so "OBE" shows as
        /// "OBE On". Other types show the name unchanged. Every button made here starts off and
        /// visible.
        /// </summary>
        public void Add_bt_menu (string name, int type)
		{
			string txt = name;
			if (type == Button_menu.TYPE_BOUTON_1POINT) {
				txt += " On";
			}
			Add (new Button_menu () { Name = name, Text = txt, IsOn = false, Type = type, Actif = true, Text_origine = string.Empty });
		}
		/// <summary>
		/// Same as Add_bt_menu, but places the button at index no_place_liste, which List.Insert
		/// only accepts from 0 up to Count.
		/// </summary>
		public void Insert_bt_menu (string name, int type, int no_place_liste)
		{
			string txt = name;
			if (type == Button_menu.TYPE_BOUTON_1POINT) {
				txt += " On";
			}
			Insert (no_place_liste, new Button_menu () { Name = name, Text = txt, IsOn = false, Type = type, Actif = true, Text_origine = string.Empty });
		}

        /// <summary>
        /// Same as the two-argument form, with the visibility given by the caller.
        /// </summary>
        public void Add_bt_menu(string name, int type, bool actif)
        {
            string txt = name;
            if (type == Button_menu.TYPE_BOUTON_1POINT)
            {
                txt += " On";
            }
            Add(new Button_menu() { Name = name, Text = txt, IsOn = false, Type = type, Actif = actif, Text_origine = string.Empty });
        }
		/// <summary>
		/// The text is the bare name with no " On" suffix, and Text_origine is kept separately.
		/// SetIsOn is called even though the initializer already sets IsOn, so whatever SetIsOn
		/// does beyond storing the flag also runs for the starting state.
		/// </summary>
		public void Add_bt_menu(string name, string txt_origine, bool ison, int type, bool actif)
		{
			Button_menu btm = new Button_menu() { Name = name, Text = name, IsOn = ison, Type = type, Actif = actif, Text_origine = txt_origine };
			btm.SetIsOn(ison);
			Add(btm);
		}
        /// <summary>
        /// A missing button counts as off, which lets callers test names that the current menu may
        /// not contain.
        /// </summary>
        public bool Button_IsOn (string name)
		{
			bool isOn = false;
			Button_menu bt = get_button(name);
			if (bt != null) {
				isOn = bt.IsOn;
			}
			return isOn;
		}
		/// <summary>
		/// Linear search by exact, case-sensitive name. It returns the first match, or null when
		/// there is none.
		/// </summary>
		public Button_menu get_button(string name)
		{
			foreach (Button_menu bt in this)
			{
				if(bt.Name.Equals(name))
				{
					return bt;
				}
			}
			return null;
		}

        /// <summary>
        /// Position counted from 1: the third button gives 3. A missing name gives -1.
        /// </summary>
        public int get_no_button(string name)
        {
            int no = 0;
            foreach (Button_menu bt in this)
            {
                no++;
                if (bt.Name.Equals(name))
                {
                    return no;
                }
            }
            return -1;
        }


        public void setTitle(string text)
        {
            title = text;
        }
        public string getTitle()
        {
            return title;
        }
        public void setTypeMenu(int t)
        {
            type_menu = t;
        }
        public int getTypeMenu()
        {
            return type_menu;
        }

        public void clear_menu()
        {
            Clear();
        }
    }

    /// <summary>
    /// Click hooks. The two-argument form also carries one of the type_Menu_* kinds.
    /// </summary>
    public virtual void ButtonClicked(int menu_parent, string nom)
    {
    }
    public virtual void ButtonClicked(string nom)
    {
    }
}
