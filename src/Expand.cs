/*
 * Grows target's local scale each frame by rate per second.
 */
using UnityEngine;

public class Expand : MonoBehaviour 
{


	public Transform target;
	public Vector3 rate = Vector3.one;
	void Start () 
	{
	
	}
	
	void Update () 
	{
		target.localScale += rate * Time.deltaTime;
	}

}
