/*
 * Safe interaction that, when its trigger is on, starts the won screen's fade on the main camera.
 * It then counts accumulated physics time and loads the "menu" level once more than 25 seconds
 * have passed.
 */
using UnityEngine;

public class SafeTrigger : PlayerInteractionTrigger {
	
	bool levelChangeInProgress = false;
	float levelChangeTick = 0.0f;

	internal override void FixedUpdate() {
		base.FixedUpdate();

		if(levelChangeInProgress){
			// LoadLevel is called on every step after the threshold until the level actually
			// changes.
			if(levelChangeTick > 25){
				LoadLevel();
			}
			levelChangeTick+=Time.deltaTime;
		}
	}

	public override void PlayerInteract(GameObject player){

		if(interactiontriggerIsOn){
			base.PlayerInteract(player);
			StartLevelChange();
		}
	}
	
	public void StartLevelChange(){
		GameObject.Find("Main Camera").GetComponent<LevelChangeScreen>().FadeInPlayerWonScreen();
		levelChangeInProgress = true;
	}
	
	private void LoadLevel(){
		Application.LoadLevel("menu");
	}
}
