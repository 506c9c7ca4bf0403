/*
 * Seats and unseats players, local or remote, in a vessel, and keeps the vessel's pilot and
 * passenger records in line with who sits where. In single-player mode OnSeat seats the local
 * player at once through attribuer_siege. In multiplayer it only sends an "AdSt" request through
 * SmartFox, and the seating itself is applied when OnSeat_passager_remote is called with a player
 * id. OffSeat undoes the local state, sends "DlSt" in multiplayer and, for the pilot seat, may
 * store the vessel's pose. Start must run first, because seatName and vsctrlscpt are cached there
 * and read by the later methods.
 */
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class VesselSeatController:VehiculeSeatController{


	/// <summary>
	/// A pilot seat goes through the base class's vehicle control (OnSeat_vehiculeperso, Seat_off,
	/// ManageRemotePlayersOnSeat) and sets id_pilote; any other seat goes through the passenger
	/// methods below.
	/// </summary>
	public  bool isPilotSeat=false;
	VesselControllerScript vsctrlscpt;


	/// <summary>
	/// Holds the transform's name. With its first five characters dropped, the rest is the seat
	/// number sent to the server or parsed as the single-player seat index (a name like "Seat_3"
	/// gives "3").
	/// </summary>
	private string seatName=string.Empty;
	public override void Start()
	{
		base.Start ();
		vehicule_est_un_vaisseau=true;
		est_un_grand_vessel=true;
		// The flag defaults to true, so a vehicle without a VesselControllerScript counts as a
		// great vessel and gets the type "GreatShuttle".
		if(vehicule.GetComponent<VesselControllerScript>()!=null)
		{
			est_un_grand_vessel=vehicule.GetComponent<VesselControllerScript>().is_great_flyship;
		}

		if(est_un_grand_vessel)
		{
			// The interface controller receives this name plus "_seat" when the local player sits
			// as a passenger.
			nom_type_vehicule="GreatShuttle";
		}
		else
		{
			nom_type_vehicule="Vessel";
		}
		seatName=transform.name;
		vsctrlscpt=vehicule.GetComponent<VesselControllerScript>();
	}


	public override void OnSeat()
	{
        // Single-player seats directly, and only when the player is not already linked to a
        // vehicle. Multiplayer only asks the server.
        if(StaticSwitches.mode_monoplayer)
        {
            if (!StaticSwitches.LinkedToVehicule)
            {
                attribuer_siege();
            }
		}
		else
		{
			demander_attribution_siege();
		}
	}



	void demander_attribution_siege()
	{
		bool attribuer = true;
		// No request is sent while the player is already in a vehicle or while this seat is
		// occupied.
		if (!StaticSwitches.LinkedToVehicule && !seatBusy)
		{
			if (isPilotSeat && !StaticSwitches.levelCode.Equals("111111") )
			{
				attribuer = false;//la seule façon d'avoir le contrôle en tant que pilote c'est en étant le vaisseau PH -> pour éviter que n'importe quel autre joueur se mette en pilote dans vaisseau d'un autre joueur, on ne lui autorise pas la possibilité d'etre pilote
			}
			if (attribuer)
			{
				SendChoosenSeat(seatName);
			}
		}
	}




	public  void OnSeat_siege_passager(int id_player)
	{
		GameObject current_player;
		// The local player is handled through localPlayer and the global flags. Any other id is
		// treated as a remote avatar.
		if(id_player==StaticSwitches.sfs_id)
		{
			vehicule_linked_to_player=vehicule;
			StaticSwitches.LinkedToVessel=true;
			StaticSwitches.LinkedToVehicule=true;

			// Tagging as "passenger" and turning off movement and transform sending lets the
			// avatar ride with the seat. OffSeat_siege_passager reverses each of these steps.
			localPlayer.tag="passenger";
			localPlayer.GetComponent<MoveController>().enabled=false;
			localPlayer.GetComponent<NetworkTransformSender>().enabled=false;
			current_player=localPlayer;

		
			GameObject globalitrfctrlObj=GameObject.FindWithTag("GlobalInterfaceController");
			GlobalInterfaceController globalitrfcctrl = globalitrfctrlObj.GetComponent<GlobalInterfaceController>();
			globalitrfcctrl.current_interface_controller.SeatOn_vehicule (nom_type_vehicule+"_seat",this);
			// The vehicle leaves DontDestroyOnLoadManager's list while the local player is aboard,
			// and OffSeat puts it back.
			DontDestroyOnLoadManager.remove_from_list__objects_to_destroy(vehicule);
		}
		else
		{
			// Remote avatars are found by the name "remote_" plus the id. If none is found,
			// nothing is moved and the seat stays marked free.
			string remote_player_name="remote_"+id_player;
			current_player=GameObject.Find(remote_player_name);
			if(current_player!=null)
			{
				current_player.GetComponent<NetworkTransformReceiver>().enabled=false;
			}
		}

		if(current_player!=null)
		{

				// The player is parented to an empty holder placed at the seat's origin, so
				// offset_seat_player below is measured from the seat.
				GameObject teleguidegameobj=new GameObject();
				teleguidegameobj.transform.parent=transform;
				
				current_player.transform.parent=teleguidegameobj.transform;
				teleguidegameobj.transform.localPosition=new Vector3(0f,0f,0f);

			//set rotation before offset_seat_player : the local position
			current_player.transform.rotation=Quaternion.Euler(new Vector3(transform.rotation.eulerAngles.x+offset_rotation_seat_player.x,transform.rotation.eulerAngles.y+offset_rotation_seat_player.y,transform.rotation.eulerAngles.z+offset_rotation_seat_player.z));
			// The rotation is the seat's Euler angles plus the offset, axis by axis: a seat at y
			// 90 with an offset of y 180 faces y 270.
			current_player.transform.localPosition=offset_seat_player;
			AnimatorForward animfrwrd =current_player.GetComponentInChildren<AnimatorForward>();
			if(animfrwrd)
				animfrwrd.enabled=false;

			AvatarAnimController acc= current_player.GetComponentInChildren<AvatarAnimController>();
			if(acc)
			acc.sit_avatar(no_type_seat);


			// The occupant is recorded only when a player object was found.
			id_seater=id_player;
			seatBusy=true;
		}

	}
	
	public void OffSeat_siege_passager(int id_player)
	{
		GameObject current_player;
		if(id_player==StaticSwitches.sfs_id)
		{
			VehiculeSeatController.vehicule_linked_to_player=null;
			StaticSwitches.LinkedToVessel=false;
			StaticSwitches.LinkedToVehicule=false;

			localPlayer.tag="Player";
			localPlayer.GetComponent<MoveController>().enabled=true;
			localPlayer.GetComponent<NetworkTransformSender>().enabled=true;
			localPlayer.GetComponent<NetworkTransformSender>().StartSending();
			current_player=localPlayer;
			AnimatorForward animfrwrd =localPlayer.GetComponentInChildren<AnimatorForward>();
			if(animfrwrd)
				animfrwrd.enabled=true;
			DontDestroyOnLoadManager.add_to_list__objects_to_destroy(vehicule);
		}
		else
		{
			string remote_player_name="remote_"+id_player;
			current_player=GameObject.Find(remote_player_name);
			
			if(current_player!=null)
			{
				current_player.GetComponent<NetworkTransformReceiver>().enabled=true;
				current_player.GetComponent<NetworkTransformReceiver>().StartReceiving();
			}
		}


		// id_seater is cleared even when no player object is found, and seatBusy is cleared at the
		// end in every case.
		id_seater=-1;

		if(current_player!=null)
		{
			// The empty holder that OnSeat_siege_passager put under the seat goes with the player.
			Transform teleguide=current_player.transform.parent;
			current_player.transform.parent=null;
			// The holder is destroyed only while it is still a direct child of this seat, so an
			// unrelated parent is left alone.
			if(teleguide!=null && teleguide.parent==transform)
				Destroy(teleguide.gameObject);

			AvatarAnimController acc= current_player.GetComponentInChildren<AvatarAnimController>();
			if(acc)
			acc.walk_idle_avatar();
		}
		seatBusy=false;
	}

	


	//fonction d'intéraction coté pilote
	public bool attribuer_siege()
	{

			// Returns true when the local player ends up seated or already holds this seat, and
			// false when someone else holds it.
			if(!seatBusy)
			{
			
			// The tag stays "VesselInTranslation" while seated. OffSeat sets it back to "Vessel".
			vehicule.tag="VesselInTranslation";
			

            if (StaticSwitches.mode_monoplayer)
            {
                // If the suffix does not parse as an integer, the single-player free-seat table is
                // left unchanged.
                string siegeid = seatName.Remove(0, 5);
                int id_monoseat = -1;
                if (int.TryParse(siegeid, out id_monoseat))
                {
                    VesselControllerScript vcs = vehicule.GetComponent<VesselControllerScript>();
                    if (vcs)
                    {
                        vcs.set_seat_libre(id_monoseat, false);
                    }
                }
            }
			if(isPilotSeat)
			{
               

				// The local player becomes the pilot and vehicle control is handed to the base
				// class.
				id_seater=StaticSwitches.sfs_id;
					vehicule.GetComponent<VesselControllerScript>().id_pilote=id_seater;
					StaticSwitches.LinkedToVessel=true;
					OnSeat_vehiculeperso(false);
					return true;
			}
				
			else 
			{
					OnSeat_siege_passager(StaticSwitches.sfs_id);
					return true;
			}

			}//fin seatbusy
			else
			{
					if(seatBusy && id_seater==StaticSwitches.sfs_id)
					{
						return true;
					}
				else
					return false;
		}
            
	}

	void SendChoosenSeat(string seatName)
	{
		// The server receives the seat number, the vessel's object name and the application's
		// product name.
		string numerosiege=seatName.Remove(0,5);
		SFSObject sfso= new SFSObject();
		
		sfso.PutUtfString("cmd", "AdSt");
		sfso.PutUtfString("choosenSeat", numerosiege);//numero du siege choisi
		
		sfso.PutUtfString("shipID", vehicule.name);
		sfso.PutUtfString("base", Application.productName);
		smartFox.Send( new ExtensionRequest("AdSt", sfso) );
	}



	public override void OffSeat()
	{


		vehicule.tag="Vessel";
		DontDestroyOnLoadManager.add_to_list__objects_to_destroy(vehicule);
		StaticSwitches.LinkedToVessel=false;

        // Single-player frees the seat index again, mirroring attribuer_siege.
        if (StaticSwitches.mode_monoplayer)
        {
            string siegeid = seatName.Remove(0, 5);
            int id_monoseat = -1;
            if (int.TryParse(siegeid, out id_monoseat))
            {
                if (vsctrlscpt)
                {
                    vsctrlscpt.set_seat_libre(id_monoseat, true);
                }
            }
        }

		if(isPilotSeat)
		{
			Seat_off(false);
			if(!StaticSwitches.mode_monoplayer)
			{
				DB_Unseat();
			}
            VisiteGuidee vg = vehicule.GetComponent<VisiteGuidee>();
            if (vg != null)
            {
                vg.interrompre_reprendre_visite(true);
            }
            // The vessel's pose is stored only when the pilot leaves and the controller asks for
            // it.
            if (vsctrlscpt.update_position_quand_seatoff) {
                UpdateVesselPosition();
            }
		}
		else
		{
			OffSeat_siege_passager(StaticSwitches.sfs_id);
			if(!StaticSwitches.mode_monoplayer)
			{
				DB_Unseat();
			}
		}
	}

	/// <summary>
	/// A pilot seat is released with mode 0 and the pilot id is reset to -1. In either case the id
	/// is removed from the vessel's passenger list.
	/// </summary>
	public void OffSeat_remote(int id_remote)
	{

		if(isPilotSeat)
		{
			ManageRemotePlayersOnSeat(id_remote,0);
			vehicule.GetComponent<VesselControllerScript>().id_pilote=-1;
		}
		else
		{
			OffSeat_siege_passager(id_remote);
		}
		vehicule.GetComponent<VesselControllerScript>().supprimer_liste_passager (id_remote);

	}

	


	void DB_Unseat()
	{
		string numerosiege=seatName.Remove(0,5);
		SFSObject sfso= new SFSObject();
		
		sfso.PutUtfString("cmd", "DlSt");
		sfso.PutUtfString("choosenSeat", numerosiege);//numero du siege choisi
		
		sfso.PutUtfString("shipID", vehicule.name);
		sfso.PutUtfString("base", Application.productName);
		smartFox.Send( new ExtensionRequest("DlSt", sfso) );
	}




	public void UpdateVesselPosition() {

		float vx = vehicule.transform.position.x;
		float vy = vehicule.transform.position.y;
		float vz = vehicule.transform.position.z;
		// These are the rotation quaternion's components, not Euler angles, and they are sent as
		// t, u, v and w.
		float rx = vehicule.transform.rotation.x;
		float ry = vehicule.transform.rotation.y;
		float rz = vehicule.transform.rotation.z;
		float rw = vehicule.transform.rotation.w;
        if (StaticSwitches.mode_monoplayer)
        {
            // Single-player great vessels are stored by vessel name and active scene name. Other
            // vehicles are saved through spell_ctrlr as a Position_spell.
            if (vsctrlscpt.is_great_flyship)
            {
                VesselController ntwkCtrl = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();

                ntwkCtrl.get_liste_positions_vessels_scenes().ajouter_ou_MAJPosVessel(vehicule.name, new Vector3(vx, vy, vz), new Quaternion(rx, ry, rz, rw), UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
            }
            else
            {
                Position_spell ps = new Position_spell(vehicule.transform.position, vehicule.transform.rotation);//creation d'une instance de la position courante
                spell_ctrlr.enregistrer_pos_spellMonture_local(vehicule, ps);
            }
        }
        else
        {
            SFSObject sfso = new SFSObject();
            sfso.PutUtfString("cmd", "VePo");
            sfso.PutUtfString("shipID", vehicule.name);
            sfso.PutUtfString("base", Application.productName);
            sfso.PutFloat("x", vx);
            sfso.PutFloat("y", vy);
            sfso.PutFloat("z", vz);
            sfso.PutFloat("t", rx);
            sfso.PutFloat("u", ry);
            sfso.PutFloat("v", rz);
            sfso.PutFloat("w", rw);
            smartFox.Send(new ExtensionRequest("VePo", sfso));
        }
    }
	
	public void OnSeat_passager_remote(string remote_id)
	{
		
		// The id is parsed before branching, so a non-numeric string throws and changes nothing.
		// Seating a pilot uses mode 1, while releasing one uses mode 0.
		id_seater=System.Int32.Parse(remote_id);

		if(isPilotSeat)
		{
			ManageRemotePlayersOnSeat(id_seater,1);
			vehicule.GetComponent<VesselControllerScript>().id_pilote=id_seater;
		}
		else
		{
			OnSeat_siege_passager(id_seater);
		}
		vehicule.GetComponent<VesselControllerScript>().ajouter_liste_passager (id_seater);

	}
	
	
}
