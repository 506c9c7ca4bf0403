/*
 * Checks the rules the online spell jobs rest on, directly on the list classes: how global spells
 * are numbered, how a prefab is picked by level code and genre, how owners are looked up and
 * dropped, and how mount and vessel poses are stored per scene. xUnit builds a new instance for
 * each test, so the constructor resets Host, loads a scene, makes the local player id 1 and clears
 * the ridden vehicle every time. The assembly attribute stops tests from running in parallel
 * across all classes, because these statics, like the fixed port, are shared.
 */
using System.Collections.Generic;
using UnityEngine;
using Xunit;

[assembly: CollectionBehavior (DisableTestParallelization = true)]

/// <summary>
/// The rules the spell jobs rest on: numbering, prefab choice, owner look-ups, stored poses.
/// </summary>
public class ReglesSpellsTests {

	public ReglesSpellsTests () {
		Host.Reset ();
		Host.LoadScene ();
		StaticSwitches.sfs_id = 1;
		VehiculeSeatController.vehicule_linked_to_player = null;
	}

	[Fact]
	public void Numbers_follow_insertion_and_are_not_reused_after_a_removal () {
		Liste_GlobalSpells liste = new Liste_GlobalSpells ();
		GlobalSpell a = new GlobalSpell (), b = new GlobalSpell (), c = new GlobalSpell ();
		liste.ajouter_spell (a);
		liste.ajouter_spell (b);
		liste.ajouter_spell (c);
		liste.supprimer_spell (b);
		// The numbers are insertion indexes 0, 1, 2 joined by ";". Removing b leaves the others
		// with their numbers, and an empty list gives an empty string.
		Assert.Equal ("0;2", liste.get_no_spells ());
		Assert.False (liste.Contains (b));
		Assert.Equal (string.Empty, new Liste_GlobalSpells ().get_no_spells ());
	}

	[Fact]
	public void Prefab_is_chosen_by_level_code_then_genre_with_fallbacks () {
		GameObject h = new GameObject ("H"), f = new GameObject ("F"), u = new GameObject ("U");
		Spell_classique s = new Spell_classique { spell_prefab = h, spell_prefab_femme = f, spell_prefab_unitor = u };
		// With 111111, the unitor prefab wins over the genre.
		Assert.Same (u, s.get_prefab_levelcode_et_genre ("111111", "F"));
		// With 000000, the genre decides: F gives the female prefab, M the default one.
		Assert.Same (f, s.get_prefab_levelcode_et_genre ("000000", "F"));
		Assert.Same (h, s.get_prefab_levelcode_et_genre ("000000", "M"));
		s.spell_prefab_unitor = null;
		// Once the unitor prefab is null, 111111 falls back to the genre prefab.
		Assert.Same (f, s.get_prefab_levelcode_et_genre ("111111", "F"));
		Assert.True (s.HasCode ("F"));
		// A mount with no prefabs set returns null.
		Assert.Null (new Spell_monture ().get_prefab_levelcode_et_genre ("111111", "F"));
	}

	[Fact]
	public void Spell_look_up_matches_a_substring_and_the_first_entry_wins () {
		Liste_SpellOwner owners = new Liste_SpellOwner ();
		GameObject grand = new GameObject ("AuraGrande"), aura = new GameObject ("Aura");
		owners.ajouter_spellowner (new SpellOwner ("Grande", grand, new Spell_classique (), 1));
		owners.ajouter_spellowner (new SpellOwner ("Aura", aura, new Spell_classique (), 1));
		// The search for "Aura" finds the object named AuraGrande because its name contains the
		// text and it was added first. Owner 2 has no entry, so that search returns null.
		Assert.Same (grand, owners.GetSpell ("Aura", 1));
		Assert.Null (owners.GetSpell ("Aura", 2));
		owners.retirerSpell (grand);
		Assert.Same (aura, owners.GetSpell ("Aura", 1));
	}

