/*
 * Defines spell templates and a per-player collection of them: GlobalSpell is the overridable
 * base, with Spell_classique for effects and Spell_monture for mounts and vehicles as concrete
 * kinds. Each kind picks one of up to three prefabs from a level code and a gender. activer_spell
 * is a coroutine that spawns the prefab, records it in SpellController.liste_spells_owners and
 * stamps an MA_SpellOwner component. desactiver_spell looks the instance up in that same registry
 * by name and player ID, then removes and destroys it. Liste_GlobalSpells numbers the spells as
 * they are added and can list those numbers or find a spell by name, prefab name or mount vehicle.
 */
using System.Collections;
using System.Collections.Generic;
using UnityEngine;

/// <summary>
/// Base spell template whose virtual members do nothing or return empty results, so a plain
/// GlobalSpell never matches a code and never spawns anything.
/// </summary>
[System.Serializable]
public class GlobalSpell {
	[Header("Nom du spell")]
	public string nom;

	/// <summary>
	/// Stays -1 until Liste_GlobalSpells.ajouter_spell assigns the spell its position number.
	/// </summary>
	private int no_spell = -1;

	public GlobalSpell () {}

	public void set_no_spell(int no) {
		no_spell = no;
	}

	public int get_no_spell() {
		return no_spell;
	}

	public virtual bool HasCode (string code) {
		return false;
	}

	public virtual string getCode (Player_properties player_prop) {
		return string.Empty;
	}
		
	/// <summary>
	/// Returns no enumerator, so callers that start it as a coroutine must use a subclass.
	/// </summary>
	public virtual IEnumerator activer_spell (Player_properties player_prop, Spell_properties spell_prop) {
		return null;
	}

	public virtual void desactiver_spell (Player_properties player_prop, Spell_properties spell_prop) {

	}

	public virtual bool is_spell_fugace () {
		return false;
	}
}

/// <summary>
/// Ordered set of spell templates; list order and the numbers given out by ajouter_spell match only
/// while nothing is removed.
/// </summary>
public class Liste_GlobalSpells {
	public List<GlobalSpell> liste_spells = new List<GlobalSpell>();
	private int index_spell = -1;


	public Liste_GlobalSpells() {

	}

	/// <summary>
	/// Numbers count up from 0 and are never reused; after adding A, B and C, removing B and adding
	/// D gives D the number 3. Adding the same instance twice gives it the newer number and lists
	/// it twice.
	/// </summary>
	public void ajouter_spell(GlobalSpell s) {
		
		this.index_spell++;
		s.set_no_spell (this.index_spell);
		this.liste_spells.Add(s);
	}

	/// <summary>
	/// Matches by reference. Each match found calls Remove(s) once, so every occurrence goes, and
	/// the first list keeps the loop from changing the collection it is walking.
	/// </summary>
	public void supprimer_spell(GlobalSpell s) {
		List<GlobalSpell> list_suppr = new List<GlobalSpell> ();
		foreach (GlobalSpell gs in liste_spells) {
			if (gs == s) {
				list_suppr.Add (gs);
			}
		}
		foreach (GlobalSpell gs in list_suppr) {
			liste_spells.Remove (s);
		}
	}

	public bool Contains (GlobalSpell s) {
		return liste_spells.Contains (s);
	}

	/// <summary>
	/// Returns the first spell whose nom equals the argument exactly, or null; a spell with a null
	/// nom throws here.
	/// </summary>
	public GlobalSpell get_spell_by_nom (string nom) {
		foreach (GlobalSpell spell in liste_spells) {
			string spell_nom = spell.nom;
			if (spell_nom.Equals(nom)) {
				return spell;
			}
		}
		return null;

	}

	/// <summary>
	/// The first spell whose HasCode accepts the code wins, so two templates sharing a prefab name
	/// resolve to the earlier one.
	/// </summary>
	public GlobalSpell get_spell_by_code (string code) {
		foreach (GlobalSpell spell in liste_spells) {
			if (spell.HasCode (code)) {
				return spell;
			}
		}
		return null;
	}

	/// <summary>
	/// Joins the assigned numbers with ';' in list order, for example numbers 0, 1 and 3 give
	/// "0;1;3"; an empty list gives an empty string.
	/// </summary>
	public string get_no_spells () {
		string str_no_spells = string.Empty;
		int index = -1;
		foreach (GlobalSpell spell in liste_spells) {
			index++;
			if (index != 0) {
				str_no_spells += ";";
			}
			str_no_spells += spell.get_no_spell ();
		}
		return str_no_spells;
	}

