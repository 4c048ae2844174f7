/*
 * Fills a ParticleSystem on this object, adding one if missing, with a fixed 3D grid of particles,
 * one per cell, and draws the same grid as wire spheres in the editor. Cell counts are floored to
 * whole numbers, and the grid is shifted back by half its full extent on each axis.
 */
using UnityEngine;

public class ParticleGrid3D : MonoBehaviour {
	private ParticleSystem particleSet;
	private ParticleSystem.Particle[] particles;

	public Vector3 numCells = new Vector3(5f, 5f, 5f);
	public Vector3 cellSpacing = Vector3.one;

	public Color color = Color.red;
	public float particleSize = 0.2f;

	// Use this for initialization
	void Start () {
		init ();
	}
	
	// Update is called once per frame
	void Update () {
	
	}

	public void init() {
		int nX = Mathf.FloorToInt (numCells.x);
		int nY = Mathf.FloorToInt (numCells.y);
		int nZ = Mathf.FloorToInt (numCells.z);
		int n = nX * nY * nZ;

		particleSet = gameObject.GetComponent<ParticleSystem> ();
		if (particleSet == null) {
			particleSet = gameObject.AddComponent<ParticleSystem> ();
		}

		particles = new ParticleSystem.Particle[n];

		// With 5 cells at spacing 1 the offset is -2.5, so cell positions on that axis run -2.5,
		// -1.5, -0.5, 0.5, 1.5.
		Vector3 offset = new Vector3 (nX * cellSpacing.x, nY * cellSpacing.y, nZ * cellSpacing.z) / -2f;

		Debug.Log (ColorUtility.ToHtmlStringRGBA (color));

		int index = 0;
		for (int x = 0; x < nX; x++) {
			for (int y = 0; y < nY; y++) {
				for (int z = 0; z < nZ; z++) {
					// z changes fastest, then y, then x, so all n slots are filled exactly once.
					ParticleSystem.Particle p = particles [index];

					p.position = new Vector3(x * cellSpacing.x, y * cellSpacing.y, z * cellSpacing.z) + offset;
					p.startColor = color;
					p.startSize = particleSize;
					// The grid stays: a particle with no remaining lifetime is removed by the system.
					p.remainingLifetime = float.MaxValue;

					particles [index] = p;
					index++;
				}
			}
		}

		particleSet.SetParticles (particles, n);
	}

	void OnDrawGizmos() {
		int nX = Mathf.FloorToInt (numCells.x);
		int nY = Mathf.FloorToInt (numCells.y);
		int nZ = Mathf.FloorToInt (numCells.z);
		int n = nX * nY * nZ;


		Vector3 offset = (new Vector3 (nX * cellSpacing.x, nY * cellSpacing.y, nZ * cellSpacing.z)) / -2f;
		// Unlike init, the gizmo grid is shifted to the object's world position.
		offset += transform.position;

		Gizmos.color = color;

		for (int x = 0; x < nX; x++) {
			for (int y = 0; y < nY; y++) {
				for (int z = 0; z < nZ; z++) {
					Vector3 pos = new Vector3(x * cellSpacing.x, y * cellSpacing.y, z * cellSpacing.z) + offset;

					Gizmos.DrawWireSphere (pos, particleSize);
				}
			}
		}
	}
}
