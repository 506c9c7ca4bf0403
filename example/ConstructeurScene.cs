// The host's part: builds the scene that the game's scripts expect, with the names, tags and
// inspector values they look up, as the Unity editor would have saved it; the art is left out.
using System;
using UnityEngine;
using UnityEngine.UI;

public static partial class ConstructeurScene {
	/// <summary>
	/// Colour given to every menu button template as color_bt_on, with white as color_bt_off; the
	/// three-argument Color constructor leaves alpha at 1.
	/// </summary>
	public static readonly Color orange = new Color (1.0f, 0.64f, 0.0f);

	/// <summary>
	/// Adds the given component types in the order they are passed and, only when parent is
	/// non-null, attaches the new object under it. Passing false to SetParent keeps the child's
	/// local position, rotation and scale as they are instead of adjusting them to keep its world
	/// pose. With a null parent the object stays at the root.
	/// </summary>
	public static GameObject Objet (string nom, GameObject parent, params Type[] composants) {
		GameObject go = new GameObject (nom, composants);
		if (parent != null) {
			go.transform.SetParent (parent.transform, false);
		}
		return go;
	}

	/// <summary>
	/// Tagging overload. A string third argument cannot convert to Type, so a call such as Objet
	/// ("Saddle", cheval, "pilotSeat", typeof (VehiculePersoSeatController)) resolves here and sets
	/// the tag after the object is built.
	/// </summary>
	static GameObject Objet (string nom, GameObject parent, string tag, params Type[] composants) {
		GameObject go = Objet (nom, parent, composants);
		go.tag = tag;
		return go;
	}

	/// <summary>
	/// Returns the Text component rather than its GameObject, so callers can store it directly in a
	/// controller field such as acces.title.
	/// </summary>
	static Text Texte (string nom, GameObject parent, string texte) {
		Text t = Objet (nom, parent, typeof (Text)).GetComponent<Text> ();
		t.text = texte;
		return t;
	}

	/// <summary>
	/// A button labelled by its child "Text", its click wired to cible.methode as in the editor.
	/// </summary>
	public static GameObject Bouton (string nom, GameObject parent, string texte, UnityEngine.Object cible, string methode, string argument = null) {
		// The label is a child named "Text"; Modele_menu, the global-spell template and the TXT_
		// fields of the PC menu later fetch it with transform.Find ("Text").
		GameObject b = Objet (nom, parent, typeof (RectTransform), typeof (Image), typeof (Button));
		Texte ("Text", b, texte);
		// A null cible adds no listener. Modele_menu and the global-spell template use this to get
		// a bare button and then wire the click to their own controller.
		if (cible != null) {
			// The optional argument goes through with the listener, as the Android speed buttons
			// do with "1" to "4".
			b.GetComponent<Button> ().onClick.AddPersistentListener (cible, methode, argument);
		}
		return b;
	}

	/// <summary>
	/// A menu button template whose click goes to its controller's methode; lier hands it its menu.
	/// </summary>
	static GameObject Modele_menu<T> (string nom, GameObject parent, string methode, Action<T> lier) where T : ButtonMenuController {
		// Starts from a bare button with an empty label and no click listener.
		GameObject b = Bouton (nom, parent, string.Empty, null, null);
		T c = b.AddComponent<T> ();
		// The controller is added to the button itself, and its ButtonText is the "Text" child
		// that Bouton created.
		c.ButtonText = b.transform.Find ("Text").GetComponent<Text> ();
		c.color_bt_on = orange;
		c.color_bt_off = Color.white;
		// lier sets the menu link specific to T, because the PC and Android controllers name that
		// field differently (menu_controller and menu_controller_Android, see Modele_menu and
		// Modele_menu_Android).
		lier (c);
		// The click goes to methode on the controller on this button: "Button_Click" for the PC
		// templates and "Button_Click_Android" for the Android ones.
		b.GetComponent<Button> ().onClick.AddPersistentListener (c, methode);
		return b;
	}

	/// <summary>
	/// PC form of the template, which links each button to the PC menu through menu_controller.
	/// </summary>
	static GameObject Modele_menu (string nom, GameObject parent, InterfaceMenuController_PC menu) {
		return Modele_menu<ButtonMenuController> (nom, parent, "Button_Click", c => c.menu_controller = menu);
	}

