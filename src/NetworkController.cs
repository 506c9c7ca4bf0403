using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// Online, spawns the avatar "remote_" + id of each user entering the room and hands a user's exit
/// to the spell and vessel controllers; sends the local player's moves and forces transforms to be
/// sent.
/// </summary>
public class NetworkController : MonoBehaviour {
	public GameObject prefab_remote_player;
	SmartFox smartFox;

	void Awake () {
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
			smartFox.AddEventListener (SFSEvent.USER_ENTER_ROOM, OnUserEnterRoom);
			smartFox.AddEventListener (SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
		}
	}

	void Start () {
		// Online, the local player's moves are sent from the start.
		if (smartFox != null) {
			GameObject.Find ("LocalPlayer").GetComponent<NetworkTransformSender> ().StartSending ();
		}
	}

	public void ForceSendTransform () {
		GameObject.Find ("LocalPlayer").GetComponent<NetworkTransformSender> ().ForceSend ();
	}

	public void ForceRemotePlayerToSendTransform (int id_remote) {
		if (smartFox != null) {
			ISFSObject data = new SFSObject ();
			data.PutUtfString ("cmd", "FrcTr");
			data.PutInt ("sid", id_remote);
			smartFox.Send (new ExtensionRequest ("FrcTr", data));
		}
	}

	void OnUserEnterRoom (BaseEvent evt) {
		User user = (User)evt.Params ["user"];
		if (user.Id == StaticSwitches.sfs_id || GameObject.Find ("remote_" + user.Id) != null) {
			return;
		}
		GameObject remote = Instantiate (prefab_remote_player);
		remote.name = "remote_" + user.Id;
		remote.GetComponent<NetworkTransformReceiver> ().StartReceiving ();
		ProfileController.download_photo_remotePlayer (remote, user.Name, this, smartFox);
	}

	void OnUserExitRoom (BaseEvent evt) {
		User user = (User)evt.Params ["user"];
		GetComponent<SpellController> ().OnUserLeaveRoom (user.Id);
		GetComponent<VesselController> ().OnUserLeaveRoom (user.Id);
		GameObject remote = GameObject.Find ("remote_" + user.Id);
		if (remote != null) {
			// The player leaves with the mount of his own that he rides, unless the local player
			// is on it too.
			MA_SpellOwner monture = remote.transform.root.GetComponent<MA_SpellOwner> ();
			if (monture != null && monture.ownerCode == user.Id && monture.gameObject != VehiculeSeatController.vehicule_linked_to_player) {
				remote = monture.gameObject;
			}
			Destroy (remote);
		}
	}
}
