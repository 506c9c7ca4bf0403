/*
 * Checks mounts, vessels, seats and the global spells panel by playing text commands in the start
 * scene. Jouer starts the game and runs commands. Encore runs more commands in the same game, so a
 * test can change a component in between and carry on: a scene's options, a mount's owner code, a
 * vessel's seat or tour. Both fail on any exception the host recorded and return the screen. Ligne
 * takes from that screen the first line starting with a given text.
 */
using System.Linq;
using UnityEngine;
using Xunit;

/// <summary>
/// Mounts, seats, vessels and the global spells panel, played through the start's own scene.
/// </summary>
public class MonturesTests {

	static string Jouer (string[] options, params string[] commandes) {
		Demarrage.Demarrer (options);
		return Encore (commandes);
	}

	/// <summary>
	/// Does not call Demarrer, so it continues whatever Jouer or an earlier Encore left.
	/// </summary>
	static string Encore (params string[] commandes) {
		foreach (string c in commandes) {
			Demarrage.Commande (c);
		}
		Assert.Empty (Host.Exceptions);
		return Demarrage.Ecran ();
	}

	static string Ligne (string ecran, string debut) {
		// Lines are trimmed before the prefix is matched and are returned trimmed; a line that is
		// absent gives an empty string.
		return ecran.Split ('\n').Select (l => l.Trim ()).FirstOrDefault (l => l.StartsWith (debut)) ?? string.Empty;
	}

	[Fact]
	public void A_summoned_mount_is_ridden_with_its_speeds_camera_and_anims_then_left () {
		// On the horse's Saddle, after Gallop and one step up, the player rides at speed 3 with
		// Seat=2 at (5, 0.5, 11). The camera follows the horse, which shows Driver=True and
		// Anim=2, and the main menu swaps Mounts for Seat Off.
		string ecran = Jouer (new string[0], "click Mounts", "click Horse On", "seat Horse/Saddle", "click Horse Anims", "click Gallop", "keys up");
		Assert.Equal ("LocalPlayer (5, 0.5, 11) on Saddle speed 3 anim Seat=2 wears Outfit_Casual", Ligne (ecran, "LocalPlayer"));
		Assert.Equal ("Main Camera follows Horse", Ligne (ecran, "Main Camera"));
		Assert.Contains ("Horse (5, 0, 11) anim Driver=True Anim=2", ecran);
		Assert.Contains ("[Seat Off]", Ligne (ecran, "Panel_MenuMain"));
		Assert.DoesNotContain ("[Mounts]", Ligne (ecran, "Panel_MenuMain"));
		// Seat Off leaves the player where the horse stood, at speed 1, and gives the camera back.
		// It restores Player Anims and leaves the horse with Driver=False but Anim still 2.
		ecran = Encore ("click Seat Off");
		Assert.StartsWith ("LocalPlayer (5, 0.5, 11) speed 1", Ligne (ecran, "LocalPlayer"));
		Assert.Equal ("Main Camera follows LocalPlayer", Ligne (ecran, "Main Camera"));
		Assert.Contains ("[Player Anims]", Ligne (ecran, "Panel_MenuMain"));
		Assert.EndsWith ("anim Driver=False Anim=2", Ligne (ecran, "Horse"));
		Assert.DoesNotContain ("Horse (", Encore ("click Mounts", "click Horse Off"));
	}

	[Fact]
	public void A_mount_without_anims_is_ridden_and_left_in_a_scene_without_player_anims () {
		Jouer (new string[0]);
		// The options of Loft 1 are changed before going there, so that scene has no player anims.
		// Seated on the shuttle object named 151, the main menu shows neither Player Anims nor
		// Mounts.
		GameObject.FindWithTag ("ntwkCtrl").GetComponent<MultiSceneControler> ().get_options_scene_AFFICHEE ("Loft 1").Menu_Anims_actif = false;
		string ecran = Encore ("click Scenes", "click Lofts", "click Loft 1", "click Mounts", "click Shuttle On", "seat 151/Seat");
		Assert.Equal ("Panel_MenuMain: [Chat] [Options] [Scenes] [Effects] [Cloakroom] [Seat Off] [Home] [Quit]", Ligne (ecran, "Panel_MenuMain"));
		// Leaving the seat sets the speed back to 1 at (5, 0, 9).
		Assert.StartsWith ("LocalPlayer (5, 0, 9) speed 1", Ligne (Encore ("click Seat Off"), "LocalPlayer"));
	}

