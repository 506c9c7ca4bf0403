using Sfs2X.Requests;
using System;
using System.Linq;
using System.Collections;
using System.Collections.Generic;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X; // IMPORTANT: Reference to the SmartFoxClient API namespace
using Sfs2X.Core;
using Sfs2X.Entities;

/// <summary>
/// Per-vessel component that owns the seat table, reports the vessel position to the server and
/// applies server seat changes to this instance.
/// </summary>
public class VesselControllerScript : MonoBehaviour
{
    
    public GameObject vessel;
    public int Nb_Seats;
    public GameObject[] Liste_seats;
    /// <summary>
    /// Runs in parallel with Liste_seats, one free flag per seat index; both arrays are rebuilt in
    /// init_seats.
    /// </summary>
    public bool[] Liste_seats_libres;

    [Header("Parametres vitesse particuliers (optionnel) :")]
    public bool Parametres_vitesse_particuliers = false;
    public Parametre_vitesse_vehicule Parametres_vitesse ;

    // les tags
    public const string tag_vessel_libre = "Vessel";
    public const string tag_vessel_in_translation = "VesselInTranslation";

    // local players
    private GameObject localPlayer;
    private bool droits_u = false;

    // les id_passagers du véhicule (actuels)
    private List<int> liste_id_passagers;

    // variables utilitaires
    private SmartFox smartFox;
    private NetworkTransform motion;
    private VesselSeatController seatInstallRmScript; //seatManagementRemoteScript
    private int seatN;

    [Header("Parametres vessel :")]
    public bool is_great_flyship = true; //false => a minima FS
    /// <summary>
    /// -1 means no pilot has been assigned.
    /// </summary>
    public int id_pilote = -1; //player_ID du player pilote (attribue position vessel. true si ==)
    public bool position_flyship_at_start = true; // est ce que la position du dataobj est a set en premier choix
    public bool update_position_quand_seatoff = true; // determiner si le vessel met a jour sa position a chaque fois qu'un joueur quitte le siege (fonctionne généralement pour les petits vehicules mais tjr else)

    private void SubscribeEvents()
    {
        // Add event listeners
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
        smartFox.AddEventListener(SFSEvent.CONNECTION_LOST, OnConnectionLost);
    }

