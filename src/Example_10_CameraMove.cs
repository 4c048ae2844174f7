using UnityEngine;

public class Example_10_CameraMove : MonoBehaviour {

	private Vector3 origPosition;

	// Use this for initialization
	void Start () {
		origPosition = transform.position;
	}
	
	// Update is called once per frame
	void Update () {
		// Backs off 0 to 10 units and returns every 10 real seconds.
		Vector3 newPosition = origPosition + transform.forward * (-1) * 
							  Mathf.PingPong(Time.realtimeSinceStartup, 5) * 2;
		transform.position = newPosition;
	}
}
