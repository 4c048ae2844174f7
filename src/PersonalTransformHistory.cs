/*
 * Keeps a list of transform snapshots of this object in world or local coordinates. When
 * recordStart is set, the start pose is at index 0, which is the entry OverlapToResetTransform
 * restores.
 */
using UnityEngine;
using System.Collections.Generic;

public class PersonalTransformHistory : MonoBehaviour {
	
	private List<TransformSnapshot> history = new List<TransformSnapshot>();

	public bool recordAsLocalCoordinates;

	public bool recordStart = true;
	public bool resetOnDisable;

	private Transform myTransform;

	// Use this for initialization
	void Start () {
		myTransform = transform;
		if (recordStart) {
			StoreCurrentTransform ();
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void StoreCurrentTransform() {
		history.Add (new TransformSnapshot (myTransform, recordAsLocalCoordinates));
	}

	public void RestoreTransformAtIndex(int index) {
		history [index].ApplyTo (myTransform);
	}

	public void RestoreTransformToStart() {
		RestoreTransformAtIndex (0);
	}

	public void ResetTransformAndHistory() {
		RestoreTransformAtIndex (0);
		ClearHistory ();
	}

	public void ClearHistory() {
		history.Clear ();
	}

	/// <summary>
	/// When resetOnDisable is set, returns to the first snapshot and trims the history down to just
	/// that snapshot.
	/// </summary>
	public void OnDisable() {
		if (resetOnDisable && history.Count > 0) {
			TransformSnapshot s = history [0];
			ResetTransformAndHistory ();
			history.Add (s);
		}
	}
}
