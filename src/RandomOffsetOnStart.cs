/*
 * Moves the object once at start by a random amount on each axis, drawn between that axis's min
 * and max.
 */
using UnityEngine;

public class RandomOffsetOnStart : MonoBehaviour {
	public float xMin;
	public float xMax;
	public float yMin;
	public float yMax;
	public float zMin;
	public float zMax;

	void Start () {
		Vector3 pos = transform.position;
		transform.position = new Vector3 (Random.Range (xMin, xMax) + pos.x, Random.Range (yMin, yMax) + pos.y, Random.Range (zMin, zMax) + pos.z);
	}

	void Update () {
	
	}
}
