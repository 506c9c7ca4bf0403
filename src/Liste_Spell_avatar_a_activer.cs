/*
 * Inspector-serialized list of the spells carried by the avatar itself.
 */
using System.Collections.Generic;

[System.Serializable]
public class Liste_Spell_avatar_a_activer {
	public Spell_avatar_a_activer[] liste_spells_avatar_a_activer = new Spell_avatar_a_activer[0];

	/// <summary>
	/// Names come back in array order; an empty array gives an empty list.
	/// </summary>
	public List<string> get_noms_liste_spells_avatar_a_activer () {
		List<string> list_noms = new List<string> ();
		foreach (Spell_avatar_a_activer elem in liste_spells_avatar_a_activer) {
			list_noms.Add (elem.nom);
		}
		return list_noms;
	}
}
