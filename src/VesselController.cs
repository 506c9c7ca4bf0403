using Sfs2X.Requests;
using System;
using Sfs2X.Entities.Data;
using UnityEngine;
using UnityEngine.UI;
using Sfs2X; // IMPORTANT: Reference to the SmartFoxClient API namespace
using Sfs2X.Core; 
using System.Linq;
using Sfs2X.Entities;

/// <summary>
/// Scene-level dispatcher for vessel messages from the server; per-vessel messages are handled by
/// VesselControllerScript on each vessel.
/// </summary>
public class VesselController : MonoBehaviour
{
    private SmartFox smartFox;

    public GameObject FlyShipPrefab;

    /// <summary>
    /// Shared static field, so assigning it changes the value seen by every instance.
    /// </summary>
    public static string nom_vessel = "Vessel";

    private Liste_Positions_Vessels_scenes liste_positions_vessels_scenes;

    public Liste_Positions_Vessels_scenes get_liste_positions_vessels_scenes()
    {
        return liste_positions_vessels_scenes;
    }

    private void SubscribeEvents()
    {
        // Add event listeners
        smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
    }

    private void Awake()
    {
        // In single-player mode no connection exists, so smartFox stays null and every Send in
        // this class would throw if called.
        if (SFS2X_Connection.IsInitialized)
        {
            smartFox = SFS2X_Connection.Connection;
            SubscribeEvents();
        }
        // Created even without a connection because single-player mode stores vessel positions in
        // this list instead of on the server.
        liste_positions_vessels_scenes = new Liste_Positions_Vessels_scenes(this);
    }

