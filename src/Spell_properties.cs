/*
 * Options for activating a spell: a fixed pose, a link flag, and audio and particle switches;
 * audioOn stays false unless set, and particulesOn defaults to true.
 */
using UnityEngine;

public class Spell_properties {
	public Position_spell pos_spell;
	/// <summary>
	/// activer_spell of a mount reads 1 as snapping the mount to a remote player and seating them.
	/// </summary>
	public int linked;
	public bool audioOn;
	public bool particulesOn = true;

	public Spell_properties () {

	}

	public Spell_properties (Position_spell pos_spell, bool particulesOn) {
		this.pos_spell = pos_spell;
		this.particulesOn = particulesOn;
	}

	public Spell_properties (Position_spell pos_spell, int linked, bool particulesOn) {
		this.pos_spell = pos_spell;
		this.linked = linked;
		this.particulesOn = particulesOn;
	}
}
