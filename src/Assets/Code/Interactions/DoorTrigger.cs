/*
 * Lets a player open, lock and unlock a door through a trigger volume around it. A player entering
 * or leaving opens the door away from their side, and a locked, lockable door is highlighted and
 * records the player so the base interaction flow can run. Interacting locks and closes an
 * unlocked door, or runs the base interaction, unlocks it and opens it away from the player. Start
 * gathers the action nodes that share this trigger's parent, and starting an interaction moves the
 * player's pawn to the nearer of the first two.
 */
using UnityEngine;
using System.Collections.Generic;

public class DoorTrigger : PlayerInteractionTrigger
{
	public GameObject door;
	public Vector3 costIndicatorSpawnPosition;
	public List<GameObject> actionNodes;
	public bool openForward = true;
	/// <summary>
	/// Cleared in Start when the door starts unlocked, so such doors never highlight or track a
	/// nearby player.
	/// </summary>
	private bool canLock = true;
	private Color red = Color.red;

	internal override void Start ()
	{
		base.Start ();
		FindBelongingActionNodes ();
		interactLoop = Resources.Load ("Sound/Steal_Touching_1") as AudioClip;
		interactDone = Resources.Load ("Sound/null") as AudioClip;
		interactAudio = Resources.Load ("Sound/null") as AudioClip;

		if (!door.GetComponent<Door> ().isLocked)
		{
			canLock = false;
		}
	}

	public void OpenDoor (Collider other)
	{
		// Vector3.Angle is between 0 and 180; above 90 the player is behind the trigger's forward
		// axis and the door opens forward, below 90 it opens backward, and at exactly 90 it stays
		// as it is.
		Vector3 vectorBetween = other.transform.position - gameObject.transform.position;
		Vector3 doorForwardVector = gameObject.transform.forward;
		float angleBetween = Vector3.Angle (vectorBetween, doorForwardVector);
		if (other.gameObject.CompareTag ("Player") && angleBetween > 90)
		{
			door.GetComponent<Door> ().OpenForward ();
		}
		else if (other.gameObject.CompareTag ("Player") && angleBetween < 90)
		{
			door.GetComponent<Door> ().OpenBackward ();
		}
	}

	public override void OnTriggerEnter (Collider other)
	{
		// Runs for every collider, but OpenDoor itself checks the Player tag.
		OpenDoor (other);
		if (other.gameObject.tag == "Player" && canLock && door.GetComponent<Door> ().isLocked)
		{

			if (!dontHighLight)
			{
				HighLight ();
			}
			playerIsClose = true;
			interactingPlayer = other.gameObject;
		}
	}

	public override void OnTriggerExit (Collider other)
	{
		// The door is also opened on exit, using the player's side at that moment.
		OpenDoor (other);
		if (other.gameObject.tag == "Player" && canLock)
		{
			playerIsClose = false;

			if (interactiontriggerIsOn)
			{
				SetOriginalColor ();
			}
		}
	}

	public void UnlockDoor ()
	{
		door.GetComponent<Door> ().Unlock ();
	}

	public override void SetOriginalColor ()
	{
		// Fades from the current color to red while locked and to grey once unlocked, over 0.15,
		// and hides the cost indicator.
		Color original = ObjectToChangeColor.renderer.material.color;
		if (door.GetComponent<Door> ().isLocked)
		{
			ColorFade.FadeColor (ObjectToChangeColor, original, red, 0.15f);
		}
		else
		{
			ColorFade.FadeColor (ObjectToChangeColor, original, Color.grey, 0.15f);
		}
		costIndicator.GetComponent<TipCostIndicator> ().Hide ();
	}

	public override void PlayerInteract (GameObject player)
	{
		audio.Stop ();

		if (interactiontriggerIsOn)
		{

			if (!door.GetComponent<Door> ().isLocked)
			{
				// An unlocked door is relocked and closed, with no call to the base interaction.
				door.GetComponent<Door> ().Lock ();
				door.GetComponent<Door> ().CloseDoor ();
			}
			else
			{
				base.PlayerInteract (player);
				UnlockDoor ();
				// Opens the door away from the side the interacting player stands on.
				OpenDoor (interactingPlayer.collider);
			}
		}
	}

	public override void SpawnCostIndicator ()
	{
		// The spawn point is kept in the field so OnDrawGizmos marks the same spot, 4 units above
		// the trigger.
		costIndicatorSpawnPosition = gameObject.transform.position;
		costIndicatorSpawnPosition = new Vector3 (costIndicatorSpawnPosition.x, costIndicatorSpawnPosition.y + 4, costIndicatorSpawnPosition.z);
		GameObject costIndicatorPrefab = Resources.Load ("costTipIndicator") as GameObject;

		costIndicator = Instantiate (costIndicatorPrefab, costIndicatorSpawnPosition, Quaternion.identity) as GameObject;

	}

	internal override void playerStartedInteracting ()
	{
		base.playerStartedInteracting ();
		Vector3 orientation = FindClosestActionNode ().transform.right;
		Vector3 positionToMoveTo = FindClosestActionNode ().transform.position;
		interactingPlayer.GetComponent<Pawn> ().StartLerpTowardsPosition (positionToMoveTo, orientation);

	}

	internal override void playerStoppedInteracting ()
	{
		base.playerStoppedInteracting ();
		interactingPlayer.GetComponent<Pawn> ().StopLerpTowardsPosition ();

	}

	private void OnDrawGizmos ()
	{
		Gizmos.DrawIcon (costIndicatorSpawnPosition, "PathNode.png");
	}

	private void FindBelongingActionNodes ()
	{
		// Nodes tagged PathNode that are descendants of this trigger's parent are appended to the
		// list set in the Inspector, whose entries remain.
		GameObject[] actionNodes = GameObject.FindGameObjectsWithTag ("PathNode");

	
		foreach (GameObject actionNode in actionNodes)
		{
			if(actionNode.transform.IsChildOf(gameObject.transform.parent.gameObject.transform)) {
				this.actionNodes.Add (actionNode);
			}
		}
	}

	private GameObject FindClosestActionNode ()
	{
		// Only the first two nodes are compared, so at least two are needed; on a tie the second
		// is chosen.
		if (Vector3.Distance (actionNodes [0].transform.position, interactingPlayer.transform.position) < Vector3.Distance (actionNodes [1].transform.position, interactingPlayer.transform.position))
		{
			return actionNodes [0];
		}
		return actionNodes [1];
	}
}