	/// <summary>
	/// The panel that asks for a scene's password.
	/// </summary>
	static GameObject Panneau_acces (GameObject parent, GameObject ntwk) {
		// The panel carries AccessSceneController itself, and that controller's panel_Access field
		// points back to this same object. The PC and Android interfaces each get their own panel
		// of this name.
		GameObject panneau = Objet ("Panel_AccessScene", parent, typeof (AccessSceneController));
		AccessSceneController acces = panneau.GetComponent<AccessSceneController> ();
		// Three empty Text children become the controller's title, password field and info line.
		acces.title = Texte ("Title", panneau, string.Empty);
		acces.password_field = Texte ("Password", panneau, string.Empty);
		acces.info = Texte ("Info", panneau, string.Empty);
		acces.panel_Access = panneau;
		// ntwk must already carry a MultiSceneControler, so this runs only after Construire has
		// built the network object.
		acces.multiscctrlr = ntwk.GetComponent<MultiSceneControler> ();
		return panneau;
	}

	/// <summary>
	/// The cloakroom panel: its name, and the previous/next buttons.
	/// </summary>
	static GameObject Panneau_vestiaire (GameObject parent, GameObject ntwk, out Text nom, out GameObject precedent_suivant) {
		// Returns the panel. The name Text and the PrevNext holder come back through out
		// parameters, so callers can assign them straight into their menu's fields.
		GameObject panneau = Objet ("Panel_MenuVestiaire", parent, typeof (RectTransform));
		nom = Texte ("Cloakroom", panneau, string.Empty);
		precedent_suivant = Objet ("PrevNext", panneau);
		// The "<" and ">" buttons call the Vestiaire_controller on ntwk, not the menu, so ntwk
		// must carry one before this runs.
		Vestiaire_controller vest = ntwk.GetComponent<Vestiaire_controller> ();
		Bouton ("Previous", precedent_suivant, "<", vest, "vestiaire_precedent");
		Bouton ("Next", precedent_suivant, ">", vest, "vestiaire_suivant");
		return panneau;
	}

	/// <summary>
	/// A root-level, tagged object. The caller of each one made here later hands it to
	/// Host.MakePrefab.
	/// </summary>
	static GameObject Prefab (string nom, string tag, params Type[] composants) {
		GameObject go = Objet (nom, null, tag, composants);
		return go;
	}

	/// <summary>
	/// A 200x270 texture wrapped whole in a sprite with its pivot at the bottom-left corner. The
	/// name matters because Contenu_panneau prints a named sprite by its name and an unnamed one as
	/// "picture 200x270".
	/// </summary>
	static Sprite Image_vide (string nom) {
		Texture2D tex = new Texture2D (200, 270);
		Sprite s = Sprite.Create (tex, new Rect (0, 0, 200, 270), Vector2.zero);
		s.name = nom;
		return s;
	}

	/// <summary>
	/// Every classic spell gets the same offset (2, 1, 0). The three flags are positional; for
	/// example, Spell ("Halo", halo, false, false, false) clears unitor, compatible_OBE and enfant.
	/// </summary>
	static Spell_classique Spell (string nom, GameObject prefab, bool unitor, bool compatible_OBE, bool enfant) {
		return new Spell_classique { nom = nom, spell_prefab = prefab, spell_unitor = unitor, compatible_OBE = compatible_OBE, spell_enfant = enfant, spell_Offset = new Vector3 (2, 1, 0) };
	}

	/// <summary>
	/// The suffix keeps the prefab names distinct across the nine calls in Construire. For example,
	/// "BF" gives "Glow_BF" and "Sparks_BF", so 18 prefabs are made in all.
	/// </summary>
	static Liste_Spell_perso_avatar Spells_perso (string suffixe) {
		GameObject glow = Prefab ("Glow_" + suffixe, "Untagged", typeof (MA_SpellOwner));
		GameObject sparks = Prefab ("Sparks_" + suffixe, "Untagged", typeof (MA_SpellOwner), typeof (SpellPersoFugace));
		Host.MakePrefab (glow);
		Host.MakePrefab (sparks);
		// Glow keeps the type's default enfant and offset, while Sparks sets spell_enfant to false
		// and its offset to (2, 0, 0).
		return new Liste_Spell_perso_avatar { liste_spells_perso = new Spell_perso_avatar[] {
				new Spell_perso_avatar { nom = "Glow", spell_prefab = glow },
				new Spell_perso_avatar { nom = "Sparks", spell_prefab = sparks, spell_enfant = false, spell_Offset = new Vector3 (2, 0, 0) } } };
	}

