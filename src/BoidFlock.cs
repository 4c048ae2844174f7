/*
 * Spawns a flock of Boid children at random positions and steps them every frame. Only a window of
 * up to maxBoidUpdatesPerFrame boids, starting at lastUpdateIndex, runs flock against the whole
 * list each frame. Every boid still gets exactly one processMotion per frame, so the others keep
 * moving on their current velocity.
 */
using UnityEngine;
using System.Collections.Generic;

public class BoidFlock : MonoBehaviour
{

    public GameObject boidPrefab;
    public int startCount = 400;
    public float startRadius = 50f;
    public int maxBoidUpdatesPerFrame = 300;
    public Bounds bounds = new Bounds(Vector3.zero, Vector3.one * 100f);
    int lastUpdateIndex;

    List<Boid> boids = new List<Boid>();

    void Start()
    {
        var thisTransform = transform;
        if (boidPrefab)
        {
            for (var i = 0; i < startCount; i++)
            {
                var o = GameObject.Instantiate<GameObject>(boidPrefab);
                var t = o.transform;
                t.SetParent(thisTransform);
                t.localPosition = Random.insideUnitSphere * startRadius;
                boids.Add(o.GetComponent<Boid>());
            }
        }
    }

    void Update()
    {
        // End of this frame's flocking window; with 400 boids and 300 per frame, frames alternate
        // between indices 0 to 299 and 300 to 399.
        var p = Mathf.Min(boids.Count, lastUpdateIndex + maxBoidUpdatesPerFrame);
        int i;
        for (i = 0; i < lastUpdateIndex; i++)
        {
            boids[i].processMotion();
        }
        for (i = lastUpdateIndex; i < p; i++)
        {
            var boid = boids[i];
            boid.flock(boids, bounds);
            boid.processMotion();
        }
        lastUpdateIndex = i;
        // Reaching the end restarts the window at zero; otherwise the boids after the window still
        // need their motion step.
        if (lastUpdateIndex == boids.Count)
        {
            lastUpdateIndex = 0;
        }
        else
        {
            p = boids.Count;
            for (i = lastUpdateIndex; i < p; i++)
            {
                boids[i].processMotion();
            }
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.DrawWireCube(bounds.center, bounds.size);
    }
}
