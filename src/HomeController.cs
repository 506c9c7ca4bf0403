using UnityEngine;

/// <summary>
/// Takes the local player back to its home point.
/// </summary>
public class HomeController : MonoBehaviour {
	public Transform point_home;

	public void launch_home () {
		GameObject player = GameObject.Find ("LocalPlayer");
		player.transform.position = point_home.position;
		player.transform.rotation = point_home.rotation;
	}
}
