// The start: logs the player in as the login scene would, builds and loads the scene, runs its
// frames and reads typed commands (see README.md), printing the screen after each.
using System;
using System.Collections.Generic;
using System.Globalization;
using System.Linq;
using System.Reflection;
using System.Text;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using SimpleFileBrowser;
using UnityEngine;
using UnityEngine.UI;

public static class Demarrage {

	/// <summary>
	/// Reads commands until input ends, "quit" is typed or Host.Quitted is set. Blank lines are
	/// skipped without printing the screen again.
	/// </summary>
	public static void Main (string[] args) {
		Demarrer (args);
		Console.WriteLine (Ecran ());
		string ligne;
		while (!Host.Quitted && (ligne = Console.ReadLine ()) != null) {
			if (ligne.Trim ().Length == 0) {
				continue;
			}
			try {
				if (!Commande (ligne)) {
					break;
				}
			} catch (Exception e) {
				// MethodInfo.Invoke in Appeler wraps a handler's exception in
				// TargetInvocationException, so the inner message is the one shown. The loop then
				// goes on.
				Console.WriteLine ("error: " + (e.InnerException ?? e).Message);
			}
			if (!Host.Quitted) {
				Console.WriteLine (Ecran ());
			}
		}
		if (Host.Quitted) {
			Console.WriteLine ("The game has ended.");
		}
	}

	/// <summary>
	/// The login step, then the scene, loaded and run for its first frames.
	/// </summary>
	public static void Demarrer (string[] args) {
		Host.Reset ();
		Dictionary<string, string> options = new Dictionary<string, string> ();
		// "--online" and "--android" take no value; any other argument takes the next one as its
		// value, and a last argument with no value is dropped. "--name Ann --android --id 7" gives
		// name Ann, android true and id 7.
		for (int i = 0; i < args.Length; i++) {
			if (args [i] == "--online" || args [i] == "--android") {
				options [args [i]] = "true";
			} else if (i + 1 < args.Length) {
				options [args [i]] = args [++i];
			}
		}
		string valeur;
		StaticSwitches.avatarName = options.TryGetValue ("--name", out valeur) ? valeur : "Player One";
		StaticSwitches.avatarType = options.TryGetValue ("--type", out valeur) ? valeur : "B";
		StaticSwitches.avatarGenre = options.TryGetValue ("--genre", out valeur) ? valeur : "M";
		StaticSwitches.levelCode = options.TryGetValue ("--level", out valeur) ? valeur : "000000";
		// int.Parse throws on a non-numeric --id.
		StaticSwitches.sfs_id = options.TryGetValue ("--id", out valeur) ? int.Parse (valeur) : 1;
		StaticSwitches.mode_monoplayer = !options.ContainsKey ("--online");
		// These static fields are set explicitly on every start rather than kept from whatever
		// state was there before.
		StaticSwitches.LinkedToVehicule = false;
		StaticSwitches.LinkedToVessel = false;
		StaticSwitches.DrivingVessel = false;
		VehiculeSeatController.vehicule_linked_to_player = null;
		ItemsSpellsController.spells__actifs = false;
		// The connection is null in single-player mode, and Recevoir enqueues on it, so "receive"
		// needs --online.
		SFS2X_Connection.Connection = StaticSwitches.mode_monoplayer ? null : new SmartFox ();
		if (options.ContainsKey ("--android")) {
			Host.Platform = RuntimePlatform.Android;
		}
		// Set before building and loading, and matches the Unity name of the first scene in the
		// scene list.
		Host.SceneName = "plaza";
		ConstructeurScene.Construire ();
		Host.LoadScene ();
		Host.Frame ();
		Host.Frame ();
	}

