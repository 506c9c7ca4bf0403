/*
 * Each time it is enabled, it shows the options panel and hides the profile panel;
 * ouvrir_panel_profile swaps the two.
 */
using UnityEngine;

public class OptionsAndroidController : MonoBehaviour {

	public GameObject panel_profile;
	public GameObject panel_options;

	void OnEnable () {
		panel_profile.SetActive (false);
		panel_options.SetActive (true);
	}

	public void ouvrir_panel_profile() {
		panel_options.SetActive (false);
		panel_profile.SetActive (true);
	}
}
