/// <summary>
/// Inspector-serialized list of the scene's global spell groups.
/// </summary>
[System.Serializable]
public class Liste_GroupSpells {
	public GlobalSpellGroup[] liste_groupspells = new GlobalSpellGroup[0];
}
