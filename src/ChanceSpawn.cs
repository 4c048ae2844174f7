/*
 * On Start, with chanceOfSpawning percent probability, instantiates one random prefab from
 * possibleSpawns, optionally copying this pose and parenting it under container, then may destroy
 * this placeholder.
 */
using UnityEngine;

public class ChanceSpawn : MonoBehaviour 
{

	public GameObject[] possibleSpawns;
	public GameObject container;
	public float chanceOfSpawning = 100;
	public bool autoAlign = true;

	public bool destroyThisAfterwards = true;

	void Start () 
	{

		if(Random.Range(0f,100f) < chanceOfSpawning)
		{

			// Integer Random.Range excludes the upper bound, so every entry can be picked.
			int index = Random.Range(0,possibleSpawns.Length);
			GameObject child = Instantiate(possibleSpawns[index]);

			if(autoAlign)
			{
				child.transform.position = transform.position;
				child.transform.rotation = transform.rotation;
			}

			if(container != null)
				child.transform.parent = container.transform;

		}

		if(destroyThisAfterwards)
		{
			// Destroying the container would also destroy the spawned child, so that case only
			// logs a warning.
			if(container != gameObject)
				Destroy(gameObject);
			else
				Debug.LogWarningFormat("Warning: You asked me to destroy myself, but I am the container for what I have spawned. I have decided to live instead. (I am \"{0}\")", gameObject.name);
		}
	}

}
