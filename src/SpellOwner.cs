/*
 * Tracks every live spell instance together with the template that made it and the player who owns
 * it. Spells register here when activated and are looked up by name substring, by object or by
 * type. Most removal methods edit only this registry; desactiver_spells_players_disconnect is the
 * one that also destroys the instances.
 */
using UnityEngine;
using System;
using System.Collections.Generic;

public class SpellOwner
{
	public string nom_spell;
	public GameObject spell;
	public GlobalSpell spell_modele;
	public int player_ID;

	public SpellOwner(string nom_sp, GameObject sp, GlobalSpell sp_modele, int pID)
	{
		nom_spell = nom_sp;
		spell = sp;
		spell_modele = sp_modele;
		player_ID = pID;
	}
}

public class Liste_SpellOwner
{
	public List<SpellOwner> liste_spells_owners = new List<SpellOwner> ();

	public Liste_SpellOwner() {
	}
		
	public void ajouter_spellowner (SpellOwner spo) {
		liste_spells_owners.Add (spo);
	}

	/// <summary>
	/// Removes only the first record that references the instance and does nothing if there is
	/// none.
	/// </summary>
	public void retirerSpell (GameObject spell)
	{
		SpellOwner spell_owner = null;
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.spell == spell) {
				spell_owner = spo;
				break;
			}
		}
		if (spell_owner != null) {
			liste_spells_owners.Remove (spell_owner);
		}
	}

	/**
	 * Retourne le spell d'un player possédant un code
	 **/
	public GameObject GetSpell(string code_spell, int player_ID) {
		// Name match is a substring test, so a short code can match a longer name; records whose
		// object has been destroyed compare equal to null and are skipped.
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.player_ID == player_ID && spo.spell != null && spo.spell.name.Contains(code_spell)) {
				return spo.spell;
			}
		}

		return null;
	}

	/// <summary>
	/// Requires the template's exact type to be Spell_monture.
	/// </summary>
	public Spell_monture getSpell_monture (GameObject spell_prefab)
	{
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.spell == spell_prefab && spo.spell_modele.GetType ().Equals (typeof(Spell_monture))) {
				return (Spell_monture)spo.spell_modele;
			}
		}
		return null;
	}

	/**
	 * Supprimer tous les spells d'un player
	 **/
	public void supprimer_tous_les_spells_player(int player_ID)
	{
		// Drops the records only; the spell objects stay in the scene.
		List<SpellOwner> list_sposupp = new List<SpellOwner> ();

		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.player_ID == player_ID) {
				list_sposupp.Add (spo);
			}
		}

		foreach (SpellOwner spo in list_sposupp) {
			liste_spells_owners.Remove (spo);
		}
	}

	/// <summary>
	/// For the local player, this drops records whose object is gone, the player's own non-child
	/// effects, and mounts other than the one they are riding. Other players' records are all
	/// dropped when the local player rides nothing. When the local player rides a vehicle tagged
	/// "VesselInTranslation", only players aboard it lose their non-child effects and other mounts.
	/// Records are only removed, never destroyed.
	/// </summary>
	public void retirer_spells_player_exitroom (int idplayer) {
		List<SpellOwner> spells_a_retire = new List<SpellOwner> ();

		if (idplayer == StaticSwitches.sfs_id) {
			foreach (SpellOwner spo in liste_spells_owners) {
				if (spo.spell == null) {
					spells_a_retire.Add(spo);
				}
				else if (spo.player_ID == StaticSwitches.sfs_id) {
					if (spo.spell_modele.GetType ().Equals (typeof(Spell_classique))) {
						Spell_classique spell_class = (Spell_classique)spo.spell_modele;
						if (spell_class.spell_enfant == false) {
							spells_a_retire.Add (spo);
						}
					}
					else if (spo.spell_modele.GetType ().Equals (typeof(Spell_monture))) {
						if ((spo.spell != VehiculeSeatController.vehicule_linked_to_player) || (VehiculeSeatController.vehicule_linked_to_player == null)) {
							spells_a_retire.Add (spo);
						}
					}
				}
				else {
					// If the local player rides a vehicle not tagged "VesselInTranslation",
					// nothing is removed for other players.
					int player_ID = spo.player_ID;
					if (VehiculeSeatController.vehicule_linked_to_player != null) {
						GameObject vesselInTranslation = VehiculeSeatController.vehicule_linked_to_player;
						if (vesselInTranslation.tag.Equals("VesselInTranslation"))
						{
							VesselControllerScript vesselInTranslation_script = vesselInTranslation.GetComponent<VesselControllerScript> ();
							if (vesselInTranslation_script.is_remote_pilot (player_ID) || vesselInTranslation_script.is_remote_passenger_of_vessel (player_ID)) {
								if (spo.spell_modele.GetType ().Equals (typeof(Spell_classique))) {
									Spell_classique spell_class = (Spell_classique)spo.spell_modele;
									if (spell_class.spell_enfant == false) {
										spells_a_retire.Add (spo);
									}
								}
								else if (spo.spell_modele.GetType ().Equals (typeof(Spell_monture))) {
									if (spo.spell != vesselInTranslation)
									{
										spells_a_retire.Add (spo);
									}
								}
							}
						}

					}
					else {
						spells_a_retire.Add (spo);
					}
				}
			}
		} else {
			// When another player leaves, their records stay if they share the translating vessel
			// with the local player as pilot or passenger.
			foreach (SpellOwner spo in liste_spells_owners) {
				if (spo.player_ID == idplayer) {
					if (spo.spell == null) {
						spells_a_retire.Add(spo);
					}
					else {

						VesselController vesselController = GameObject.FindGameObjectWithTag ("ntwkCtrl").GetComponent<VesselController> ();
						bool same_vessel_remote_player = vesselController.is_local_player_passenger_of_vesselInTranslation () && vesselController.is_remote_passenger_of_vesselInTranslation (spo.player_ID);
						bool remote_player_in_local_player_vessel = (vesselController.is_local_player_pilot_of_vesselInTranslation () && vesselController.is_remote_passenger_of_vesselInTranslation (spo.player_ID));
						bool local_player_in_remote_player_vessel = vesselController.is_remote_pilot_of_vesselInTranslation (spo.player_ID) && vesselController.is_local_player_passenger_of_vesselInTranslation ();

						if (same_vessel_remote_player || remote_player_in_local_player_vessel || local_player_in_remote_player_vessel) {
							continue;
						}

						GameObject remote_player = GameObject.Find ("remote_" + spo.player_ID);

						// Here child effects are removed, the reverse of the local-player case.
						// Mounts are removed only if nested with the "remote_<id>" avatar in
						// either direction, and any other kind is always removed.
						if (spo.spell_modele.GetType ().Equals (typeof(Spell_classique))) {
							Spell_classique spell_class = (Spell_classique)spo.spell_modele;
							if (spell_class.spell_enfant) {
								spells_a_retire.Add (spo);
							}
						} else if (spo.spell_modele.GetType ().Equals (typeof(Spell_monture))) {
							if (remote_player != null) {
								if (spo.spell.transform.IsChildOf(remote_player.transform) || remote_player.transform.IsChildOf(spo.spell.transform)) {	
									spells_a_retire.Add (spo);
								}
							}
						} else {
							spells_a_retire.Add (spo);
						}
					}
				}
			}
		}

		foreach (SpellOwner spo in spells_a_retire) {
			liste_spells_owners.Remove (spo);
		}
	}

	/// <summary>
	/// Destroys the "remote_&lt;id&gt;" avatar first, then destroys each of the player's remaining
	/// spell objects and drops all of their records.
	/// </summary>
	public void desactiver_spells_players_disconnect (int id_player) {

		GameObject remote_player = GameObject.Find ("remote_" + id_player);

		if (remote_player != null) {
			SpellController.detruire_spell (remote_player);
		}

		List<SpellOwner> liste_spell_a_retire = new List<SpellOwner> ();

		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.player_ID == id_player) {
				if (spo.spell != null) {
					SpellController.detruire_spell (spo.spell);
				}
				liste_spell_a_retire.Add (spo);
			}
		}

		foreach (SpellOwner spo_aretire in liste_spell_a_retire) {
			liste_spells_owners.Remove (spo_aretire);
		}
	}

	/// <summary>
	/// Only the local player's record is considered.
	/// </summary>
	public string get_nom_spell_monture (GameObject vehicule) {
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.spell == vehicule && spo.player_ID == StaticSwitches.sfs_id) {
				return spo.nom_spell;
			}
		}
		return string.Empty;
	}

	public string get_nom_spellModele_monture (GameObject vehicule) {
		if (liste_spells_owners != null) {
			foreach (SpellOwner spo in liste_spells_owners) {
				if (spo.spell == vehicule && spo.spell_modele.GetType ().Equals (typeof(Spell_monture))) {
					return spo.spell_modele.nom;
				}
			}
		}
		return string.Empty;
	}

	public GameObject get_spellMonture_actif (int player_id, GameObject vehicule) {
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.spell == vehicule && spo.player_ID == player_id && spo.spell_modele.GetType().Equals(typeof(Spell_monture))) {
				return spo.spell;
			}
		}
		return null;
	}

	/// <summary>
	/// type_spell is resolved with Type.GetType and compared by exact type; a name that does not
	/// resolve gives null and matches nothing.
	/// </summary>
	public List<SpellOwner> get_liste_spells_type(int id_player, string type_spell) {
		List<SpellOwner> liste_spells_type = new List<SpellOwner> ();
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.player_ID == id_player && spo.spell_modele.GetType().Equals(Type.GetType(type_spell))) {
				liste_spells_type.Add (spo);
			}
		}
		return liste_spells_type;
	}

	/// <summary>
	/// Compares the template by reference.
	/// </summary>
	public bool contient_spell(GlobalSpell spell, int player_id) {
		foreach (SpellOwner spo in liste_spells_owners) {
			if (spo.spell_modele == spell && spo.player_ID == player_id) {
				return true;
			}
		}
		return false;
	}
}
