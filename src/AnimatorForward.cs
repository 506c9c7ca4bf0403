using UnityEngine;

/// <summary>
/// A component of the avatar with no behaviour of its own: seats only switch it off while the
/// avatar sits and on again when it stands up.
/// </summary>
public class AnimatorForward : MonoBehaviour {
}
