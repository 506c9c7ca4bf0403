/*
 * Listens on the shared SmartFox connection for "Tr" answers and, after StartReceiving, copies
 * their pose onto this object when the sender id matches; offline no listener is added.
 */
using UnityEngine;
using Sfs2X.Core;
using Sfs2X.Entities.Data;

/// <summary>
/// Puts a remote player's avatar, or the vehicle it owns, where the server says it is.
/// </summary>
public class NetworkTransformReceiver : MonoBehaviour {
	bool reception;

	void Awake () {
		if (SFS2X_Connection.IsInitialized) {
			SFS2X_Connection.Connection.AddEventListener (SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		}
	}

	public void StartReceiving () {
		reception = true;
	}

	void OnExtensionResponse (BaseEvent evt) {
		// A destroyed component compares equal to null, so its handler returns here.
		if (this == null || !enabled || !reception || !((string)evt.Params ["cmd"]).Equals ("Tr")) {
			return;
		}
		ISFSObject data = (ISFSObject)evt.Params ["params"];
		MA_SpellOwner proprietaire = GetComponent<MA_SpellOwner> ();
		// A vehicle is matched by its owner: ownerCode 7 answers to sid 7, as the avatar named
		// "remote_7" does.
		string nom_joueur = proprietaire != null ? "remote_" + proprietaire.ownerCode : name;
		if (nom_joueur.Equals ("remote_" + data.GetInt ("sid"))) {
			transform.position = new Vector3 (data.GetFloat ("x"), data.GetFloat ("y"), data.GetFloat ("z"));
			transform.rotation = new Quaternion (data.GetFloat ("t"), data.GetFloat ("u"), data.GetFloat ("v"), data.GetFloat ("w"));
		}
	}
}