	/// <summary>
	/// Only templates of exactly type Spell_monture are checked, not subclasses. It returns
	/// is_a_vessel for the first one that has any prefab named like the vehicle, and false when
	/// none matches.
	/// </summary>
	public bool is_monture_enfant_du_player (GameObject vehicule) {
		foreach (GlobalSpell spell in liste_spells) {
			if (spell.GetType ().Equals (typeof(Spell_monture))) {
				Spell_monture monture = (Spell_monture)spell;
				if (monture.spell_prefab != null && monture.spell_prefab.name.Equals (vehicule.name)) {
					return monture.is_a_vessel;
				}
				else if (monture.spell_prefab_femme != null && monture.spell_prefab_femme.name.Equals (vehicule.name)) {
					return monture.is_a_vessel;
				}
				else if (monture.spell_prefab_unitor != null && monture.spell_prefab_unitor.name.Equals (vehicule.name)) {
					return monture.is_a_vessel;
				}
			}
		}
		return false;
	}
}

/// <summary>
/// Non-mount spell such as an aura or effect; spell_enfant decides whether the instance follows the
/// player as a child.
/// </summary>
[System.Serializable]
public class Spell_classique : GlobalSpell
{
	[Header("Spell uniquement pour Unitor")]
	public bool spell_unitor;
	[Header("Spell compatible avec l OBE (ex : aura)")]
	public bool compatible_OBE;
	[Header("Prefabs spell (ne pas renseigner le prefab femme / unitor si c est le meme pour tous)")]
	public GameObject spell_prefab;
	public GameObject spell_prefab_femme;
	public GameObject spell_prefab_unitor;
	[Header("Offset position lors de l´apparition ")]
	public Vector3 spell_Offset;
	[Header("Delai avant l´apparition (s) ")]
	public float delai_temps_apparition;
	[Header("Particules apparition (ne pas renseigner si pas de particules) ")]
	public GameObject particules;
	[Header("Spell enfant du localplayer")]
	public bool spell_enfant = true;

	public Spell_classique () {}

	/// <summary>
	/// Unitor prefab first, then female prefab, then default, each only if assigned. Level "111111"
	/// with gender "F" and no unitor prefab gives the female prefab. The result can be null when
	/// spell_prefab is unset and no earlier case applies.
	/// </summary>
	public GameObject get_prefab_levelcode_et_genre (string level_code, string genre)
	{
		if (level_code.Equals ("111111") && spell_prefab_unitor != null) {
			return this.spell_prefab_unitor;
		} else if (genre.Equals ("F") && spell_prefab_femme != null) {
			return this.spell_prefab_femme;
		}
		return this.spell_prefab;
	}

	/// <summary>
	/// A code matches if it equals the name of any of the three prefabs, whichever one a player
	/// would get.
	/// </summary>
	public override bool HasCode (string code)
	{
		if ((spell_prefab != null && spell_prefab.name.Equals (code)) || 
		    (spell_prefab_femme != null && spell_prefab_femme.name.Equals (code)) ||
		    (spell_prefab_unitor != null && spell_prefab_unitor.name.Equals (code))) {
			return true;
		}
		return false;
	}

	public override string getCode (Player_properties player_prop)
	{
		GameObject spell_prefab_player = get_prefab_levelcode_et_genre (player_prop.level_code, player_prop.genre);
		return spell_prefab_player.name;
	}

	/// <summary>
	/// spell_prop can be null; then particles and audio stay on and the position comes from the
	/// player's transform.
	/// </summary>
	public override IEnumerator activer_spell (Player_properties player_prop, Spell_properties spell_prop) {
		bool particule_on = true;
		bool position_spell_renseignee = false;
		bool audioOn = true;

		if (spell_prop != null) {
			if (spell_prop.pos_spell != null) {
				position_spell_renseignee = true;
			}
			particule_on = spell_prop.particulesOn;
			audioOn = spell_prop.audioOn;
		}

		Position_spell position_spell_obj;

		if (position_spell_renseignee) {
			position_spell_obj = spell_prop.pos_spell;
		} else {
			// x of spell_Offset goes along the player's forward axis and y straight up; a player
			// at the origin facing +Z with offset (2,1,0) spawns at (0,1,2).
			Vector3 spawn_pos = player_prop.player_GO.transform.position + player_prop.player_GO.transform.forward * spell_Offset.x + Vector3.up * spell_Offset.y;
			Quaternion spawn_rot = player_prop.player_GO.transform.rotation;
			position_spell_obj = new Position_spell (spawn_pos, spawn_rot);
		}

		if (particules != null && particule_on) {
			SpellController.instancier_spell (particules, position_spell_obj.position, position_spell_obj.rotation);
		}

		// Waits even when no particles were spawned, unlike the mount version.
		yield return new WaitForSeconds (delai_temps_apparition);

		GameObject prefab = get_prefab_levelcode_et_genre (player_prop.level_code, player_prop.genre);

		GameObject spell = SpellController.instancier_spell (prefab, position_spell_obj.position, position_spell_obj.rotation);

		// Audio is switched on or off per instance from spell_prop, so remote or replayed spells
		// can be silent.
		if (spell.GetComponent<AudioSource>() != null) {
			spell.GetComponent<AudioSource>().enabled = audioOn;
		}

		// Registration comes before parenting; desactiver_spell and the registry's cleanup methods
		// find the instance only through this record.
		SpellController.liste_spells_owners.ajouter_spellowner (new SpellOwner (this.nom, spell, this, player_prop.player_ID));

		// Assumes the prefab carries MA_SpellOwner; without it the next line throws after the
		// spell is already registered.
		MA_SpellOwner spellOwner = spell.GetComponent<MA_SpellOwner>();
		spellOwner.ownerCode = player_prop.player_ID;
		spellOwner.ownerName = player_prop.player_name;

		if (spell_enfant) {
			spell.transform.parent = player_prop.player_GO.transform;
		}
	}