    private void Awake()
    {
        GameObject vcl = VehiculeSeatController.vehicule_linked_to_player;
        // A freshly loaded copy of the vessel the player is already linked to is removed
        // immediately so the linked instance remains the only one. DestroyImmediate runs before
        // Start, so no requests are sent for the duplicate.
        if (vcl != null && vcl.name.Equals(vessel.name))
        {
            Debug.Log("Le vehicule lie au joueur est : " + vcl.name + " , Le vaisseau " + vessel.name + "a ete detruit");
            DestroyImmediate(this.gameObject);
            return;
        }

        init_seats();
        liste_id_passagers = new List<int>();

        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
            SubscribeEvents();
        }
    }

    // Use this for initialization
    void Start()
    {
        // Only the "111111" level code grants droits_u, which gives priority to seat 0.
        if (StaticSwitches.levelCode.Equals("111111"))
        {
            droits_u = true;
        }
        // The seats and the passenger list exist since Awake, because the requests below, and a
        // seat message for a vessel spawned the same frame, use both.
        localPlayer = GameObject.FindWithTag("Player");

        if (is_great_flyship)
        {
            // Only vessels with is_great_flyship set report their start position.
            GivingOrRetrievingVesselPosition();
        }

        if (!StaticSwitches.mode_monoplayer)
        {
            CheckExistingVesselPassengers();
        }

    }

    /* initialise l'array avec le nombre de sièges indiqué. Objet local */
    private void init_seats()
    {
        Liste_seats_libres = new bool[Nb_Seats];
        Liste_seats = new GameObject[Nb_Seats];
        for (int i = 0; i < Nb_Seats; i++)
        {
            // Children must be named "chair" plus a zero-padded index: 3 gives "chair03", 12 gives
            // "chair12". A missing child throws here.
            string seatstr = "chair";
            if (i < 10)
            {
                seatstr += "0";
            }
            seatstr += i;

            GameObject go = vessel.transform.Find(seatstr).gameObject;
            Liste_seats[i] = go;
            Liste_seats_libres[i] = true;
        }
        // Reassigning Nb_Seats from the array length leaves it unchanged, since the array was just
        // sized from it.
        Nb_Seats = Liste_seats.Length;
    }

    public void set_seat_libre(int index,bool is_libre)
    {
        Liste_seats_libres[index] = is_libre;
    }

    /* renvoi le premier siege libre, renvoi -1 s'il n'y en a pas */
    /* si pilote alors retourne siege 0 */
    private int get_index_seatlibre()
    {
        int cnt = -1;
        if (Liste_seats_libres.Length > 0)
        {
            foreach (bool b in Liste_seats_libres)
            {
                cnt++;
                // With droits_u, seat 0 is returned even when it is taken. With one or more seats
                // the loop starts at index 0, so this check always applies to seat 0.
                if(cnt == 0 && droits_u)
                {
                    return cnt; //priorité au siege 0
                }
                if (b)
                {
                    return cnt;
                }
            }
        }
        // An empty array or all seats taken gives -1.
        return -1;
    }


    // Update is called once per frame
    void Update()
    {
    }

    private void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        ISFSObject dataObj = (SFSObject)evt.Params["params"];

        switch (cmd)
        {
            /* commande pour enlever le flyship et le pilote des datas server, user ou un seul user peut appeler cette methode */
            /* changement par rapport a VP, on ne met plus a jour la position pour éviter que d'autres joeurs ne puisse appeler cette methode alors que le vessel est en translation et qu'il n'y a pas le script sur eux
             */
            case "VesPo":
                string vesselid = dataObj.GetUtfString("vesselId");
                // Applies only to the named vessel while position_flyship_at_start is set; other
                // instances ignore the broadcast.
                if (vessel != null && position_flyship_at_start && vessel.name.Equals(vesselid))
                {
                    float Vessel_itemX = dataObj.GetFloat("x");     //from event VeP
                    float Vessel_itemY = dataObj.GetFloat("y");
                    float Vessel_itemZ = dataObj.GetFloat("z");
                    float Vessel_itemT = dataObj.GetFloat("t");
                    float Vessel_itemU = dataObj.GetFloat("u");
                    float Vessel_itemV = dataObj.GetFloat("v");
                    float Vessel_itemW = dataObj.GetFloat("w");
                    int Vessel_itemRoom = dataObj.GetInt("ROOM");

                    // A position for another room means this instance should not be in the scene,
                    // so it destroys itself rather than move.
                    if (smartFox.LastJoinedRoom.Id == Vessel_itemRoom)
                    {
                        PositioningVessel(Vessel_itemX, Vessel_itemY, Vessel_itemZ, Vessel_itemT, Vessel_itemU, Vessel_itemV, Vessel_itemW);
                    }
                    else
                    {
                        Destroy(this.gameObject);
                    }
                }
                break;

            case "StLi":
                string pid = dataObj.GetUtfString("user_id");
                string skey = dataObj.GetUtfString("seat");
                string pshid = dataObj.GetUtfString("shipID");

                // Parsed before the ship id is compared, so a malformed seat string throws even
                // when the message is for another vessel.
                seatN = Int32.Parse(skey);

                if (vessel != null && (vessel.name).Equals(pshid))
                {
                    seatInstallRmScript = Liste_seats[seatN].GetComponent<VesselSeatController>();
                    if (seatInstallRmScript == null)
                    {
                        Debug.Log(" pas de script dbVesselseatmanagement ");
                    }
                    else
                    {
                        seatInstallRmScript.OnSeat_passager_remote(pid);
                    }
                }
                break;
            case "UpSt":
                string set = dataObj.GetUtfString("seat");
                int sid = dataObj.GetInt("sid");
                int seatNUpSt = Int32.Parse(set);
                bool auto = dataObj.GetBool("auto");

                string shid = dataObj.GetUtfString("shipID");
                if (vessel != null && vessel.name.Equals(shid))
                {

                    VesselSeatController vsc = Liste_seats[seatNUpSt].GetComponent<VesselSeatController>();
                    if (vsc != null)
                    {
                        /* sinon le joueur est déjà attribue dans VesselSeatController dans le OnseatSceneController */
                        if (sid != StaticSwitches.sfs_id)
                        {
                            vsc.OnSeat_passager_remote(sid.ToString());
                        }
                        else
                        {
                            /* si autoplacement on joue l'effet de flash blanc, delayed pour tous */
                            StartCoroutine(attribuer_siege(vsc,auto));
                        }
                    }
                }
                break;

            case "DlSt":
                int slid = dataObj.GetInt("sid");
                string seatNinerr = dataObj.GetUtfString("seat");
                int seatNerr = Int32.Parse(seatNinerr);
                string shidd = dataObj.GetUtfString("shipID");
                if (vessel != null && vessel.name.Equals(shidd))
                {
                    // The local player was already detached locally before the server echo
                    // arrived.
                    if (slid != StaticSwitches.sfs_id /* le joueur local est déjà detaché */)
                    {
                        VesselSeatController vsc = Liste_seats[seatNerr].GetComponent<VesselSeatController>();
                        vsc.OffSeat_remote(slid);
                    }
                }
                break;
        }
    }

    private IEnumerator attribuer_siege(VesselSeatController seatScript,bool auto)
    {
        // Automatic seating plays the camera animation and waits one second so the seat change is
        // hidden by the effect; a camera named exactly "Main Camera" with an Animation component
        // must exist.
        if (auto)
        {
            GameObject came = GameObject.Find("Main Camera");
            came.GetComponent<Animation>().Play();
            yield return new WaitForSeconds(1);
        }
        seatScript.attribuer_siege();
        yield return new WaitForSeconds(0.1f);
    }

    /* envoi la demande au serv pour sitter le joueur sur un siege libre dans le véhicule */
    /* un délai de 1s avant le placement, avec flash blanc instantané pour tous les joueurs */
    public void demander_attribution_siege_auto()
    {
        // In single-player mode the seat is chosen and marked taken locally; in multiplayer mode
        // the server picks the seat and answers with UpSt.
        if (StaticSwitches.mode_monoplayer)
        {
            int index_seat = get_index_seatlibre();
            if (index_seat != -1)
            {
                VesselSeatController vsc = Liste_seats[index_seat].GetComponent<VesselSeatController>();
                if (vsc != null)
                {
                    set_seat_libre(index_seat, false);
                    StartCoroutine(attribuer_siege(vsc, true));
                }
            }
        }
        else
        {
            SFSObject parADSA = new SFSObject();
            parADSA.PutUtfString("cmd", "AdStA");
            parADSA.PutUtfString("shipID", vessel.name);
            parADSA.PutUtfString("base", Application.productName);
            parADSA.PutBool("droits_u", droits_u);
            smartFox.Send(new Sfs2X.Requests.ExtensionRequest("AdStA", parADSA));
        }

    }


    /* A COUPLER AVEC UN GIVING A MINIMA
    positionne le flyship en fonction des param donnés */

    public void PositioningVessel(float itemX, float itemY, float itemZ, float itemT, float itemU, float itemV, float itemW)
    {
        // Sets this object's transform, while the position readers use vessel.transform, so the
        // two only agree when vessel is this GameObject.
        transform.position = new Vector3(itemX, itemY, itemZ);
        transform.rotation = new Quaternion(itemT, itemU, itemV, itemW);
    }

    public void detacher_joueurs_sieges()
    {
        for (int i = 0; i < Liste_seats.Length; i++)
        {
            GameObject si = Liste_seats[i];
            VesselSeatController vsci = si.GetComponent<VesselSeatController>();
            if (vsci.seatBusy)
            {
                int id = vsci.get_id_seater();

                if (id == StaticSwitches.sfs_id)
                {
                    // update_position_quand_seatoff is saved and restored around the local
                    // seat-off so that detaching the pilot sends no VePo position update.
                    bool store_updt_lock = update_position_quand_seatoff;
                    /* Si c'est le pilote qui est détaché, on doit appliquer la posiition du global interface player, et donc passer par sa methode pour la retirer du siege */
                    /* Comme le joueur est détaché en fin du detach all. Je verouille tempo l'update (inutile sinon d'envoyer un message, sinon pb d'updt de la pos, i.e les messages envoyées par la roulotte retourne pour le player) et je restablis aussi tot*/
                    /* Ainsi le joeur local sera bien en fin de constraints block du script GlobalInteface constraints, car ils arrivent toujours AVANT ce message destroy du post init du vessel instance*/
                    
                    if (vsci.isPilotSeat)
                    {
                        update_position_quand_seatoff = false;
                    }
                    GameObject globCtrller = GameObject.FindWithTag("GlobalInterfaceController");
                    GlobalInterfaceController globInterfCtrl = globCtrller.GetComponent<GlobalInterfaceController>();
                    globInterfCtrl.current_interface_controller.Clic_bt_seatOff();
                    update_position_quand_seatoff = store_updt_lock;

                    /* et il restera geler en fin de step le temps ou l'objet est detruit dans l'update suivante par le post setup du vessel loco */
                }
                else
                {
                    vsci.OffSeat_siege_passager(id);
                }
            }
        }

        // Remote passengers are told with a StOff object message only after every seat has been
        // freed locally. Ids unknown to the UserManager become entries in the recipient list
        // whatever it returns.
        List<int> liste_ids = get_liste_passagers();
        if (liste_ids.Count > 0)
        {
            List<User> recipients = new List<User>();
            foreach (int pi in liste_ids)
            {
                User u = smartFox.UserManager.GetUserById(pi);
                recipients.Add(u);
            }

            ISFSObject sndobjj = new SFSObject();
            sndobjj.PutUtfString("_cmd", "StOff");
            smartFox.Send(new Sfs2X.Requests.ObjectMessageRequest(sndobjj, smartFox.LastJoinedRoom, recipients));
        }
    }

    public VesselSeatController get_seatScript(int player_ID)
    {
        foreach (GameObject go in Liste_seats)
        {
            VesselSeatController vsc = go.GetComponent<VesselSeatController>();
            // Seats without a VesselSeatController are skipped.
            if (vsc)
            {
                if (vsc.get_id_seater() == player_ID)
                {
                    return vsc;
                }
            }
        }
        return null;
    }

    public VehiculeSeatController get_pilotseatScript()
    {
        VehiculeSeatController vsc = null;

        // gameObject on a null Find result throws before the null check, so the check never sees a
        // missing chair00.
        GameObject go = vessel.transform.Find("chair00").gameObject;
        if (go != null)
        {
            vsc = go.GetComponent<VehiculeSeatController>();
        }
        return vsc;
    }

    /* GIVE THE POSITION OF THE FLYSHIP TO THE NETWORK VIA THE FISRT CLIENT VESSELID*/
    /* SERVER THEN SENDS IT TO EVERY CLIENT VIA VesPO, WHEN THEY JOINT MLOBBY 1 BEFORE ARRIVING IN MOTIONTRACKER DEPLOYING SCENE*/
    /* AT CLIENT A CHANGE POSITION TO THAT FLYSHIP INSTANCE WHEN IN SCENE NAME 100001 (MOTIONTRACKER)*/
    /* ONLY ONE TIME AVAILABLE FOR ANY INSTANCE OF PLAYER */
    public void GivingOrRetrievingVesselPosition()
    {
        float mtvessel_pos_x = vessel.transform.position.x;//for into
        float mtvessel_pos_y = vessel.transform.position.y;//for into
        float mtvessel_pos_z = vessel.transform.position.z;//for into
        float mtvessel_rot_x = vessel.transform.rotation.x;//for rot
        float mtvessel_rot_y = vessel.transform.rotation.y;//for rot
        float mtvessel_rot_z = vessel.transform.rotation.z;//for rot
        float mtvessel_rot_w = vessel.transform.rotation.w;//for rot

        // In single-player mode the position is stored locally: by scene for large vessels through
        // VesselController, by the spell controller for the rest.
        if (StaticSwitches.mode_monoplayer)
        {
            if (is_great_flyship)
            {
                //update liste positions 
                VesselController ctrv = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<VesselController>();
                ctrv.get_liste_positions_vessels_scenes().ajouter_ou_MAJPosVessel(vessel.name, new Vector3(mtvessel_pos_x, mtvessel_pos_y, mtvessel_pos_z), new Quaternion(mtvessel_rot_x, mtvessel_rot_y, mtvessel_rot_z, mtvessel_rot_w),UnityEngine.SceneManagement.SceneManager.GetActiveScene().name);
                }
            else
            {
                //update liste positions 
                SpellController ctrv = GameObject.FindGameObjectWithTag("ntwkCtrl").GetComponent<SpellController>();
                Position_spell ps = new Position_spell(vessel.transform.position, vessel.transform.rotation);
                ctrv.enregistrer_pos_spellMonture_local(vessel, ps);
            }
        }
        else
        {
            /* si le dataObj existe et que position_flyship_at_start du flyship correspond */
            /* on lui envoi ses dernieres coordonnées, uniquement pile poile a l'instant après son instanciation (position_flyship_at_start  enlevé a la scene avant d'etre quitté*/
            SFSObject parVeP = new SFSObject();
            // LaPo sends the spawn position and seat count right after instantiation; the server
            // decides whether to keep it or answer with a stored position.
            parVeP.PutUtfString("cmd", "LaPo");
            parVeP.PutUtfString("base", Application.productName);
            parVeP.PutUtfString("shipID", vessel.name);
            parVeP.PutInt("nb_seats", Nb_Seats);
            parVeP.PutFloat("x", mtvessel_pos_x);
            parVeP.PutFloat("y", mtvessel_pos_y);
            parVeP.PutFloat("z", mtvessel_pos_z);

            parVeP.PutFloat("t", mtvessel_rot_x);
            parVeP.PutFloat("u", mtvessel_rot_y);
            parVeP.PutFloat("v", mtvessel_rot_z);
            parVeP.PutFloat("w", mtvessel_rot_w);

            smartFox.Send(new Sfs2X.Requests.ExtensionRequest("LaPo", parVeP));
        }
    }



    public void UpdateVesselPosition(bool force = false)
    {
        // Skipped while update_position_quand_seatoff is false unless forced;
        // detacher_joueurs_sieges relies on this to suppress a send.
        if (update_position_quand_seatoff || force)
        {
            float vesselx = vessel.transform.position.x;
            float vessely = vessel.transform.position.y;
            float vesselz = vessel.transform.position.z;
            float vesselt = vessel.transform.rotation.x;
            float vesselu = vessel.transform.rotation.y;
            float vesselv = vessel.transform.rotation.z;
            float vesselw = vessel.transform.rotation.w;

            SFSObject parVeP = new SFSObject();
            parVeP.PutUtfString("cmd", "VePo");
            parVeP.PutUtfString("shipID", vessel.name);
            parVeP.PutUtfString("base", Application.productName);
            parVeP.PutFloat("x", vesselx);
            parVeP.PutFloat("y", vessely);
            parVeP.PutFloat("z", vesselz);
            parVeP.PutFloat("t", vesselt);
            parVeP.PutFloat("u", vesselu);
            parVeP.PutFloat("v", vesselv);
            parVeP.PutFloat("w", vesselw);
            smartFox.Send(new Sfs2X.Requests.ExtensionRequest("VePo", parVeP));
        }
    }

    private void CheckExistingVesselPassengers()
    {
        SFSObject parGPST = new SFSObject();
        parGPST.PutUtfString("cmd", "GtSt");
        parGPST.PutUtfString("shipID", vessel.name);
        parGPST.PutUtfString("base", Application.productName);
        smartFox.Send(new Sfs2X.Requests.ExtensionRequest("GtSt", parGPST));
    }
    /* renvoi true si le joueur est passager d'un != local_player instancié (quand le joueur local l'instancie)*/
    public bool is_local_player_passenger()
    {
        // A passenger is parented under the vessel, while a pilot is the reverse, with the vessel
        // parented under the player.
        if (localPlayer.transform.IsChildOf(vessel.transform))
        {
            return true;
        }
        return false;
    }

    /* renvoi true si le player (default = local_player) est pilote du vessel  */
    public bool is_player_pilot(GameObject player = null)
    {
        if (player == null)
        {
            player = localPlayer;
        }
        if (vessel.transform.IsChildOf(player.transform))
        {
            return true;
        }
        return false;
    }

    public bool is_remote_pilot(int rem_ID)
    {
        string rn = "remote_" + rem_ID;
        GameObject rgo = GameObject.Find(rn);
        if (rgo)
        {
            if (vessel.transform.IsChildOf(rgo.transform))
            {
                return true;
            }
            return false;
        }
        return false;
    }

    /* renvoi le nom du pilote*/
    public string get_nom_pilote()
    {
        string rn = "remote_" + id_pilote;
        return rn;
    }

    /* ajoute a la liste des id passagers si le flyship n'est pas detruit a l'activation du pilote*/
    public void ajouter_liste_passager(int id)
    {
        liste_id_passagers.Add(id);
    }

    /* supprimer de la liste des id passagers lorsqu'ils quittent le  flyship */
    public void supprimer_liste_passager(int id)
    {
        liste_id_passagers.Remove(id);
    }


    /* renvoi si le joueur ayant l'id donné est dans la liste des passasagers*/
    /* a coupler avec is player pilot, !=1sfsid=>1seatsid si player.flyship_passagers.contains(id)*/
    public bool is_remote_passenger_of_vessel(int rem_Id)
    {
        return liste_id_passagers.Contains(rem_Id);
    }

    /* Detournement vers OfSeat remote */
    public List<int> get_liste_passagers()
    {
        return liste_id_passagers;
    }

    public void OnConnectionLost(BaseEvent evt)
    {
        // Unlike the other handlers, this one reads a "user" parameter and casts it to User; the
        // client's own connection lost carries none.
        User user = evt.Params.ContainsKey("user") ? (User)evt.Params["user"] : null;
        if (user == null || user.Id == StaticSwitches.sfs_id)
        {
            // A pilot losing the connection still tries to store the vessel's last position.
            if (is_player_pilot())
            {
                UpdateVesselPosition();
            }
        }
        else
        {
            GameObject rem_obj = GameObject.Find("remote_" + user.Id);
            if (rem_obj)
            {
                // When a remote pilot drops, the vessel hangs under them, so the seat also under
                // their transform is freed.
                if (vessel.transform.IsChildOf(rem_obj.transform))
                {
                    for (int k = 0; k < Nb_Seats; k++)
                    {
                        GameObject gos = Liste_seats[k];
                        if (gos.transform.IsChildOf(rem_obj.transform))
                        {
                            VesselSeatController vssi = gos.GetComponent<VesselSeatController>();
                            vssi.OffSeat_siege_passager(user.Id);
                            break;
                        }
                    }
                }
                else if (rem_obj.transform.IsChildOf(vessel.transform))
                {
                    for (int k = 0; k < Nb_Seats; k++)
                    {
                        GameObject gos = Liste_seats[k];
                        if (rem_obj.transform.IsChildOf(gos.transform))
                        {
                            VesselSeatController vssi = gos.GetComponent<VesselSeatController>();
                            vssi.OffSeat_siege_passager(user.Id);
                            Destroy(rem_obj);
                            break;
                        }
                    }
                }
            }
        }
        // Removes every listener on the shared client, including those registered by
        // VesselController and other vessels.
        smartFox.RemoveAllEventListeners();
    }
}
