/*
 * Sends "Tr" with this object's position and rotation, first when StartSending switches sending
 * on, then each frame its pose has changed since the last send; offline ForceSend sends nothing.
 */
using UnityEngine;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// Sends its object's pose to the server when it has moved; single-player there is nothing to send.
/// </summary>
public class NetworkTransformSender : MonoBehaviour {
	bool envoi;
	Vector3 derniere_position;
	Quaternion derniere_rotation;

	public void StartSending () {
		envoi = true;
		ForceSend ();
	}

	public void ForceSend () {
		if (SFS2X_Connection.IsInitialized) {
			// The sent pose is kept so Update only sends again after a change.
			derniere_position = transform.position;
			derniere_rotation = transform.rotation;
			ISFSObject data = new SFSObject ();
			data.PutUtfString ("cmd", "Tr");
			data.PutFloat ("x", derniere_position.x);
			data.PutFloat ("y", derniere_position.y);
			data.PutFloat ("z", derniere_position.z);
			// Rotation x, y and z travel as t, u and v; NetworkTransformReceiver reads them back
			// in that order.
			data.PutFloat ("t", derniere_rotation.x);
			data.PutFloat ("u", derniere_rotation.y);
			data.PutFloat ("v", derniere_rotation.z);
			data.PutFloat ("w", derniere_rotation.w);
			SFS2X_Connection.Connection.Send (new ExtensionRequest ("Tr", data));
		}
	}

	void Update () {
		if (envoi && (transform.position != derniere_position || transform.rotation != derniere_rotation)) {
			ForceSend ();
		}
	}
}