	/// <summary>
	/// complete switches four menus together: OBE, avatar spells to activate, personal spells and
	/// mounts. The other six menus and inclure_dans_menu_scenes are always true. "forest" passes
	/// false, so only those four menus are off there.
	/// </summary>
	static SceneObject Scene (string nom_unity, string nom_affiche, bool complete, string[] vestiaires, bool loft, bool mot_de_passe) {
		return new SceneObject { nom_scene_UNITY = nom_unity, nom_scene_AFFICHEENGAME = nom_affiche, options_scene = new SceneInterfaceProperties {
				Menu_SceneTeleport_actif = true, Menu_Centralize_actif = true, Menu_Anims_actif = true, Menu_Effects_actif = true,
				Menu_OBE_actif = complete, Menu_SpellsClassiques_actif = true, Menu_SpellsAvatarAActiver_actif = complete,
				Menu_Spells_Perso_actif = complete, Menu_Mounts_actif = complete, Menu_Vestiaire_actif = true,
				liste_noms_vestiaires = vestiaires, est_un_loft = loft, mot_de_passe = mot_de_passe, inclure_dans_menu_scenes = true } };
	}

	static Parametre_vitesse_vehicule Vitesses (string nom, float f1) {
		// The higher speeds are multiples of f1. Vitesses ("Horse", 3) gives 3, 6, 9 and 12.
		return new Parametre_vitesse_vehicule { nom_vehicule = nom, vitesse_f1 = f1, vitesse_f2 = 2 * f1, vitesse_f3 = 3 * f1, vitesse_f4 = 4 * f1 };
	}

	/// <summary>
	/// A vessel and its seats chair00 (the pilot's) to chairNN.
	/// </summary>
	static GameObject Vaisseau (string nom, int nb_sieges, bool grand) {
		// A root-level object tagged "Vessel" whose controller's vessel field points back to the
		// object itself.
		GameObject v = Objet (nom, null, "Vessel", typeof (CharacterController), typeof (NetworkTransformSender), typeof (VesselControllerScript));
		VesselControllerScript vcs = v.GetComponent<VesselControllerScript> ();
		vcs.vessel = v;
		vcs.Nb_Seats = nb_sieges;
		vcs.is_great_flyship = grand;
		// Seat i sits at local (0, 1, i), one unit apart along z. Only seat 0 is tagged
		// "pilotSeat" and flagged isPilotSeat. With nb_sieges 3 this gives chair00 (the pilot's),
		// chair01 and chair02.
		for (int i = 0; i < nb_sieges; i++) {
			GameObject siege = Objet ("chair0" + i, v, i == 0 ? "pilotSeat" : "Untagged", typeof (VesselSeatController));
			siege.transform.localPosition = new Vector3 (0, 1, i);
			VesselSeatController vsc = siege.GetComponent<VesselSeatController> ();
			vsc.vehicule = v;
			vsc.isPilotSeat = i == 0;
			vsc.offset_seat_player = new Vector3 (0, 0.5f, 0);
		}
		return v;
	}