	[Fact]
	public void Local_exit_drops_loose_spells_and_other_mounts_but_keeps_the_ridden_one () {
		Liste_SpellOwner owners = new Liste_SpellOwner ();
		GameObject porte = new GameObject ("Aura"), libre = new GameObject ("Halo"), monture = new GameObject ("Horse"), autre = new GameObject ("Horse2");
		owners.ajouter_spellowner (new SpellOwner ("Aura", porte, new Spell_classique { spell_enfant = true }, 1));
		owners.ajouter_spellowner (new SpellOwner ("Halo", libre, new Spell_classique { spell_enfant = false }, 1));
		owners.ajouter_spellowner (new SpellOwner ("Horse", monture, new Spell_monture (), 1));
		owners.ajouter_spellowner (new SpellOwner ("Horse2", autre, new Spell_monture (), 1));
		owners.ajouter_spellowner (new SpellOwner ("Remote", new GameObject ("R"), new Spell_classique (), 2));
		VehiculeSeatController.vehicule_linked_to_player = monture;
		// Owner 1 leaves: Halo, which is not a child spell, and the Horse2 mount, which is not
		// ridden, are dropped. Owner 2's entry is untouched.
		owners.retirer_spells_player_exitroom (1);
		List<string> restants = owners.liste_spells_owners.ConvertAll (spo => spo.nom_spell);
		// Riding a mount (no vessel in translation), remote players' spells stay.
		Assert.Equal (new List<string> { "Aura", "Horse", "Remote" }, restants);
	}

	[Fact]
	public void A_mount_has_at_most_one_stored_pose_the_last_one () {
		Demarrage.Demarrer (new string[0]);
		SpellController sc = GameObject.Find ("NetworkController").GetComponent<SpellController> ();
		Spell_monture cheval = sc.liste_spells_montures.get_Spell_monture ("Horse");
		sc.liste_position_spell_scene.ajouter_ou_modifier (cheval, new Position_spell (Vector3.zero, Quaternion.identity), "plaza");
		// The second pose for the same mount replaces the first, scene included, so plaza gets no
		// horse and forest gets one at (1, 1, 1).
		sc.liste_position_spell_scene.ajouter_ou_modifier (cheval, new Position_spell (Vector3.one, Quaternion.identity), "forest");
		sc.instancier_spellMontures_scene ("plaza");
		Assert.Null (GameObject.Find ("Horse"));
		sc.instancier_spellMontures_scene ("forest");
		Assert.Equal (Vector3.one, GameObject.Find ("Horse").transform.position);
		// Once its pose is removed, the mount is no longer brought back in forest.
		sc.liste_position_spell_scene.retirer (cheval);
		Object.DestroyImmediate (GameObject.Find ("Horse"));
		sc.instancier_spellMontures_scene ("forest");
		Assert.Null (GameObject.Find ("Horse"));
	}

	[Fact]
	public void A_vessel_pose_is_updated_in_place_and_keeps_its_first_scene () {
		Liste_Positions_Vessels_scenes vaisseaux = new Liste_Positions_Vessels_scenes (null);
		vaisseaux.ajouter_ou_MAJPosVessel ("GreatShuttle", Vector3.zero, Quaternion.identity, "plaza");
		vaisseaux.ajouter_ou_MAJPosVessel ("GreatShuttle", Vector3.one, Quaternion.identity, "forest");
		// The entry keeps its first scene: nothing is restored in "forest".
		vaisseaux.instancier_vessels_scene ("forest", null);
		GameObject navette = new GameObject ("GreatShuttle");
		// With position_flyship_at_start set, restoring plaza moves this vessel to the updated
		// pose (1, 1, 1).
		navette.AddComponent<VesselControllerScript> ().position_flyship_at_start = true;
		vaisseaux.instancier_vessels_scene ("plaza", null);
		Assert.Equal (Vector3.one, navette.transform.position);
	}
}
