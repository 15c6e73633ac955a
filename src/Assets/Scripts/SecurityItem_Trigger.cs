/*
 * Interaction trigger for a security device. Each time a player interacts while the trigger is on,
 * it plays the end sound and switches itself off. Enable_Trigger and Disable_Trigger broadcast
 * EnableItem or DisableItem to this object and its children, show or hide a radius, and fade the
 * highlight. During interaction the player's Pawn is moved toward the child ActionNode, facing its
 * right axis.
 */
using UnityEngine;

public class SecurityItem_Trigger : PlayerInteractionTrigger {
	Color grey;
	bool isDisabled;
	GameObject actionNode;

	internal override void Start () {
		base.Start();
		
		interactLoop = Resources.Load ("Sound/Camera_brake_main_loop") as AudioClip;
		interactDone = Resources.Load ("Sound/Camera_brake_end") as AudioClip;
		interactAudio = Resources.Load ("Sound/Camera_Brake") as AudioClip;

		// Needs a child named "ActionNode"; without one this line throws.
		actionNode = gameObject.transform.FindChild("ActionNode").gameObject;
	}

	public override void PlayerInteract(GameObject player){
		if(interactiontriggerIsOn){
			audio.loop = false;
			audio.clip = interactDone;
			audio.Play();
			base.PlayerInteract (player);
			Disable_Trigger();
		}
	}

	public void Enable_Trigger() {
		gameObject.BroadcastMessage("EnableItem");
		SetOriginalColor();
		// Radius receivers are optional here, unlike EnableItem, which has no such option.
		gameObject.BroadcastMessage("ShowRadius", SendMessageOptions.DontRequireReceiver);
		interactiontriggerIsOn = true;
	}

	public void Disable_Trigger() {
		BroadcastMessage("DisableItem");
		gameObject.BroadcastMessage("HideRadius", SendMessageOptions.DontRequireReceiver);
		interactiontriggerIsOn = false;
		// Called after the flag is cleared, so the colour fades to grey rather than back to the
		// original.
		SetOriginalColor();
		gameObject.BroadcastMessage("SetActive");
	}

	public override void SetOriginalColor(){
		Color currentColor = ObjectToChangeColor.renderer.material.color;
		if(interactiontriggerIsOn){
			ColorFade.FadeColor(ObjectToChangeColor,currentColor, originalColor, 0.15f);
		} else {
			ColorFade.FadeColor(ObjectToChangeColor,currentColor, Color.grey, 0.15f);
		}
		costIndicator.GetComponent<TipCostIndicator>().Hide();
	}

	internal override void playerStartedInteracting(){
		base.playerStartedInteracting();

		Vector3 newDirection = actionNode.transform.right;
		Vector3 newPosition = actionNode.transform.position;
		interactingPlayer.GetComponent<Pawn>().StartLerpTowardsPosition(newPosition,newDirection);
	}
	
	internal override void playerStoppedInteracting(){
		base.playerStoppedInteracting();
		
		interactingPlayer.GetComponent<Pawn>().StopLerpTowardsPosition();
	}
}
