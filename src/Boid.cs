using UnityEngine;
using System.Collections.Generic;

/// <summary>
/// One flock member. BoidFlock drives it through flock and processMotion, and its own Update does
/// nothing.
/// </summary>
public class Boid : MonoBehaviour
{

    public Vector3 velocity = Vector3.zero;
    public Vector3 acceleration = Vector3.zero;
    public float maxSteerDelta = 30f;
    public float maxSpeed = 2f;
    /// <summary>
    /// cachedPos and cachedVelocity are what other members read during flock, so a boid sees its
    /// neighbours' last processed state.
    /// </summary>
    public Vector3 cachedVelocity = Vector3.zero;

    public float separationWeight = 1.5f;
    public float separationRadius = 4f;

    public float alignmentWeight = 1f;
    public float alignmentRadius = 18f;

    public float cohesionWeight = 1f;
    public float cohesionRadius = 20f;

    public Vector3 cachedPos = Vector3.zero;

    public bool isConverging;
    public Vector3 convergencePoint = Vector3.zero;
    public float maxSeekTime = 10.0f;
    public float stateTime;




    void Start()
    {
        init();
    }

    void Update()
    {

    }

    public void init()
    {
        // Random start direction with speed up to maxSpeed, since insideUnitSphere returns a
        // length of at most 1.
        velocity = Random.insideUnitSphere * maxSpeed;
    }

    /// <summary>
    /// Steering is computed before motion so the forces read cached neighbour state; motion then
    /// spends and clears them.
    /// </summary>
    public void update(List<Boid> boids, Bounds bounds)
    {
        flock(boids, bounds);
        processMotion();
    }

    public void applyForce(Vector3 newForce)
    {
        acceleration += newForce;
    }


