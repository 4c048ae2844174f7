/*
 * Keeps this object alive through scene loads by marking it in Awake.
 */
using UnityEngine;

public class PersistAfterLevelUnload : MonoBehaviour {

	void Awake() {
		DontDestroyOnLoad (this.gameObject);
	}
}
