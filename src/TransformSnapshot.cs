using UnityEngine;

/// <summary>
/// A transform's position and rotation at one moment, in world or local coordinates.
/// </summary>
public class TransformSnapshot {
	public Vector3 position;
	public Quaternion rotation;

	private bool local;

	public TransformSnapshot(Transform t, bool local) {
		this.local = local;
		position = local ? t.localPosition : t.position;
		rotation = local ? t.localRotation : t.rotation;
	}

	public void ApplyTo(Transform t) {
		if (local) {
			t.localPosition = position;
			t.localRotation = rotation;
		} else {
			t.position = position;
			t.rotation = rotation;
		}
	}
}
