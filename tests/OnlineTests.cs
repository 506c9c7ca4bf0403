/*
 * Drives the game in online mode through Demarrage's text commands and checks two things: the
 * requests the game sends, collected in SFS2X_Connection.Connection.Sent, and what it shows, from
 * Demarrage.Ecran and the active scene. Jouer starts the game again with --online and a level
 * code, then hands its commands to Encore. Encore clears the sent list before running its
 * commands, so Envois only returns the requests from that call. Server messages come in through
 * "receive" commands, so each test plays both the local clicks and the server's answers.
 */
using System.Collections.Generic;
using System.Linq;
using Sfs2X.Requests;
using UnityEngine;
using Xunit;

/// <summary>
/// The online jobs, the server's part played through the SmartFox stand-in's own queue.
/// </summary>
public class OnlineTests {

	/// <summary>
	/// Each call starts a new session with Demarrage.Demarrer, so one test can open a second,
	/// separate session partway through, as the password and seat tests do.
	/// </summary>
	static string Jouer (string niveau, params string[] commandes) {
		Demarrage.Demarrer (new[] { "--online", "--level", niveau });
		return Encore (commandes);
	}

	static string Encore (params string[] commandes) {
		// Clearing before the commands limits Envois to this batch; without it, the Single()
		// assertions would also count requests left over from earlier steps.
		SFS2X_Connection.Connection.Sent.Clear ();
		foreach (string c in commandes) {
			Demarrage.Commande (c);
		}
		// This runs after every batch, so an exception recorded by Host fails the test at the
		// batch that raised it.
		Assert.Empty (Host.Exceptions);
		return Demarrage.Ecran ();
	}

	static List<string> Envois () {
		// Requests are compared by their ToString form: the command name, then its parameters in
		// braces.
		return SFS2X_Connection.Connection.Sent.Select (r => r.ToString ()).ToList ();
	}

	static string Scene () {
		return UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name;
	}

	[Fact]
	public void A_password_scene_opens_only_with_the_right_password () {
		// The typed password is wrong; the PassSc reply carries the scene's password, and the
		// screen shows the error. The only request sent is PassSc with the scene name, and it does
		// not carry the typed password.
		string ecran = Jouer ("000000", "click Scenes", "click Temple", "type Password guess", "click Ok", "receive PassSc nom_scene=temple passwd=secret");
		Assert.Equal ("PassSc {cmd=PassSc, nom_sc=temple}", Envois ().Single ());
		Assert.Contains ("\"Wrong password for scene : Temple\"", ecran);
		// Typing the password that the reply carries opens the scene.
		Encore ("type Password secret", "click Ok", "receive PassSc nom_scene=temple passwd=secret");
		Assert.Equal ("temple", Scene ());
		// In a new session, Cancel closes the access panel without choosing anything.
		Assert.DoesNotContain ("Panel_AccessScene", Jouer ("000000", "click Scenes", "click Temple", "click Cancel"));
	}

	[Fact]
	public void Centralize_lists_the_players_sorted_once_all_came_and_brings_one_here () {
		// With level code 000000 no Centralize button is shown; the next session uses 1201Reg,
		// which shows it.
		Assert.DoesNotContain ("[Centralize]", Jouer ("000000"));
		// The reply announces nb=2, so while only one player has arrived the list stays hidden.
		string ecran = Jouer ("1201Reg", "click Centralize", "receive GtPl user=Zoe sfs_id=3 room_id=1 nb=2");
		Assert.DoesNotContain ("[Zoe]", ecran);
		// Once both players have arrived, the list is sorted by name, not by arrival order.
		// Clicking a player sends one Trsf with that player's sfs id.
		ecran = Encore ("receive GtPl user=Adam sfs_id=2 room_id=1 nb=2", "click Adam");
		Assert.Contains ("Panel_MenuCentralize: [Adam] [Zoe]", ecran);
		Assert.Equal ("Trsf {cmd=Trsf, sid=2, scene=plaza, x=5, y=0, z=5}", Envois ().Single ());
		// A Trsf received from the server moves the local player to the given coordinates and
		// loads the named scene.
		Assert.Contains ("LocalPlayer (1, 2, 3)", Encore ("receive Trsf scene=forest x=1 y=2 z=3"));
		Assert.Equal ("forest", Scene ());
	}

