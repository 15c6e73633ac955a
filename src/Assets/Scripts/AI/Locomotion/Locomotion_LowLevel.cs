/*
 * Walks a Pawn toward currentTarget on each unpaused fixed step, unless locoMotionState is "idle",
 * "stop" or "interacting", and once every basicAvoidanceCheckInterval seconds it sidesteps an
 * obstacle ahead. Start aims at the current position, so until a target is set Walk gets a zero
 * offset and does nothing.
 */
using UnityEngine;

public class Locomotion_LowLevel : BaseActor
{
	public string locoMotionState;
	public Vector3 currentTarget;
	public bool hasTarget;
	public float basicAvoidanceCheckInterval = 0.5f;
	internal CurrentPath currentPath;
	internal GameObject[] nodeArray;
	internal GameObject chaseTarget;
	internal Pawn pawn;
	private float avoidanceTick;

	internal virtual void Start()
	{
		pawn = GetComponent<Pawn>();
		currentPath = GetComponent<CurrentPath>();
		nodeArray = GameObject.FindGameObjectsWithTag("PathNode");
		currentTarget = transform.position;
	}

	internal override void FixedUpdateWithPause()
	{
		base.FixedUpdateWithPause();
		if (locoMotionState == "idle" || locoMotionState == "stop" || locoMotionState == "interacting")
		{
			return;
		}
		pawn.Walk(currentTarget - transform.position);

		avoidanceTick += Time.deltaTime;
		if (avoidanceTick > basicAvoidanceCheckInterval)
		{
			avoidanceTick = 0;
			AvoidObstacleAhead();
		}
	}

	// Looks ahead and, where a collider stands closer than the target, steps aside around it.
	private void AvoidObstacleAhead()
	{
		RaycastHit hit;
		Vector3 toTarget = currentTarget - transform.position;
		toTarget.y = 0;
		// For example, a hit 1 unit ahead with the target 3 away causes a sidestep, but with the
		// target 0.8 away it does not.
		if (Physics.Raycast(transform.position, transform.forward, out hit, 1.5f, -5)
			&& hit.distance < toTarget.magnitude && hit.transform.gameObject != chaseTarget)
		{
			pawn.Walk(transform.right);
		}
	}

	public void Stop()
	{
		// The "stop" state makes FixedUpdateWithPause return before walking, until a caller sets
		// another state.
		locoMotionState = "stop";
		hasTarget = false;
	}

	public CurrentPath GetCurrentPath()
	{
		return currentPath;
	}

	public void Teleport(Vector3 position)
	{
		transform.position = position;
	}
}
