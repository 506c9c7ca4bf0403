// The host's part: the Android interface of the scene (picked on an Android device).
using UnityEngine;
using UnityEngine.UI;

public static partial class ConstructeurScene {

	static void Construire_interface_Android (GameObject canvas, GlobalInterfaceController gic, GameObject player, GameObject camera, GameObject ntwk) {
		GameObject android = Objet ("Panel_interface_Android", canvas);
		gic.Panel_interface_Android = android;
	}
}
