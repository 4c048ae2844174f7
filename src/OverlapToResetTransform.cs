/*
 * Sends any object that starts touching this one, in 2D or 3D, by trigger or collision, back to
 * its first recorded transform through its PersonalTransformHistory. Objects without that
 * component are ignored, and specificObject, when set, limits this to that one object.
 */
using UnityEngine;

public class OverlapToResetTransform : MonoBehaviour {
	[Tooltip("This is optional. Leave null to act on all overlaps")]
	public GameObject specificObject;

	// Use this for initialization
	void Start () {
	
	}
	
	// Update is called once per frame
	void Update () {
	
	}


	void OnTriggerEnter(Collider col) {
		AttemptResetOf (col.gameObject);
	}

	void OnTriggerEnter2D(Collider2D col) {
		AttemptResetOf (col.gameObject);
	}

	void OnCollisionEnter(Collision col) {
		AttemptResetOf (col.gameObject);
	}

	void OnCollisionEnter2D(Collision2D col) {
		AttemptResetOf (col.gameObject);
	}

	void AttemptResetOf(GameObject obj) {
		if (specificObject == null || specificObject == obj) {
			PersonalTransformHistory pth = obj.GetComponent<PersonalTransformHistory> ();
			if (pth != null) {
				pth.RestoreTransformToStart ();
			}
		}
	}
}
