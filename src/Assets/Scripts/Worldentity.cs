/*
 * Per-scene controller for heat, score saving, music and pawn pausing. Callers raise heat through
 * addHeat. Once the shared tick passes 0.1, the paused-aware fixed step lowers heat by heatReduce
 * unless heat was just added. At 90% of maxHeat it spawns an agent, which pauses everyone, focuses
 * the camera on the agent and resumes play four seconds later. When the player loses, the music
 * fades, and after three seconds the score is saved and a prison scene loads.
 */
using UnityEngine;

public class Worldentity : BaseActor {
	public static GameObject[] players;
	public GameObject[] enemies;
	public GameObject[] Pathnodes;
	public GameObject[] spawnPoints;
	public GameObject start;
	public GameObject end;
	private GameObject gameCamera;
	private GameObject musicObject;
	public bool shouldFadeOutMusic;
	public int numberOfAgents;
	public float heat;
	public float heatReduce = 5;
	public float maxHeat = 1000;
	float heatAdd = 3;
	public bool isCoop;
	public bool justAddedHeat;
	public float score;
	private bool firstStartup = true;
	private bool hasSpawnAgent;
	private bool playerLost;
	private float justAddedHeatTick;
	private float scoreToRemove = 100;
	private float scoreToRemoveTick;
	private float tick;
	private float screentick;
	private WorldCameraInterest cameraInterestPoint;
	private AudioClip heartBeatMusic;
	public AudioClip[] stealCash;
	private AudioClip agentIntroduction;

	internal override void Awake() {
		base.Awake();
		CountPlayers();
		gameCamera = GameObject.Find("Main Camera");
		Pathnodes = GameObject.FindGameObjectsWithTag("PathNode");
		spawnPoints = GameObject.FindGameObjectsWithTag("SpawnPoint");
		cameraInterestPoint = GameObject.Find ("CameraInterest").GetComponent<WorldCameraInterest>();
		stealCash = new AudioClip[5];
		stealCash[0] = Resources.Load("Sound/Steal_cash_1") as AudioClip;
		stealCash[1] = Resources.Load("Sound/Steal_cash_2") as AudioClip;
		stealCash[2] = Resources.Load("Sound/Steal_cash_3") as AudioClip;
		stealCash[3] = Resources.Load("Sound/Steal_cash_4") as AudioClip;
		stealCash[4] = Resources.Load("Sound/Steal_cash_5") as AudioClip;
		agentIntroduction = Resources.Load("Sound/Alarm_inside") as AudioClip;
		heartBeatMusic = Resources.Load("Sound/Music_Hiest - Stress (Main)") as AudioClip;
		GetComponent<AudioSource>().volume = 0.5f;
		score = SaveSystem.Instance.LoadScore();
		PathSystem.Pathsystem.ResetZoneSystem();
		musicObject = new GameObject();
		musicObject.name = "Music";
		musicObject.AddComponent<AudioSource>();
		musicObject.audio.playOnAwake = false;
		// Only non-menu scenes get the stress clip. In the Menu scene the music object has no
		// clip.
		if(Application.loadedLevelName == "Menu"){
			print ("Haze");
		} else {
			musicObject.audio.clip = heartBeatMusic;
		}
	}

	/// <summary>
	/// Outside co-op, every Player-tagged object other than player one is destroyed, and the static
	/// array holds player one alone.
	/// </summary>
	private void CountPlayers() {		
		GameObject[] tempPlayers = GameObject.FindGameObjectsWithTag("Player");
		if(!SaveSystem.Instance.IsCoop()){
			players = new GameObject[1];
			foreach(GameObject g in tempPlayers){
				if(!g.GetComponent<PlayerController>().player1){
					Destroy (g);
				} else {
					players[0] = g;
				}
			}
		} else {
			players = GameObject.FindGameObjectsWithTag("Player");
		}
	}

	private void CountEnemies() {		
		enemies = GameObject.FindGameObjectsWithTag("Guard");
	}

	internal override void FixedUpdateWithPause(){
		base.FixedUpdateWithPause();
		// Every path node receives the batch test message once, on the first step after tick
		// exceeds 0.2.
		if(firstStartup && tick > 0.2){
			foreach(GameObject p in Pathnodes){
				p.SendMessage("runBatchPathFinderTest");
			}
			firstStartup = false;
		}

		// While justAddedHeat is set, heat reduction is blocked. It is cleared when this tick
		// passes one second, and the tick then restarts from zero.
		if(justAddedHeat && justAddedHeatTick > 1 && !playerLost){
			justAddedHeatTick = 0;
			justAddedHeat = false;
		}

		if(playerLost){
			// After three seconds, 500 is taken only from scores above 1100. For example, 1200
			// becomes 700, while 1000 is saved unchanged.
			if(screentick > 3){
				if(score > 1100){
					score -= 500;
				}
				SaveSystem.Instance.SaveScore(score);
				LoadClosestPrisonLevel();
			}
			screentick += Time.deltaTime;
		}

		if(heat >= maxHeat){
			heat = maxHeat;
		}

		if(shouldFadeOutMusic){
			// Volume drops by 0.5 per second, so full volume fades out in about two seconds. The
			// source is then stopped and set back to 1 for the next Play.
			musicObject.audio.volume -= Time.deltaTime * .5f;
			if(musicObject.audio.volume < 0.01){
				shouldFadeOutMusic = false;
				musicObject.audio.volume = 1;
				musicObject.audio.Stop();
			}
		}

		// Example: with heatReduce 5 and maxHeat 1000, heat at 905 is reduced to 900, which
		// reaches the 90% mark and calls SpawnAgent, resetting heat to 0.
		if(tick > 0.1 && heat > 0 && !justAddedHeat && !playerLost){
			ReduceHeat();
			if(heat >= maxHeat * 0.9f){
				SpawnAgent();
			}
		}

		tick += Time.deltaTime;
		scoreToRemoveTick += Time.deltaTime;
		justAddedHeatTick += Time.deltaTime;
	}

