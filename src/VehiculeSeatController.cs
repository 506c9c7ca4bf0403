/*
 * Lets the local player board and leave a vehicle, and mirrors remote players sitting on it, over
 * a SmartFox connection. A click calls the virtual OnSeat, which derived classes can route to
 * OnSeat_vehiculeperso. That method checks ownership and the idle animation, seats the avatar,
 * then calls controler_vehicule_on to hand the camera, movement, network transform sending and
 * speed settings to the vehicle. Seat_off and MakeThePlayerFree undo this through
 * controler_vehicule_off. The static vehicule_linked_to_player and StaticSwitches.LinkedToVehicule
 * are shared by every instance, so only one vehicle is linked at a time. In multiplayer, "onSt"
 * requests announce seating and incoming "OnSt" responses drive ManageRemotePlayersOnSeat.
 */
using System;
using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

public class VehiculeSeatController : MonoBehaviour
{
	public GameObject vehicule;
	public Vector3 controllerCenterOn;
	public Vector3 offset_seat_player;
	public Vector3 offset_rotation_seat_player;
	public float offset_camera_Y;
	/// <summary>
	/// Holds the local player's original controller center, saved in controler_vehicule_on in
	/// vessel mode and restored in controler_vehicule_off.
	/// </summary>
	protected Vector3 controllerCenterOff;
	public bool seatBusy;

	/// <summary>
	/// Static, so one linked vehicle is shared across all seat controllers; OnSeat_vehiculeperso
	/// refuses to board while it is set.
	/// </summary>
	public static GameObject vehicule_linked_to_player = null;
	protected int vehicule_ID;
	protected string nom_type_vehicule;
	/// <summary>
	/// Selects between two modes. When true, the vehicle is parented to the player, who keeps
	/// moving with their own controller. When false, the player is parented to the seat and the
	/// vehicle's CharacterController and transform sender take over.
	/// </summary>
	protected bool vehicule_est_un_vaisseau;
	protected bool est_un_grand_vessel;
	protected int no_type_seat;
	/// <summary>
	/// SmartFox id of whoever occupies the seat; set to -1 when a remote player leaves it.
	/// </summary>
	protected int id_seater;
	protected string spell_code_vehicule;

	protected GameObject localPlayer;
	protected GameObject networkcntroller;
	protected CharacterController controller_localPlayer;
	protected CharacterController controller_vehicule;
	protected NetworkTransformSender ntwkTrSender_localPlayer;
	protected NetworkTransformSender ntwkTrSender_vehicule;
	protected MoveController mav_localplayer;
	protected WowCamera_003 camera_ctrlr;
	protected AvatarAnimController avatar_anim_controller;
	protected SpellController spell_ctrlr;

	protected SmartFox smartFox;

	
	public enum Type_seat
	{
		Chaise=1,
		Califourchon=2,
		Lotus=3
	}
		
	public Type_seat type_seat = Type_seat.Chaise;
		
	void Awake()
	{
		// If the connection is not initialised, smartFox stays null, no listeners are added and
		// Update skips event processing.
		if(SFS2X_Connection.IsInitialized)
		{
			smartFox = SFS2X_Connection.Connection;
			SubscribeEvents(); 
		}
	}
	
	void SubscribeEvents()
	{		
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		smartFox.AddEventListener(SFSEvent.USER_EXIT_ROOM, OnUserExitRoom);
	}
		