	[Fact]
	public void Only_the_owner_may_take_the_seat_of_a_mount () {
		Jouer (new string[0], "click Mounts", "click Horse On");
		// With the horse's ownerCode set to 2, the seat command must not put the player on the
		// saddle.
		GameObject.Find ("Horse").GetComponent<MA_SpellOwner> ().ownerCode = 2;
		Assert.DoesNotContain ("on Saddle", Encore ("seat Horse/Saddle"));
	}

	[Fact]
	public void Mounts_and_vessels_left_in_a_scene_are_back_there_on_return () {
		// The screen is taken once the horse and the vessel are left in place. The horse's line
		// can then be compared whole after the trip to Loft 1 and back to Plaza.
		Jouer (new string[0], "click Mounts", "click Horse On", "click Vessel On", "seat Vessel_1/chair00", "keys up", "click Seat Off");
		string avant = Demarrage.Ecran ();
		string ecran = Encore ("click Scenes", "click Lofts", "click Loft 1");
		Assert.DoesNotContain ("Horse", ecran);
		Assert.DoesNotContain ("Vessel_1", ecran);
		ecran = Encore ("click Scenes", "click Plaza");
		Assert.Equal (Ligne (avant, "Horse"), Ligne (ecran, "Horse"));
		Assert.Equal ("Vessel_1 (5, 0, 16)", Ligne (ecran, "Vessel_1"));
	}

	[Fact]
	public void The_great_vessel_takes_a_pilot_and_passengers_and_keeps_its_pose_for_the_scene () {
		// Sitting on chair01 makes the great vessel the root of the player's hierarchy.
		string ecran = Jouer (new string[0], "seat GreatShuttle/chair01");
		Assert.Equal ("GreatShuttle", GameObject.Find ("LocalPlayer").transform.root.name);
		// From chair00, one step up moves the vessel from (20, 0, 0) to (20, 0, 10) and shows it
		// on LocalPlayer. The player stands at height 1.5 with speed 10.
		ecran = Encore ("click Seat Off", "seat GreatShuttle/chair00", "keys up");
		Assert.Equal ("GreatShuttle (20, 0, 10) on LocalPlayer", Ligne (ecran, "GreatShuttle"));
		Assert.StartsWith ("LocalPlayer (20, 1.5, 10) speed 10", Ligne (ecran, "LocalPlayer"));
		Encore ("click Seat Off");
		// After the vessel is moved by hand, going to Forest and back puts it again at (20, 0,
		// 10), the pose it was left in for this scene.
		GameObject.Find ("GreatShuttle").transform.position = Vector3.zero;
		Assert.Equal ("GreatShuttle (20, 0, 10)", Ligne (Encore ("click Scenes", "click Forest", "click Scenes", "click Plaza"), "GreatShuttle"));
	}

	[Fact]
	public void The_pilot_leaving_the_great_vessel_interrupts_its_tour () {
		Jouer (new string[0]);
		GameObject navette = GameObject.Find ("GreatShuttle");
		// The tour gets a single stage at the origin, and the shown vessel has gone from x 20 to
		// 19.6 toward it.
		navette.GetComponent<VisiteGuidee> ().etapes = new[] { new GameObject ("Stage").transform };
		Assert.Equal ("GreatShuttle (19.6, 0, 0)", Ligne (Encore ("show"), "GreatShuttle"));
		Encore ("seat GreatShuttle/chair00", "click Seat Off");
		// After the pilot sits and leaves, a further second of waiting must not move the vessel.
		Vector3 arret = navette.transform.position;
		Encore ("wait 1");
		Assert.Equal (arret, navette.transform.position);
	}