	/// <summary>
	/// Runs one typed command; false ends the program.
	/// </summary>
	public static bool Commande (string ligne) {
		// The line is split on single spaces. reste is everything after the first word, so "click
		// Load picture" passes "Load picture" whole.
		string[] mots = ligne.Trim ().Split (' ');
		string reste = ligne.Trim ().Substring (mots [0].Length).Trim ();
		switch (mots [0]) {
		case "show":
			break;
		case "click":
			Cliquer (reste);
			break;
		case "call":
			// Uses GameObject.Find directly, so an unknown name reaches Appeler as null. Every
			// word after the method name is joined into one argument.
			Appeler (GameObject.Find (mots [1]), mots [2], mots.Length > 3 ? string.Join (" ", mots.Skip (3)) : null);
			break;
		case "seat":
			Host.MouseUp (Trouver (reste));
			break;
		case "keys":
			Touches (reste);
			break;
		case "type":
			Trouver (mots [1]).GetComponent<Text> ().text = string.Join (" ", mots.Skip (2));
			break;
		case "orientation":
			// Any value other than "landscape" selects portrait.
			Host.DeviceOrientation = reste == "landscape" ? DeviceOrientation.LandscapeLeft : DeviceOrientation.Portrait;
			break;
		case "pick":
			FileBrowser.Pick (reste.Length == 0 ? null : reste);
			break;
		case "receive":
			Recevoir (mots [1], mots.Skip (2));
			break;
		case "wait":
			// "wait" parses the number with the invariant culture (so "0.5") and returns without
			// the two extra frames the other commands get.
			Host.RunFor (float.Parse (reste, CultureInfo.InvariantCulture));
			return true;
		case "quit":
			return false;
		default:
			Console.WriteLine ("unknown command: " + mots [0]);
			return true;
		}
		// Two frames after each command let the results show up on the next screen.
		Host.Frame ();
		Host.Frame ();
		return true;
	}

	static GameObject Trouver (string nom) {
		GameObject go = GameObject.Find (nom);
		if (go == null) {
			throw new ArgumentException ("no active object named " + nom);
		}
		return go;
	}

	/// <summary>
	/// Clicks the shown button with that text; a toggle flips first, as in Unity.
	/// </summary>
	public static void Cliquer (string texte) {
		// The first shown button whose whole label equals texte wins, in Host.Objects order.
		foreach (Button b in Boutons_affiches ()) {
			if (Texte_bouton (b) == texte) {
				Toggle t = b.GetComponent<Toggle> ();
				if (t != null) {
					t.isOn = !t.isOn;
				}
				b.onClick.Invoke ();
				return;
			}
		}
		throw new ArgumentException ("no button shown with the text " + texte);
	}

	/// <summary>
	/// The first MonoBehaviour with a public instance method of that name handles the call. Only
	/// the first parameter is filled, converted with Convert.ChangeType; for example, "2.5" becomes
	/// a float.
	/// </summary>
	static void Appeler (GameObject go, string methode, string argument) {
		foreach (MonoBehaviour mb in go.GetComponents<MonoBehaviour> ()) {
			MethodInfo mi = mb.GetType ().GetMethod (methode, BindingFlags.Public | BindingFlags.Instance);
			if (mi != null) {
				ParameterInfo[] ps = mi.GetParameters ();
				object[] valeurs = ps.Length == 0 ? new object[0] : new object[] { Convert.ChangeType (argument, ps [0].ParameterType, CultureInfo.InvariantCulture) };
				object resultat = mi.Invoke (mb, valeurs);
				if (resultat != null) {
					Console.WriteLine (methode + " returned " + resultat);
				}
				return;
			}
		}
		throw new ArgumentException (go.name + " has no handler " + methode);
	}

	static void Touches (string touches) {
		EventModifiers modificateurs = EventModifiers.None;
		KeyCode touche = KeyCode.None;
		// The input is lower-cased and split on '+'. "ctrl" and "alt" add modifiers, "up" is the
		// up arrow, and any other word is parsed as a KeyCode ignoring case. "ctrl+r" sends R with
		// Control, and if several keys are given the last one counts.
		foreach (string t in touches.ToLowerInvariant ().Split ('+')) {
			if (t == "ctrl") {
				modificateurs |= EventModifiers.Control;
			} else if (t == "alt") {
				modificateurs |= EventModifiers.Alt;
			} else if (t == "up") {
				touche = KeyCode.UpArrow;
			} else {
				touche = (KeyCode)Enum.Parse (typeof (KeyCode), t, true);
			}
		}
		Host.KeyEvent (touche, modificateurs);
	}

