/*
 * Lets a player steal a high-value object by holding the use button, adding its cost to the score.
 * On start it gathers its tagged interact points, then checks the save system and removes the
 * object if it was already taken. While the button is held, the player's pawn moves toward the
 * nearest interact point it can see. When the steal finishes, the object's position is saved as
 * taken and its parent is destroyed.
 */
using UnityEngine;
using System.Collections.Generic;

public class InteractTriggerForHighValueObject : PlayerInteractionTrigger {

	/// <summary>
	/// Filled at Start with every object tagged "InteractPoint" that sits under this object's
	/// transform.
	/// </summary>
	public List<GameObject> InteractPoints;
	/// <summary>
	/// The starting world position is the key for this object's saved state, so two objects at the
	/// same position would share one entry.
	/// </summary>
	Vector3 objectHash;

	internal override void Start() {
		base.Start();

		objectHash = gameObject.transform.position;

		FindAllInteractPoints();
		// Runs after FindAllInteractPoints, and it may destroy the parent at once if the save
		// marks it as taken.
		LoadState();

		// Must come after base.Start, which sets both clips to "Sound/null".
		interactLoop = (AudioClip)Resources.Load("Sound/Steal_Touching_1");
		interactAudio = (AudioClip)Resources.Load("Sound/Steal_Touching_1");
	}

	public override void PlayerInteract(GameObject player){
		costIndicator.GetComponent<TipCostIndicator>().Hide();
		// Unlike the base PlayerInteract, which calls removeScore, this adds costToInteract to the
		// score.
		worldEntity.addScore(costToInteract);
		Destroy();
	}

	internal override void playerStoppedInteracting(){
		base.playerStoppedInteracting();
		interactingPlayer.GetComponent<Pawn>().StopLerpTowardsPosition();
	}

	internal override void playerStartedInteracting(){
		base.playerStartedInteracting();
		GameObject interactPoint = FindClosestVisibleInteractPoint();
		if(interactPoint != null){
			// Does nothing when no point is visible, so the interaction still runs without moving
			// the pawn.
			interactingPlayer.GetComponent<Pawn>().StartLerpTowardsPosition(interactPoint.transform.position, interactPoint.transform.right);
		}
	}

	/// <summary>
	/// Replaces the base check: either player's use button works, and there is no cost test, so
	/// there is never an out-of-cash response.
	/// </summary>
	internal override void checkIfPlayerIsInteracting(){
		if(interactiontriggerIsOn && playerIsClose && !playerIsInteracting){
			if(Input.GetButtonDown("Player1_Use") && interactingPlayer.GetComponent<PlayerController>().player1
			 || Input.GetButtonDown("Player2_Use") && !interactingPlayer.GetComponent<PlayerController>().player1){
				playerStartedInteracting();
			}
		}
	}

	/// <summary>
	/// Compares squared distances to avoid square roots. Returns null if the list is empty or no
	/// point is visible from the player.
	/// </summary>
	private GameObject FindClosestVisibleInteractPoint(){
		GameObject closestVisibleObject = null;
		float distance = Mathf.Infinity;

		foreach(GameObject interactPoint in InteractPoints){
			Vector3 diff = interactingPlayer.transform.position - interactPoint.transform.position;
			float curDistance = diff.sqrMagnitude;
			if(AiHelper.aiHelper.IsVisible(interactPoint, interactingPlayer) && curDistance < distance) {
				distance = curDistance;
				closestVisibleObject = interactPoint;
			}
		}
		return closestVisibleObject;
	}

	private void FindAllInteractPoints(){
		GameObject[] interactPointsfound = GameObject.FindGameObjectsWithTag("InteractPoint");

		foreach(GameObject interactPoint in interactPointsfound){
			if(interactPoint.transform.IsChildOf(gameObject.transform)){
				InteractPoints.Add(interactPoint);
			}
		}
	}

	public override void HighLight(){
		ColorFade.FadeColor(ObjectToChangeColor, ObjectToChangeColor.renderer.material.color, gold, 0.15f);

		if(showCost || costToInteract > 0){
			// Shows the cost with "+" and never as unaffordable, because stealing adds score.
			costIndicator.GetComponent<TipCostIndicator>().DisplayCost(costToInteract, "+", false);
		}
	}

	private void Destroy() {
		SaveSystem.Instance.SaveState(objectHash, "Destroyed");
		// Destroys the parent, not only this trigger, so the whole object goes.
		Destroy (gameObject.transform.parent.gameObject);		
	}

	private void LoadState() {
		// Only a saved value of exactly "Destroyed" removes the object; a missing state leaves it
		// in place.
		if (SaveSystem.Instance.HasSavedState(objectHash) && SaveSystem.Instance.LoadState(objectHash) == "Destroyed") {
			Destroy();
		}
	}
}
