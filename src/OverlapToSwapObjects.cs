/*
 * Trades places between objectA and objectB when one of them starts touching this object. The
 * other object takes the toucher's position and rotation. Then either the toucher moves to where
 * the other was or, with replaceWithObject, the other is switched on and the toucher off. Only
 * objectA starts this unless bidirectional is set.
 */
using UnityEngine;
using System.Collections.Generic;

public class OverlapToSwapObjects : MonoBehaviour {
	public GameObject objectA;
	public GameObject objectB;

	public bool replaceWithObject;
	public bool attemptCameraAlign;

	[Tooltip("If the swap is bidirectional, swap can be B->A. Otherwise, only A->B will occur.")]
	public bool bidirectional = true;

	private List<GameObject> recentlySwappedObjects = new List<GameObject>();

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	void OnTriggerEnter(Collider col) {
		HandleOverlapStart (col.gameObject);
	}

	void OnTriggerEnter2D(Collider2D col) {
		HandleOverlapStart (col.gameObject);
	}

	void OnCollisionEnter(Collision col) {
		HandleOverlapStart (col.gameObject);
	}

	void OnCollisionEnter2D(Collision2D col) {
		HandleOverlapStart (col.gameObject);
	}

	void OnTriggerExit(Collider col) {
		HandleOverlapEnd (col.gameObject);
	}

	void OnTriggerExit2D(Collider2D col) {
		HandleOverlapEnd (col.gameObject);
	}

	void OnCollisionExit(Collision col) {
		HandleOverlapEnd (col.gameObject);
	}

	void OnCollisionExit2D(Collision2D col) {
		HandleOverlapEnd (col.gameObject);
	}


	void HandleOverlapStart(GameObject inputObj) {
		GameObject other = null;
		if (inputObj == objectA) {
			other = objectB;
		} else if (bidirectional && inputObj == objectB) {
			other = objectA;
		}
		// An object swapped in stays until its overlap ends, so the swap is not undone next frame.
		if (other != null && !recentlySwappedObjects.Contains (inputObj)) {
			Transform inputT = inputObj.transform;
			Transform otherT = other.transform;

			// Both poses are captured before either transform moves, because the input object is
			// placed at the other's earlier pose below.
			TransformSnapshot inputS = new TransformSnapshot (inputT, false);
			TransformSnapshot otherS = new TransformSnapshot (otherT, false);

			otherT.position = inputS.position;
			otherT.rotation = inputS.rotation;

			if (attemptCameraAlign) {
				Camera inputCam = inputObj.GetComponentInChildren<Camera> ();
				Camera otherCam = other.GetComponentInChildren<Camera> ();

				if (inputCam != null && otherCam != null) {
					Vector3 newRot = inputCam.transform.rotation.eulerAngles;
					Vector3 oldRot = otherCam.transform.rotation.eulerAngles;
					// Copies only the pitch (Euler x) of the toucher's camera and keeps the other
					// camera's yaw and roll.
					otherCam.transform.rotation = Quaternion.Euler (newRot.x, oldRot.y, oldRot.z);
				}
			}

			if (replaceWithObject) {
				other.SetActive (true);
				inputObj.SetActive (false);
			} else {
				inputT.position = otherS.position;
				inputT.rotation = otherS.rotation;
			}

			// Marks the object just placed here; the mark is dropped when that object's own
			// overlap ends.
			recentlySwappedObjects.Add (other);
		}
	}

	void HandleOverlapEnd(GameObject obj) {
		if (recentlySwappedObjects.Contains (obj)) {
			recentlySwappedObjects.Remove (obj);
		}
	}
}
