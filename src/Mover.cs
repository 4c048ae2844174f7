/*
 * Moves the object every frame by a world-space velocity plus a velocity along its own axes, both
 * scaled by frame time.
 */
using UnityEngine;

public class Mover : MonoBehaviour {
	public Vector3 globalVelocity = Vector3.zero;
	public Vector3 relativeVelocity = Vector3.zero;

	// Use this for initialization
	void Start () {
	
	}

	void Update() {
		Transform myTransform = transform;
		float dt = Time.deltaTime;

		myTransform.position += globalVelocity * dt;
		myTransform.Translate (relativeVelocity * dt);
	}
}
