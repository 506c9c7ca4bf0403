using System;
using System.Collections.Generic;
using System.IO;
using System.Linq;
using System.Net;
using System.Reflection;
using System.Text;
using System.Threading;
using System.Threading.Tasks;
using UnityEngine;
using UnityEngine.UI;
using Xunit;

/// <summary>
/// Profile pictures: defaults by type and genre, downloads from the server's web part (a loopback
/// listener on port 8080, the port the code names) and the picked picture's resize and upload.
/// </summary>
public class ProfilTests {

	/// <summary>
	/// The server's web part: serves the files it holds, answers 404 otherwise, keeps what is asked
	/// and the body of a POST. While it listens, the server address that a connection takes when it
	/// is made (GAME_SERVER_HOST) is its own, whatever the variable was set to.
	/// </summary>
	sealed class Web : IDisposable {
		const string adresse = "127.0.0.1";
		/// <summary>
		/// Read when the object is built so Dispose can restore it; if the variable was unset, this
		/// is null, and setting null removes it again.
		/// </summary>
		readonly string adresse_avant = Environment.GetEnvironmentVariable ("GAME_SERVER_HOST");
		readonly HttpListener ecoute;
		/// <summary>
		/// Keyed by URL path, for example /images_profil_avatars/Bob.png; any path not listed gets
		/// a 404.
		/// </summary>
		public readonly Dictionary<string, byte[]> fichiers = new Dictionary<string, byte[]> ();
		public readonly List<string> demandes = new List<string> ();
		/// <summary>
		/// Holds the last POST body. It stays null when nothing was posted, which is how a test
		/// shows that no upload happened offline.
		/// </summary>
		public byte[] envoi;

		public Web () {
			// Makes up to 20 attempts, 500 ms apart, in case the port is still held; the twentieth
			// failure fails the test and gives the reason.
			for (int essai = 1; ; essai++) {
				ecoute = new HttpListener ();
				ecoute.Prefixes.Add ("http://" + adresse + ":8080/");
				try {
					ecoute.Start ();
					break;
				} catch (HttpListenerException e) {
					Assert.True (essai < 20, adresse + ":8080 stays busy (" + e.Message + "): the code fixes that port, free it to run this test");
					Thread.Sleep (500);
				}
			}
			// Set only after Start succeeds, so connections made from here on target this
			// listener.
			Environment.SetEnvironmentVariable ("GAME_SERVER_HOST", adresse);
			// Serving runs on a background task; the constructor returns as soon as the listener
			// is up.
			Task.Run (Servir);
		}

		async Task Servir () {
			while (true) {
				HttpListenerContext c;
				try {
					// Closing the listener in Dispose makes this wait throw, which ends the loop.
					c = await ecoute.GetContextAsync ();
				} catch (Exception) {
					return;
				}
				// Locked because this loop runs on a thread-pool thread while the test thread is
				// running.
				lock (demandes) {
					demandes.Add (c.Request.HttpMethod + " " + c.Request.Url.AbsolutePath);
				}
				byte[] reponse;
				// A POST body is kept whole and answered with a fixed text; any other method is
				// answered by looking up its path.
				if (c.Request.HttpMethod == "POST") {
					MemoryStream corps = new MemoryStream ();
					c.Request.InputStream.CopyTo (corps);
					envoi = corps.ToArray ();
					reponse = Encoding.ASCII.GetBytes ("stored");
				} else if (!fichiers.TryGetValue (c.Request.Url.AbsolutePath, out reponse)) {
					c.Response.StatusCode = 404;
					reponse = new byte[0];
				}
				c.Response.OutputStream.Write (reponse, 0, reponse.Length);
				c.Response.Close ();
			}
		}

		public void Dispose () {
			// The listener is closed before the variable is restored, so the port is released when
			// the using block ends.
			ecoute.Close ();
			Environment.SetEnvironmentVariable ("GAME_SERVER_HOST", adresse_avant);
		}
	}

	/// <summary>
	/// Unlike the online tests, the options are passed whole, so each test picks the name, type,
	/// genre and online mode.
	/// </summary>
	static void Jouer (string[] options, params string[] commandes) {
		Demarrage.Demarrer (options);
		foreach (string c in commandes) {
			Demarrage.Commande (c);
		}
		Assert.Empty (Host.Exceptions);
	}

	static Sprite Photo (string chemin) {
		// chemin is a path below the Canvas object, like the two panel constants below.
		return GameObject.Find ("Canvas").transform.Find (chemin).GetComponent<Image> ().sprite;
	}

