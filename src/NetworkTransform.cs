using UnityEngine;

/// <summary>
/// A pose as it travels over the network.
/// </summary>
public class NetworkTransform {
	public Vector3 position;
	public Quaternion rotation;
}