	/// <summary>
	/// Needs an object named "LocalPlayer", one tagged "ntwkCtrl" and one tagged "MainCamera" to
	/// exist when Start runs.
	/// </summary>
	public virtual void Start ()
	{
		localPlayer = GameObject.Find("LocalPlayer");
		networkcntroller = GameObject.FindWithTag("ntwkCtrl"); 

		mav_localplayer = localPlayer.GetComponent<MoveController>();
		controller_localPlayer  = localPlayer.GetComponent<CharacterController>();
		controller_vehicule = vehicule.GetComponent<CharacterController>();
		ntwkTrSender_localPlayer =  localPlayer.GetComponent<NetworkTransformSender>();
		ntwkTrSender_vehicule =  vehicule.GetComponent<NetworkTransformSender>();
		spell_ctrlr =  networkcntroller.GetComponent<SpellController>();
		
		GameObject camera = GameObject.FindWithTag("MainCamera");
		camera_ctrlr = camera.GetComponent<WowCamera_003>();
			
		// The vehicle's name at Start becomes the key that incoming "OnSt" messages are compared
		// against.
		spell_code_vehicule = vehicule.name;
		
		// Maps the enum to the seat number passed to sit_avatar; the numbers equal the enum values
		// 1 to 3.
		switch (type_seat)
		{
		case Type_seat.Chaise :
			no_type_seat = 1;
			break;
		case Type_seat.Califourchon :
			no_type_seat = 2;
			break;
		case Type_seat.Lotus :
			no_type_seat = 3;
			break;
		}
	}

	/// <summary>
	/// OnExtensionResponse and OnUserExitRoom run from inside this call, on the main thread.
	/// </summary>
	void Update () 
	{
		// Process SmartFox events
		if (smartFox != null)
			smartFox.ProcessEvents();
	}

	public float get_no_type_seat()
	{
		return no_type_seat;
	}
	
	public  bool is_seatBusy()
	{
		return seatBusy;
	}
	
	public void set_seatBusy(bool busy)
	{
		seatBusy = busy;
	}
	
	public int get_id_seater()
	{
		return id_seater;
	}
	
	/// <summary>
	/// Unity calls this when the mouse button is released over this object's collider.
	/// </summary>
	void OnMouseUp() {
		OnSeat();
	}
		
	public virtual void OnSeat() {}
		
	/// <summary>
	/// send_DB controls persistence. In monoplayer the stored mount position is removed locally. In
	/// multiplayer an "onSt" request with value 1 is sent.
	/// </summary>
	protected void OnSeat_vehiculeperso(bool send_DB) 
	{

		// A second vehicle cannot be boarded while one is linked (the player's own flying object
		// too), and an animated vehicle must be in an idle clip first.
		if ( (vehicule_linked_to_player == null) && !StaticSwitches.LinkedToVehicule && check_conditions_particulieres_seatOnVehicule())
		{
			MA_SpellOwner spellOwner = vehicule.GetComponent<MA_SpellOwner>();
			
			if (((spellOwner != null) || est_un_grand_vessel))
			{
				// A large vessel is treated as owned by the local player: its id is set to sfs_id
				// so the ownership check below always passes.
				if (est_un_grand_vessel)
				{
					vehicule_ID = StaticSwitches.sfs_id;
				}
				else
				{
					vehicule_ID = spellOwner.ownerCode;
				}
				// Only the owner may board, and only while the seat is free.
				if ((vehicule_ID == StaticSwitches.sfs_id) && (seatBusy == false))
				{
					GameObject pilotSeat = Tools_modele.FindInChildrenwithTag(vehicule,"pilotSeat"); 
					localPlayer.transform.position = pilotSeat.transform.position;
					localPlayer.transform.rotation = this.transform.root.rotation;
					seatBusy = true;
					id_seater = StaticSwitches.sfs_id;   
					
					avatar_anim_controller = localPlayer.GetComponentInChildren<AvatarAnimController>();
					avatar_anim_controller.sit_avatar(no_type_seat);

					// In vessel mode the offset is added in world space and the vehicle follows
					// the player as a child. Otherwise the player becomes a child of the pilot
					// seat with the offset in local space.
					if (vehicule_est_un_vaisseau)
					{
						localPlayer.transform.position = localPlayer.transform.position + offset_seat_player;
						vehicule.transform.parent = localPlayer.transform;
					}
					else
					{
						localPlayer.transform.parent =  pilotSeat.transform;
						localPlayer.transform.localPosition = offset_seat_player;
					}
					
					controler_vehicule_on();
					
					GameObject globCtrller = GameObject.FindWithTag("GlobalInterfaceController");
					GlobalInterfaceController globInterfCtrl = globCtrller.GetComponent<GlobalInterfaceController>();
					globInterfCtrl.current_interface_controller.SeatOn_vehicule(nom_type_vehicule + "_seat", this);


					NetworkController network_controll = networkcntroller.GetComponent<NetworkController>();
					if (network_controll)
					{
						network_controll.ForceSendTransform();
					}

					AnimatorForward animPlayer = localPlayer.GetComponentInChildren<AnimatorForward>();
					if (animPlayer)
					{
						animPlayer.enabled = false;
					}
							
					// While boarded the vehicle is taken off the destroy list; MakeThePlayerFree
					// puts it back.
					DontDestroyOnLoadManager.remove_from_list__objects_to_destroy(vehicule);
					
					if (send_DB)
					{
						if (StaticSwitches.mode_monoplayer)
						{
							spell_ctrlr.retirer_pos_spellMonture_local(vehicule);
						}
						else
						{
							SendNetworkSeatOnPilotSeat(true);
						}
					}
					
				}
			}
		}
	}
	