	/// <summary>
	/// Resolves the prefab for this player and then searches the registry by its name as a
	/// substring, so the instance must keep a name containing the prefab name.
	/// </summary>
	public override void desactiver_spell (Player_properties player_prop, Spell_properties spell_prop) {

		GameObject prefab = get_prefab_levelcode_et_genre (player_prop.level_code, player_prop.genre);

		GameObject spell = SpellController.liste_spells_owners.GetSpell (prefab.name, player_prop.player_ID);

		if (spell != null) {
			// Replays the appearance particles at the instance's position before destroying it.
			if (particules != null) {
				SpellController.instancier_spell (particules, spell.transform.position, spell.transform.rotation);
			}
			SpellController.liste_spells_owners.retirerSpell (spell);
			SpellController.detruire_spell (spell);
		}
	}

	/// <summary>
	/// Uses the local player's static level code and gender, not a given player, and is true only
	/// when that prefab has an enabled SpellPersoFugace.
	/// </summary>
	public override bool is_spell_fugace () {
		SpellPersoFugace spell_fugace = get_prefab_levelcode_et_genre (StaticSwitches.levelCode, StaticSwitches.avatarGenre).GetComponent<SpellPersoFugace>();
		if (spell_fugace != null && spell_fugace.enabled) {
			return true;
		}
		return false;
	}
}

/// <summary>
/// Inspector-filled array of effect spells.
/// </summary>
[System.Serializable]
public class Liste_Spells_classique {
	public Spell_classique[] liste_spells_classiques;

	public Liste_Spells_classique() {

	}

	/// <summary>
	/// Matches only the default spell_prefab name, unlike HasCode, which also checks the female and
	/// unitor prefabs.
	/// </summary>
	public Spell_classique get_Spell_classique (string code) {
		foreach (Spell_classique elem in liste_spells_classiques) {
			if (elem.spell_prefab != null && elem.spell_prefab.name.Equals (code)) {
				return elem;
			}
		}
		return null;
	}

	/// <summary>
	/// Unitor-only spells are listed only when the local level code is "111111"; all others are
	/// always listed.
	/// </summary>
	public List<string> get_noms_liste_spells_classiques () {
		List<string> list_noms = new List<string> ();
		foreach (Spell_classique liste_elem in liste_spells_classiques) {
			if (liste_elem.spell_unitor) {
				if (StaticSwitches.levelCode.Equals ("111111")) {
					list_noms.Add (liste_elem.nom);
				}
			} else {
				list_noms.Add (liste_elem.nom);
			}
		}
		return list_noms;
	}
}

/// <summary>
/// Mount or vehicle spell; is_a_vessel and the "Vessel" tag on the prefab send it down the vessel
/// paths.
/// </summary>
[System.Serializable]
public class Spell_monture : GlobalSpell
{
	[Header("Spell uniquement pour Unitor")]
	public bool spell_unitor;
	[Header("Vehicule type vaisseau")]
	public bool is_a_vessel;
	[Header("Prefabs spell (ne pas renseigner le prefab femme / unitor si c est le meme pour tous)")]
	public GameObject spell_prefab;
	public GameObject spell_prefab_femme;
	public GameObject spell_prefab_unitor;
	[Header("Offset position lors de l´apparition ")]
	public Vector3 spell_Offset;
	[Header("Delai avant l´apparition (s) ")]
	public float delai_temps_apparition;
	[Header("Particules apparition (ne pas renseigner si pas de particules) ")]
	public GameObject particules;
	[Header("Parametres vitesse vehicule (F1)")]
	public Parametre_vitesse_vehicule parametres_vitesse_vehicule;

