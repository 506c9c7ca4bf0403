using UnityEngine;
using Sfs2X;
using Sfs2X.Core;
using Sfs2X.Entities.Data;
using Sfs2X.Requests;

/// <summary>
/// Switches the global spell groups of the scene, from the panel or, while the spell keys are on,
/// from each group's key. Online the server switches them for everyone.
/// </summary>
public class ItemsSpellsController : MonoBehaviour {
	public static bool spells__actifs = false;
	public Liste_GroupSpells liste_groupspells_items = new Liste_GroupSpells ();
	SmartFox smartFox;

	void Awake () {
		if (SFS2X_Connection.IsInitialized) {
			smartFox = SFS2X_Connection.Connection;
			smartFox.AddEventListener (SFSEvent.EXTENSION_RESPONSE, OnExtensionResponse);
		}
	}

	void Update () {
		if (spells__actifs) {
			foreach (GlobalSpellGroup g in liste_groupspells_items.liste_groupspells) {
				if (g.touche != KeyCode.None && Input.GetKeyDown (g.touche)) {
					activer_spell (g.nom);
				}
			}
		}
	}

	public void activer_spell (string nom) {
		if (StaticSwitches.mode_monoplayer) {
			basculer_groupe (nom);
		} else {
			ISFSObject data = new SFSObject ();
			data.PutUtfString ("cmd", "GlSp");
			data.PutUtfString ("nom", nom);
			smartFox.Send (new ExtensionRequest ("GlSp", data));
		}
	}

	void basculer_groupe (string nom) {
		foreach (GlobalSpellGroup g in liste_groupspells_items.liste_groupspells) {
			if (g.nom.Equals (nom)) {
				g.basculer ();
			}
		}
	}

	void OnExtensionResponse (BaseEvent evt) {
		if (((string)evt.Params ["cmd"]).Equals ("GlSp")) {
			basculer_groupe (((ISFSObject)evt.Params ["params"]).GetUtfString ("nom"));
		}
	}
}
