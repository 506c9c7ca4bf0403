using UnityEngine;

/// <summary>
/// Profile picture of an avatar; display says whether profiles are shown with the interface.
/// </summary>
public class Profil_avatar : MonoBehaviour {
	public static bool display = true;
	public Sprite image_profil;
	public bool profil_downloade;
}