    /// <summary>
    /// Sums separation, alignment and cohesion steering into acceleration. Neighbours are read only
    /// through their cached fields.
    /// </summary>
    public void flock(List<Boid> boids, Bounds bounds)
    {

        Vector3 pos = transform.position;
        Vector3 separation = Vector3.zero;
        Vector3 alignment = Vector3.zero;
        Vector3 cohesion = Vector3.zero;
        float distance;
        const float epsilon = 0.0000001F;
        int neighboursInSeperationRange = 0;
        int neighboursInAlignmentRange = 0;
        int neighboursInCohesionRange = 0;
        Vector3 wallAvoidDir = Vector3.zero;

        foreach (var other in boids)
        {
            var otherPos = other.cachedPos;
            var otherVelocity = other.cachedVelocity;

            distance = (otherPos - pos).magnitude;
            // The epsilon check skips this boid itself, found in the list at zero distance, and
            // any exact overlap, which would divide by zero below.
            if ((distance > epsilon) && (distance < separationRadius))
            {
                //steer away from the other flock member
                Vector3 otherDir = pos - otherPos;
                // Normalized, then divided by distance: a neighbour 0.5 away pushes with weight 2,
                // one 4 away with 0.25.
                otherDir = otherDir.normalized / distance; // weight by distance
                separation += otherDir;
                neighboursInSeperationRange++;
            }
            // Alignment and cohesion use inclusive radii, while separation uses an exclusive one.
            if ((distance > epsilon) && (distance <= alignmentRadius))
            {
                // align to neighbors in alignment range
                alignment += otherVelocity;
                neighboursInAlignmentRange++;
            }
            if ((distance > epsilon) && (distance <= cohesionRadius))
            {
                // contribute to neighbouring flockmembers position
                cohesion += otherPos;
                neighboursInCohesionRange++;
            }
        }

        // Each steer is the desired velocity at full speed minus the current velocity, clamped to
        // maxSteerDelta. With no neighbours it stays zero.
        if (neighboursInSeperationRange > 0)
        {
            separation /= neighboursInSeperationRange;
            separation = separation.normalized * maxSpeed - velocity;
            separation = Vector3.ClampMagnitude(separation, maxSteerDelta);
        }
        if (neighboursInAlignmentRange > 0)
        {
            alignment /= neighboursInAlignmentRange;
            alignment = alignment.normalized * maxSpeed - velocity;
            alignment = Vector3.ClampMagnitude(alignment, maxSteerDelta);
        }
        if (neighboursInCohesionRange > 0)
        {
            cohesion /= neighboursInCohesionRange;
            cohesion = seek(cohesion);
            cohesion = Vector3.ClampMagnitude(cohesion, maxSteerDelta);
        }
        // avoid boundary of the cage.
        if (cachedPos.x > bounds.max.x)
        {
            // Outside a face, the axis pushes back inward at 1 and adds a 0.1 nudge on the next
            // axis. A later axis can overwrite an earlier nudge.
            wallAvoidDir.x = -1.0f;
            wallAvoidDir.y = 0.1f;
        }
        else if (cachedPos.x < bounds.min.x)
        {
            wallAvoidDir.x = 1.0f;
            wallAvoidDir.y = 0.1f;
        }

        if (cachedPos.y > bounds.max.y)
        {
            wallAvoidDir.y = -1.0f;
            wallAvoidDir.z = 0.1f;
        }
        else if (cachedPos.y < bounds.min.y)
        {
            wallAvoidDir.y = 1.0f;
            wallAvoidDir.z = 0.1f;
        }

        if (cachedPos.z > bounds.max.z)
        {
            wallAvoidDir.z = -1.0f;
            wallAvoidDir.x = 0.1f;
        }
        else if (cachedPos.z < bounds.min.z)
        {
            wallAvoidDir.z = 1.0f;
            wallAvoidDir.x = 0.1f;
        }

        // Near zero means the boid is inside the bounds on all three axes.
        if (wallAvoidDir.magnitude < 0.0001f)
        { // no need to avoid anything for now

            applyForce(separation * separationWeight);
            applyForce(alignment * alignmentWeight);
            applyForce(cohesion * cohesionWeight);
        }
        else
        { // avoid the walls

            applyForce(0.1f * ((separation * separationWeight) + (alignment * alignmentWeight) + (cohesion * cohesionWeight)));
            wallAvoidDir = wallAvoidDir.normalized * maxSpeed - velocity;
            // Wall steering may reach 1.75 times the normal limit, e.g. 52.5 with the default
            // maxSteerDelta of 30.
            wallAvoidDir = Vector3.ClampMagnitude(wallAvoidDir, maxSteerDelta * 1.75f);
            applyForce(wallAvoidDir); // boids want to avoid walls more than being with their frined.
            applyForce(separation * separationWeight);
            
        }

    }

    /// <summary>
    /// Must run after flock. Acceleration is cleared after the move so forces do not carry into the
    /// next frame.
    /// </summary>
    public void processMotion()
    {
        // integrate acceleration to get new velocity (i.e. rate of change.)
        velocity += acceleration;

        // apply speed limit
        if (velocity.magnitude > maxSpeed)
        {
            velocity = velocity.normalized * maxSpeed;
        }

        // apply velocity to position (again, a rate of change), in world axes like velocity
        transform.position += velocity * Time.deltaTime;
        acceleration = Vector3.zero;

        // cache for other flock members
        cachedPos = transform.position;
        // Written after the move, so flock calls later in this frame see this boid's new state.
        cachedVelocity = velocity;

        // update rotation
        transform.rotation = Quaternion.Lerp(transform.rotation, Quaternion.LookRotation(velocity), 0.4f);
    }

    ///  Determine the vector to gravitate toward a location, 
    ///   ( pos - cachedPos ) - results in a vector pointing FROM THIS BOID FlockingAgent TOWARD THE PASSED IN LOCATION.
    ///   Normalization of the vector yields the unit vector that represents the 
    ///   direction, normalized * speed gives the vector relative to the desired full speed.
    ///   lastly, subtract velocity for steering information.
    public Vector3 seek(Vector3 pos)
    {
        Vector3 direction = pos - cachedPos;
        direction = direction.normalized * maxSpeed;
        Vector3 desired = direction - velocity;
        Vector3.ClampMagnitude(desired, maxSteerDelta);
        return desired;
    }

    public void copy(Boid other)
    {
    }

    private void OnDrawGizmos()
    {
    }


}