	/// <summary>
	/// targetHeight is raised by offset_camera_Y here and lowered by the same amount in
	/// controler_vehicule_off, so the two calls must stay paired or the camera height drifts.
	/// </summary>
	public  void controler_vehicule_on ()
	{
		vehicule_linked_to_player = vehicule;
		StaticSwitches.LinkedToVehicule = true;
		camera_ctrlr.target = vehicule.transform;
		camera_ctrlr.targetHeight = camera_ctrlr.targetHeight + offset_camera_Y;
		VehiculeAnimController animateur = vehicule.GetComponent<VehiculeAnimController>();
		if (animateur != null)
		{
			animateur.setdriver_vehicule(true);
		}
		if (vehicule.GetComponent<AudioSource>() != null)
		{
			vehicule.GetComponent<AudioSource>().enabled = true;
		}
		VehiculeAudioController vaudio = vehicule.GetComponent<VehiculeAudioController>();
		if (vaudio != null)
		{
			vaudio.setdriver_vehicule(true);
		}		
		
		if (vehicule_est_un_vaisseau)
		{
			StaticSwitches.DrivingVessel = true;
			mav_localplayer.drivingVessel = true;
			mav_localplayer.gravityField = false; 
			controllerCenterOff = controller_localPlayer.center;
			controller_localPlayer.center = controllerCenterOn;
		}
		else
		{
			// The vehicle's controller and transform sender replace the player's, so the network
			// sees the vehicle's movement instead of the avatar's.
			controller_vehicule.center = controllerCenterOn;
			controller_localPlayer.enabled = false;
			controller_vehicule.enabled = true;
			ntwkTrSender_localPlayer.enabled = false;
			ntwkTrSender_vehicule.enabled = true;
			ntwkTrSender_vehicule.StartSending();
			mav_localplayer.prendre_controle_vehicule(controller_vehicule, animateur, vehicule.transform);
		}
		
		// The speed mode is keyed by the vehicle type name. A large vessel with its own speed
		// parameters instead registers them under its own name before that mode is activated.
		string mode_locomot = nom_type_vehicule;
		if (est_un_grand_vessel)
		{ 
			VesselControllerScript vessCtrlScript = vehicule.GetComponent<VesselControllerScript>();
			if ((vessCtrlScript != null) && vessCtrlScript.Parametres_vitesse_particuliers)
			{
				mode_locomot = vehicule.name;
				vessCtrlScript.Parametres_vitesse.set_nom_vehicule(mode_locomot);
				networkcntroller.GetComponent<Vitesse>().ajouter_parametre_particulier_vehicule(vessCtrlScript.Parametres_vitesse);
			}
		}
		networkcntroller.GetComponent<Vitesse>().activate_vitesse_vehicule(mode_locomot);
	}
	
