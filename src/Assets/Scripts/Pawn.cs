using UnityEngine;

public class Pawn : BaseActor
{
	public float walkSpeed = 6f;
	public float lerpSpeed = 5f;
	public float bodyRadius = 0.5f;
	private bool isLerping;
	private Vector3 lerpPosition;
	private Vector3 lerpForward;

	// Moves the body one step along the ground toward a direction, at most as far as the direction reaches, facing where it goes;
	// it does not step into a solid collider ahead: a wall, a closed door or another pawn.
	public void Walk(Vector3 direction)
	{
		direction.y = 0;
		if (isPaused || direction.sqrMagnitude < 0.0001f)
		{
			return;
		}
		float step = Mathf.Min(walkSpeed * Time.deltaTime, direction.magnitude);
		RaycastHit hit;
		if (!Physics.Raycast(transform.position, direction, out hit, step + bodyRadius, -5))
		{
			transform.position = transform.position + direction.normalized * step;
		}
		transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
	}

	public void StartLerpTowardsPosition(Vector3 position, Vector3 forward)
	{
		isLerping = true;
		lerpPosition = new Vector3(position.x, transform.position.y, position.z);
		lerpForward = forward;
	}

	public void StopLerpTowardsPosition()
	{
		isLerping = false;
	}

	public void RotateTowards(GameObject target)
	{
		Vector3 direction = target.transform.position - transform.position;
		direction.y = 0;
		if (direction.sqrMagnitude > 0.0001f)
		{
			transform.rotation = Quaternion.LookRotation(direction, Vector3.up);
		}
	}

	internal override void FixedUpdateWithPause()
	{
		base.FixedUpdateWithPause();
		if (isLerping)
		{
			transform.position = Vector3.Lerp(transform.position, lerpPosition, Time.deltaTime * lerpSpeed);
			lerpForward.y = 0;
			if (lerpForward.sqrMagnitude > 0.0001f)
			{
				transform.rotation = Quaternion.LookRotation(lerpForward, Vector3.up);
			}
		}
	}
}
