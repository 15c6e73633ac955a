/*
 * Moves this object's Pawn from the Player1_ or Player2_ Horizontal and Vertical axes on each
 * unpaused fixed step, unless the player is knocked down or interacting. At Start it moves the
 * object onto the PlayerSpawn that matches its player and the saved spawn state.
 */
using UnityEngine;

public class PlayerController : BaseActor
{
	public bool player1 = true;
	public bool isKnockedDown;
	public bool isInteracting;
	public bool playerIsMoving;
	private Pawn pawn;

	internal virtual void Start()
	{
		pawn = GetComponent<Pawn>();
		foreach (Object found in FindObjectsOfType(typeof(PlayerSpawn)))
		{
			PlayerSpawn spawn = (PlayerSpawn)found;
			// If several spawns match, the last one found wins; if none match, the object stays
			// where it is.
			if (spawn.player1 == player1 && spawn.SpawnState == SaveSystem.Instance.LoadPlayerGoingUpOrDownOrToPrison())
			{
				transform.position = spawn.transform.position;
			}
		}
	}

	internal override void FixedUpdate()
	{
		playerIsMoving = false;
		base.FixedUpdate();
	}

	internal override void FixedUpdateWithPause()
	{
		base.FixedUpdateWithPause();
		if (isKnockedDown || isInteracting)
		{
			return;
		}
		string prefix = player1 ? "Player1_" : "Player2_";
		Vector3 direction = new Vector3(Input.GetAxis(prefix + "Horizontal"), 0, Input.GetAxis(prefix + "Vertical"));
		if (direction.sqrMagnitude > 0.01f)
		{
			pawn.Walk(direction);
			playerIsMoving = true;
		}
	}

	public void KnockDown()
	{
		isKnockedDown = true;
	}
}
