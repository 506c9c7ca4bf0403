using UnityEngine;

/// <summary>
/// Camera that follows its target from behind, targetHeight above it.
/// </summary>
public class WowCamera_003 : MonoBehaviour {
	public Transform target;
	public float targetHeight = 1.7f;
	public float distance = 5.0f;

	void LateUpdate () {
		if (target != null) {
			transform.position = target.position + Vector3.up * targetHeight - target.forward * distance;
			transform.rotation = target.rotation;
		}
	}
}
