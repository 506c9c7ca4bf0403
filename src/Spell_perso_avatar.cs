/// <summary>
/// A personal effect of the avatar, spawned from its prefab as a classic spell is.
/// </summary>
[System.Serializable]
public class Spell_perso_avatar : Spell_classique
{
	public Spell_perso_avatar () {}
}
