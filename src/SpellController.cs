/*
 * Keeps a master index of every spell template from the inspector lists, toggles spells on the
 * local player and mirrors each toggle to a SmartFoxServer extension as a named request. Server
 * replies come back through OnExtensionResponse, which is fired from the event queue that Update
 * drains each frame, and start or stop spells on remote avatars looked up by the object name
 * "remote_<id>". The static liste_spells_owners holds SpellOwner entries that pair a template, its
 * instanced GameObject and a player id; it is read here and by other classes such as the seat
 * controllers. gestion_spells_etherOnOff moves attached effects, avatar parts and mounts between
 * the two bodies of a player (player and player_formal). In monoplayer mode no requests are sent
 * for toggles; mount positions are saved per scene in liste_position_spell_scene instead.
 */
using System;
using System.Collections;
using System.Collections.Generic;
using UnityEngine;
using UnityEngine.SceneManagement;
using Sfs2X;
using Sfs2X.Entities.Data;
using Sfs2X.Entities;
using Sfs2X.Core;
using Sfs2X.Requests;

/// <summary>
/// Must sit on the same GameObject as a NetworkController, because SendNetworkPersonalSpell fetches
/// it with GetComponent before every spell message.
/// </summary>
public class SpellController : MonoBehaviour {

    [Header("--------------- Effets : -----------------------------")]
    [Header("Spells classiques (ex : aura.) :")]
    public Liste_Spells_classique liste_spells_classiques;
    [Header("Spells a activer dans l´avatar (ex : ailes) :")]
    public Liste_Spell_avatar_a_activer liste_spells_avatar_a_activer;
    [Header("Spells persos avatars :")]
    public Spells_perso_avatar spells_perso_avatar;

    [Header("--------------- Montures : -----------------------------")]
    [Header("Spells vehicules :")]
    public Liste_Spells_montures liste_spells_montures;

    /// <summary>
    /// Single lookup table for every template by name or by code; all network replies and public
    /// entry points resolve spells through it, so a template missing from the inspector lists can
    /// never be started.
    /// </summary>
    public Liste_GlobalSpells liste_generale_spells;
    /// <summary>
    /// Templates the local player has switched on; membership is what makes lancer_spell turn a
    /// spell off instead of on.
    /// </summary>
    private Liste_GlobalSpells liste_spells_actifs_local;
    /// <summary>
    /// Static so other components can reach it through the class; Awake replaces it with an empty
    /// list, discarding every entry a previous controller instance had recorded.
    /// </summary>
    public static Liste_SpellOwner liste_spells_owners;
    /// <summary>
    /// Mount positions saved per scene in monoplayer mode; Awake replaces the inspector value with
    /// an empty list.
    /// </summary>
    public Liste_Position_spell_scene liste_position_spell_scene;

    private GameObject local_player;
	/// <summary>
	/// Starts as a fresh client so smartFox is never null; it is replaced by the shared connection
	/// only when that is initialized, otherwise no listener is registered and OnExtensionResponse
	/// is never called.
	/// </summary>
	private SmartFox smartFox = new SmartFox();

    /// <summary>
    /// Returns the object tagged "Player" as found once in Awake.
    /// </summary>
    public GameObject get_local_player()
    {
        return local_player;
    } 