	public Spell_monture () {}

	/// <summary>
	/// Same priority as the effect version, but returns null explicitly when no prefab is assigned
	/// at all.
	/// </summary>
	public GameObject get_prefab_levelcode_et_genre (string level_code, string genre)
	{
		if (level_code.Equals ("111111") && spell_prefab_unitor != null) {
			return this.spell_prefab_unitor;
		} else if (genre.Equals ("F") && spell_prefab_femme != null) {
			return this.spell_prefab_femme;
		} else if (spell_prefab != null) {
			return this.spell_prefab;
		}
		return null;
	}

	public override bool HasCode (string code)
	{
		if ((spell_prefab != null && spell_prefab.name.Equals (code)) || 
			(spell_prefab_femme != null && spell_prefab_femme.name.Equals (code)) ||
			(spell_prefab_unitor != null && spell_prefab_unitor.name.Equals (code))) {
			return true;
		}
		return false;
	}

	public override string getCode (Player_properties player_prop)
	{
		GameObject spell_prefab_player = get_prefab_levelcode_et_genre (player_prop.level_code, player_prop.genre);
		return spell_prefab_player.name;
	}

	/// <summary>
	/// Destroys and unregisters an existing instance of the same mount for this player first, so
	/// casting it again replaces it instead of spawning a second one.
	/// </summary>
	public override IEnumerator activer_spell (Player_properties player_prop, Spell_properties spell_prop) {

		/** Desactiver le meme spell si déjà actif **/
		GameObject spell_recherche = get_prefab_levelcode_et_genre (player_prop.level_code, player_prop.genre);
		if (spell_recherche != null) {
			GameObject spell_meme = SpellController.liste_spells_owners.GetSpell (spell_recherche.name, player_prop.player_ID);
			if (spell_meme != null) {
				SpellController.liste_spells_owners.retirerSpell (spell_meme);
				SpellController.detruire_spell (spell_meme);
			}
		}

		bool particule_on = true;
		bool position_spell_renseignee = false;
		bool audioOn = true;

		if (spell_prop != null) {
			if (spell_prop.pos_spell != null) {
				position_spell_renseignee = true;
			}
			particule_on = spell_prop.particulesOn;
			audioOn = spell_prop.audioOn;
		}
		
		Position_spell position_spell_obj;

		if (position_spell_renseignee) {
			position_spell_obj = spell_prop.pos_spell;
		} else {
			Vector3 spawn_pos = player_prop.player_GO.transform.position + player_prop.player_GO.transform.forward * spell_Offset.x + Vector3.up * spell_Offset.y;
			Quaternion spawn_rot = player_prop.player_GO.transform.rotation;
			position_spell_obj = new Position_spell (spawn_pos, spawn_rot);
		}

		// The appearance delay applies only when particles are actually spawned.
		if (this.particules != null && particule_on) {
			SpellController.instancier_spell (this.particules, position_spell_obj.position, position_spell_obj.rotation);
			yield return new WaitForSeconds (delai_temps_apparition);
		}

		GameObject prefab = get_prefab_levelcode_et_genre (player_prop.level_code, player_prop.genre);

		GameObject spell = SpellController.instancier_spell (prefab, position_spell_obj.position, position_spell_obj.rotation);

		if (spell.GetComponent<AudioSource>() != null) {
			spell.GetComponent<AudioSource>().enabled = audioOn;
		}

		// Vessel instances are renamed nom_vessel + "_" + player ID, for example "_42" appended
		// for player 42. desactiver_spell then finds them by nom_vessel and the player ID; other
		// mounts take the prefab name.
		if (spell.tag.Equals("Vessel")) {
			spell.name = VesselController.nom_vessel + "_" + player_prop.player_ID;
			SpellController.liste_spells_owners.ajouter_spellowner (new SpellOwner (this.nom, spell, this, player_prop.player_ID));
			VesselControllerScript spell_vesselController = spell.GetComponent<VesselControllerScript> ();
			// Called after registration, once the vessel has its final name.
			spell_vesselController.GivingOrRetrievingVesselPosition();
		} else {
			spell.name = prefab.name;
			SpellController.liste_spells_owners.ajouter_spellowner (new SpellOwner (this.nom, spell, this, player_prop.player_ID));
		}

		MA_SpellOwner spellOwner = spell.GetComponent<MA_SpellOwner>();
		spellOwner.ownerCode = player_prop.player_ID;
		spellOwner.ownerName = player_prop.player_name;

		// For another player's mount with linked == 1, the instance snaps onto that player's pose.
		// A non-vessel mount then seats the remote player with state 1.
		if (player_prop.player_ID != StaticSwitches.sfs_id && spell_prop != null) {
			if (spell_prop.linked == 1) {
				spell.transform.position = player_prop.player_GO.transform.position;
				spell.transform.rotation = player_prop.player_GO.transform.rotation;

				if (!spell.tag.Equals ("Vessel")) {
					VehiculeSeatController seat = spell.GetComponentInChildren<VehiculeSeatController> ();
					if (seat != null) {
						seat.ManageRemotePlayersOnSeat (player_prop.player_ID, 1);
					}
				}
			}
		}
	}