    private void OnExtensionResponse(BaseEvent evt)
    {
        string cmd = (string)evt.Params["cmd"];
        // Every extension response reaches this handler, including commands it does not handle;
        // those fall through the switch untouched.
        ISFSObject dataObj = (SFSObject)evt.Params["params"];

        switch (cmd)
        {
            case "ListV": /* quand le serveru envoit la liste des vessels vers le joueur, demandé via le PCscript */
                string VesselID = dataObj.GetUtfString("vesselId");
                // Throws if no object carries the GlobalInterfaceController tag when "ListV"
                // arrives.
                GameObject GlobalInterfaceControllerobj = GameObject.FindWithTag("GlobalInterfaceController");
                GlobalInterfaceController mainScript = GlobalInterfaceControllerobj.GetComponent<GlobalInterfaceController>();
                mainScript.contr_PC.init_and_display_PosVessels_Menu(VesselID);
                break;
            /* Si un joueur reçoit la demande positionnement d'un vesseau de ListV aui est dans la zone mais pas déjà instancié */
            case "VsslSc":
                string idVessel1 = dataObj.GetUtfString("vesselId");
                // Vessels are looked up by GameObject name, so each spawned instance must be
                // renamed to its vessel id or later messages will not find it.
                GameObject go1 = GameObject.Find(idVessel1);
                // Only spawns when absent; an existing instance is left where it is, so a repeated
                // "VsslSc" cannot move or duplicate it.
                if (go1 == null)
                {
                    float itemX1 = dataObj.GetFloat("x");     //from event VeP
                    float itemY1 = dataObj.GetFloat("y");
                    float itemZ1 = dataObj.GetFloat("z");
                    // Keys t, u, v, w carry the quaternion x, y, z, w in that order, matching what
                    // LaPo and VePo send.
                    float itemT1 = dataObj.GetFloat("t");
                    float itemU1 = dataObj.GetFloat("u");
                    float itemV1 = dataObj.GetFloat("v");
                    float itemW1 = dataObj.GetFloat("w");

                    GameObject k = Instantiate(FlyShipPrefab, new Vector3(itemX1, itemY1, itemZ1), new Quaternion(itemT1, itemU1, itemV1, itemW1));
                    k.name = idVessel1;
                }

                break;
            case "InitV": /* si on reçoit initV (ordonné par SERV) il y a un conflit ou création avec un autre vessel d'un joueur qui vient d'arriver */
                string shipID = dataObj.GetUtfString("shipID");
                float itemX = dataObj.GetFloat("x");     //from event VeP
                float itemY = dataObj.GetFloat("y");
                float itemZ = dataObj.GetFloat("z");
                float itemT = dataObj.GetFloat("t");
                float itemU = dataObj.GetFloat("u");
                float itemV = dataObj.GetFloat("v");
                float itemW = dataObj.GetFloat("w");
                int shipObject_ROOM = dataObj.GetInt("ROOM");

                // Find matches by name, so the shipID.Equals(go.name) test below is only a guard
                // against a partial match on a different object.
                GameObject go = GameObject.Find(shipID);
                if (go != null)
                {
                    VesselControllerScript vcs = go.GetComponent<VesselControllerScript>();
                    // The vessel the local player is linked to is never repositioned or destroyed
                    // here, so an incoming InitV cannot pull it out from under the player.
                    if (shipID.Equals(go.name) && go != VehiculeSeatController.vehicule_linked_to_player)
                    {
                        // Passengers must be unseated before the vessel moves or is destroyed,
                        // otherwise they travel with it or vanish with their seats.
                        vcs.detacher_joueurs_sieges(); /* avant de détruire un potentiel Legacy, on décole les passagers pour random deplacement des sieges */

                        // A vessel whose room differs from the last joined room does not belong in
                        // this scene and is removed instead of moved.
                        if (shipObject_ROOM == smartFox.LastJoinedRoom.Id)
                        {
                            vcs.PositioningVessel(itemX, itemY, itemZ, itemT, itemU, itemV, itemW);
                        }
                        else
                        {
                            Destroy(go);
                        }
                    }
                }
                else if (shipObject_ROOM == smartFox.LastJoinedRoom.Id)
                {
                    GameObject k = Instantiate(FlyShipPrefab, new Vector3(itemX, itemY, itemZ), new Quaternion(itemT, itemU, itemV, itemW));
                    k.name = shipID;
                }
                break;
            case "SeatVsslScRem":
                int remid = dataObj.GetInt("remid");
                string idVesselflyingSSRem = dataObj.GetUtfString("vesselId");
                string SeatvfSSRem = dataObj.GetUtfString("seat");
                // Remote players follow the naming scheme "remote_" + user id; if that avatar is
                // not in the scene the seat message is dropped.
                GameObject remm = GameObject.Find("remote_" + remid);
                if (remm != null)
                {
                    GameObject go2 = GameObject.Find(idVesselflyingSSRem);
                    if (go2 == null)
                    {
                        // A placeholder vessel is spawned far from the play area when the seat
                        // message arrives before the vessel itself.
                        GameObject k1 = Instantiate(FlyShipPrefab, new Vector3(100000, 100000, 100000), Quaternion.identity);
                        k1.name = idVesselflyingSSRem;
                        go2 = k1;
                    }

                    int seatvfSSRem = -1;
                    // A seat value that does not parse is ignored; a parsed value is used as an
                    // index without a range check, so a value outside Liste_seats throws.
                    if (int.TryParse(SeatvfSSRem, out seatvfSSRem))
                    {
                        VesselControllerScript vcscripttouched = go2.GetComponent<VesselControllerScript>();

                        // Seat 0 is the pilot seat, so the vessel snaps to the pilot's transform
                        // before the pilot is seated.
                        if (seatvfSSRem == 0)
                        {
                            go2.transform.position = remm.transform.position;
                            go2.transform.rotation = remm.transform.rotation;
                        }

                        VesselSeatController vsc1 = vcscripttouched.Liste_seats[seatvfSSRem].GetComponent<VesselSeatController>();
                        vsc1.OnSeat_passager_remote(remid.ToString());
                    }
                }
                break;
        }
    }

   
    public GameObject instancier_vessel(Vector3 pos, Quaternion rot)
    {
        return Instantiate(FlyShipPrefab, pos, rot);
    }

    /// <summary>
    /// Looks only at the first object tagged VesselInTranslation; if several exist, any others are
    /// not checked.
    /// </summary>
    public bool is_remote_passenger_of_vesselInTranslation(int rem_Id)
    {
        GameObject obj = GameObject.FindGameObjectWithTag("VesselInTranslation");
        if (obj != null)
        {
            bool isremote = obj.GetComponent<VesselControllerScript>().
                is_remote_passenger_of_vessel(rem_Id);
            if (isremote)
            {
                return true;
            }
        }
        return false;
    }