	public void addHeat (){
		// No heat is added while an agent's 25-second window is active or after the player has
		// lost. This overload always adds heatAdd, which is 3.
		if(!hasSpawnAgent && !playerLost){
			heat += heatAdd;
			justAddedHeat = true;
			SaveSystem.Instance.SaveScore(score);
		}
	}
	public void addHeat(float amountToAdd){
		if(!hasSpawnAgent){
			heat += amountToAdd;
			justAddedHeat = true;
			SaveSystem.Instance.SaveScore(score);
		}
	}
	public void PlayerLost (){
		if(!playerLost){
			gameCamera.GetComponent<LevelChangeScreen>().FadeInPlayerImPrisonedScreen();
			playerLost = true;
			shouldFadeOutMusic = true;
		}
	}

	public void PlayerWon (){
		gameCamera.GetComponent<LevelChangeScreen>().FadeInPlayerWonScreen();
		shouldFadeOutMusic = true;
	}

	/// <summary>
	/// Scene indices 5 and above send the player to scene 5, and lower indices to scene 2, after
	/// the Prison spawn state is saved.
	/// </summary>
	public void LoadClosestPrisonLevel(){
		int currentlevel = Application.loadedLevel;
		SaveSystem.Instance.SavePlayerGoingUpOrDownOrToPrison(SaveSystem.SpawnState.Prison);
		if(currentlevel >= 5){
			Application.LoadLevel(5);
		} else {
			Application.LoadLevel(2);
		}
	}

	/// <summary>
	/// Stress music starts after 3 seconds if it is not already playing. hasSpawnAgent blocks
	/// addHeat until the 25-second timer clears it.
	/// </summary>
	public void SpawnAgent (){
		AddTimer(PlayStressMusic, 3, false);
		numberOfAgents ++;
		hasSpawnAgent = true;
		heat = 0;
		AddTimer(hasSpawnedAgentToFalse, 25,false);
		PauseAllActorsAndSetFocusOnNewlySpawnedAgent();
	}

	private void RemoveTimeBasedScore(){
		removeScore(scoreToRemove);
	}

	private void PlayStressMusic(){
		if(!musicObject.audio.isPlaying){
			musicObject.audio.Play();
			musicObject.audio.loop = true;
		}
	}	

	public void StopStressMusic(){
		shouldFadeOutMusic = true;
	}

	public void addScore (float scoreToAdd){
		SaveSystem.Instance.SaveScore(score);
		gameCamera.GetComponent<GUIborders>().animateScoreChange(true, scoreToAdd);
		int randomPick = Random.Range(0,stealCash.Length);
		audio.clip = stealCash[randomPick];
		audio.Play();
	}

	public void removeScore (float scoreToRemove){
		SaveSystem.Instance.SaveScore(score);
		gameCamera.GetComponent<GUIborders>().animateScoreChange(false, scoreToRemove);
	}

	private void hasSpawnedAgentToFalse(){
		hasSpawnAgent = false;
	}

	private void PauseAllActorsAndSetFocusOnNewlySpawnedAgent(){
		// The agent always comes from the first spawn point. The camera follows it alone for 4
		// seconds while pawns are paused.
		GameObject newlySpawnedAgent = spawnPoints [0].GetComponent<SpawnPoint>().SpawnCharacterWithReturn();
		cameraInterestPoint.SolelyFocusOnObject(newlySpawnedAgent);
		PauseAllPawns();
		PlayDunDunDun ();
		AddTimer(ResumeAllActorsAndSetFocusOnPlayer, 4, false);
	}

	private void PlayDunDunDun(){
		audio.clip = agentIntroduction;
		audio.Play();
	}

	private void ResumeAllActorsAndSetFocusOnPlayer(){
		cameraInterestPoint.ResumeFocalStateToNormal();
		ResumeAllPawns ();
	}

	private void ReduceHeat(){
		heat -= heatReduce;
	}

	/// <summary>
	/// Guards are re-found by tag on each call, so newly spawned ones are included. The player is
	/// found by the object name Player.
	/// </summary>
	public void PauseAllPawns(){
		CountEnemies();
		GameObject.Find ("Player").GetComponent<PlayerController>().PauseActor();
		foreach(GameObject enemy in enemies){
			enemy.GetComponent<Pawn>().PauseActor();
			enemy.GetComponent<Locomotion>().PauseActor();
			enemy.GetComponent<AIGuardController>().PauseActor();
		}
	}
	
	public void AgentHasGone(){
		numberOfAgents --;
		if(numberOfAgents == 0){
			StopStressMusic();
		}
	}

	public void ResumeAllPawns(){		
		CountEnemies();
		GameObject.Find ("Player").GetComponent<PlayerController>().ResumeActor();
		foreach(GameObject enemy in enemies){
			enemy.GetComponent<Pawn>().ResumeActor();
			enemy.GetComponent<Locomotion>().ResumeActor();
			enemy.GetComponent<AIGuardController>().ResumeActor();
		}
	}
}