	/// <summary>
	/// Undoes controler_vehicule_on step by step and switches speed back to the avatar mode.
	/// </summary>
	public  void controler_vehicule_off ()
	{
		vehicule_linked_to_player = null;
		StaticSwitches.LinkedToVehicule = false;
		camera_ctrlr.target = localPlayer.transform;
		camera_ctrlr.targetHeight = camera_ctrlr.targetHeight - offset_camera_Y;
		if (vehicule_est_un_vaisseau)
		{
			StaticSwitches.DrivingVessel = false;
			controller_localPlayer.center = controllerCenterOff;
			mav_localplayer.drivingVessel = false;
			mav_localplayer.gravityField = true;
		}
		else
		{
			controller_vehicule.enabled = false;
			controller_localPlayer.enabled = true;
			ntwkTrSender_vehicule.enabled = false;
			ntwkTrSender_localPlayer.enabled = true;
			ntwkTrSender_localPlayer.SendMessage("StartSending");
			mav_localplayer.InitComponents();
		}


		VehiculeAnimController animateur = vehicule.GetComponent<VehiculeAnimController>();
		if (animateur != null)
		{
			animateur.setdriver_vehicule(false);
		}
		if (vehicule.GetComponent<AudioSource>() != null)
		{
			vehicule.GetComponent<AudioSource>().enabled = false;
		}
		VehiculeAudioController vaudio = vehicule.GetComponent<VehiculeAudioController>();
		if (vaudio != null)
		{
			vaudio.setdriver_vehicule(false);
		}		
			
		if (est_un_grand_vessel)
		{
			VesselControllerScript vessCtrlScript = vehicule.GetComponent<VesselControllerScript>();
			if ((vessCtrlScript != null) && vessCtrlScript.Parametres_vitesse_particuliers)
			{
				// Removes the per-vehicle speed parameters registered in controler_vehicule_on.
				networkcntroller.GetComponent<Vitesse>().supprimer_parametre_particulier_vehicule(vessCtrlScript.Parametres_vitesse);
			}
		}
		networkcntroller.GetComponent<Vitesse>().activate_vitesse_avatar();
	}
	
	public virtual  void OffSeat() {
		Seat_off(true);
	}
				
	/// <summary>
	/// Does nothing when the seat is not busy. In multiplayer this sends "SpSt" after
	/// MakeThePlayerFree has already sent "onSt" with value 2.
	/// </summary>
	public virtual  void Seat_off(bool send_DB) 
	{
		if (seatBusy)
		{
			MakeThePlayerFree();	
			if (send_DB)
			{
				if (StaticSwitches.mode_monoplayer)
				{
					Position_spell position_monture = new Position_spell(vehicule.transform.position,vehicule.transform.rotation);
					spell_ctrlr.enregistrer_pos_spellMonture_local(vehicule, position_monture);
				}
				else
				{
					SendNetworkLastVehiculeState();
				}
			}
		}
	}

	/// <summary>
	/// Sends the vehicle's final state. "anim" is the current movement animation number as text, or
	/// empty without an AnimController. x, y and z hold the position, t, u, v and w the raw
	/// quaternion components (not Euler angles), and "link" is fixed at 2.
	/// </summary>
	public void SendNetworkLastVehiculeState()
	{
		string currentAnimMvnt = "";
		AnimController animController = vehicule.GetComponent<AnimController>();
		if (animController)
		{
			currentAnimMvnt = "" + animController.get_no_current_anim_mvnt();
		}
		
		float xVeh = vehicule.transform.position.x;
		float yVeh = vehicule.transform.position.y;
		float zVeh = vehicule.transform.position.z;
		float xrotVeh = vehicule.transform.rotation.x;
		float yrotVeh = vehicule.transform.rotation.y;
		float zrotVeh = vehicule.transform.rotation.z;
		float wrotVeh = vehicule.transform.rotation.w;
		int link_no = 2;

		SFSObject obj = new SFSObject();
		obj.PutUtfString("cmd", "SpSt");
		obj.PutUtfString("anim", currentAnimMvnt);
		obj.PutUtfString("spellCode", spell_code_vehicule);
		obj.PutFloat("x", xVeh);
		obj.PutFloat("y", yVeh);
		obj.PutFloat("z", zVeh);
		obj.PutFloat("t", xrotVeh);
		obj.PutFloat("u", yrotVeh);
		obj.PutFloat("v", zrotVeh);
		obj.PutFloat("w", wrotVeh);
		obj.PutInt("link", link_no);
		
		smartFox.Send( new ExtensionRequest("SpSt", obj) );
	}

