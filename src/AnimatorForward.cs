using UnityEngine;

/// <summary>
/// Forwards the avatar's walk animation; seats switch it off while the avatar sits.
/// </summary>
public class AnimatorForward : MonoBehaviour {
}
