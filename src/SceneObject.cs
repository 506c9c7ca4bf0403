/// <summary>
/// A scene of the game: its Unity name, the name shown in the menus and its interface options.
/// </summary>
[System.Serializable]
public class SceneObject {
	public string nom_scene_UNITY;
	public string nom_scene_AFFICHEENGAME;
	public SceneInterfaceProperties options_scene;
}