	public void MakeThePlayerFree()
	{
		if (vehicule_est_un_vaisseau)
		{
			vehicule.transform.parent = null;
		}
		else
		{
			localPlayer.transform.parent = null;
		}
		controler_vehicule_off();
		seatBusy = false;
		// avatar_anim_controller is assigned in OnSeat_vehiculeperso, so this relies on the local
		// player having boarded through that method.
		avatar_anim_controller.walk_idle_avatar();
		
		AnimatorForward animPlayer = localPlayer.GetComponentInChildren<AnimatorForward>();
		if (animPlayer)
		{
			animPlayer.enabled = true;
		}

		DontDestroyOnLoadManager.add_to_list__objects_to_destroy(vehicule);
		
		if (!StaticSwitches.mode_monoplayer)
		{
			SendNetworkSeatOnPilotSeat(false);
		}
	}

	/// <summary>
	/// Encodes sitting as 1 and leaving as 2, and identifies the vehicle by its current GameObject
	/// name.
	/// </summary>
	private void SendNetworkSeatOnPilotSeat(bool assis)
	{
		int on_off;
		if (assis)
		{
			on_off = 1;
		}
		else
		{
			on_off = 2;
		}
		
		string spellCode = vehicule.name;
		
		SFSObject obj = new SFSObject();
		obj.PutUtfString("cmd", "onSt");
		obj.PutInt("onOf", on_off);
		obj.PutUtfString("spellCode", spellCode);
		
		smartFox.Send( new ExtensionRequest("onSt", obj) );
	}
	
	/// <summary>
	/// The remote avatar is found by name, so id 42 looks for "remote_42"; nothing happens if it is
	/// absent. State 1 seats the player and any other value unseats them.
	/// </summary>
	public void ManageRemotePlayersOnSeat(int remotePlayerId, int state)
	{
		string remotePlayerName = "remote_" + remotePlayerId;
		GameObject remotePlayer = GameObject.Find(remotePlayerName);
		if (remotePlayer != null)
		{
			// The player is placed on this seat's own object, whereas vessel parenting uses
			// vehicule.
			GameObject monture = this.transform.gameObject;
			if (state == 1)
			{
				if (monture != null)
				{
					remotePlayer.transform.position = monture.transform.position;
					remotePlayer.transform.rotation = this.transform.root.rotation;
					seatBusy = true;
					id_seater = remotePlayerId;   
					// The mode is recomputed here because remote seating does not pass through the
					// local boarding path.
					set_vehicule_est_un_vaisseau();
			
					if (vehicule_est_un_vaisseau)
					{
						remotePlayer.transform.position = remotePlayer.transform.position + offset_seat_player;
						vehicule.transform.parent = remotePlayer.transform;
					}
					else
					{
						remotePlayer.transform.parent = monture.transform;
						remotePlayer.transform.localPosition = offset_seat_player;
						
						// The avatar stops applying its own received transform and the vehicle's
						// receiver drives the movement instead.
						NetworkTransformReceiver ntwkRecvPlayer = remotePlayer.GetComponent<NetworkTransformReceiver>();
						ntwkRecvPlayer.enabled = false;
						NetworkTransformReceiver ntwkRecvVehicule = vehicule.GetComponent<NetworkTransformReceiver>();
						ntwkRecvVehicule.enabled = true;
						ntwkRecvVehicule.StartReceiving();
						
						AudioSource maudio = vehicule.GetComponent<AudioSource>();
						if (maudio != null)
						{
							maudio.priority = 60;
						}
					}
					AvatarAnimController controlleranim = remotePlayer.GetComponentInChildren<AvatarAnimController>();
					controlleranim.sit_avatar(no_type_seat);
				}
			}
			else 
			{
				seatBusy = false;
				id_seater = -1; 
				set_vehicule_est_un_vaisseau();
			
				if (vehicule_est_un_vaisseau)
				{
					vehicule.transform.parent = null;
				}
				else
				{
					remotePlayer.transform.parent = null;
						
					// Reverses the receiver swap done when the remote player sat down.
					NetworkTransformReceiver nkRecvVehicule = vehicule.GetComponent<NetworkTransformReceiver>();
					nkRecvVehicule.enabled = false;
					NetworkTransformReceiver ntwkRecvPlayer = remotePlayer.GetComponent<NetworkTransformReceiver>();
					ntwkRecvPlayer.enabled = true;
					ntwkRecvPlayer.StartReceiving();
				}
				
				AvatarAnimController controlleranim = remotePlayer.GetComponentInChildren<AvatarAnimController>();
				controlleranim.walk_idle_avatar();
			}
			
			// After either change the remote player is asked to send their transform again.
			GameObject ntwkCtrl = GameObject.FindGameObjectWithTag("ntwkCtrl"); 
			NetworkController network_controll = ntwkCtrl.GetComponent<NetworkController>();
			network_controll.ForceRemotePlayerToSendTransform(remotePlayerId);
		}
	}


