using UnityEngine;

/// <summary>
/// The seat of the player's own flying object: a click seats its owner, and the main menu's
/// Object_seat button, which names the object, gets the player off. While seated, as on any other
/// seat, the player is linked to a vehicle.
/// </summary>
public class DB_SeatOnMyOwnObject : MonoBehaviour {
	public Vector3 offset_seat_player;
	public int no_type_seat = 1;
	GameObject localPlayer;

	void OnMouseUp () {
		MA_SpellOwner proprietaire = transform.root.GetComponent<MA_SpellOwner> ();
		if (localPlayer != null || StaticSwitches.LinkedToVehicule || (proprietaire != null && proprietaire.ownerCode != StaticSwitches.sfs_id)) {
			return;
		}
		localPlayer = GameObject.Find ("LocalPlayer");
		StaticSwitches.LinkedToVehicule = true;
		localPlayer.transform.parent = transform;
		localPlayer.transform.localPosition = offset_seat_player;
		localPlayer.GetComponent<MoveController> ().enabled = false;
		localPlayer.GetComponentInChildren<AvatarAnimController> ().sit_avatar (no_type_seat);
		GlobalInterfaceController ui = GameObject.FindWithTag ("GlobalInterfaceController").GetComponent<GlobalInterfaceController> ();
		ui.current_interface_controller.MAJ_bt_seat_vehicule (InterfaceMenuController.Menu_Main_bt_FlyingObject_seat, false, transform.root.name);
		// As on any seat, no mount is summoned while seated; this also draws the seat button.
		ui.current_interface_controller.activer_menu_Mounts (false);
	}

	public void OffSeat () {
		if (localPlayer != null) {
			localPlayer.transform.parent = null;
			localPlayer.GetComponent<MoveController> ().enabled = true;
			localPlayer.GetComponentInChildren<AvatarAnimController> ().walk_idle_avatar ();
			localPlayer = null;
			StaticSwitches.LinkedToVehicule = false;
			GameObject.FindWithTag ("GlobalInterfaceController").GetComponent<GlobalInterfaceController> ().current_interface_controller.activer_menu_Mounts (true);
		}
	}
}
