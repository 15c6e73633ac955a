/*
 * Hidden trigger that, once the player interacts with it, saves the next spawn state and the
 * score, pauses the pawns and fades in the level-change screen. Update then loads the scene named
 * in nameOfLevel once its timer passes two seconds.
 */
using UnityEngine;

public class Changelevel : PlayerInteractionTrigger {
	public bool playerGoingUp;
	public string nameOfLevel;
	public bool isMenu;
	private bool levelChangeInProgress;
	private float levelChangeTick;
	private GameObject playerAlreadyPresent;

	public override void OnStart(){
		interactiontriggerIsOn = true;
		gameObject.renderer.enabled = false;
	}

	internal override void Update(){
		base.Update();
		if(levelChangeInProgress){
			if(levelChangeTick > 2){
				LoadLevel();
			}
			levelChangeTick += Time.deltaTime;
		}
	}

	public override void PlayerInteract(GameObject player){
		base.PlayerInteract(player);
		StartLevelChange();
	}
	
	/// <summary>
	/// Menu triggers skip both the music stop and the spawn-state save, but every trigger still
	/// pauses pawns and saves the score read from the WorldEntities object.
	/// </summary>
	public void StartLevelChange(){
		if(!isMenu){
			worldentity.StopStressMusic();
		}
		if(playerGoingUp && !isMenu){
			SaveSystem.Instance.SavePlayerGoingUpOrDownOrToPrison(SaveSystem.SpawnState.Down);
		} else if(!isMenu){
			SaveSystem.Instance.SavePlayerGoingUpOrDownOrToPrison(SaveSystem.SpawnState.Up);
		}

		worldentity.PauseAllPawns();
		SaveSystem.Instance.SaveScore(GameObject.Find("WorldEntities").GetComponent<Worldentity>().score);
		GameObject.Find("Main Camera").GetComponent<LevelChangeScreen>().FadeInLevelChangeScreen(playerGoingUp);
		levelChangeInProgress = true;
	}

	private void LoadLevel(){
		Application.LoadLevel(nameOfLevel);
	}
}