	/// <summary>
	/// Returns false only when layer 0 has a current clip whose name, ignoring case, lacks "idle":
	/// "Vessel_Idle" allows boarding, "Fly" blocks it. Having no Animator also allows it.
	/// </summary>
	private bool check_conditions_particulieres_seatOnVehicule()
	{
		Animator animVehicule = vehicule.GetComponent<Animator>();
		// An animator with no clip playing in layer 0 has nothing to wait for.
		if (animVehicule && animVehicule.GetCurrentAnimatorClipInfo(0).Length > 0)
		{
			// Reads the first clip of layer 0.
			string clip_name = animVehicule.GetCurrentAnimatorClipInfo(0)[0].clip.name.ToLower();
			if (!clip_name.Contains("idle"))
			{
				return(false);
			}
		}	
		return(true);
	}

	/// <summary>
	/// A vehicle counts as a vessel if it has a VesselControllerScript; otherwise the spell list
	/// decides whether the mount is a child of the player.
	/// </summary>
	protected void set_vehicule_est_un_vaisseau()
	{
		VesselControllerScript maVessCtrlScript = vehicule.GetComponent<VesselControllerScript>();
		if (maVessCtrlScript != null)
		{
			vehicule_est_un_vaisseau = true;
		}
		else
		{
			SpellController spell_ctrlr = GameObject.FindWithTag("ntwkCtrl").GetComponent<SpellController>();
			vehicule_est_un_vaisseau = spell_ctrlr.liste_generale_spells.is_monture_enfant_du_player(vehicule);
		}
	}
		
	private void OnExtensionResponse (BaseEvent evt) 
	{
		string cmd = (string)evt.Params["cmd"]; 
		ISFSObject obj = (SFSObject)evt.Params["params"];
						
		// Only "OnSt" (capital O) is handled, while the request sent is "onSt".
		switch (cmd)
		{    
			case "OnSt":
				int userId = obj.GetInt("sid");
				string spellCode = obj.GetUtfString("spellCode");
				int onOf = obj.GetInt("onOf");
				// Every seat controller receives every response, so the spellCode check selects
				// this vehicle. Messages about the local player or from a user who does not own
				// the mount are ignored.
				if ((userId != StaticSwitches.sfs_id) && (vehicule != null) && (spellCode.Equals(spell_code_vehicule)))
				{
					MA_SpellOwner spellOwner = vehicule.GetComponent<MA_SpellOwner>();
					if ((spellOwner != null) && (spellOwner.ownerCode == userId))
					{
						ManageRemotePlayersOnSeat(userId, onOf);
					}
				}
				break;
		}
	}	
		
	// An event was dispatched by SmartFoxServer
	public void OnUserExitRoom (BaseEvent evt)
	{
		User user = (User)evt.Params["user"];
		if (vehicule)
		{
			// Frees the seat when its occupant leaves the room, unless the vehicle is tagged
			// "VesselInTranslation". Only the flag is cleared; no parenting or receivers are
			// changed.
			if ((user.Id == id_seater) && (!vehicule.tag.Equals("VesselInTranslation")))
			{
				seatBusy = false;
			}
		}
	}
}
