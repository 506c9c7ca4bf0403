using UnityEngine;

/// <summary>
/// Whether the Android menu and joystick are open.
/// </summary>
public class InterfaceGlobalController : MonoBehaviour {
	public bool menu_on;
	public bool joystick_on;

	public void set_menu_on (bool on) {
		menu_on = on;
	}

	public void set_joystick_on (bool on) {
		joystick_on = on;
	}
}
