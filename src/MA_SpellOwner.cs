using UnityEngine;

/// <summary>
/// Owner of a spawned spell. A spell standing on its own in the scene (not carried by a player)
/// is listed to be destroyed when another scene is loaded.
/// </summary>
public class MA_SpellOwner : MonoBehaviour {
	public int ownerCode;
	public string ownerName;

	void Start () {
		if (transform.parent == null) {
			DontDestroyOnLoadManager.add_to_list__objects_to_destroy (gameObject);
		}
	}
}
