using UnityEngine;
using UnityEngine.SceneManagement;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// Asks the server for the players of the scene ("mono") or of the game ("multi") and hands each
/// answer to the menu that asked; brings a chosen player to the local player.
/// </summary>
public class CentralizationController : MonoBehaviour {
	SmartFox smartFox;
	string demandeur;

	void Awake () {
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
			smartFox.AddEventListener (SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		}
	}

	public void AskOnGamePlayers (string asker, string mode) {
		demandeur = asker;
		ISFSObject data = new SFSObject ();
		data.PutUtfString ("cmd", "GtPl");
		data.PutUtfString ("mode", mode);
		smartFox.Send (new ExtensionRequest ("GtPl", data));
	}

	/// <summary>
	/// The chosen player is told to come to the local player's scene and position.
	/// </summary>
	public void PrepareTransfert (Player player) {
		Vector3 position = GameObject.Find ("LocalPlayer").transform.position;
		ISFSObject data = new SFSObject ();
		data.PutUtfString ("cmd", "Trsf");
		data.PutInt ("sid", int.Parse (player.sfs_ID));
		data.PutUtfString ("scene", SceneManager.GetActiveScene ().name);
		data.PutFloat ("x", position.x);
		data.PutFloat ("y", position.y);
		data.PutFloat ("z", position.z);
		smartFox.Send (new ExtensionRequest ("Trsf", data));
	}

	void OnExtensionResponse (BaseEvent evt) {
		string cmd = (string)evt.Params ["cmd"];
		ISFSObject data = (ISFSObject)evt.Params ["params"];
		GlobalInterfaceController ui = GameObject.FindWithTag ("GlobalInterfaceController").GetComponent<GlobalInterfaceController> ();
		switch (cmd) {
		case "GtPl":
			if (demandeur == InterfaceMenuController.Menu_Main_bt_Centralize) {
				ui.current_interface_controller.Centralize_add_player_to_playerlist (data.GetUtfString ("user"), data.GetUtfString ("sfs_id"), data.GetUtfString ("room_id"), data.GetInt ("nb"));
			} else {
				ui.contr_PC.ListProfiles_add_player_to_playerlist (data.GetUtfString ("user"), data.GetUtfString ("sfs_id"), data.GetUtfString ("room_id"), data.GetUtfString ("avtype"), data.GetUtfString ("genre"));
			}
			break;
		case "Trsf":
			MultiSceneControler scene_ctrler = GetComponent<MultiSceneControler> ();
			foreach (SceneObject sc in scene_ctrler.liste_scenes) {
				if (sc.nom_scene_UNITY.Equals (data.GetUtfString ("scene")) && !sc.nom_scene_UNITY.Equals (SceneManager.GetActiveScene ().name)) {
					scene_ctrler.teleport_to_scene (sc.nom_scene_AFFICHEENGAME);
				}
			}
			GameObject.Find ("LocalPlayer").transform.position = new Vector3 (data.GetFloat ("x"), data.GetFloat ("y"), data.GetFloat ("z"));
			break;
		}
	}
}
