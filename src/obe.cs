using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// Out of body: a still copy of the body ("player_formal") stays where the player was while the
/// player moves on as ether; the player's spells and vehicle follow the form they belong to.
/// </summary>
public class obe : MonoBehaviour {
	GameObject player_formal;
	SmartFox smartFox;

	void Awake () {
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
			smartFox.AddEventListener (SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		}
	}

	public void EtherOn () {
		if (player_formal != null) {
			return;
		}
		GameObject player = GameObject.Find ("LocalPlayer");
		player_formal = Instantiate (player, player.transform.position, player.transform.rotation);
		player_formal.name = "player_formal";
		player_formal.tag = "Untagged";
		// The spells the player carries are moved over by the spell controller, not copied.
		foreach (MA_SpellOwner copie in player_formal.GetComponentsInChildren<MA_SpellOwner> (true)) {
			DestroyImmediate (copie.gameObject);
		}
		player_formal.GetComponent<MoveController> ().enabled = false;
		player_formal.GetComponent<NetworkTransformSender> ().enabled = false;
		GetComponent<SpellController> ().gestion_spells_etherOnOff (StaticSwitches.sfs_id, player, player_formal, true);
		player.GetComponent<MoveController> ().start_stop_Obe ();
	}

	public void EtherOff () {
		if (player_formal == null) {
			return;
		}
		GameObject player = GameObject.Find ("LocalPlayer");
		player.transform.position = player_formal.transform.position;
		player.transform.rotation = player_formal.transform.rotation;
		GetComponent<SpellController> ().gestion_spells_etherOnOff (StaticSwitches.sfs_id, player, player_formal, false);
		player.GetComponent<MoveController> ().start_stop_Obe ();
		Destroy (player_formal);
		player_formal = null;
	}

	public void SendOBEforall (bool on) {
		ISFSObject data = new SFSObject ();
		data.PutUtfString ("cmd", "OBEall");
		data.PutBool ("on", on);
		smartFox.Send (new ExtensionRequest ("OBEall", data));
	}

	void OnExtensionResponse (BaseEvent evt) {
		if (((string)evt.Params ["cmd"]).Equals ("OBEall")) {
			if (((ISFSObject)evt.Params ["params"]).GetBool ("on")) {
				EtherOn ();
			} else {
				EtherOff ();
			}
		}
	}
}
