/*
 * Checks the PC menus by playing text commands in the start scene, without the online option. Each
 * test calls Jouer with some options and a list of clicks or keys, then checks the returned
 * screen, the active scene name or a few components. Jouer fails on any exception the host
 * recorded and returns the final screen. Panneau cuts one panel's line out of that screen.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// The jobs of the PC menus, played through the start's own scene, single-player.
/// </summary>
public class MenusTests {

	/// <summary>
	/// Calls Demarrage.Demarrer with the options before running the commands. The exception check
	/// follows the last command, so it covers the whole sequence.
	/// </summary>
	static string Jouer (string[] options, params string[] commandes) {
		Demarrage.Demarrer (options);
		foreach (string c in commandes) {
			Demarrage.Commande (c);
		}
		Assert.Empty (Host.Exceptions);
		return Demarrage.Ecran ();
	}

	static string Panneau (string ecran, string nom) {
		// Matches on the trimmed start of a line but returns the line untrimmed, which is why
		// callers trim it. A panel that is not shown gives an empty string, so Contains checks
		// fail rather than throw on null.
		return ecran.Split ('\n').FirstOrDefault (l => l.Trim ().StartsWith (nom + ":")) ?? string.Empty;
	}

	[Fact]
	public void Main_menu_follows_the_rights_of_the_level_code () {
		Assert.Contains ("[GlobalSpells]", Panneau (Jouer (new[] { "--level", "111111" }), "Panel_MenuMain"));
		string menu = Panneau (Jouer (new string[0]), "Panel_MenuMain");
		Assert.Equal ("Panel_MenuMain: [Chat] [Options] [Scenes] [Player Anims] [Effects] [Mounts] [Cloakroom] [Home] [Quit]", menu.Trim ());
	}

	[Fact]
	public void Teleport_through_the_lofts_and_a_scene_that_forbids_effects_switches_them_off () {
		// Lofts then Loft 1 must make loft1 the active scene.
		Jouer (new string[0], "click Scenes", "click Lofts", "click Loft 1");
		Assert.Equal ("loft1", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		// Going to Forest with wings and OBE on must remove the wings and the OBE avatar. It must
		// also hide Mounts from the main menu and leave only Aura and Halo in the effects panel.
		string ecran = Jouer (new string[0], "click Effects", "click Wings On", "click OBE On", "click Scenes", "click Forest", "click Effects");
		Assert.Equal ("forest", UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		Assert.DoesNotContain ("Wings", ecran);
		Assert.DoesNotContain ("player_formal", ecran);
		Assert.DoesNotContain ("[Mounts]", Panneau (ecran, "Panel_MenuMain"));
		Assert.Equal ("Panel_MenuEffects: [Aura On] [Halo On]", Panneau (ecran, "Panel_MenuEffects").Trim ());
	}

	[Fact]
	public void Anims_and_dances_play_on_the_avatar_by_genre () {
		// Wave sets PAnim to 7 on the avatar. With genre F the anims panel starts with Sexy, and
		// Samba 1 sets Danse to 9.
		Assert.Contains ("anim PAnim=7", Jouer (new string[0], "click Player Anims", "click Wave"));
		string ecran = Jouer (new[] { "--genre", "F" }, "click Player Anims", "click Dance", "click Samba 1");
		Assert.StartsWith ("Panel_MenuAnims: \"Player Anims\" [Sexy]", Panneau (ecran, "Panel_MenuAnims").Trim ());
		Assert.Contains ("anim Danse=9", ecran);
	}

	[Fact]
	public void Effects_obe_classic_avatar_and_one_personal_spell_at_a_time () {
		// OBE shows the player_formal avatar at (5, 0, 5), while the aura sits at (5, 1, 7)
		// attached to LocalPlayer. Switching Glow on and then Sparks on leaves only Sparks, and
		// the panel offers Glow On and Sparks Off.
		string ecran = Jouer (new string[0], "click Effects", "click OBE On", "click Aura On", "click Wings On", "click Spells", "click Glow On", "click Sparks On");
		Assert.Contains ("player_formal (5, 0, 5)", ecran);
		Assert.Contains ("Aura(Clone) (5, 1, 7) on LocalPlayer", ecran);
		Assert.Contains ("wears Wings", ecran);
		Assert.Contains ("Sparks_BM(Clone)", ecran);
		Assert.DoesNotContain ("Glow_BM", ecran);
		Assert.Equal ("Panel_MenuEffects: [Glow On] [Sparks Off]", Panneau (ecran, "Panel_MenuEffects").Trim ());
		// Each effect switched on and then off again must leave nothing behind.
		ecran = Jouer (new string[0], "click Effects", "click OBE On", "click OBE Off", "click Aura On", "click Aura Off");
		Assert.DoesNotContain ("player_formal", ecran);
		Assert.DoesNotContain ("Aura(Clone)", ecran);
	}

	[Fact]
	public void A_scene_that_forbids_personal_spells_turns_their_buttons_off () {
		string ecran = Jouer (new string[0], "click Effects", "click Spells", "click Glow On", "click Scenes", "click Forest", "click Scenes", "click Lofts", "click Loft 1", "click Effects", "click Spells");
		// Glow, switched on before the trip to Forest, is off once the player reaches Loft 1, so
		// both spell buttons read On again.
		Assert.Equal ("Panel_MenuEffects: [Glow On] [Sparks On]", Panneau (ecran, "Panel_MenuEffects").Trim ());
	}

	[Fact]
	public void Obe_moves_only_the_effects_attached_to_the_player () {
		string ecran = Jouer (new string[0], "click Effects", "click Halo On", "click OBE On", "click OBE Off", "keys up");
		// The lines are trimmed and compared whole. After the player moved up, the halo must stand
		// at (5, 1, 7) with no "on LocalPlayer" suffix.
		Assert.Contains ("Halo(Clone) (5, 1, 7)", ecran.Split ('\n').Select (l => l.Trim ()));
	}

	[Fact]
	public void A_short_lived_personal_spell_stays_until_its_button_turns_it_off () {
		// Four seconds later the sparks are still there; only Sparks Off removes them.
		Assert.Contains ("Sparks_BM(Clone)", Jouer (new string[0], "click Effects", "click Spells", "click Sparks On", "wait 4"));
		Assert.DoesNotContain ("Sparks_BM(Clone)", Jouer (new string[0], "click Effects", "click Spells", "click Sparks On", "click Sparks Off"));
	}

	[Fact]
	public void Cloakroom_goes_through_the_cloakrooms_the_scene_allows () {
		// Three steps forward and one back land on the Party cloakroom and its outfit.
		string ecran = Jouer (new string[0], "click Cloakroom", "click >", "click >", "click >", "click <");
		Assert.Contains ("\"Party\" [<] [>]", ecran);
		Assert.Contains ("wears Outfit_Party", ecran);
		// Going to Forest puts Outfit_Casual back on, and in Forest the cloakroom offers no >
		// button.
		ecran = Jouer (new string[0], "click Cloakroom", "click >", "click Scenes", "click Forest");
		Assert.Contains ("wears Outfit_Casual", ecran);
		Assert.DoesNotContain ("[>]", Jouer (new string[0], "click Scenes", "click Forest", "click Cloakroom"));
	}

	[Fact]
	public void Options_time_profile_picture_and_spell_keys () {
		// With level 111111, Time sets the camera's SkyboxSwitch moment_courant to 1, and Player
		// picture adds a Spell keys switch. Its On button sets
		// ItemsSpellsController.spells__actifs and changes the label to Off.
		string ecran = Jouer (new[] { "--level", "111111" }, "click Options", "click Time", "click Profile", "click Player picture", "click On");
		Assert.Equal (1, GameObject.Find ("Main Camera").GetComponent<SkyboxSwitch> ().moment_courant);
		Assert.Contains ("Panel_profile: [Load picture]", ecran);
		Assert.Contains ("[Time] [Profile] [Player picture] \"Spell keys\" [Off]", ecran);
		Assert.True (ItemsSpellsController.spells__actifs);
		// Without that level, pressing Player picture twice closes its panel, and no Spell keys
		// switch shows.
		ecran = Jouer (new string[0], "click Options", "click Player picture", "click Player picture");
		Assert.DoesNotContain ("Panel_photoplayer", ecran);
		Assert.DoesNotContain ("Spell keys", ecran);
	}

	[Fact]
	public void Chat_ia_home_and_quit () {
		// Chat toggles its panel, IA message shows its text, and Home puts the player back at the
		// origin.
		Assert.Contains ("Panel_Chat:", Jouer (new string[0], "click Chat"));
		Assert.DoesNotContain ("Panel_Chat:", Jouer (new string[0], "click Chat", "click Chat"));
		string ecran = Jouer (new string[0], "click IA", "click IA message", "click Home");
		Assert.Contains ("Panel_IAMessage: \"A message from the IA\"", ecran);
		Assert.Contains ("LocalPlayer (0, 0, 0)", ecran);
		// Cancel keeps the game running and Confirm quits.
		Jouer (new string[0], "click Quit", "click Cancel");
		Assert.False (Host.Quitted);
		Jouer (new string[0], "click Quit", "click Confirm");
		Assert.True (Host.Quitted);
	}

	[Fact]
	public void Ctrl_alt_hides_and_shows_the_interface_and_the_login_scene_is_the_pc_one () {
		// Ctrl+Alt hides the interface and clears Profil_avatar.display, and a second press shows
		// the main menu again. The PC login scene is login.
		Assert.DoesNotContain ("Panel_MenuMain", Jouer (new string[0], "keys ctrl+alt"));
		Assert.False (Profil_avatar.display);
		Assert.Contains ("Panel_MenuMain", Jouer (new string[0], "keys ctrl+alt", "keys ctrl+alt"));
		Assert.Equal ("login", GameObject.Find ("InterfaceController").GetComponent<GlobalInterfaceController> ().get_nom_scene_login ());
	}
}
