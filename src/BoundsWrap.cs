/*
 * Wraps each target Transform to the opposite side of a box when it leaves, like a torus. Start
 * converts the authored bounds to world space once, and Update shifts positions by whole box sizes
 * on each axis.
 */
using UnityEngine;

public class BoundsWrap : MonoBehaviour
{

    public Transform[] targets;
    public Bounds bounds;

    private void Start()
    {
        // Size is scaled by local scale and the center offset by position only once; rotation is
        // ignored, and later moves of this object don't shift the box.
        var scaledSize = bounds.size;
        scaledSize.Scale(transform.localScale);
        bounds.size = scaledSize;
        bounds.center += transform.position;
    }

    void Update()
    {
        foreach (var t in targets)
        {
            Vector3 pos = t.position;
            // The while loops also cover targets more than one box width outside.
            while (pos.x > bounds.max.x)
                pos.x -= bounds.size.x;
            while (pos.x < bounds.min.x)
                pos.x += bounds.size.x;
            while (pos.y > bounds.max.y)
                pos.y -= bounds.size.y;
            while (pos.y < bounds.min.y)
                pos.y += bounds.size.y;
            while (pos.z > bounds.max.z)
                pos.z -= bounds.size.z;
            while (pos.z < bounds.min.z)
                pos.z += bounds.size.z;
            t.position = pos;
        }
    }
    private void OnDrawGizmos()
    {
        Gizmos.color = Color.white;
        var size = bounds.size;
        size.Scale(transform.localScale);
        Gizmos.DrawWireCube(bounds.center + transform.position, size);

    }
}