	[Fact]
	public void A_free_seat_is_chosen_with_the_pilot_seat_first_for_the_111111_right () {
		Jouer (new string[0]);
		// set_seat_libre(0, false) is called on seat 0 before the automatic seat request. After
		// 1.5 seconds the player sits under chair01.
		GameObject.Find ("GreatShuttle").GetComponent<VesselControllerScript> ().set_seat_libre (0, false);
		Encore ("call GreatShuttle demander_attribution_siege_auto", "wait 1.5");
		Assert.Equal ("chair01", GameObject.Find ("LocalPlayer").transform.parent.parent.name);
		// With level 111111, the same call on seat 0 and the same request leave the vessel on
		// LocalPlayer at (20, 0, 0), as when piloting from chair00.
		Jouer (new[] { "--level", "111111" });
		GameObject.Find ("GreatShuttle").GetComponent<VesselControllerScript> ().set_seat_libre (0, false);
		Assert.Contains ("GreatShuttle (20, 0, 0) on LocalPlayer", Encore ("call GreatShuttle demander_attribution_siege_auto", "wait 1.5"));
	}

	[Fact]
	public void Global_spells_panel_switches_groups_and_removables_and_spell_keys_switch_groups () {
		// Rain On shows both Rain and Thunder on. Trees On in the Removables list relabels the
		// button "Trees  Off" with two spaces, and the check holds that exact label.
		string ecran = Jouer (new[] { "--level", "111111" }, "click GlobalSpells", "click Rain On", "click Next list", "click Trees On");
		Assert.Equal ("world: Rain on, Thunder on, Tree1 off, Tree2 off", Ligne (ecran, "world"));
		Assert.Contains ("\"Removables\" [Next list] [Trees  Off]", ecran);
		// Three more Next list presses come back round to Global Spells.
		Assert.Contains ("\"Global Spells\" [Next list] [Rain On] [Thunder]", Encore ("click Next list", "click Next list", "click Next list"));
		// While spell keys are off, R leaves the rain on; once Options and On switch them on, R
		// turns it off.
		Assert.StartsWith ("world: Rain on", Ligne (Encore ("keys r"), "world"));
		Assert.StartsWith ("world: Rain off", Ligne (Encore ("click Options", "click On", "keys r"), "world"));
	}

	[Fact]
	public void The_own_flying_object_seats_and_unseats_from_its_button () {
		// The flying carpet puts the player on its Seat at (-5, 1, 0) and offers Seat Off.
		string ecran = Jouer (new string[0], "seat FlyingCarpet/Seat");
		Assert.StartsWith ("LocalPlayer (-5, 1, 0) on Seat", Ligne (ecran, "LocalPlayer"));
		Assert.Contains ("[Seat Off]", Ligne (ecran, "Panel_MenuMain"));
		// Seat Off leaves the player in place at speed 1 and removes the button.
		ecran = Encore ("click Seat Off");
		Assert.StartsWith ("LocalPlayer (-5, 1, 0) speed 1", Ligne (ecran, "LocalPlayer"));
		Assert.DoesNotContain ("[Seat Off]", Ligne (ecran, "Panel_MenuMain"));
	}

	[Fact]
	public void The_own_flying_object_holds_the_seat_as_any_other_seat_does () {
		// While the player sits on the carpet, the requests for the saddle and the pilot chair
		// fail. The player stays on the carpet's Seat, and the vessel line carries no "on
		// LocalPlayer".
		string ecran = Jouer (new string[0], "click Mounts", "click Horse On", "seat FlyingCarpet/Seat", "seat Horse/Saddle", "seat GreatShuttle/chair00");
		Assert.StartsWith ("LocalPlayer (-5, 1, 0) on Seat", Ligne (ecran, "LocalPlayer"));
		Assert.Equal ("GreatShuttle (20, 0, 0)", Ligne (ecran, "GreatShuttle"));
	}

	[Fact]
	public void A_great_vessel_left_in_another_scene_is_restored_once_the_old_scene_is_gone () {
		// The player pilots up once, changes scene while seated, pilots up once more and leaves
		// the seat. Back at Plaza the vessel stands at (20, 0, 20), each step up having added 10
		// to z as in the earlier test.
		Jouer (new[] { "--id", "4" }, "seat GreatShuttle/chair00", "keys up", "click Scenes", "click Lofts", "click Loft 1", "keys up", "click Seat Off");
		Assert.Equal ("GreatShuttle (20, 0, 20)", Ligne (Encore ("click Scenes", "click Plaza"), "GreatShuttle"));
	}
}
