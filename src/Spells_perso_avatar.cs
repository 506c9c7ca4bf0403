/// <summary>
/// Personal spells by avatar: the unitary list (level code "111111" or type A) and one list per
/// race (type B Blanche, C Jaune, D Noire, E Rouge) and genre.
/// </summary>
[System.Serializable]
public class Spells_perso_avatar {
	public Liste_Spell_perso_avatar ListeSpells_unitaryM = new Liste_Spell_perso_avatar ();
	public Liste_Spell_perso_avatar ListeSpells_RaceBlancheF = new Liste_Spell_perso_avatar ();
	public Liste_Spell_perso_avatar ListeSpells_RaceBlancheM = new Liste_Spell_perso_avatar ();
	public Liste_Spell_perso_avatar ListeSpells_RaceJauneF = new Liste_Spell_perso_avatar ();
	public Liste_Spell_perso_avatar ListeSpells_RaceJauneM = new Liste_Spell_perso_avatar ();
	public Liste_Spell_perso_avatar ListeSpells_RaceNoireF = new Liste_Spell_perso_avatar ();
	public Liste_Spell_perso_avatar ListeSpells_RaceNoireM = new Liste_Spell_perso_avatar ();
	public Liste_Spell_perso_avatar ListeSpells_RaceRougeF = new Liste_Spell_perso_avatar ();
	public Liste_Spell_perso_avatar ListeSpells_RaceRougeM = new Liste_Spell_perso_avatar ();

	/// <summary>
	/// An unknown type gets the Blanche list, as the profile picture falls back to it.
	/// </summary>
	public Liste_Spell_perso_avatar get_liste_spells_perso (string genre, string type, string levelCode) {
		if (levelCode.Equals ("111111") || type.Equals ("A")) {
			return ListeSpells_unitaryM;
		}
		bool femme = genre.Equals ("F");
		switch (type) {
		case "C":
			return femme ? ListeSpells_RaceJauneF : ListeSpells_RaceJauneM;
		case "D":
			return femme ? ListeSpells_RaceNoireF : ListeSpells_RaceNoireM;
		case "E":
			return femme ? ListeSpells_RaceRougeF : ListeSpells_RaceRougeM;
		default:
			return femme ? ListeSpells_RaceBlancheF : ListeSpells_RaceBlancheM;
		}
	}

	public string[] get_liste_noms_spells_perso_localplayer () {
		Liste_Spell_perso_avatar liste = get_liste_spells_perso (StaticSwitches.avatarGenre, StaticSwitches.avatarType, StaticSwitches.levelCode);
		string[] noms = new string[liste.liste_spells_perso.Length];
		for (int i = 0; i < noms.Length; i++) {
			noms [i] = liste.liste_spells_perso [i].nom;
		}
		return noms;
	}
}