	/// <summary>
	/// A message from the server: "enter" or "exit" with id= and name= for a user, "lost" (the
	/// client's connection, which names no user), or else an extension response with its parameters.
	/// </summary>
	public static void Recevoir (string cmd, IEnumerable<string> parametres) {
		Dictionary<string, object> args = new Dictionary<string, object> ();
		SFSObject data = new SFSObject ();
		string cle = null;
		foreach (string p in parametres) {
			// The split is limited to two parts, so a value may itself contain '='. A word with no
			// '=' is appended to the previous key's value.
			string[] kv = p.Split (new char[] { '=' }, 2);
			if (kv.Length == 2) {
				cle = kv [0];
				data.PutUtfString (cle, kv [1]);
			} else {
				// A value with spaces: name=Dave Smith
				data.PutUtfString (cle, data.GetUtfString (cle) + " " + p);
			}
		}
		string type;
		switch (cmd) {
		case "enter":
		case "exit":
			type = cmd == "enter" ? SFSEvent.USER_ENTER_ROOM : SFSEvent.USER_EXIT_ROOM;
			// Without a name= parameter, the user is called "user " followed by the id text.
			args ["user"] = new User (data.GetInt ("id"), data.GetUtfString ("name") ?? "user " + data.GetUtfString ("id"));
			break;
		case "lost":
			type = SFSEvent.CONNECTION_LOST;
			break;
		default:
			// Any other command becomes an extension response carrying its name and the SFSObject
			// of parameters.
			type = SFSEvent.EXTENSION_RESPONSE;
			args ["cmd"] = cmd;
			args ["params"] = data;
			break;
		}
		SFS2X_Connection.Connection.Enqueue (new SFSEvent (type, args));
	}

	/// <summary>
	/// The first Text under the button gives the label; a button with no Text counts as having an
	/// empty label.
	/// </summary>
	static string Texte_bouton (Button b) {
		Text t = b.GetComponentInChildren<Text> ();
		return t == null ? string.Empty : t.text;
	}

	static IEnumerable<Button> Boutons_affiches () {
		// Goes through a copy of Host.Objects.
		foreach (GameObject racine in Host.Objects.ToList ()) {
			foreach (Button b in racine.GetComponentsInChildren<Button> ()) {
				yield return b;
			}
		}
	}

	static string Pose (Transform t) {
		Vector3 p = t.position;
		// Up to two decimals with the invariant culture, so (5, 0, 5) or (2.5, 1, 0).
		return string.Format (CultureInfo.InvariantCulture, "({0:0.##}, {1:0.##}, {2:0.##})", p.x, p.y, p.z);
	}