	[Fact]
	public void Options_list_the_players_profiles_and_the_vessels_to_init () {
		// All profiles sends GtPl with mode=multi; the reply fills the profiles panel with its
		// count and the player's name.
		string ecran = Jouer ("111111", "click Options", "click All profiles", "click Whole game", "receive GtPl user=Zoe sfs_id=3 room_id=1 avtype=C genre=F nb=1");
		Assert.Contains ("GtPl {cmd=GtPl, mode=multi}", Envois ());
		Assert.Contains ("\"Players Profiles :   ( 1 players in the game)\" \"Zoe\"", ecran);
		// Init vessels sends ListV; clicking a listed vessel sends InitV for that ship id. Both
		// requests carry base=Game.
		Assert.Contains ("Panel_List_vessels: [GreatShuttle]", Encore ("click Init vessels", "receive ListV vesselId=GreatShuttle", "click GreatShuttle"));
		Assert.Equal (new[] { "ListV {cmd=ListV, base=Game}", "InitV {cmd=InitV, shipID=GreatShuttle, base=Game}" }, Envois ());
	}

	[Fact]
	public void Effects_and_mounts_tell_the_server () {
		Jouer ("000000", "click Effects", "click Aura On", "click Spells", "click Glow On", "click Glow Off", "click Mounts", "click Vessel On", "click Vessel Off");
		// Tr requests are left out, so only the order of the other commands is compared.
		List<string> cmds = SFS2X_Connection.Connection.Sent.OfType<ExtensionRequest> ().Select (r => r.Command).Where (c => c != "Tr").ToList ();
		Assert.Equal (new[] { "AdTSp", "AdTSp", "DlSp", "LaPo", "AdVessel", "GtSt", "DlVessel" }, cmds);
		// Switching the glow off names the effect Glow_BM in DlSp, not the button's name.
		Assert.Contains ("DlSp {cmd=DlSp, effect=Glow_BM}", Envois ());
	}

	[Fact]
	public void Remote_players_appear_with_their_spells_and_mounts_and_leave () {
		// The linked=1 mount seats remote player 7 on its Saddle, and the Aura clone is attached
		// under remote_7.
		string ecran = Jouer ("000000", "receive enter id=7 name=Bob", "receive Sp sid=7 effect=Aura snme=Bob levelcode=0 genre=M",
			"receive SpLi sid=7 effect=Horse snme=Bob linked=1 levelcode=0 genre=M last_rb_anim=0");
		Assert.Contains ("remote_7 (0, 0.5, 0) on Saddle", ecran);
		Assert.Contains ("Aura(Clone) (0, 1.5, 2) on remote_7", ecran);
		// This OnSt takes the player off the saddle, and DSp removes the aura.
		ecran = Encore ("receive OnSt sid=7 spellCode=Horse onOf=2", "receive DSp sid=7 effect=Aura snme=Bob");
		// Adding "\n" makes the match require the line to end right after the position, so it
		// fails if an "on ..." parent follows.
		Assert.Contains ("remote_7 (0, 0.5, 0)\n", ecran + "\n");
		Assert.DoesNotContain ("Aura(Clone) (0", ecran);
		// DFSpPerso for the horse removes it from the screen.
		Assert.DoesNotContain ("Horse (", Encore ("receive DFSpPerso sid=7 spell_code=Horse DestroyAll=false"));
		// With linked=2 and X..W, the horse is placed on its own at the given position and
		// rotation.
		ecran = Encore ("receive SpLi sid=7 effect=Horse snme=Bob linked=2 levelcode=0 genre=M last_rb_anim=0 X=1 Y=0 Z=1 T=0 U=0 V=0 W=1");
		Assert.Contains ("Horse (1, 0, 1)", ecran);
		// DlAllSp removes the remote player from the screen.
		Assert.DoesNotContain ("remote_7", Encore ("receive DlAllSp usr_ID=7"));
		Assert.DoesNotContain ("remote_8", Encore ("receive enter id=8 name=Eve", "receive exit id=8"));
	}

