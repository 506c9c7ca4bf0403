/*
 * Remembers, per mount template, a saved spawn pose and the scene it belongs to, and respawns
 * those mounts for the local player when that scene is entered.
 */
using System.Collections.Generic;
using System;
using UnityEngine;

public class Position_spellMonture_scene {
	public Spell_monture spell;
	public Position_spell pos_spell;
	public string nom_scene;

	public Position_spellMonture_scene(Spell_monture spell, Position_spell pos_spell, string nom_scene) {
		this.spell = spell;
		this.pos_spell = pos_spell;
		this.nom_scene = nom_scene;
	}
}

public class Liste_Position_spell_scene {
	private List<Position_spellMonture_scene> liste_positions_spells_scenes = new List<Position_spellMonture_scene> ();

	public Liste_Position_spell_scene () {
	}

	/// <summary>
	/// Holds at most one entry per mount instance (by reference); a second call replaces the pose
	/// and scene instead of adding a duplicate.
	/// </summary>
	public void ajouter_ou_modifier (Spell_monture spell, Position_spell pos_spell, string nom_scene) {
		foreach (Position_spellMonture_scene spell_scene in liste_positions_spells_scenes) {
			if (spell_scene.spell == spell) {
				spell_scene.pos_spell = pos_spell;
				spell_scene.nom_scene = nom_scene;
				return;
			}
		}

		Position_spellMonture_scene new_spell_scene = new Position_spellMonture_scene(spell, pos_spell, nom_scene);
		liste_positions_spells_scenes.Add (new_spell_scene);
	}

	/// <summary>
	/// Returns right after Remove, so the foreach never continues over the changed list.
	/// </summary>
	public void retirer (Spell_monture spell) {
		foreach (Position_spellMonture_scene spell_scene in liste_positions_spells_scenes) {
			if (spell_scene.spell == spell) {
				liste_positions_spells_scenes.Remove (spell_scene);
				return;
			}
		}
	}

	/// <summary>
	/// The local player's properties are rebuilt from StaticSwitches for each matching entry, and
	/// every spawn runs as a coroutine on the given SpellController.
	/// </summary>
	public void instancier_spells_scene (string scene, SpellController instance) {
		foreach (Position_spellMonture_scene spell_scene in liste_positions_spells_scenes) {
			if (spell_scene.nom_scene.Equals (scene)) {
				Spell_monture monture = spell_scene.spell;
				if (monture != null) {
					// instancier le spell
					Player_properties curr_player_prop = new Player_properties (instance.get_local_player ().transform.gameObject, StaticSwitches.sfs_id, StaticSwitches.avatarName, StaticSwitches.levelCode, StaticSwitches.avatarGenre);
					// linked 0 and particles off; audioOn keeps its default of false, so the
					// respawned mount's AudioSource is disabled.
					Spell_properties spell_prop = new Spell_properties(spell_scene.pos_spell, 0, false);
					instance.StartCoroutine (monture.activer_spell (curr_player_prop, spell_prop));
				}
			}
		}
	}
}
