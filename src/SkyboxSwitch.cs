using UnityEngine;

/// <summary>
/// The time of day shown by the sky; next_time goes on to the next one.
/// </summary>
public class SkyboxSwitch : MonoBehaviour {
	public string[] moments = new string[] { "Morning", "Day", "Evening", "Night" };
	public int moment_courant;

	public void next_time () {
		moment_courant = (moment_courant + 1) % moments.Length;
		Debug.Log ("Time of day : " + moments [moment_courant]);
	}
}