    /// <summary>
    /// Order matters: the connection is wired first, then init_index_spells reads the inspector
    /// lists, then the runtime lists are created empty.
    /// </summary>
    void Awake () {
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
			SubscribeEvents();
		}
        // Looked up only once; a Player object created after Awake is not picked up.
        local_player = GameObject.FindWithTag("Player");
        init_index_spells();
        liste_spells_actifs_local = new Liste_GlobalSpells();
        liste_spells_owners = new Liste_SpellOwner();
        liste_position_spell_scene = new Liste_Position_spell_scene();
	}

	// Subscribe SFS2X events
	private void SubscribeEvents() {
		// Only extension responses are listened to; every server-to-client message this class
		// reacts to arrives as one of the cmd values switched on in OnExtensionResponse.
		smartFox.AddEventListener(SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
	}

	// Update is called once per frame
	void Update () {
		// Dispatch all available SmartFoxServer events
		if (smartFox != null) smartFox.ProcessEvents();
	}


    /// <summary>
    /// Rebuilds the master index from scratch by adding classic spells, then mounts, then
    /// avatar-activated spells, then every spell of the nine personal lists in the fixed order
    /// below.
    /// </summary>
    private void init_index_spells()
    {
        liste_generale_spells = new Liste_GlobalSpells();
        for(int i=0; i<this.liste_spells_classiques.liste_spells_classiques.Length;i++)
        {
            liste_generale_spells.ajouter_spell(this.liste_spells_classiques.liste_spells_classiques[i]);
        }
        for (int i = 0; i < this.liste_spells_montures.liste_spells_montures.Length; i++)
        {
            liste_generale_spells.ajouter_spell(this.liste_spells_montures.liste_spells_montures[i]);
        }
        foreach (Spell_avatar_a_activer spell in this.liste_spells_avatar_a_activer.liste_spells_avatar_a_activer)
        {
            liste_generale_spells.ajouter_spell(spell);
        }
        //SPELLS PERSONNALISES :
        List<Liste_Spell_perso_avatar> liste_all_spells_personnalises = new List<Liste_Spell_perso_avatar>();
        // Nine personal lists, one per race and gender variant plus the unitary one, all indexed
        // so that a remote player's personal spell can be resolved whatever the local avatar is.
        liste_all_spells_personnalises.Add(this.spells_perso_avatar.ListeSpells_unitaryM);
        liste_all_spells_personnalises.Add(this.spells_perso_avatar.ListeSpells_RaceBlancheF);
        liste_all_spells_personnalises.Add(this.spells_perso_avatar.ListeSpells_RaceBlancheM);
        liste_all_spells_personnalises.Add(this.spells_perso_avatar.ListeSpells_RaceJauneF);
        liste_all_spells_personnalises.Add(this.spells_perso_avatar.ListeSpells_RaceJauneM);
        liste_all_spells_personnalises.Add(this.spells_perso_avatar.ListeSpells_RaceNoireF);
        liste_all_spells_personnalises.Add(this.spells_perso_avatar.ListeSpells_RaceNoireM);
        liste_all_spells_personnalises.Add(this.spells_perso_avatar.ListeSpells_RaceRougeF);
        liste_all_spells_personnalises.Add(this.spells_perso_avatar.ListeSpells_RaceRougeM);
        foreach (Liste_Spell_perso_avatar liste_spells in liste_all_spells_personnalises)
        {
            foreach (Spell_perso_avatar spell in liste_spells.liste_spells_perso) {
                liste_generale_spells.ajouter_spell(spell);
            }
        }
    }

    /// <summary>
    /// Looks the template up by display name; an unknown name gives null and the private overload
    /// then does nothing.
    /// </summary>
    public void lancer_spell(string nom)
    {
        GlobalSpell spell = this.liste_generale_spells.get_spell_by_nom(nom);
        lancer_spell(spell);
    }


    /// <summary>
    /// Toggles one template for the local player: if it is already in the local active list it is
    /// deactivated and removed, otherwise activated and added. Network messages are sent only
    /// outside monoplayer mode.
    /// </summary>
    private void lancer_spell(GlobalSpell spell)
    {
        if (spell != null)
        {
            // Built fresh from the static session values on each call, so a change of avatar name,
            // level code or genre takes effect on the next toggle.
            Player_properties player_pp = new Player_properties(local_player, StaticSwitches.sfs_id, StaticSwitches.avatarName, StaticSwitches.levelCode, StaticSwitches.avatarGenre);

            //Si le spell est actif localement :
            if (this.liste_spells_actifs_local.Contains(spell))
            {
                spell.desactiver_spell(player_pp, null);
                if (StaticSwitches.mode_monoplayer)
                {
                    // In monoplayer the saved scene position of a mount is dropped so it is not
                    // recreated on the next scene load; for non-mount spells this call changes
                    // nothing.
                    retirer_pos_spellMonture_local(spell);
                }
                else
                {
                    // The delete request is sent before the template leaves the active list, using
                    // the same player properties that built the effect code.
                    DeleteNetworkPersonalSpell(spell, player_pp);
                }
                this.liste_spells_actifs_local.supprimer_spell(spell);

            }
            else
            {
                // Activation runs as a coroutine, so the effect may still be building when the
                // template is added to the active list and the request is sent.
                StartCoroutine(spell.activer_spell(player_pp, null));
                this.liste_spells_actifs_local.ajouter_spell(spell);
                if (!StaticSwitches.mode_monoplayer)
                {
                    SendNetworkPersonalSpell(spell, player_pp);
                }
            }
        }
    }

    /// <summary>
    /// Switches a locally active template off without sending any request, and for a mount also
    /// resets its menu button. Does nothing if the template is not in the local active list.
    /// </summary>
    private void force_desactiver_spell(GlobalSpell spell)
    {
        if (spell != null)
        {
            Player_properties player_pp = new Player_properties(local_player, StaticSwitches.sfs_id, StaticSwitches.avatarName, StaticSwitches.levelCode, StaticSwitches.avatarGenre);

            //Si le spell est actif localement :
            if (this.liste_spells_actifs_local.Contains(spell))
            {
                spell.desactiver_spell(player_pp, null);
                this.liste_spells_actifs_local.supprimer_spell(spell);

                // Requires an object tagged GlobalInterfaceController in the scene; FindWithTag
                // returns null otherwise and GetComponent then throws.
                GameObject global_i_controller_GO = GameObject.FindWithTag("GlobalInterfaceController");
                GlobalInterfaceController i_controller = global_i_controller_GO.GetComponent<GlobalInterfaceController>();
                // GetType().Equals matches the exact class only, so a subclass of Spell_monture
                // would take the last branch and its button would not be reset.
                if (spell.GetType().Equals(typeof(Spell_classique)))
                {
                    //pas d´activation de bouton menu à ce niveau (spells persos)
                }
                else if (spell.GetType().Equals(typeof(Spell_monture)))
                {
                    i_controller.current_interface_controller.MAJ_Bt_Mount(spell.nom, false);
                }
                else
                {
                    //pas d´activation de bouton menu à ce niveau ATTENTION (spell_avatar)
                }
            }
        }
    }
    /// <summary>
    /// Turns a template off everywhere: first for the local player, then for each remote owner of
    /// the same template.
    /// </summary>
    private void force_desactiver_all_spells(GlobalSpell spell)
    {
        force_desactiver_spell(spell);
        // Matches are copied into a separate list first because the second loop removes entries
        // from liste_spells_owners, which cannot be done while that list is being enumerated.
        List<SpellOwner> spells_to_forceoff = new List<SpellOwner>();
        //On recupere tous les spells de remote player :
        foreach (SpellOwner spellM in liste_spells_owners.liste_spells_owners)
        {
            //Si le spell est de meme type que celui donné en argument :
            if (spellM.spell_modele == spell) //c´est le meme type de spell
            {
                spells_to_forceoff.Add(spellM);
            }
        }
        //On desactive tous les spells :
        foreach (SpellOwner spellO in spells_to_forceoff)
        {
            // Remote avatars are found by object name, e.g. player id 42 gives "remote_42";
            // GameObject.Find searches active objects only.
            string tag_player = "remote_" + spellO.player_ID;
            GameObject remote_player = GameObject.Find(tag_player);
            if (remote_player != null)
            {
                // Name, level code and genre are left empty because deactivation here only needs
                // the avatar and its id.
                Player_properties pp = new Player_properties(remote_player, spellO.player_ID, string.Empty, string.Empty, string.Empty);
                spell.desactiver_spell(pp, null);
            }
            else
            {
                //suppression du spell par sécurité : 
                if (spellO.spell != null)
                {
                    // When the avatar is gone, the instance is destroyed directly and its owner
                    // entry dropped, since desactiver_spell has no avatar to work from.
                    detruire_spell(spellO.spell);
                }
                liste_spells_owners.liste_spells_owners.Remove(spellO);
            }
        }
    }

    /// <summary>
    /// Waits for a remote avatar that is not yet in the scene before starting its linked spell. It
    /// polls by name every 0.5 s up to 10 times, so about 5 s at most, e.g. an avatar found on the
    /// third retry is used after 1.5 s. If it never appears, the spell is silently not started.
    /// </summary>
    private IEnumerator loop_SpLi_until_remote_instanciated(string nom_spell, int spellOwnerId, string spellOwnerName, string levelcode, string genre, Position_spell position_spell, int linked)
    {
        string rem_pl_id = "remote_" + spellOwnerId;
        GameObject remPlayer = GameObject.Find(rem_pl_id);
        int nb_counts = 0;
        while (remPlayer == null && nb_counts < 10)
        {
            yield return new WaitForSeconds(0.5f);
            nb_counts = nb_counts + 1;
            remPlayer = GameObject.Find(rem_pl_id);
        }
        if (remPlayer != null)
        {
            GlobalSpell spell = this.liste_generale_spells.get_spell_by_code(nom_spell);
            if (spell != null)
            {
                //Si le spell n´est pas deja active sur le meme player (cas de ressort de zone de proximité qui réactive) :
                if (!liste_spells_owners.contient_spell(spell, spellOwnerId))
                {
                    Player_properties player_pp = new Player_properties(remPlayer, spellOwnerId, spellOwnerName, levelcode, genre);
                    // The false argument matches the one used for SpLi spells started at once in
                    // OnExtensionResponse.
                    Spell_properties sp = new Spell_properties(position_spell, linked, false);
                    StartCoroutine(spell.activer_spell(player_pp, sp));
                }
            }
        }
    }

    /// <summary>
    /// Textual summary of the local active spells, as produced by Liste_GlobalSpells.get_no_spells.
    /// </summary>
    public string get_no_spells_actifs_localplayer()
    {
        return liste_spells_actifs_local.get_no_spells();
    }

    /// <summary>
    /// Returns the live list, not a copy, so callers changing it alter the toggle state used by
    /// lancer_spell.
    /// </summary>
    public Liste_GlobalSpells get_spells_actifs_localplayer()
    {
        return this.liste_spells_actifs_local;
    }

    public GlobalSpell get_spell_actif_localplayer_by_nom(string nom)
    {
        return this.liste_spells_actifs_local.get_spell_by_nom(nom);
    }


    /// <summary>
    /// Static wrappers around Object.Instantiate and Object.Destroy, callable without a reference
    /// to a controller.
    /// </summary>
    public static GameObject instancier_spell(GameObject prefab, Vector3 position, Quaternion rotation)
    {
        return Instantiate(prefab, position, rotation);
    }

    public static void detruire_spell(GameObject prefab)
    {
        // Unity's overloaded null check is also true for an already destroyed object, so a second
        // destroy of the same instance is skipped.
        if (prefab != null)
        {
            Destroy(prefab);
        }
    }

    /// <summary>
    /// Moves a player's spells between the two bodies when the ether state changes. player_active
    /// is the body the mount link is searched from: the player body for the local player going
    /// ether on, the formal body in every other case. Mounts are handled first, then attached
    /// classic effects, avatar-activated parts and personal spells.
    /// </summary>
    public void gestion_spells_etherOnOff(int ID_player, GameObject player, GameObject player_formal, bool ether_on)
    {
        bool is_local_player = true;
        if (ID_player != StaticSwitches.sfs_id) //remote player :
        {
            is_local_player = false;
        }
        GameObject player_active;
        if (ether_on)
        {
            if (is_local_player)
            {
                player_active = player;
            }
            else
            {
                player_active = player_formal;
            }
        }
        else
        {
            player_active = player_formal;
        }
        //Liste de tous les spells du player: 
        bool is_vessel = false;
        // The vehicle is searched among the active body's parents first, then among its children,
        // by either vessel tag.
        GameObject vehicule = Tools_modele.findInParents_ContainInTags(player_active, new string[] { "Vessel", "VesselInTranslation" });
        if (vehicule == null)
        {
            vehicule = Tools_modele.findInChilds_ContainInTags(player_active, new string[] { "Vessel", "VesselInTranslation" });
        }
        if ((vehicule != null))
        {
            // Decides whether the tagged object is the shared vessel: "Vessel_12" becomes "12",
            // parses as an integer and is not treated as one, while a name such as "Vessel_A"
            // becomes "A", fails to parse and sets is_vessel.
            string nom_obj = vehicule.name.Replace("Vessel_", string.Empty); //on enleve le vessel and underscore s´il le contient
            int output;
            bool result = Int32.TryParse(nom_obj, out output);
            if (!result) //le parent player_vessel commence par le prefix Vessel:
            {
                is_vessel = true;
            }
        }
        if (vehicule != null && is_vessel)
        {
            // The shared vessel is passed with type "Vessel", which selects the pilot seat and
            // movement handling, and name "GreatShuttle", which builds the seat button name.
            ether_OnOff_depuis_monture(vehicule, ID_player, player_active, player, player_formal, "Vessel", "GreatShuttle", is_local_player, ether_on);
        }
        else
        {
            // Otherwise the player's own mounts are scanned for the one linked to the active body
            // in either direction; only the first such mount is switched.
            List<SpellOwner> spellOwner_monture = liste_spells_owners.get_liste_spells_type(ID_player, "Spell_monture");
            //spells_monture :
            foreach (SpellOwner spell_owner in spellOwner_monture)
            {
                Spell_monture spell_modele_monture = (Spell_monture)spell_owner.spell_modele;
                GameObject spell_instanced = spell_owner.spell;
                
                // Transform.IsChildOf also returns true when both transforms are the same object.
                if (player_active.transform.IsChildOf(spell_instanced.transform) || spell_instanced.transform.IsChildOf(player_active.transform))
                {
                    ether_OnOff_depuis_monture(spell_instanced, ID_player, player_active, player, player_formal, spell_modele_monture.nom, spell_modele_monture.nom, is_local_player, ether_on);
                    break;
                }
            }
        }

        // spells_classiques :
        List<SpellOwner> spellOwner_classique = liste_spells_owners.get_liste_spells_type(ID_player, "Spell_classique");
        foreach (SpellOwner spell_owner in spellOwner_classique) {
            Spell_classique spell_modele_class = (Spell_classique)spell_owner.spell_modele;
            GameObject spell_instanced = spell_owner.spell;
            // Only effects attached to a body go from one body to the other.
            if (!spell_modele_class.spell_enfant)
            {
                continue;
            }

            // Setting transform.parent keeps the world position, so the local offset is saved and
            // reapplied to keep the effect at the same place relative to its new body.
            Vector3 spellGO_pos = spell_instanced.transform.localPosition;
            if (ether_on)
            {
                // Only two combinations move: a local effect that is not OBE-compatible follows
                // the formal body while ether is on and returns to the player body when off; a
                // remote effect that is OBE-compatible does the reverse. Other effects keep their
                // parent.
                if (is_local_player && !spell_modele_class.compatible_OBE)
                {
                    spell_instanced.transform.parent = player_formal.transform;
                }
                else if (!is_local_player && spell_modele_class.compatible_OBE)
                {
                    spell_instanced.transform.parent = player.transform;
                }
            }
            else
            {
                if (is_local_player && !spell_modele_class.compatible_OBE)
                {
                    spell_instanced.transform.parent = player.transform;
                }
                else if (!is_local_player && spell_modele_class.compatible_OBE)
                {
                    spell_instanced.transform.parent = player_formal.transform;
                }
            }
            spell_instanced.transform.localPosition = spellGO_pos;
        }
        //spell_avatar_a_activer :
        List<SpellOwner> spellOwner_avatar = liste_spells_owners.get_liste_spells_type(ID_player, "Spell_avatar_a_activer");
        foreach (SpellOwner spell_owner in spellOwner_avatar)
        {
            Spell_avatar_a_activer spell_modele_avatar = (Spell_avatar_a_activer)spell_owner.spell_modele;
            string nom_GO_avatar = spell_modele_avatar.nom_GO_avatar;
            // The named avatar part is enabled on the player body when ether turns on and on the
            // formal body when it turns off; the other body's copy is not touched here.
            if (ether_on)
            {
                GameObject GO_avatar = Tools_modele.FindInChildren(player, nom_GO_avatar);
                if (GO_avatar)
                {
                    GO_avatar.SetActive(true);
                }
            }
            else
            {
                GameObject GO_avatar = Tools_modele.FindInChildren(player_formal, nom_GO_avatar);
                if (GO_avatar)
                {
                    GO_avatar.SetActive(true);
                }
            }
        }
        //spell_perso_avatar :
        List<SpellOwner> spellOwner_perso = liste_spells_owners.get_liste_spells_type(ID_player, "Spell_perso_avatar");
        foreach (SpellOwner spell_owner in spellOwner_perso) {
            GameObject spell_instanced = spell_owner.spell;
            if (ether_on)
            {
                // Only remote personal spells change body; the local player's personal spells keep
                // their parent.
                if (!is_local_player)
                {
                    spell_instanced.transform.parent = player.transform;
                }
            }
            else
            {
                if (!is_local_player)
                {
                    spell_instanced.transform.parent = player_formal.transform;
                }
            }
        }
    }

    /// <summary>
    /// Starts the vessel template for a player at a given pose, with linked set to 0. An id equal
    /// to the local id targets the local player object instead of a "remote_" lookup.
    /// </summary>
    public void activer_vessel_perso(int player_ID, Vector3 spell_Pos, Quaternion spell_Rot)
    {
        Position_spell spell_pos = new Position_spell(spell_Pos, spell_Rot);
        GameObject rem_player;
        //test routine si monoplayer :
        if (player_ID == StaticSwitches.sfs_id)
        {
            rem_player = local_player;
        }
        else
        {
            string tag_rem_player = "remote_" + player_ID;
            rem_player = GameObject.Find(tag_rem_player);
        }
        GlobalSpell spellVessel = this.liste_generale_spells.get_spell_by_nom("Vessel");
        if (rem_player != null && spellVessel != null)
        {
            // Level code and genre are fixed strings here rather than the player's own values, so
            // the vessel prefab chosen by activer_spell does not depend on the avatar.
            Player_properties pp = new Player_properties(rem_player, player_ID, string.Empty, "11111", "M");
            Spell_properties sp = new Spell_properties(spell_pos, 0, false);
            StartCoroutine(spellVessel.activer_spell(pp, sp));
        }

    }

    public void enregistrer_pos_spellMonture_local(GameObject monture, Position_spell pos_spell)
    {
        // The owner list maps the instance back to its mount template; an instance with no
        // recorded owner is ignored.
        Spell_monture spell_m = liste_spells_owners.getSpell_monture(monture);
        if (spell_m != null)
        {
            // Keyed by the active scene's name, so the same mount can hold a separate position in
            // each scene.
            liste_position_spell_scene.ajouter_ou_modifier(spell_m, pos_spell, SceneManager.GetActiveScene().name);
        }
    }

    public void retirer_pos_spellMonture_local(GameObject monture)
    {
        Spell_monture spell_m = liste_spells_owners.getSpell_monture(monture);
        if (spell_m != null)
        {
            liste_position_spell_scene.retirer(spell_m);
        }
    }

    /// <summary>
    /// Overload by template; non-mount templates are ignored.
    /// </summary>
    public void retirer_pos_spellMonture_local(GlobalSpell spell)
    {
        if (spell.GetType().Equals(typeof(Spell_monture))){
            liste_position_spell_scene.retirer((Spell_monture)spell);
        }
    }

    /// <summary>
    /// Recreates the mounts saved for the given scene, handing this controller to the position list
    /// so it can start them.
    /// </summary>
    public void instancier_spellMontures_scene(string nom_scene)
    {
        liste_position_spell_scene.instancier_spells_scene(nom_scene, this);
    }

    /// <summary>
    /// Toggles one of the current avatar's personal spells by index. Whether it was on is recorded
    /// before all local personal spells are switched off, so pressing the active one leaves none
    /// on, while pressing another switches to it. An index outside the chosen list throws.
    /// </summary>
    public void lancer_spell_perso(int no_spell)
    {
        // The list is chosen from the current genre, avatar type and level code, so the same index
        // can mean a different spell after the avatar changes.
        Liste_Spell_perso_avatar Lspells = this.spells_perso_avatar.
            get_liste_spells_perso(StaticSwitches.avatarGenre, StaticSwitches.avatarType, StaticSwitches.levelCode);
        GlobalSpell spell = Lspells.liste_spells_perso[no_spell];

        bool localSpell_was_on = false;
        if (this.liste_spells_actifs_local.Contains(spell))
        {
            localSpell_was_on = true;
        }

        // This removes the template from the local active list, so lancer_spell below takes its
        // activation branch.
        desactiver_Local_spells_perso();

        if (!localSpell_was_on)
        {
            lancer_spell(spell);
        }
    }

    public void desactiver_Local_spells_perso()
    {
        // Entries are collected first and then deactivated, so the owner list is not enumerated
        // while the deactivation runs.
        List<SpellOwner> spell_to_destroy = new List<SpellOwner>();

        //on recupere les spells perso actifs :
        foreach (SpellOwner spellO in liste_spells_owners.liste_spells_owners)
        {
            //spells perso : 
            if (spellO.spell_modele.GetType().Equals(typeof(Spell_perso_avatar)))
            {
                // Only the local player's personal spells are switched off; remote players'
                // entries stay.
                if(spellO.player_ID == StaticSwitches.sfs_id)
                {
                    spell_to_destroy.Add(spellO);
                }
            }
        }
        //On desactive tous les spells personnalisé actif :
        foreach (SpellOwner spellO in spell_to_destroy)
        {
            // Rebuilt for each entry from the current session values, matching what lancer_spell
            // uses when sending the delete.
            Player_properties player_pp = new Player_properties(local_player, StaticSwitches.sfs_id, StaticSwitches.avatarName, StaticSwitches.levelCode, StaticSwitches.avatarGenre);
            GlobalSpell spell_modele = spellO.spell_modele;
            spell_modele.desactiver_spell(player_pp, null);
            this.liste_spells_actifs_local.supprimer_spell(spell_modele);
            if (!StaticSwitches.mode_monoplayer)
            {
                DeleteNetworkPersonalSpell(spell_modele, player_pp);
            }
        }
    }

    /// <summary>
    /// Handles a mount when ether changes, for two layouts: the vehicle is a child of the body
    /// (carried) or the body is a child of the vehicle (seated). Afterwards, for the local player
    /// only, it resets the idle animation and the mount menu. type_monture "Vessel" selects the
    /// shared vessel handling.
    /// </summary>
    private void ether_OnOff_depuis_monture(GameObject vehicule, int ID_player, GameObject player_on_monture, GameObject player, GameObject player_formal, string type_monture, 
        string nom_monture, bool is_local_player, bool ether_on)
    {
        //cas player en is_child (non is_parent ) :
        if (vehicule.transform.IsChildOf(player_on_monture.transform))
        {
            VesselControllerScript vScript = vehicule.GetComponent<VesselControllerScript>();
            VehiculeSeatController seat_controller;

            // The shared vessel exposes its pilot seat through VesselControllerScript; other
            // mounts carry a VehiculePersoSeatController among their children.
            if (type_monture.Equals("Vessel"))
            {
                seat_controller = vScript.get_pilotseatScript();

            }
            else
            {
                seat_controller = vehicule.GetComponentInChildren<VehiculePersoSeatController>();
            }
            if (ether_on)
            {
                if (is_local_player)
                {
                    // Ether on: the vehicle moves to the formal body that stays behind and its
                    // control is released.
                    vehicule.transform.parent = player_formal.transform;
                    seat_controller.controler_vehicule_off();
                }
            }
            else
            {
                if (is_local_player)
                {
                    // Ether off: the player body is first snapped to the formal body's pose, then
                    // takes the vehicle back, regains control and is sat down with the seat's
                    // type.
                    player.transform.position = player_formal.transform.position;
                    player.transform.rotation = player_formal.transform.rotation;
                    vehicule.transform.parent = player.transform;
                    seat_controller.controler_vehicule_on();
                    AvatarAnimController anim_controller = player.GetComponentInChildren<AvatarAnimController>();
                    anim_controller.sit_avatar(seat_controller.get_no_type_seat());
                }
            }
        }
        //cas player en is_parent (non is_child) : 
        else if (player_on_monture.transform.IsChildOf(vehicule.transform))
        {
            if (ether_on)
            {
                if (is_local_player)
                {
                    // Seated and going ether on: the formal body takes the player's place on the
                    // vehicle and the player body is detached so it can move freely.
                    player_formal.transform.parent = player.transform.parent;
                    player.transform.parent = null;
                    if (type_monture.Equals("Vessel"))
                    {
                        // For the vessel, own movement and transform sending come back on, and
                        // both the static link flag and the linked vehicle are cleared.
                        player.GetComponent<MoveController>().enabled = true;
                        player.GetComponent<MoveController>().start_stop_Obe();
                        player.GetComponent<NetworkTransformSender>().enabled = true;
                        StaticSwitches.LinkedToVehicule = false;
                        VehiculeSeatController.vehicule_linked_to_player = null;
                    }
                    else
                    {
                        VehiculePersoSeatController vScript = vehicule.GetComponentInChildren<VehiculePersoSeatController>();
                        vScript.controler_vehicule_off();

                    }
                }
                else
                {
                    if (!type_monture.Equals("Vessel"))
                    {
                        // Remote non-vessel vehicles stop applying received transforms while their
                        // owner is in ether.
                        vehicule.GetComponent<NetworkTransformReceiver>().enabled = false;
                    }
                }
            }
            else
            {
                if (is_local_player)
                {
                    // Seated and going ether off: the player body returns to the formal body's
                    // parent and pose, and the formal body is detached.
                    player.transform.parent = player_formal.transform.parent;
                    player.transform.position = player_formal.transform.position;
                    player.transform.rotation = player_formal.transform.rotation;
                    player_formal.transform.parent = null;
                    VehiculeSeatController seat_controller;
                    if (type_monture.Equals("Vessel"))
                    {
                        // For the vessel, the seat controller is read from the player's new
                        // parent, which the lines above just set to the seat.
                        seat_controller = player.transform.parent.GetComponent<VehiculeSeatController>();
                    }
                    else
                    {
                        seat_controller = vehicule.GetComponentInChildren<VehiculeSeatController>();
                    }
                    if (type_monture.Equals("Vessel"))
                    {
                        // The vessel then drives the player: own movement and transform sending
                        // are turned off and the static link flags are set to this vehicle.
                        player.GetComponent<MoveController>().enabled = false;
                        player.GetComponent<NetworkTransformSender>().enabled = false;
                        StaticSwitches.LinkedToVehicule = true;
                        VehiculeSeatController.vehicule_linked_to_player = vehicule;
                    }
                    else
                    {
                        seat_controller.controler_vehicule_on();
                    }
                    AvatarAnimController anim_controller = player.GetComponentInChildren<AvatarAnimController>();
                    anim_controller.sit_avatar(seat_controller.get_no_type_seat());
                }
                else
                {
                    if (!type_monture.Equals("Vessel"))
                    {
                        // For a remote player, a non-vessel vehicle resumes receiving transforms,
                        // and the formal body's receiver is always disabled.
                        vehicule.GetComponent<NetworkTransformReceiver>().enabled = true;
                        vehicule.GetComponent<NetworkTransformReceiver>().StartReceiving();
                    }
                    player_formal.GetComponent<NetworkTransformReceiver>().enabled = false;
                }
            }
        }
        if (is_local_player)
        {
            if (ether_on)
            {
                // Uses the player found in Awake, not the player argument, to choose the idle
                // state from whether it is grounded.
                MoveController mScript = local_player.GetComponent<MoveController>();
                if (mScript.grounded)
                {
                    mScript.StartIdle();
                }
                else
                {
                    mScript.StartFlyIdle();
                }
                GameObject global_i_controller_GO = GameObject.FindWithTag("GlobalInterfaceController");
                GlobalInterfaceController i_controller = global_i_controller_GO.GetComponent<GlobalInterfaceController>();
                // Seat button names are the mount name plus "_seat", e.g. "GreatShuttle_seat" for
                // the shared vessel; it is reset in both directions.
                i_controller.current_interface_controller.MAJ_bt_seatOff(nom_monture + "_seat", false);
                i_controller.current_interface_controller.activer_menu_Mounts(false);
            }
            else
            {
                GameObject global_i_controller_GO = GameObject.FindWithTag("GlobalInterfaceController");
                GlobalInterfaceController i_controller = global_i_controller_GO.GetComponent<GlobalInterfaceController>();
                i_controller.current_interface_controller.MAJ_bt_seatOff(nom_monture + "_seat", false);

                //MAJ menus spells monture (desactive bloc) :
                i_controller.current_interface_controller.activer_menu_Mounts(true);
            }
        }
    }

    /// <summary>
    /// Announces a local activation to the server. The player's transform is pushed first, then
    /// either an AdVessel request for the shared vessel or an AdTSp request for any other spell.
    /// </summary>
    private void SendNetworkPersonalSpell(GlobalSpell spell, Player_properties pp)
    {
        NetworkController nScript = GetComponent<NetworkController>();
        nScript.ForceSendTransform();
        if (spell.nom.Equals(VesselController.nom_vessel))
        {
            // The vessel id is the vessel name plus the local id, e.g. id 42 gives
            // "<nom_vessel>_42"; DeleteNetworkPersonalSpell builds the same id so the server can
            // match the two.
            string vessel_name = VesselController.nom_vessel + "_" + StaticSwitches.sfs_id;
            // The seat count comes from the prefab picked for the current level code and genre, so
            // different prefabs can announce different counts.
            GameObject vessel_prefab = ((Spell_monture)liste_generale_spells.get_spell_by_nom(spell.nom)).get_prefab_levelcode_et_genre(StaticSwitches.levelCode
                , StaticSwitches.avatarGenre);
            VesselControllerScript vScript = vessel_prefab.GetComponent<VesselControllerScript>();
            int nb_seats = vScript.Nb_Seats;
            ISFSObject data = new SFSObject();
            data.PutUtfString("cmd", "AdVessel");
            data.PutUtfString("idvessel", vessel_name);
            data.PutUtfString("base", Application.productName);
            data.PutUtfString("levelcode", StaticSwitches.levelCode);
            data.PutUtfString("genre", StaticSwitches.avatarGenre);
            data.PutUtfString("effect", spell.getCode(pp));
            data.PutInt("nb_seats", nb_seats);

            smartFox.Send(new ExtensionRequest("AdVessel", data)); // envoi du sfs data object vers le serveur que l´on va intercepter sur notre extension java:
        }
        else
        {
            ISFSObject data = new SFSObject();
            string effect_code = spell.getCode(pp);
            // The fugace flag is read from the template that the generated effect code resolves to
            // in the master index.
            bool fugace = this.liste_generale_spells.get_spell_by_code(effect_code).is_spell_fugace();
            data.PutUtfString("cmd", "AdTSp");
            data.PutUtfString("effect", effect_code);
            data.PutUtfString("destinary", string.Empty);
            data.PutBool("fugace", fugace);
            smartFox.Send(new ExtensionRequest("AdTSp", data)); // envoi du sfs data object vers le serveur que l´on va intercepter sur notre extension java:
        }
    }

    /// <summary>
    /// Announces a local deactivation: DlVessel with the same vessel id as AdVessel, or DlSp
    /// carrying only the effect code.
    /// </summary>
    private void DeleteNetworkPersonalSpell(GlobalSpell spell, Player_properties pp)
    {
        if (spell.nom.Equals(VesselController.nom_vessel))
        {
            string vessel_name = VesselController.nom_vessel + "_" + StaticSwitches.sfs_id;
            ISFSObject data = new SFSObject();
            data.PutUtfString("cmd", "DlVessel");
            data.PutUtfString("idvessel", vessel_name);
            data.PutUtfString("base", Application.productName);
            data.PutUtfString("effect", spell.getCode(pp));

            smartFox.Send(new ExtensionRequest("DlVessel", data)); // envoi du sfs data object vers le serveur que l´on va intercepter sur notre extension java:
        }
        else
        {
            ISFSObject data = new SFSObject();
            string effect_code = spell.getCode(pp);
            data.PutUtfString("cmd", "DlSp");
            data.PutUtfString("effect", effect_code);
            smartFox.Send(new ExtensionRequest("DlSp", data)); // envoi du sfs data object vers le serveur que l´on va intercepter sur notre extension java:
        }
    }


    //ASK server for player personal spells : (ie vessel)
    public void RequestPlayerPersonalSpells()
    {
        // Asks the server for this player's personal spells; replies arrive through
        // OnExtensionResponse.
        ISFSObject data = new SFSObject();
        data.PutUtfString("cmd", "SpVPl");
        smartFox.Send(new ExtensionRequest("SpVPl", data)); // envoi du sfs data object vers le serveur que l´on va intercepter sur notre extension java:
    }

    public void RequestMissingRemotesPersonalVehicles()
    {
        // The product name is sent as "base", as in the vessel requests, so the server can tell
        // which application is asking.
        ISFSObject data = new SFSObject();
        data.PutUtfString("cmd", "SpMissRem");
        data.PutUtfString("base", Application.productName);
        smartFox.Send(new ExtensionRequest("SpMissRem", data)); // envoi du sfs data object vers le serveur que l´on va intercepter sur notre extension java:
    }

    /// <summary>
    /// Asks the server to force a spell off for one owner or, with destroy_all, for every player;
    /// the reply is handled under the same cmd in OnExtensionResponse.
    /// </summary>
    public void SendDestroyForceSpellPerso( int id_owner, string spell_code, bool destroy_all)
    {
        ISFSObject data = new SFSObject();
        data.PutUtfString("cmd", "DFSpPerso");
        data.PutInt("sid", id_owner);
        data.PutUtfString("spell_code", spell_code);
        data.PutBool("DestroyAll", destroy_all);
        smartFox.Send(new ExtensionRequest("DFSpPerso", data)); // envoi du sfs data object vers le serveur que l´on va intercepter sur notre extension java:
    }

    // Manage "OnExtensionResponse" Event coming from the Server Extension
    public void OnExtensionResponse(BaseEvent evt) {
        // Every response carries its command in "cmd" and its payload in "params"; unknown
        // commands fall through to the default case.
        string cmd = (string)evt.Params["cmd"];
        ISFSObject dataObj = (SFSObject)evt.Params["params"];

        switch (cmd) {
            // Forced deactivation: with DestroyAll the template is switched off locally and for
            // all remote owners; otherwise only for the given sid, through force_desactiver_spell
            // when that sid is the local player.
            case "DFSpPerso":
                {
                    bool destroy_all = dataObj.GetBool("DestroyAll");
                    string spell_code = dataObj.GetUtfString("spell_code");

                    if (destroy_all)
                    {
                        GlobalSpell monture = this.liste_generale_spells.get_spell_by_code(spell_code);
                        if (monture != null)
                        {
                            force_desactiver_all_spells(monture);
                        }
                    }
                    else
                    {
                        int sid = dataObj.GetInt("sid");
                        // A remote target is deactivated on the object named "remote_<sid>".
                        if (sid != StaticSwitches.sfs_id)
                        {
                            string remote_tag = "remote_" + sid;
                            GameObject remote_go = GameObject.Find(remote_tag);

                            GlobalSpell monture = this.liste_generale_spells.get_spell_by_code(spell_code);
                            if (monture != null)
                            {
                                Player_properties pp = new Player_properties(remote_go, sid, string.Empty, string.Empty, string.Empty);
                                monture.desactiver_spell(pp, null);
                            }
                        }
                        else
                        {
                            GlobalSpell monture = this.liste_generale_spells.get_spell_by_code(spell_code);
                            if (monture != null)
                            {
                                // The local case also resets the mount button and sends no request
                                // back.
                                force_desactiver_spell(monture);
                            }
                        }
                    }
                }
                break;
            // A remote player switched a spell on; messages about the local id are ignored since
            // the local side already applied them. The avatar must already exist, as there is no
            // retry here.
            case "Sp":
                {
                    int sid = dataObj.GetInt("sid");
                    if (sid != StaticSwitches.sfs_id)
                    {
                        // Get data
                        string spell_code = dataObj.GetUtfString("effect");
                        string spell_owner_name = dataObj.GetUtfString("snme");
                        string levelcode = dataObj.GetUtfString("levelcode");
                        string genre = dataObj.GetUtfString("genre");

                        string tag_player = "remote_" + sid;
                        GameObject remPlayer = GameObject.Find(tag_player);

                        GlobalSpell spell = this.liste_generale_spells.get_spell_by_code(spell_code);
                        if (remPlayer != null && spell != null)
                        {
                            Player_properties pp = new Player_properties(remPlayer, sid, spell_owner_name, levelcode, genre);
                            Spell_properties sp = new Spell_properties();
                            StartCoroutine(spell.activer_spell(pp, sp));
                        }
                    }
                }
                break;
            // A remote player switched a spell off; the level code and genre are left empty.
            case "DSp":
                {
                    int sid = dataObj.GetInt("sid");
                    if (sid != StaticSwitches.sfs_id)
                    {
                        string spell_owner_name = dataObj.GetUtfString("snme");
                        // Get data
                        string spell_code = dataObj.GetUtfString("effect");

                        string tag_player = "remote_" + sid;
                        GameObject remPlayer = GameObject.Find(tag_player);
                        GlobalSpell spell = this.liste_generale_spells.get_spell_by_code(spell_code);
                        if (remPlayer != null && spell != null)
                        {
                            Player_properties pp = new Player_properties(remPlayer, sid, spell_owner_name, string.Empty, string.Empty);
                            spell.desactiver_spell(pp, null);
                        }
                    }
                }
                break;
            case "DlAllSp":
                {
                    //Player which left the zone
                    int client_ID = dataObj.GetInt("usr_ID");
                    // Drops all spells of a user who left the zone, by id.
                    liste_spells_owners.desactiver_spells_players_disconnect(client_ID);
                }
                break;
            // Linked spells, sent for existing spells such as mounts. When linked is 2 the message
            // also carries a pose, with position in X, Y, Z and rotation in T, U, V, W; otherwise
            // pspell stays null.
            case "SpLi":
                {
                    string spell_code = dataObj.GetUtfString("effect");
                    int sid = dataObj.GetInt("sid");
                    string spell_owner_name = dataObj.GetUtfString("snme");
                    int linked = dataObj.GetInt("linked");
                    string levelcode = dataObj.GetUtfString("levelcode");
                    string genre = dataObj.GetUtfString("genre");
                    int last_rb_anim = dataObj.GetInt("last_rb_anim");

                    if (sid != StaticSwitches.sfs_id)
                    {
                        Position_spell pspell = null;
                        if (linked == 2)
                        {
                            float x = dataObj.GetFloat("X");
                            float y = dataObj.GetFloat("Y");
                            float z = dataObj.GetFloat("Z");

                            float rx = dataObj.GetFloat("T");
                            float ry = dataObj.GetFloat("U");
                            float rz = dataObj.GetFloat("V");
                            float rw = dataObj.GetFloat("W");

                            Vector3 posVehicle = new Vector3(x, y, z);
                            // Quaternion's constructor takes x, y, z, w in that order, matching T,
                            // U, V, W.
                            Quaternion rotVehicle = new Quaternion(rx, ry, rz, rw);
                            pspell = new Position_spell(posVehicle, rotVehicle);
                        }
                        string tag_player = "remote_" + sid;
                        GameObject remPlayer = GameObject.Find(tag_player);
                        if (remPlayer!=null)
                        {
                            GlobalSpell spell = this.liste_generale_spells.get_spell_by_code(spell_code);
                            if (spell != null)
                            {
                                //Si le spell n´est pas deja active sur le meme player (cas de ressort de zone de proximité qui réactive) :
                                if (!liste_spells_owners.contient_spell(spell, sid))
                                {
                                    Player_properties pp = new Player_properties(remPlayer, sid, spell_owner_name, levelcode, genre);
                                    Spell_properties sp = new Spell_properties(pspell, linked, false);
                                    StartCoroutine(spell.activer_spell(pp, sp));
                                }
                            }
                        }
                        else
                        {
                            // The remote avatar is not in the scene yet, so activation is retried
                            // by the polling coroutine.
                            StartCoroutine(loop_SpLi_until_remote_instanciated(spell_code, sid, spell_owner_name, levelcode, genre, pspell, linked));
                        }
                    }
                    else
                    {
                        // For the local player the pose is read whatever the linked value, and the
                        // spell is restarted on the local object with linked 0.
                        float x = dataObj.GetFloat("X");
                        float y = dataObj.GetFloat("Y");
                        float z = dataObj.GetFloat("Z");

                        float rx = dataObj.GetFloat("T");
                        float ry = dataObj.GetFloat("U");
                        float rz = dataObj.GetFloat("V");
                        float rw = dataObj.GetFloat("W");

                        Vector3 posVehicle = new Vector3(x, y, z);
                        Quaternion rotVehicle = new Quaternion(rx, ry, rz, rw);
                        Position_spell pspell = new Position_spell(posVehicle, rotVehicle);
                        GlobalSpell spell = this.liste_generale_spells.get_spell_by_code(spell_code);
                        if (spell != null)
                        {
                            Player_properties pp = new Player_properties(local_player.transform.gameObject, sid, spell_owner_name, levelcode, genre);
                            Spell_properties sp = new Spell_properties(pspell, 0, false);
                            StartCoroutine(spell.activer_spell(pp, sp));
                        }
                    }
                }
                break;
            default:
                break;
        }
    }

	/// <summary>
	/// Removes the spell objects of a player who left the room.
	/// </summary>
	public void OnUserLeaveRoom(int player_ID)
	{
        //supprime les objets spells du joueur parti :
        liste_spells_owners.retirer_spells_player_exitroom(player_ID);
	}
}
