/*
 * Replaces this object's mesh triangles every refreshInterval seconds with index entries picked
 * out of the mesh's original triangle list. The random starting timer staggers the refreshes
 * between objects.
 */
using System.Collections.Generic;
using UnityEngine;

public class RandomTriangles : MonoBehaviour {
	private MeshFilter meshFilter;
	private Mesh mesh;

	private List<Vector2> initialUVs = new List<Vector2>();

	private int[] initialTriangles;

	private int lastPos;

	public float refreshInterval = 0.3f;
	private float timeSinceRefresh;

	public int minNumTriangles = 20;
	public int maxNumTriangles = 100;

	public int minStepSize = 1;
	public int maxStepSize = 12;

	public int minStepFromLast = 1;
	public int maxStepFromLast = 4;
		
	void Start () {
		meshFilter = gameObject.GetComponent<MeshFilter> ();
		mesh = meshFilter.mesh;
		mesh.GetUVs (0, initialUVs);
		initialTriangles = mesh.triangles;

		timeSinceRefresh = Random.Range (0, refreshInterval);
		lastPos = Random.Range (0, initialTriangles.Length);
	}

	void Update () {
		timeSinceRefresh += Time.deltaTime;
		if (timeSinceRefresh >= refreshInterval) {
			timeSinceRefresh = 0;
			setRandomTriangles ();
		}
	}

	public void setRandomTriangles() {
		// Integer Random.Range excludes its max, so with the defaults this gives 20 to 99
		// triangles, times three index entries.
		int numEntries = Random.Range (minNumTriangles, maxNumTriangles) * 3;

		int[] newTriangles = new int[numEntries];
		lastPos += Random.Range (minStepFromLast, maxStepFromLast);
		int currPos = lastPos;

		for (int i = 0; i < numEntries; i++) {
			currPos += Random.Range (minStepSize, maxStepSize);
			// Steps wrap around the original index list: at length 30, position 28 plus a step of
			// 5 becomes 3. Entries are taken one at a time, so new triangles can mix vertices from
			// different original triangles.
			currPos %= initialTriangles.Length;

			newTriangles [i] = initialTriangles [currPos];
		}

		mesh.triangles = newTriangles;
	}
}
