/*
 * Sets up a level when it starts. It makes a container for spawned objects under the level if none
 * is assigned, then optionally pushes the level's ambient light and camera background colors into
 * the scene. It spawns each entry of spawns into the container, and only then stores itself in
 * Level.current, which LevelManager reads to find the level it is leaving.
 */
using UnityEngine;

public class Level : MonoBehaviour {
	public static Level current;
	public Color backgroundFillColor;
	public Color ambientLightColor;
	public bool applyLevelColors = true;
	public bool applyLevelSpawns = true;

	public bool isPrefab;

	public SpawnRef[] spawns;
	public SpawnRef playerSpawn;
	public int initialScore;
	public int targetScore;

	public GameObject spawnContainer;


	// Use this for initialization
	void Start () {
		if (spawnContainer == null) {
			spawnContainer = new GameObject ();
			spawnContainer.transform.parent = this.transform;
		}

		if (isPrefab) {
			this.gameObject.SetActive (true);
		}

		if (applyLevelColors) {
			ApplyColors ();
		}

		if (applyLevelSpawns) {
			foreach (SpawnRef s in spawns) {
				s.SpawnIn (spawnContainer);
			}

		}

		current = this;
	}

	// Update is called once per frame
	void Update () {
	
	}

	public void ApplyColors() {
		RenderSettings.ambientLight = ambientLightColor;
		Camera.main.backgroundColor = backgroundFillColor;
	}

	/// <summary>
	/// The reverse of ApplyColors: captures the scene's present colors into this level.
	/// </summary>
	public void CopyFromCurrentColors() {
		ambientLightColor = RenderSettings.ambientLight;
		backgroundFillColor = Camera.main.backgroundColor;
	}
}