	[Fact]
	public void Vessel_seats_and_poses_follow_the_server () {
		// Of the two seat commands, only the second sends a request: one AdSt with choosenSeat=01.
		string ecran = Jouer ("000000", "seat GreatShuttle/chair00", "seat GreatShuttle/chair01");
		Assert.Equal ("AdSt {cmd=AdSt, choosenSeat=01, shipID=GreatShuttle, base=Game}", Envois ().Single ());
		// UpSt confirms seat 1 for local sid 1; StLi seats remote 7 on seat 2. Both players end up
		// under the vessel's seat objects.
		ecran = Encore ("receive UpSt seat=1 sid=1 auto=false shipID=GreatShuttle", "receive enter id=7 name=Bob", "receive StLi user_id=7 seat=2 shipID=GreatShuttle");
		Assert.Contains ("LocalPlayer (20, 1.5, 1) on New Game Object", ecran);
		Assert.Contains ("remote_7 (20, 1.5, 2) on New Game Object", ecran);
		// Seat Off sends DlSt for the local seat. The remote DlSt leaves remote_7 where it sat,
		// but with no parent. VesPo moves the vessel to x=30.
		ecran = Encore ("click Seat Off", "receive DlSt sid=7 seat=2 shipID=GreatShuttle", "receive VesPo vesselId=GreatShuttle x=30 y=0 z=0 t=0 u=0 v=0 w=1 ROOM=1");
		Assert.Contains ("DlSt {cmd=DlSt, choosenSeat=01, shipID=GreatShuttle, base=Game}", Envois ());
		Assert.Contains ("remote_7 (20, 1.5, 2)\n", ecran + "\n");
		Assert.Contains ("GreatShuttle (30, 0, 0)", ecran);
		ecran = Encore ("receive InitV shipID=Ship_9 x=1 y=2 z=3 t=0 u=0 v=0 w=1 ROOM=1", "receive VsslSc vesselId=Ship_10 x=4 y=5 z=6 t=0 u=0 v=0 w=1",
			"receive SeatVsslScRem remid=7 vesselId=Ship_10 seat=0", "call GreatShuttle demander_attribution_siege_auto");
		Assert.Contains ("Ship_9 (1, 2, 3)", ecran);
		Assert.Contains ("Ship_10 (20, 1.5, 2) on remote_7", ecran);
		// This checks the exact order of all requests sent across the batch above, including FrcTr
		// and AdStA.
		Assert.Equal (new[] { "LaPo", "GtSt", "LaPo", "GtSt", "FrcTr", "AdStA" }, SFS2X_Connection.Connection.Sent.OfType<ExtensionRequest> ().Select (r => r.Command));
		// An InitV with ROOM=2 creates no ship.
		Assert.DoesNotContain ("Ship_11", Encore ("receive InitV shipID=Ship_11 x=1 y=2 z=3 t=0 u=0 v=0 w=1 ROOM=2"));
		// In a new session, the lost message received while seated sends VePo with the vessel's
		// pose.
		Jouer ("111111", "seat GreatShuttle/chair00", "receive UpSt seat=0 sid=1 auto=false shipID=GreatShuttle", "receive lost");
		Assert.Contains ("VePo {cmd=VePo, shipID=GreatShuttle, base=Game, x=20, y=0, z=0, t=0, u=0, v=0, w=1}", Envois ());
	}

	[Fact]
	public void Global_panel_obe_for_all_and_destroying_players_shuttles () {
		// Next list is clicked twice to reach the Global OBE button; the OBEall reply puts
		// player_formal on screen.
		string ecran = Jouer ("111111", "click GlobalSpells", "click Next list", "click Next list", "click Global OBE On", "receive OBEall on=true");
		Assert.Equal ("OBEall {cmd=OBEall, on=True}", Envois ().Single ());
		Assert.Contains ("player_formal", ecran);
		// Spell 151 with linked=2 for player 7 appears as that player's shuttle in the destroy
		// list; clicking it sends DFSpPerso with DestroyAll=False.
		ecran = Encore ("receive enter id=7 name=Bob", "receive SpLi sid=7 effect=151 snme=Bob linked=2 levelcode=0 genre=M last_rb_anim=0 X=1 Y=0 Z=1 T=0 U=0 V=0 W=1",
			"click Next list", "click GlobalSpells", "click GlobalSpells", "click Bob´s Shuttle", "receive DFSpPerso sid=7 spell_code=151 DestroyAll=false");
		Assert.Contains ("DFSpPerso {cmd=DFSpPerso, sid=7, spell_code=151, DestroyAll=False}", Envois ());
		Assert.Contains ("[Destroy All] [Bob´s Shuttle]", ecran);
		// After three seconds, the panel ends with Destroy All, meaning the shuttle's entry is
		// gone.
		Assert.Contains ("\"Destroy Perso Shuttles\" [Next list] [Destroy All]\n", Encore ("wait 3") + "\n");
	}

