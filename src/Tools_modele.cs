using System;
using UnityEngine;

/// <summary>
/// Searches through a model's hierarchy, inactive objects included; the object itself is never a
/// match.
/// </summary>
public static class Tools_modele {

	/// <summary>
	/// The nearest parent whose tag is one of tags, or null.
	/// </summary>
	public static GameObject findInParents_ContainInTags(GameObject go, string[] tags) {
		Transform parent = go.transform.parent;
		while (parent != null) {
			if (tags.Contains (parent.gameObject.tag)) {
				return parent.gameObject;
			}
			parent = parent.parent;
		}
		return null;
	}

	public static GameObject findInChilds_ContainInTags(GameObject go, string[] tags) {
		return chercher_enfant (go, enfant => tags.Contains (enfant.tag));
	}

	public static GameObject FindInChildren(GameObject go, string name) {
		return chercher_enfant (go, enfant => enfant.name.Equals (name));
	}

	public static GameObject FindInChildrenwithTag(GameObject go, string tag) {
		return chercher_enfant (go, enfant => enfant.tag.Equals (tag));
	}

	/// <summary>
	/// The first child, depth first, that matches, or null.
	/// </summary>
	static GameObject chercher_enfant(GameObject go, Func<GameObject, bool> critere) {
		foreach (Transform child in go.transform) {
			if (critere (child.gameObject)) {
				return child.gameObject;
			}
			GameObject trouve = chercher_enfant (child.gameObject, critere);
			if (trouve != null) {
				return trouve;
			}
		}
		return null;
	}
}
