using System.Collections;
using UnityEngine;

/// <summary>
/// A spell that is part of the avatar (ex : wings): its child object nom_GO_avatar is switched on
/// and off. Its code is the name of that object.
/// </summary>
[System.Serializable]
public class Spell_avatar_a_activer : GlobalSpell
{
	[Header("Nom de l´objet a activer dans l´avatar")]
	public string nom_GO_avatar;

	public Spell_avatar_a_activer () {}

	public override bool HasCode (string code) {
		return nom_GO_avatar.Equals (code);
	}

	public override string getCode (Player_properties player_prop) {
		return nom_GO_avatar;
	}

	public override IEnumerator activer_spell (Player_properties player_prop, Spell_properties spell_prop) {
		GameObject GO_avatar = Tools_modele.FindInChildren (player_prop.player_GO, nom_GO_avatar);
		if (GO_avatar != null) {
			GO_avatar.SetActive (true);
			SpellController.liste_spells_owners.ajouter_spellowner (new SpellOwner (this.nom, GO_avatar, this, player_prop.player_ID));
		}
		yield break;
	}

	public override void desactiver_spell (Player_properties player_prop, Spell_properties spell_prop) {
		GameObject GO_avatar = SpellController.liste_spells_owners.GetSpell (nom_GO_avatar, player_prop.player_ID);
		if (GO_avatar != null) {
			GO_avatar.SetActive (false);
			SpellController.liste_spells_owners.retirerSpell (GO_avatar);
		}
	}
}
