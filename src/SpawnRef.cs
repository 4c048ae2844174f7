using UnityEngine;

public class SpawnRef : MonoBehaviour {
	public GameObject prefab;
	public bool didSpawn;

	/// <summary>
	/// Spawns the prefab at this object's position and rotation under container, once until
	/// LevelManager.ExitLevel clears didSpawn.
	/// </summary>
	public void SpawnIn(GameObject container) {
		if (didSpawn) {
			return;
		}

		GameObject spawned = Instantiate (prefab);
		spawned.transform.position = transform.position;
		spawned.transform.rotation = transform.rotation;
		spawned.transform.parent = container.transform;
		didSpawn = true;
	}
}
