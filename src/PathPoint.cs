using UnityEngine;

public class PathPoint : MonoBehaviour {
	public float waitDuration;
	public bool matchRotation;
	public float stopDistance;

	public bool stopHere = true;
	public float rateModifier = 1;

	public Vector3 getPos() {
		return gameObject.transform.position;
	}

	// Use this for initialization
	void Start () {
	
	}

	// Update is called once per frame
	void Update () {
	
	}

	/// <summary>
	/// A half-unit green cube marks this point in the Scene view.
	/// </summary>
	void OnDrawGizmos() {
		Gizmos.color = Color.green;
		Gizmos.DrawCube (transform.position, Vector3.one * 0.5f);
	}
}