	[Fact]
	public void Entering_a_scene_asks_the_server_for_its_state () {
		// While seated, entering another scene sends these five requests in this order.
		Jouer ("111111", "seat GreatShuttle/chair00", "receive UpSt seat=0 sid=1 auto=false shipID=GreatShuttle");
		Encore ("click Scenes", "click Forest");
		Assert.Equal (new[] { "GtVsslSc", "GtVsslPersSc", "SpVPl", "SpMissRem", "UpRoomV" }, SFS2X_Connection.Connection.Sent.OfType<ExtensionRequest> ().Select (r => r.Command));
	}

	[Fact]
	public void A_seat_message_for_a_vessel_not_yet_here_seats_the_player_on_a_new_one () {
		// Because the vessel named in the seat message is not in the scene, the remote player is
		// seated under a newly created object.
		Assert.Contains ("remote_23 (100000, 100001.5, 100001) on New Game Object", Jouer ("000000", "receive enter id=23 name=Eli Hart", "receive SeatVsslScRem remid=23 vesselId=Ship_5 seat=1"));
	}

	[Fact]
	public void A_player_leaving_takes_his_ridden_mount_and_leaves_the_user_list () {
		// The user is checked in UserManager first, so the assertions that follow show the exit
		// removed it.
		Jouer ("000000", "receive enter id=21 name=Carl Diaz", "receive SpLi sid=21 effect=Horse snme=Carl Diaz linked=1 levelcode=0 genre=M last_rb_anim=0");
		Assert.Equal ("Carl Diaz", SFS2X_Connection.Connection.UserManager.GetUserById (21).Name);
		// Exit removes the player's ridden horse along with the player.
		Assert.DoesNotContain ("Horse (", Encore ("receive exit id=21"));
		Assert.Null (SFS2X_Connection.Connection.UserManager.GetUserById (21));
	}

	[Fact]
	public void A_passenger_leaving_leaves_the_vessel_the_local_player_sits_in () {
		Jouer ("000000", "receive enter id=21 name=Carl Diaz", "seat GreatShuttle/chair01", "receive UpSt seat=1 sid=1 auto=false shipID=GreatShuttle", "receive StLi user_id=21 seat=2 shipID=GreatShuttle");
		// The passenger leaving does not unseat the local player, and the passenger's object is
		// gone.
		string ecran = Encore ("receive exit id=21");
		Assert.Contains ("LocalPlayer (20, 1.5, 1) on New Game Object", ecran);
		Assert.DoesNotContain ("remote_21", ecran);
	}

	[Fact]
	public void A_global_spell_group_switches_on_the_servers_answer_from_the_panel_or_its_key () {
		// Clicking Rain On only sends GlSp; the world stays off until the server answers.
		string ecran = Jouer ("111111", "click GlobalSpells", "click Rain On");
		Assert.Equal ("GlSp {cmd=GlSp, nom=Rain}", Envois ().Single ());
		Assert.Contains ("world: Rain off", ecran);
		// The same GlSp received from the server turns rain on.
		Assert.Contains ("world: Rain on", Encore ("receive GlSp nom=Rain"));
		// Once the option is on, the r key sends the same GlSp request.
		Encore ("click Options", "click On", "keys r");
		Assert.Equal ("GlSp {cmd=GlSp, nom=Rain}", Envois ().Last ());
	}

	[Fact]
	public void A_remote_player_follows_the_servers_poses_and_the_local_moves_are_sent () {
		// Tr from the server places remote_7; pressing up sends the local pose as Tr.
		string ecran = Jouer ("000000", "receive enter id=7 name=Bob", "receive Tr sid=7 x=1 y=0 z=2 t=0 u=0 v=0 w=1", "keys up");
		Assert.Contains ("remote_7 (1, 0, 2)", ecran);
		Assert.Contains ("Tr {cmd=Tr, x=5, y=0, z=6, t=0, u=0, v=0, w=1}", Envois ());
	}
}