	/// <summary>
	/// The screen: the scene, each shown panel with its buttons and texts, and what is in the world.
	/// </summary>
	public static string Ecran () {
		StringBuilder sb = new StringBuilder ();
		sb.AppendLine ("scene: " + UnityEngine.SceneManagement.SceneManager.GetActiveScene ().name);
		foreach (GameObject racine in Host.Objects.ToList ()) {
			foreach (Transform t in racine.GetComponentsInChildren<Transform> ()) {
				// A transform is listed only if its name starts with "Panel_" and it has a Button
				// or a Text below it. The height is added only for a RectTransform whose
				// sizeDelta.y is above 0.
				if (t.name.StartsWith ("Panel_") && (t.GetComponentInChildren<Button> () != null || t.GetComponentInChildren<Text> () != null)) {
					RectTransform rt = t as RectTransform;
					sb.AppendLine ("  " + t.name + ":" + Contenu_panneau (t) + (rt != null && rt.sizeDelta.y > 0 ? " (height " + rt.sizeDelta.y + ")" : string.Empty));
				}
			}
		}
		// Looks the player up by the "Player" tag first and falls back to the name "LocalPlayer".
		GameObject player = GameObject.FindWithTag ("Player") ?? GameObject.Find ("LocalPlayer");
		Animator anim = player.GetComponentInChildren<Animator> ();
		sb.AppendLine ("  LocalPlayer " + Pose (player.transform) + (player.transform.parent != null ? " on " + player.transform.parent.name : string.Empty)
			+ " speed " + player.GetComponent<MoveController> ().vitesse.ToString (CultureInfo.InvariantCulture) + " anim " + string.Join (" ", anim.Parameters.Select (kv => kv.Key + "=" + kv.Value))
			+ " wears " + string.Join (" ", anim.GetComponentsInChildren<Transform> ().Where (t => t != anim.transform).Select (t => t.name)));
		// Joins the global spell groups and the removable groups into one world line, giving each
		// object's name as "on" or "off".
		List<GlobalSpellGroup> groupes = new List<GlobalSpellGroup> (GameObject.FindWithTag ("ntwkCtrl").GetComponent<ItemsSpellsController> ().liste_groupspells_items.liste_groupspells);
		groupes.AddRange (GameObject.FindWithTag ("Removables_ctrlr").GetComponent<RemovablesController> ().removable_groups);
		sb.AppendLine ("  world: " + string.Join (", ", groupes.SelectMany (g => g.objets).Select (o => o.name + (o.activeSelf ? " on" : " off"))));
		Transform cible = GameObject.Find ("Main Camera").GetComponent<WowCamera_003> ().target;
		sb.AppendLine ("  Main Camera follows " + (cible != null ? cible.name : "nothing"));
		foreach (GameObject racine in Host.Objects.ToList ()) {
			foreach (Transform t in racine.GetComponentsInChildren<Transform> ()) {
				// Lists spell owners, vessels, and objects named "player_formal" or starting with
				// "remote_", with their position, their parent and any animator parameters.
				if (t.GetComponent<MA_SpellOwner> () != null || t.GetComponent<VesselControllerScript> () != null || t.name == "player_formal" || t.name.StartsWith ("remote_")) {
					Animator a = t.GetComponent<Animator> ();
					sb.AppendLine ("  " + t.name + " " + Pose (t) + (t.parent != null ? " on " + t.parent.name : string.Empty)
						+ (a != null && a.Parameters.Any () ? " anim " + string.Join (" ", a.Parameters.Select (kv => kv.Key + "=" + kv.Value)) : string.Empty));
				}
			}
		}
		// Drops the final newline.
		return sb.ToString ().TrimEnd ();
	}

	static string Contenu_panneau (Transform panneau) {
		StringBuilder sb = new StringBuilder ();
		foreach (Image i in panneau.GetComponentsInChildren<Image> ()) {
			// Images that are not buttons and have a sprite print in angle brackets. An unnamed
			// sprite shows as "picture WxH" from its texture size.
			if (i.sprite != null && i.GetComponent<Button> () == null) {
				sb.Append (" <" + i.name + ": " + (string.IsNullOrEmpty (i.sprite.name) ? "picture " + i.sprite.texture.width + "x" + i.sprite.texture.height : i.sprite.name) + ">");
			}
		}
		foreach (Text t in panneau.GetComponentsInChildren<Text> ()) {
			Transform p = t.transform.parent;
			// Walks up to the nearest ancestor that is this panel or another "Panel_" object.
			// Texts inside a nested panel are printed on that panel's own line, not here.
			while (p != panneau && !p.name.StartsWith ("Panel_")) {
				p = p.parent;
			}
			if (p == panneau && t.text.Length > 0) {
				// Button labels show in brackets, and other texts in quotes with their newlines
				// turned into spaces. Empty texts are skipped.
				sb.Append (t.GetComponentInParent<Button> () != null ? " [" + t.text + "]" : " \"" + t.text.Replace ("\n", " ") + "\"");
			}
		}
		return sb.ToString ();
	}
}
