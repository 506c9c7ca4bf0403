/// <summary>
/// What a scene allows in the menus, its cloakrooms (none listed: all), and how it is reached.
/// </summary>
[System.Serializable]
public class SceneInterfaceProperties {
	public bool Menu_SceneTeleport_actif;
	public bool Menu_Centralize_actif;
	public bool Menu_Anims_actif;
	public bool Menu_Effects_actif;
	public bool Menu_OBE_actif;
	public bool Menu_SpellsClassiques_actif;
	public bool Menu_SpellsAvatarAActiver_actif;
	public bool Menu_Spells_Perso_actif;
	public bool Menu_Mounts_actif;
	public bool Menu_Vestiaire_actif;
	public string[] liste_noms_vestiaires = new string[0];
	public bool mot_de_passe;
	public bool inclure_dans_menu_scenes;
	public bool est_un_loft;
}
