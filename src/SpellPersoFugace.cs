using UnityEngine;

/// <summary>
/// Marks a short-lived effect: its presence on the prefab tells the server the spell is fleeting.
/// </summary>
public class SpellPersoFugace : MonoBehaviour {
}