	// A picture file, encoded as the code encodes one: LoadImage reads it by its content, whether it
	// is named .jpg or .png.
	static byte[] Fichier_image (int largeur, int hauteur) {
		return new Texture2D (largeur, hauteur).EncodeToJPG ();
	}

	static Texture2D Lire (byte[] octets) {
		Texture2D t = new Texture2D (1, 1);
		// LoadImage returns false for bytes it cannot decode, which fails the test here.
		Assert.True (t.LoadImage (octets));
		return t;
	}

	const string picture_panel = "Panel_photoplayer/PanelPlayerProfil/Photo";
	const string profile_panel = "Panel_interface_PC/Panel_profile/Photo";

	[Fact]
	public void Single_player_picture_panel_shows_the_default_of_type_and_genre_with_the_name () {
		Jouer (new[] { "--name", "Red Fox", "--type", "E", "--genre", "F" }, "click Options", "click Player picture");
		// Type E with genre F gives profil_defaut_FR.
		Assert.Equal ("profil_defaut_FR", Photo (picture_panel).name);
		Assert.Contains ("Panel_photoplayer: <Photo: profil_defaut_FR> \"Red Fox\"", Demarrage.Ecran ());
	}

	[Fact]
	public void Default_sprite_table_by_type_and_genre_falls_back_to_the_viking () {
		Demarrage.Demarrer (new string[0]);
		ProfileController profil = GameObject.Find ("InterfaceController").GetComponent<ProfileController> ();
		// The default lookup is private, so it is called through reflection.
		MethodInfo defaut = typeof (ProfileController).GetMethod ("get_image_profil_defaut", BindingFlags.NonPublic | BindingFlags.Instance);
		// Each case is a type letter, a genre letter, a space, then the expected sprite suffix.
		// The last three (unknown type, unknown genre, lower-case type) all fall back to MB.
		foreach (string cas in new[] { "AM U", "AF U", "BM MB", "BF FB", "CM MJ", "CF FJ", "DM MN", "DF FN", "EM MR", "EF FR", "ZF MB", "CX MB", "cF MB" }) {
			Sprite s = (Sprite)defaut.Invoke (profil, new object[] { cas.Substring (0, 1), cas.Substring (1, 1) });
			Assert.Equal ("profil_defaut_" + cas.Substring (3), s.name);
		}
	}

	[Fact]
	public void Resize_takes_the_nearest_source_pixel_rounding_half_to_even_within_the_picture () {
		Host.Reset ();
		ProfileController profil = new GameObject ("p", typeof (ProfileController)).GetComponent<ProfileController> ();
		MethodInfo redim = typeof (ProfileController).GetMethod ("ResizeTexture", BindingFlags.NonPublic | BindingFlags.Instance);
		Texture2D source = new Texture2D (4, 3);
		for (int y = 0; y < 3; y++) {
			for (int x = 0; x < 4; x++) {
				// Each pixel stores its own x and y as tenths in red and green, so every output
				// pixel reads back as the source coordinates it was taken from.
				source.SetPixel (x, y, new Color (x / 10f, y / 10f, 0));
			}
		}
		Func<int, int, string> choix = (l, h) => string.Join (" ", ((Texture2D)redim.Invoke (profil, new object[] { source, l, h })).GetPixels ()
			.Select (c => Math.Round (c.r * 10) + "" + Math.Round (c.g * 10)));
		// Going from 4x3 to 3x2, x maps through x*4/3: 0, 1.33→1, 2.67→3. y maps through y*3/2: 0,
		// then 1.5→2 by rounding half to even. That gives 00 10 30 / 02 12 32.
		Assert.Equal ("00 10 30 02 12 32", choix (3, 2));
		// Going to 8x1, x maps through x*0.5: 0, 0.5→0, 1, 1.5→2, 2, 2.5→2, 3, 3.5→4. The 4 is
		// clamped to the last column, 3.
		Assert.Equal ("00 00 10 20 20 20 30 30", choix (8, 1));
	}

