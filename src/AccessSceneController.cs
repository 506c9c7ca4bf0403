/*
 * Shows a password prompt for a scene and checks the typed password against the one returned by
 * the server. afficher_panel_access fills the panel and stores the scene names. confirm then sends
 * a "PassSc" extension request on the SmartFox client. OnExtensionResponse passes the reply to
 * valider_password, which hides the panel and teleports through multiscctrlr when the password
 * matches. afficher_panel_access must run before confirm, because confirm sends the stored Unity
 * scene name.
 */
using UnityEngine;
using UnityEngine.UI;

using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class AccessSceneController : MonoBehaviour {

	public Text title, password_field, info;
	public GameObject panel_Access;
	public MultiSceneControler multiscctrlr;

	string nom_scene_UNITY;
	string nom_scene_AFFICHE;
	SmartFox smartFox;

	void Awake() {
		
		// Reuses the shared connection when there is one, so this listener hears replies to
		// requests sent on it; otherwise it creates its own client instance.
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
		} 
		else {
			smartFox = new SmartFox ();
		}
		SubscribeEvents ();
	}

	void SubscribeEvents() {
			smartFox.AddEventListener (SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		}

	// Update is called once per frame
	void Update () {
	
	}


	/// <summary>
	/// Both names are kept: the Unity name is sent to the server and matched in the reply, and the
	/// displayed name is shown and used for the teleport.
	/// </summary>
	public void afficher_panel_access(string nom_sc_AFFICHE, string nom_sc_UNITY) {
		title.text = nom_sc_AFFICHE;
		password_field.text = string.Empty;
		info.text = string.Empty;
		nom_scene_UNITY = nom_sc_UNITY;
		nom_scene_AFFICHE = nom_sc_AFFICHE;

		panel_Access.SetActive (true);
	}

	public void cancel()
	{
		panel_Access.SetActive (false);
	}

	public void confirm() {

		ISFSObject parameters = new SFSObject ();
		parameters.PutUtfString ("cmd", "PassSc");
		parameters.PutUtfString ("nom_sc", nom_scene_UNITY);
		smartFox.Send (new ExtensionRequest ("PassSc", parameters));

	}

	public void OnExtensionResponse(BaseEvent evt)
	{
		// Every extension response reaches this handler; only "PassSc" is handled and other
		// commands fall through the switch.
		string cmd = (string) evt.Params["cmd"];
		ISFSObject dataObject = (SFSObject)evt.Params["params"];

		switch (cmd)
		{
		case "PassSc" :
			string nom_scene = dataObject.GetUtfString ("nom_scene");
			string pass = dataObject.GetUtfString ("passwd");

			valider_password (nom_scene, pass);
			break;
		}
	}

	void valider_password(string nom_scene, string pass) {

		// A reply for a scene other than the one currently shown is ignored, for example a late
		// reply after the panel was reopened for another scene.
		if (nom_scene.Equals(nom_scene_UNITY)) {
			// Only the typed text is trimmed; the comparison is exact and case-sensitive.
			if (password_field.text.Trim ().Equals (pass)) {
				info.text = string.Empty;
				panel_Access.SetActive (false);
				multiscctrlr.teleport_to_scene (nom_scene_AFFICHE);
			} else {
				info.text = "Wrong password for scene :\n" + nom_scene_AFFICHE;
			}
		}
	}
}
