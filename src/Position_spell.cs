/*
 * Holds a world position and rotation pair where a spell should appear.
 */
using UnityEngine;

public class Position_spell {
	public Vector3 position;
	public Quaternion rotation;

	public Position_spell(Vector3 pos, Quaternion rot) {
		position = pos;
		rotation = rot;
	}
}