	[Fact]
	public void Online_pictures_come_from_port_8080_jpg_then_png_else_the_default () {
		using (Web web = new Web ()) {
			// The file name is the player name with its space written as an underscore.
			web.fichiers ["/images_profil_avatars/Red_Fox.jpg"] = Fichier_image (30, 40);
			web.fichiers ["/images_profil_avatars/Bob.png"] = Fichier_image (20, 20);
			Jouer (new[] { "--name", "Red Fox", "--online", "--level", "111111" }, "click Options", "click Player picture",
				"receive enter id=7 name=Bob", "wait 2", "click All profiles",
				"receive GtPl user=Bob sfs_id=7 room_id=1 avtype=B genre=M nb=2", "receive GtPl user=Eve sfs_id=8 room_id=1 avtype=D genre=F nb=2", "wait 2");
			// The player's own picture, 30 wide, comes from the .jpg.
			Assert.Equal (30, Photo (profile_panel).texture.width);
			Profil_avatar bob = GameObject.Find ("remote_7").GetComponent<Profil_avatar> ();
			Assert.True (bob.profil_downloade);
			Assert.Equal (20, bob.image_profil.texture.width);
			Assert.Equal (20, Photo (picture_panel).texture.width);
			Assert.Contains ("Panel_photoplayer: <Photo: picture 20x20> \"Bob\"", Demarrage.Ecran ());
			// In the profiles list, the first entry shows the downloaded 20-wide picture. The
			// second entry has no file served for it, so it shows the type D, genre F default, FN.
			Image[] liste = GameObject.FindGameObjectsWithTag ("ProfilePlayer").Select (p => p.transform.Find ("PlayerPhoto").GetComponent<Image> ()).ToArray ();
			Assert.Equal (20, liste [0].sprite.texture.width);
			Assert.Equal ("profil_defaut_FN", liste [1].sprite.name);
			// For the remote player, the .jpg is asked for first and, after its 404, the .png.
			Assert.Equal (new[] { "GET /images_profil_avatars/Bob.jpg", "GET /images_profil_avatars/Bob.png" }, web.demandes.Where (d => d.Contains ("Bob")).Take (2));
		}
	}

	[Fact]
	public void Picked_picture_is_resized_into_the_temporary_folder_shown_and_posted_only_online () {
		string dossier = Directory.CreateTempSubdirectory ().FullName;
		// The resized copy is written to the system temp folder under the player's name, not next
		// to the source.
		string source = Path.Combine (dossier, "photo.png"), copie = Path.Combine (Path.GetTempPath (), "Red_Fox.jpg");
		File.WriteAllBytes (source, Fichier_image (400, 540));
		try {
			using (Web web = new Web ()) {
				// Offline, the 400x540 pick is halved to 200x270, saved as the copy and shown as
				// one sprite on both panels; nothing is posted.
				Jouer (new[] { "--name", "Red Fox" }, "click Options", "click Profile", "click Load picture", "pick " + source, "wait 1");
				Assert.Equal (200, Lire (File.ReadAllBytes (copie)).width);
				Assert.Equal (270, Photo (profile_panel).texture.height);
				Assert.Same (Photo (profile_panel), Photo (picture_panel));
				Assert.Null (web.envoi);

				Jouer (new[] { "--name", "Red Fox", "--online" }, "click Options", "click Player picture", "click Profile", "click Load picture", "pick " + source, "wait 2");
				Assert.Same (Photo (profile_panel), Photo (picture_panel));
				// Online, the copy is gone after the upload.
				Assert.False (File.Exists (copie));
				string corps = Encoding.Latin1.GetString (web.envoi);
				Assert.Contains ("POST /upload", web.demandes);
				Assert.Contains ("name=theFile; filename=Red_Fox.jpg", corps);
				// Latin1 maps each byte to one character, so string indices equal byte offsets.
				// The picture lies between the blank line that ends the part headers and the final
				// CRLF before the closing boundary.
				int debut = corps.IndexOf ("\r\n\r\n") + 4;
				Texture2D envoye = Lire (web.envoi.Skip (debut).Take (corps.LastIndexOf ("\r\n--") - debut).ToArray ());
				Assert.Equal ("200x270", envoye.width + "x" + envoye.height);

				// A picture already named after the player stays as it was; a cancelled dialog changes nothing.
				string meme_nom = Path.Combine (dossier, "Red_Fox.jpg");
				File.Copy (source, meme_nom);
				Jouer (new[] { "--name", "Red Fox", "--online" }, "click Options", "click Profile", "click Load picture", "pick " + meme_nom, "wait 2", "click Load picture", "pick");
				Assert.Equal (File.ReadAllBytes (source), File.ReadAllBytes (meme_nom));
				Assert.Equal (270, Photo (profile_panel).texture.height);
			}
		} finally {
			// The temporary folder is removed even when an assertion fails.
			Directory.Delete (dossier, true);
		}
	}
}