	/// <summary>
	/// Vessels are searched by the nom_vessel prefix set in activer_spell; other mounts are
	/// searched by prefab name.
	/// </summary>
	public override void desactiver_spell (Player_properties player_prop, Spell_properties spell_prop) {

		GameObject prefab = get_prefab_levelcode_et_genre (player_prop.level_code, player_prop.genre);

		string name_to_search = string.Empty;
		if (prefab.tag.Equals("Vessel")) {
			name_to_search = VesselController.nom_vessel;
		} else {
			name_to_search = prefab.name;
		}

		GameObject spell = SpellController.liste_spells_owners.GetSpell (name_to_search, player_prop.player_ID);

		if (spell != null) {
			if (particules != null) {
				SpellController.instancier_spell (particules, spell.transform.position, spell.transform.rotation);
			}

			// When the local player is riding this vessel, they leave the first seat before every
			// seated player is detached. This happens before the vessel is destroyed.
			if (prefab.tag.Equals ("Vessel")) {
				VesselControllerScript spell_VesselController = spell.GetComponentInChildren<VesselControllerScript> ();
				if (spell_VesselController != null) {
					if ((VehiculeSeatController.vehicule_linked_to_player == spell) && (player_prop.player_ID == StaticSwitches.sfs_id)) {
						VesselSeatController seat_vessel_controller = spell_VesselController.Liste_seats [0].GetComponent<VesselSeatController> ();
						if (seat_vessel_controller) {
							seat_vessel_controller.OffSeat ();
						}
					}
					spell_VesselController.detacher_joueurs_sieges ();
				}
			} else {
				// For a ridden mount the local player gets off through the UI seat-off handler,
				// while a remote rider's seat is set to state 0.
				if (VehiculeSeatController.vehicule_linked_to_player == spell) {
					VehiculePersoSeatController seat = spell.GetComponentInChildren<VehiculePersoSeatController> ();
					if (player_prop.player_ID == StaticSwitches.sfs_id) {
						GameObject goUIController = GameObject.FindWithTag ("GlobalInterfaceController");
						GlobalInterfaceController ui = goUIController.GetComponent<GlobalInterfaceController> ();
						ui.current_interface_controller.Clic_bt_seatOff();
					} else {
						seat.ManageRemotePlayersOnSeat (player_prop.player_ID, 0);
					}
				}
			}
			SpellController.liste_spells_owners.retirerSpell (spell);
			SpellController.detruire_spell (spell);
		}
	}

	/// <summary>
	/// Same check as the effect version, based on the local player's prefab.
	/// </summary>
	public override bool is_spell_fugace () {
		SpellPersoFugace spell_fugace = get_prefab_levelcode_et_genre (StaticSwitches.levelCode, StaticSwitches.avatarGenre).GetComponent<SpellPersoFugace>();
		if (spell_fugace != null && spell_fugace.enabled) {
			return true;
		}
		return false;
	}
}

[System.Serializable]
public class Liste_Spells_montures {
	public Spell_monture[] liste_spells_montures;

	public Liste_Spells_montures() {

	}

	/// <summary>
	/// Like get_Spell_classique, matches only the default prefab name.
	/// </summary>
	public Spell_monture get_Spell_monture (string code) {
		foreach (Spell_monture elem in liste_spells_montures) {
			if (elem.spell_prefab != null && elem.spell_prefab.name.Equals (code)) {
				return elem;
			}
		}
		return null;
	}

	public List<string> get_noms_liste_spells_montures () {
		List<string> list_noms = new List<string> ();
		foreach (Spell_monture liste_elem in liste_spells_montures) {
			if (liste_elem.spell_unitor) {
				if (StaticSwitches.levelCode.Equals ("111111")) {
					list_noms.Add (liste_elem.nom);
				}
			} else {
				list_noms.Add (liste_elem.nom);
			}
		}
		return list_noms;
	}
}
