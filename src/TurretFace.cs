/*
 * Aims this object at the nearest collider within castRadiusMax and exposes that target through
 * two signal interfaces. Each Update first picks a target with getNearestTarget, when casting is
 * enabled. It then estimates the target's velocity from the position saved on the previous frame
 * and turns toward a point ahead of it with turnToTarget. Finally it drops the target if a ray to
 * the target's collider is not within castRadiusMax. targetLastPos and lastPosTime carry state
 * between frames, and Start must run before myTransform is used.
 */
using UnityEngine;

public class TurretFace : MonoBehaviour, IBoolSignal, IGameObjectSignal
{
    public bool castForNewTargets = true;
    public bool holdTargetUntilExit = true;
    public float castRadiusMax = 120;
    public GameObject target;
    public float rotateSpeed = 20f;
    public float leading = 0.075f;
    public LayerMask layerMask = -1;
    /// <summary>
    /// These hold the target's position and time from the previous frame, to be used for the next
    /// velocity estimate.
    /// </summary>
    private Vector3 targetLastPos;
    private float lastPosTime;

    private Transform myTransform;

    private void Start()
    {
        myTransform = transform;
    }

    private void Update()
    {
        if (castForNewTargets)
        {
            // With holdTargetUntilExit off, the nearest target is picked again every frame; its last
            // position is reset only when it is a new one, so its velocity still gives a lead.
            if (!holdTargetUntilExit || target == null)
            {
                GameObject previous = target;
                target = getNearestTarget();
                if (target != null && target != previous)
                {
                    targetLastPos = target.transform.position;
                    lastPosTime = Time.time;
                }
            }
        }

        if (target != null)
        {
			Vector3 targetPos = target.transform.position;
			Vector3 targetVelocity = Vector3.zero;
            // This is false when the target was just picked this frame, so the velocity stays zero
            // and there is no lead on that first frame.
            if (lastPosTime != Time.time)
            {
				// For example, a target that moved 2 units in 0.1 s gives 20 units/s, and with
				// leading 0.075 the aim point is 1.5 units ahead of it.
				targetVelocity = (targetPos - targetLastPos) / (Time.time - lastPosTime);
            }

            turnToTarget(targetPos + targetVelocity * leading);

            targetLastPos = targetPos;
            lastPosTime = Time.time;

            // A target without a Collider is always dropped, as is one whose ray misses or whose
            // hit distance is not below castRadiusMax.
            bool keepTarget = false;
			Collider c = target.GetComponent<Collider>();
            if (c)
            {
                Vector3 myPos = myTransform.position;
                Ray ray = new Ray(myPos, c.ClosestPointOnBounds(myPos) - myPos);
                RaycastHit hitInfo = new RaycastHit();
                if (
                    c.Raycast(ray, out hitInfo, float.MaxValue)
                    && hitInfo.distance < castRadiusMax
                )
                {
                    keepTarget = true;
                }
            }

            if (!keepTarget)
            {
                target = null;
            }
        }
    }

    public GameObject getNearestTarget()
    {
        Collider[] nearbyTargets = Physics.OverlapSphere(transform.position, castRadiusMax, layerMask);
		Vector3 myPos = myTransform.position;
        float closestDistance = float.MaxValue;
        Collider targetCollider = null;

		foreach (var coll in nearbyTargets)
		{
			Vector3 dist = myPos - coll.ClosestPointOnBounds(myPos);
            // The first collider is always taken. Ties keep the earlier one, and distance is
            // measured to the closest point on the bounds rather than to the centre.
            if (targetCollider == null || dist.magnitude < closestDistance)
            {
                targetCollider = coll;
                closestDistance = dist.magnitude;
            }
        }

        if (targetCollider != null)
        {
            return targetCollider.gameObject;
        }
        else
        {
            return null;
        }
    }

    public void turnToTarget(Vector3 position)
    {
        var rotation = Quaternion.LookRotation(position - myTransform.position);
        // The turn is capped at rotateSpeed degrees per second, so it takes several frames to face
        // a new target.
        myTransform.rotation = Quaternion.RotateTowards(myTransform.rotation, rotation, rotateSpeed * Time.deltaTime);
    }

    private void OnDrawGizmos()
    {
        Gizmos.color = Color.gray;
        Gizmos.DrawWireSphere(transform.position, castRadiusMax);

        if (target != null)
		{
			Gizmos.color = Color.red;
            Gizmos.DrawWireSphere(target.transform.position, 2f);
			Gizmos.DrawLine (transform.position, target.transform.position);
		}
    }

    public bool getBoolSignal()
    {
		return target != null;
    }

    public void resetBoolSignal()
    {
        // When castForNewTargets is on, the next Update may pick a target again.
        target = null;
    }

    public GameObject getGameObjectSignal()
    {
        return target;
    }

    public void resetGameObjectSignal()
    {
        target = null;
    }
}