    /*renvoi confirmation que le joueur local a un vessel en translation et y est passager */
    public bool is_local_player_passenger_of_vesselInTranslation()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("VesselInTranslation");
        if (obj != null)
        {
            bool isremote = obj.GetComponent<VesselControllerScript>().
                is_local_player_passenger();
            if (isremote)
            {
                return true;
            }
        }
        return false;
    }

    /* renvoi true si le remote ID == pilote du vessel en translation*/
    public bool is_remote_pilot_of_vesselInTranslation(int rem_ID)
    {
        GameObject obj = GameObject.FindGameObjectWithTag("VesselInTranslation");
        if (obj != null)
        {
            bool isremote = obj.GetComponent<VesselControllerScript>().
                is_remote_pilot(rem_ID);
            if (isremote)
            {
                return true;
            }
        }
        return false;
    }

    /*renvoi confirmation que joueur local est pilote du vessel en translation*/
    public bool is_local_player_pilot_of_vesselInTranslation()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("VesselInTranslation");
        if (obj != null)
        {
            bool isremote = obj.GetComponent<VesselControllerScript>().
                is_player_pilot();
            if (isremote)
            {
                return true;
            }
        }
        return false;
    }

    /*renvoi (si il y en a un) le nom du pilote du vessel in translation*/
    public string get_nom_pilote_vesselInTranslation()
    {
        // The pilot name is only returned when the local player is aboard; otherwise the result is
        // string.Empty.
        GameObject obj = GameObject.FindGameObjectWithTag("VesselInTranslation");

        if (obj != null)
        {
            bool isremote = obj.GetComponent<VesselControllerScript>().
                is_local_player_passenger();
            if (isremote)
            {
                // Returns "remote_" plus id_pilote, which is "remote_-1" while no pilot has been
                // assigned.
                return obj.GetComponent<VesselControllerScript>().get_nom_pilote();
            }
        }
        return string.Empty;
    }

    /* MAJ joueurs rejoignent room vessel in translation */
    public void MAJ_room_vessel_in_translation()
    {
        GameObject obj = GameObject.FindGameObjectWithTag("VesselInTranslation");
        if (obj != null)
        {
            SFSObject parametresRoonV = new SFSObject();
            parametresRoonV.PutUtfString("cmd", "UpRoomV");
            parametresRoonV.PutUtfString("shipID", obj.name);
            // Every request carries the product name as "base".
            parametresRoonV.PutUtfString("base", Application.productName);
            smartFox.Send(new Sfs2X.Requests.ExtensionRequest("UpRoomV", parametresRoonV));
        }
    }

    public void Get_Vessels_Scene()
    {
        SFSObject parametresGetVessel = new SFSObject();
        parametresGetVessel.PutUtfString("cmd", "GtVsslSc");
        smartFox.Send(new Sfs2X.Requests.ExtensionRequest("GtVsslSc", parametresGetVessel));
    }

    public void Get_VesselsPerso_Scene()
    {
        SFSObject parGetVesselPerso = new SFSObject();
        parGetVesselPerso.PutUtfString("cmd", "GtVsslPersSc");
        smartFox.Send(new Sfs2X.Requests.ExtensionRequest("GtVsslPersSc", parGetVesselPerso));
    }

    public void ask_list_vessels_in_zone()
    {
        SFSObject parListE = new SFSObject();
        parListE.PutUtfString("cmd", "ListV");
        parListE.PutUtfString("base", Application.productName);
        smartFox.Send(new ExtensionRequest("ListV", parListE));
    }

    public void initialiserPositionVessel(string vesselID)
    {
        SFSObject parInitV = new SFSObject();
        parInitV.PutUtfString("cmd", "InitV");
        parInitV.PutUtfString("shipID", vesselID);
        parInitV.PutUtfString("base", Application.productName);
        smartFox.Send(new Sfs2X.Requests.ExtensionRequest("InitV", parInitV));
    }

    /*méthode appellée quand le serv confirme le départ d'un player */
    public void OnUserLeaveRoom(int player_ID)
    {
        // si l'user qui quitte la room est local_player, alors inutile, le script associé au vessel gere tout
        if (player_ID != StaticSwitches.sfs_id)
        {
            GameObject remote_player = GameObject.Find("remote_" + player_ID);
            // The remote player's root is compared with the in-translation tag, so a departing
            // player riding a moving vessel removes the whole vessel with them, unless the local
            // player is on it.
            if (remote_player != null && remote_player.transform.root.tag.Equals(VesselControllerScript.tag_vessel_in_translation) && !GameObject.Find("LocalPlayer").transform.IsChildOf(remote_player.transform.root))
            {
                GameObject vessel_in_translation = remote_player.transform.root.gameObject;
                Destroy(vessel_in_translation);
            }
        }
    }
}