	/// <summary>
	/// The whole scene; Host.LoadScene then starts it.
	/// </summary>
	public static void Construire () {
		// --- the local player
		GameObject player = Objet ("LocalPlayer", null, "Player", typeof (CharacterController), typeof (MoveController), typeof (NetworkTransformSender));
		// The player itself has no Animator, so Ecran's GetComponentInChildren<Animator> finds the
		// Avatar's. The names Ecran prints after "wears" are then the Avatar's child objects:
		// Wings and the outfits.
		player.transform.position = new Vector3 (5, 0, 5);
		GameObject avatar = Objet ("Avatar", player, typeof (Animator), typeof (AvatarAnimController), typeof (AnimatorForward));
		// Wings starts inactive, and its name matches nom_GO_avatar "Wings" in the avatar spell
		// set up on the network object.
		Objet ("Wings", avatar).SetActive (false);
		Vestiaire[] vestiaires = new Vestiaire[3];
		string[] noms_vestiaires = { "Casual", "Beach", "Party" };
		// Each wardrobe is an inactive "Outfit_" child of the avatar with the same name as its
		// entry. "Casual" is also the one wardrobe listed for the "forest" scene.
		for (int i = 0; i < 3; i++) {
			GameObject tenue = Objet ("Outfit_" + noms_vestiaires [i], avatar);
			tenue.SetActive (false);
			vestiaires [i] = new Vestiaire { nom_vestiaire = noms_vestiaires [i], tenue = tenue };
		}

		// --- spells and mounts
		GameObject aura = Prefab ("Aura", "Untagged", typeof (MA_SpellOwner));
		GameObject halo = Prefab ("Halo", "Untagged", typeof (MA_SpellOwner));
		GameObject lumiere = Prefab ("Light", "Untagged", typeof (MA_SpellOwner));
		// The horse is the one prefab carrying animation and audio controllers. Its AnimsVehicule
		// lists "Rear" and "Gallop".
		GameObject cheval = Prefab ("Horse", "Untagged", typeof (CharacterController), typeof (NetworkTransformSender), typeof (NetworkTransformReceiver),
			typeof (MA_SpellOwner), typeof (Animator), typeof (VehiculeAnimController), typeof (AudioSource), typeof (VehiculeAudioController), typeof (AnimController), typeof (AnimsVehicule));
		cheval.GetComponent<Animator> ().LastState = "Idle";
		cheval.GetComponent<AnimsVehicule> ().liste_noms_animations = new string[] { "Rear", "Gallop" };
		// As with the vessel seats, the saddle is tagged "pilotSeat" and its vehicule field points
		// back at the mount that owns it.
		GameObject selle = Objet ("Saddle", cheval, "pilotSeat", typeof (VehiculePersoSeatController));
		VehiculePersoSeatController vpsc = selle.GetComponent<VehiculePersoSeatController> ();
		vpsc.vehicule = cheval;
		vpsc.type_seat = VehiculeSeatController.Type_seat.Califourchon;
		vpsc.offset_seat_player = new Vector3 (0, 0.5f, 0);
		vpsc.offset_camera_Y = 1.0f;
		// The personal vehicle is tagged "myVehicule", and its seat's vehicule field links back to
		// it like the saddle's.
		GameObject navette_perso = Prefab ("151", "myVehicule", typeof (CharacterController), typeof (NetworkTransformSender), typeof (NetworkTransformReceiver), typeof (MA_SpellOwner));
		GameObject siege = Objet ("Seat", navette_perso, "pilotSeat", typeof (VehiculePersoSeatController));
		siege.GetComponent<VehiculePersoSeatController> ().vehicule = navette_perso;
		// Of the two vessel prefabs, only this two-seat one gets MA_SpellOwner; it is the one
		// listed as a mount with is_a_vessel.
		GameObject vessel = Vaisseau ("Vessel", 2, false);
		vessel.AddComponent<MA_SpellOwner> ();
		GameObject grand_vaisseau = Vaisseau ("GreatShuttle", 3, true);
		// All seven prefabs go to Host.MakePrefab only after their children and fields are set.
		foreach (GameObject p in new GameObject[] { aura, halo, lumiere, cheval, navette_perso, vessel, grand_vaisseau }) {
			Host.MakePrefab (p);
		}

		// Tagged "ntwkCtrl"; Ecran finds the ItemsSpellsController through this tag.
		GameObject ntwk = Objet ("NetworkController", null, "ntwkCtrl", typeof (SpellController), typeof (VesselController), typeof (MultiSceneControler),
			typeof (obe), typeof (HomeController), typeof (CentralizationController), typeof (Vestiaire_controller), typeof (NetworkController), typeof (Vitesse), typeof (ItemsSpellsController));
		SpellController sc = ntwk.GetComponent<SpellController> ();
		sc.liste_spells_classiques = new Liste_Spells_classique { liste_spells_classiques = new Spell_classique[] {
				Spell ("Aura", aura, false, true, true), Spell ("Halo", halo, false, false, false), Spell ("Light", lumiere, true, true, true) } };
		sc.liste_spells_avatar_a_activer = new Liste_Spell_avatar_a_activer { liste_spells_avatar_a_activer = new Spell_avatar_a_activer[] {
				new Spell_avatar_a_activer { nom = "Wings", nom_GO_avatar = "Wings" } } };
		sc.spells_perso_avatar = new Spells_perso_avatar {
			ListeSpells_unitaryM = Spells_perso ("U"), ListeSpells_RaceBlancheF = Spells_perso ("BF"), ListeSpells_RaceBlancheM = Spells_perso ("BM"),
			ListeSpells_RaceJauneF = Spells_perso ("JF"), ListeSpells_RaceJauneM = Spells_perso ("JM"), ListeSpells_RaceNoireF = Spells_perso ("NF"),
			ListeSpells_RaceNoireM = Spells_perso ("NM"), ListeSpells_RaceRougeF = Spells_perso ("RF"), ListeSpells_RaceRougeM = Spells_perso ("RM") };
		sc.liste_spells_montures = new Liste_Spells_montures { liste_spells_montures = new Spell_monture[] {
				new Spell_monture { nom = "Horse", spell_prefab = cheval, spell_Offset = new Vector3 (3, 0, 0) },
				new Spell_monture { nom = "Shuttle", spell_prefab = navette_perso, spell_Offset = new Vector3 (4, 0, 0) },
				new Spell_monture { nom = "Vessel", spell_prefab = vessel, is_a_vessel = true, spell_Offset = new Vector3 (6, 0, 0) } } };
		ntwk.GetComponent<VesselController> ().FlyShipPrefab = grand_vaisseau;
		// Four scenes. "plaza" matches the Host.SceneName that Demarrer sets before building.
		// "loft1" is the only loft, and "temple" is the only one with mot_de_passe set, which the
		// access panel deals with.
		ntwk.GetComponent<MultiSceneControler> ().liste_scenes = new SceneObject[] {
			Scene ("plaza", "Plaza", true, new string[0], false, false),
			Scene ("forest", "Forest", false, new string[] { "Casual" }, false, false),
			Scene ("loft1", "Loft 1", true, new string[0], true, false),
			Scene ("temple", "Temple", true, new string[0], false, true) };
		// The home point is the transform of an empty root object named "Home".
		ntwk.GetComponent<HomeController> ().point_home = Objet ("Home", null).transform;
		ntwk.GetComponent<Vestiaire_controller> ().vestiaires = vestiaires;
		Vitesse vitesse = ntwk.GetComponent<Vitesse> ();
		// The avatar's speeds come out as 1, 2, 3 and 4. The vehicle entries are named like the
		// Horse, Vessel and GreatShuttle prefabs.
		vitesse.parametres_avatar = Vitesses ("Avatar", 1);
		vitesse.parametres_vehicules.Add (Vitesses ("Horse", 3));
		vitesse.parametres_vehicules.Add (Vitesses ("Vessel", 5));
		vitesse.parametres_vehicules.Add (Vitesses ("GreatShuttle", 10));
		GameObject remote = Prefab ("RemotePlayer", "Untagged", typeof (NetworkTransformReceiver), typeof (Profil_avatar));
		// The remote player's profile picture is a named blank sprite, so screens show it as <...:
		// profil_remote>.
		remote.GetComponent<Profil_avatar> ().image_profil = Image_vide ("profil_remote");
		Objet ("Avatar", remote, typeof (Animator), typeof (AvatarAnimController));
		Host.MakePrefab (remote);
		ntwk.GetComponent<NetworkController> ().prefab_remote_player = remote;

		// --- the world: a great vessel with its tour, the player's flying object, switchable groups
		GameObject navette = Vaisseau ("GreatShuttle", 3, true);
		navette.transform.position = new Vector3 (20, 0, 0);
		navette.AddComponent<VisiteGuidee> ();
		GameObject tapis = Objet ("FlyingCarpet", null);
		tapis.transform.position = new Vector3 (-5, 1, 0);
		Objet ("Seat", tapis, typeof (DB_SeatOnMyOwnObject));
		GlobalSpellGroup[] groupes = {
			new GlobalSpellGroup { nom = "Rain", touche = KeyCode.R, objets = new GameObject[] { Objet ("Rain", null) } },
			new GlobalSpellGroup { nom = "Thunder", est_fugace = true, touche = KeyCode.T, objets = new GameObject[] { Objet ("Thunder", null) } } };
		// Rain starts inactive and Thunder active. Ecran prints each group's objects as "on" or
		// "off" from activeSelf.
		groupes [0].objets [0].SetActive (false);
		ntwk.GetComponent<ItemsSpellsController> ().liste_groupspells_items = new Liste_GroupSpells { liste_groupspells = groupes };
		// Tagged "Removables_ctrlr"; Ecran finds the RemovablesController through this tag and
		// adds the "Trees" group to its world line.
		GameObject removables = Objet ("Removables", null, "Removables_ctrlr", typeof (RemovablesController));
		removables.GetComponent<RemovablesController> ().removable_groups = new RemovableGroup[] {
			new RemovableGroup { nom = "Trees", objets = new GameObject[] { Objet ("Tree1", null), Objet ("Tree2", null) } } };

		// Named "Main Camera", which Ecran looks up by name to print the target this camera
		// follows.
		GameObject camera = Objet ("Main Camera", null, "MainCamera", typeof (WowCamera_003), typeof (SkyboxSwitch), typeof (Animation));
		camera.GetComponent<WowCamera_003> ().target = player.transform;

		// The interface is built last, because its panels read controllers already on ntwk
		// (MultiSceneControler, Vestiaire_controller, ItemsSpellsController).
		Construire_interface (player, camera, ntwk);
	}

