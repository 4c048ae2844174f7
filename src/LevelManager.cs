using UnityEngine;

public class LevelManager : MonoBehaviour {
	public static LevelManager instance;

	public string[] levels;
	public string levelSetId = "levels-to-play";

	public int currentLevelNum;
	public Level currentLevel;
	public string currentLevelName;

	public delegate void LevelLoadResponse();
	public LevelLoadResponse levelStartLoadListener;

	// Use this for initialization
	void Awake () {
		//check if there's an overlapping level manager
		if (instance) {
			// Only the first manager survives; a later copy destroys its whole GameObject and
			// returns before DontDestroyOnLoad.
			Destroy (this.gameObject);
			return;

		}
		//if not, set this as the current level manager
		else {
			instance = this;
		}

		DontDestroyOnLoad (this.gameObject);
	}

	void Start() {
		//based on our provided levelSetId, load levels from the StringSet
		if (levelSetId.Length > 0) {
			ComposedStringSet[] sets = GetComponents<ComposedStringSet> ();

			foreach (ComposedStringSet css in sets) {
				if (css.uuid == levelSetId) {
					// Composed on demand so the strings are filled before being copied.
					if (!css.composed) {
						css.Compose ();
					}

					levels = (string [])css.strings.Clone ();
					break;
				}
			}
		}
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public bool HasNextLevel() {
		// With 3 levels, level 1 has a next level and level 2 does not.
		return currentLevelNum + 1 < levels.Length;
	}

	public void EnterNextLevel() {
		EnterLevel (currentLevelNum + 1);
	}

	public void EnterLevel(int levelNum) {
		// Level.Start sets Level.current; that is the level being left.
		currentLevel = Level.current;
		if (currentLevel != null) {
			ExitLevel (currentLevel);
		}

		currentLevelNum = levelNum;
		// levelNum must be a valid index into levels; the name is the scene loaded below.
		currentLevelName = levels [levelNum];

		// Listeners run before the scene load is requested.
		if (levelStartLoadListener != null) {
			levelStartLoadListener ();
		}

		UnityEngine.SceneManagement.SceneManager.LoadScene (currentLevelName);
	}

	public void ExitLevel(Level level) {
		//destroy all children spawns
		Transform sc = level.spawnContainer.transform;
		foreach (Transform child in sc) {
			GameObject.Destroy (child.gameObject);
		}

		//flag all source spawns as prepared for respawn
		foreach (SpawnRef sr in level.spawns) {
			sr.didSpawn = false;
		}

		//deactivate level object
		level.gameObject.SetActive (false);
	}
}
