/// <summary>
/// Inspector-serialized list of the avatar's personal spells.
/// </summary>
[System.Serializable]
public class Liste_Spell_perso_avatar {
	public Spell_perso_avatar[] liste_spells_perso = new Spell_perso_avatar[0];
}