	static void Construire_interface (GameObject player, GameObject camera, GameObject ntwk) {
		GameObject canvas = Objet ("Canvas", null);
		// The ProfileController lives on this object. The Android interface reaches it through
		// gic.GetComponent for its own Load button.
		GameObject ic = Objet ("InterfaceController", canvas, "GlobalInterfaceController", typeof (GlobalInterfaceController), typeof (CanvasScaler), typeof (ProfileController));
		GlobalInterfaceController gic = ic.GetComponent<GlobalInterfaceController> ();
		ProfileController profil = ic.GetComponent<ProfileController> ();
		// Nine default profile sprites, each named after its own field so screens can tell them
		// apart.
		profil.profil_defaut_U = Image_vide ("profil_defaut_U");
		profil.profil_defaut_MB = Image_vide ("profil_defaut_MB");
		profil.profil_defaut_FB = Image_vide ("profil_defaut_FB");
		profil.profil_defaut_MJ = Image_vide ("profil_defaut_MJ");
		profil.profil_defaut_FJ = Image_vide ("profil_defaut_FJ");
		profil.profil_defaut_MN = Image_vide ("profil_defaut_MN");
		profil.profil_defaut_FN = Image_vide ("profil_defaut_FN");
		profil.profil_defaut_MR = Image_vide ("profil_defaut_MR");
		profil.profil_defaut_FR = Image_vide ("profil_defaut_FR");

		// Shared by both interfaces. Construire_interface_Android finds it by name under the
		// canvas, so it must exist before that call.
		GameObject photoplayer = Objet ("Panel_photoplayer", canvas);
		GameObject ppp = Objet ("PanelPlayerProfil", photoplayer, typeof (PicturePlayersController));
		PicturePlayersController picture = ppp.GetComponent<PicturePlayersController> ();
		picture.image_profil = Objet ("Photo", ppp, typeof (Image));
		picture.txt_player_name = Texte ("Name", ppp, string.Empty);

		// --- PC interface
		GameObject pc = Objet ("Panel_interface_PC", canvas, typeof (InterfaceMenuController_PC), typeof (ChatController));
		InterfaceMenuController_PC m = pc.GetComponent<InterfaceMenuController_PC> ();
		gic.Panel_interface_PC_WebGL = pc;
		gic.contr_PC = m;
		m.local_player = player;
		m.main_camera = camera;
		m.Panel_photoplayer = photoplayer;

		// Each menu panel gets a "Button_Template" child wired back to m. Mounts, effects and
		// teleport panels also get a plain "Scrollbar" object beside their template.
		m.Panel_MenuMain = Objet ("Panel_MenuMain", pc);
		m.Button_Template_MenuMain = Modele_menu ("Button_Template", m.Panel_MenuMain, m);
		m.Panel_MenuAnims = Objet ("Panel_MenuAnims", pc);
		m.MenuAnims_title = Texte ("Title", m.Panel_MenuAnims, string.Empty);
		m.Button_Template_MenuAnims = Modele_menu ("Button_Template", m.Panel_MenuAnims, m);
		m.Panel_MenuMounts = Objet ("Panel_MenuMounts", pc);
		m.Button_Template_MenuMounts = Modele_menu ("Button_Template", m.Panel_MenuMounts, m);
		m.Scrollbar_mounts = Objet ("Scrollbar", m.Panel_MenuMounts);
		m.Panel_MenuEffects = Objet ("Panel_MenuEffects", pc);
		m.Button_Template_MenuEffects = Modele_menu ("Button_Template", m.Panel_MenuEffects, m);
		m.Scrollbar_effects = Objet ("Scrollbar", m.Panel_MenuEffects);
		// The out parameters fill m.txt_type_vestiaire and m.BtsPrevNext_MenuVestiaire directly.
		m.Panel_MenuVestiaire = Panneau_vestiaire (pc, ntwk, out m.txt_type_vestiaire, out m.BtsPrevNext_MenuVestiaire);
		m.Panel_MenuCentralize = Objet ("Panel_MenuCentralize", pc);
		m.panel_centralize_list = Objet ("List", m.Panel_MenuCentralize, typeof (RectTransform));
		// The Centralize template sits inside the "List" child rather than directly under its
		// panel.
		m.Button_Template_MenuCentralize = Modele_menu ("Button_Template", m.panel_centralize_list, m);
		m.Scrollbar_centralize = Objet ("Scrollbar", m.Panel_MenuCentralize);
		m.Panel_MenuSceneTeleport = Objet ("Panel_MenuSceneTeleport", pc);
		m.Button_Template_MenuSceneTeleport = Modele_menu ("Button_Template", m.Panel_MenuSceneTeleport, m);
		m.Scrollbar_teleport = Objet ("Scrollbar", m.Panel_MenuSceneTeleport);
		m.Panel_AccessScene = Panneau_acces (pc, ntwk);
		m.Button_Template_AccessScene = Modele_menu ("Button_Template", m.Panel_AccessScene, m);

		// options and their sub-panels
		m.Panel_MenuOptions = Objet ("Panel_MenuOptions", pc);
		m.Panel_MenuOptions_Time = Objet ("Time", m.Panel_MenuOptions);
		Bouton ("Button", m.Panel_MenuOptions_Time, "Time", m, "launch_time");
		m.Panel_MenuOptions_profile = Objet ("Profile", m.Panel_MenuOptions);
		// The TXT_ fields store the button's "Text" child object, not the button.
		m.TXT_Button_MenuOptions_profile = Bouton ("Button", m.Panel_MenuOptions_profile, "Profile", m, "edit_profile").transform.Find ("Text").gameObject;
		m.Panel_profile = Objet ("Panel_profile", pc);
		// The profile panel starts inactive. Its Photo image is assigned to the same
		// ProfileController that sits on the InterfaceController object.
		m.Panel_profile.SetActive (false);
		profil.image_profil = Objet ("Photo", m.Panel_profile, typeof (Image));
		Bouton ("Load", m.Panel_profile, "Load picture", profil, "load_photo");
		m.Panel_MenuOptions_photoplayer = Objet ("PlayerPicture", m.Panel_MenuOptions);
		GameObject toggle = Bouton ("Toggle", m.Panel_MenuOptions_photoplayer, "Player picture", m, "picture_players_on_off");
		// A Button with a Toggle added to it. Cliquer flips isOn before it invokes onClick, so
		// picture_players_on_off sees the new state.
		m.Panel_MenuOptions_photoplayer_toogle = toggle.AddComponent<Toggle> ();
		m.Panel_MenuOptions_Allphotoplayer = Objet ("AllPlayersProfile", m.Panel_MenuOptions);
		m.TXT_Button_Allphotoplayer = Bouton ("Button", m.Panel_MenuOptions_Allphotoplayer, "All profiles", m, "Display_List_PlayersProfiles").transform.Find ("Text").gameObject;
		m.Panel_List_Allphotoplayer = Objet ("Panel_List_Allphotoplayer", pc);
		GameObject mode = Bouton ("Mode", m.Panel_List_Allphotoplayer, "Whole game", m, "change_mode_profiles");
		m.Panel_List_Allphotoplayer_toogle_modegame = mode.AddComponent<Toggle> ();
		m.Titre_Panel_Allphotoplayer = Texte ("Title", m.Panel_List_Allphotoplayer, string.Empty);
		// The row template for the players' profile list, with its PlayerPhoto image and
		// PlayerName text children.
		m.Panel_profile_player_Template = Objet ("Profile_Template", m.Panel_List_Allphotoplayer);
		Objet ("PlayerPhoto", m.Panel_profile_player_Template, typeof (Image));
		Texte ("PlayerName", m.Panel_profile_player_Template, string.Empty);
		m.Panel_MenuOptions_init_vessels = Objet ("InitVessels", m.Panel_MenuOptions);
		m.TXT_Button_MenuOptions_List_vessels = Bouton ("Button", m.Panel_MenuOptions_init_vessels, "Init vessels", m, "init_vessels_position").transform.Find ("Text").gameObject;
		m.Panel_List_vessels = Objet ("Panel_List_vessels", pc);
		m.Button_Template_MenuInitPosVessel = Modele_menu ("Button_Template", m.Panel_List_vessels, m);
		m.Panel_MenuOptions_spellkeys = Objet ("SpellKeys", m.Panel_MenuOptions);
		Texte ("Label", m.Panel_MenuOptions_spellkeys, "Spell keys");
		m.TXT_Button_MenuOptions_spellkeys = Bouton ("Button", m.Panel_MenuOptions_spellkeys, "On", m, "activer_spellkeys").transform.Find ("Text").gameObject;

		m.Panel_Chat = Objet ("Panel_Chat", pc);
		ChatController chat = pc.GetComponent<ChatController> ();
		chat.msg_chat = Texte ("Message", m.Panel_Chat, string.Empty);
		chat.Mumble_component = Objet ("Mumble", pc);
		m.controler_chat_PC = chat;
		Bouton ("IA", pc, "IA", m, "ouvrir_pannel_IA");
		m.Panel_IA = Objet ("Panel_IA", pc, typeof (IAController));
		m.Panel_IA.GetComponent<IAController> ().texte = Texte ("Text", m.Panel_IA, string.Empty);
		Bouton ("Close", m.Panel_IA, "Close IA", m, "fermer_panel_IA");
		// IAMessageController sits on a holder object, and its Panel_IAMessage is the child panel
		// that the menu also references.
		GameObject ia_message = Objet ("IAMessage", pc, typeof (IAMessageController));
		m.Panel_IAMessage = Objet ("Panel_IAMessage", ia_message);
		Texte ("Text", m.Panel_IAMessage, "A message from the IA");
		ia_message.GetComponent<IAMessageController> ().Panel_IAMessage = m.Panel_IAMessage;
		Bouton ("IAMessage", pc, "IA message", m, "panel_IAMessage_OnOff");
		m.Panel_Zappette = Objet ("Panel_Zappette", pc);

		m.Panel_Liste_Global_Spells = Objet ("Panel_Liste_Global_Spells", pc, typeof (ListGloabalSpellsController));
		ListGloabalSpellsController lgs = m.Panel_Liste_Global_Spells.GetComponent<ListGloabalSpellsController> ();
		lgs.global_spells_ctrlr = ntwk.GetComponent<ItemsSpellsController> ();
		lgs.title_list = Texte ("Title", m.Panel_Liste_Global_Spells, string.Empty);
		lgs.scrollbar = Objet ("Scrollbar", m.Panel_Liste_Global_Spells);
		lgs.panel_choix_listes = Objet ("Lists", m.Panel_Liste_Global_Spells);
		Bouton ("Next", lgs.panel_choix_listes, "Next list", lgs, "next_list");
		// Built by hand in the same way as Modele_menu's templates, but its
		// ButtonGlobalSpellController links to the list controller lgs rather than to a menu.
		GameObject modele_gs = Bouton ("Button_Template", m.Panel_Liste_Global_Spells, string.Empty, null, null);
		ButtonGlobalSpellController bgs = modele_gs.AddComponent<ButtonGlobalSpellController> ();
		bgs.ButtonText = modele_gs.transform.Find ("Text").GetComponent<Text> ();
		bgs.global_spells_ctrlr = lgs;
		bgs.color_bt_on = orange;
		bgs.color_bt_off = Color.white;
		modele_gs.GetComponent<Button> ().onClick.AddPersistentListener (bgs, "Button_Click");
		// Of the templates built here, only this one is made inactive.
		modele_gs.SetActive (false);
		lgs.bouton_template = modele_gs;

		m.Panel_Confirm = Objet ("Panel_Confirm", pc);
		m.Button_Template_MenuConfirm = Modele_menu ("Button_Template", m.Panel_Confirm, m);

		// The Android interface goes into the same canvas and reuses gic, along with the
		// photoplayer panel and ProfileController built above.
		Construire_interface_Android (canvas, gic, player, camera, ntwk);
	}
}
