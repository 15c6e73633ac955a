/*
 * Base for objects a player can use by standing in the trigger and holding the use button.
 * Entering the trigger tints ObjectToChangeColor gold and shows a cost indicator. Pressing use
 * starts a timed hold, and Update adds up the held time. Holding past interactionTime calls
 * PlayerInteract, which settles the cost with the world score. Letting go or being knocked down
 * cancels and clears progress. Awake must run before Start so that worldEntity exists, and
 * ObjectToChangeColor must be set before Start.
 */
using UnityEngine;

public class PlayerInteractionTrigger : BaseActor {

	//Calculates distance between player and interactable item, calls GUI code and changes the colour of a given object.
	public bool interactiontriggerIsOn = true;
	public bool playerIsClose = false;
	public bool playerIsInteracting = false;
	public bool showCost = true;
	public bool dontHighLight = false;
	/// <summary>
	/// Not read or written by the methods here.
	/// </summary>
	public int numberOfPlayersPresent = 0;
	
	public float interactionTime = 3.0f;
	
	public GameObject interactingPlayer;

	public GameObject ObjectToChangeColor;
	
	internal AudioClip interactLoop;
	internal AudioClip interactDone;
	public ColorFade ColorFade;

	internal AudioClip outOfCashBeep;
	internal AudioClip interactAudio;

	/// <summary>
	/// Settled through worldEntity when an interaction finishes. A value below 1 lets the
	/// interaction start at any score.
	/// </summary>
	public float costToInteract = 300.0f; 
	/// <summary>
	/// Seconds the button has been held in this interaction. It is reset on every start and stop.
	/// </summary>
	internal float interactionTick;

	internal Color gold;
	internal Color originalColor;

	internal GameObject costIndicator;
	internal Worldentity worldEntity;

	internal virtual void Start() {

		// Replaces any value set in the inspector with a new component, so every object fades
		// through its own instance.
		this.ColorFade = gameObject.AddComponent<ColorFade>();

		// Gold is (1, 0.8, 0, 1), the tint used for highlighting.
		gold.r = 1;
		gold.g = 0.8f;
		gold.b = 0;
		gold.a = 1;
		
		// Taken before any highlight so that SetOriginalColor fades back to the real color.
		originalColor = ObjectToChangeColor.renderer.material.color;

		SpawnCostIndicator();

		// Subclass hook. It runs after the cost indicator exists but before the sound clips are
		// loaded.
		OnStart();

		outOfCashBeep = (AudioClip)Resources.Load("Sound/OutOfCash");
		interactAudio = (AudioClip)Resources.Load("Sound/null");
		interactLoop = (AudioClip)Resources.Load("Sound/null");
		interactDone = (AudioClip)Resources.Load("Sound/null");
		// The `audio` shortcut used by the play and stop calls below relies on this component.
		gameObject.AddComponent<AudioSource>();
	}

	internal override void Awake() {
		base.Awake();

		worldEntity = GameObject.Find("WorldEntities").GetComponent<Worldentity>();
	}

	/// <summary>
	/// Each frame, first checks for a new press, then advances or ends an interaction already in
	/// progress.
	/// </summary>
	internal override void Update() {
		base.Update();

		checkIfPlayerIsInteracting();

		if(playerIsInteracting)
		{
			// Make the player stare right at this item whilst interacting.
			interactingPlayer.GetComponent<Pawn>().RotateTowards(gameObject);

			// A knockdown cancels without reward, and the held time is lost.
			if(interactingPlayer.GetComponent<PlayerController>().isKnockedDown) {
				playerStoppedInteracting();
			}
			else if (interactionTick > interactionTime) {
				PlayerInteract(interactingPlayer);
				playerStoppedInteracting();
			}
			
			//Check still pressing the button is held for player 1 or player 2.
			else if (Input.GetButton("Player1_Use") && interactingPlayer.GetComponent<PlayerController>().player1
			 || Input.GetButton("Player2_Use") && !interactingPlayer.GetComponent<PlayerController>().player1){
				// Time is added only while the tracked player's own button is held.
				interactionTick += Time.deltaTime;
			}

			else {
				// Letting go cancels, and the next press starts again from zero.
				playerStoppedInteracting();
			}
		}
	}

	internal virtual void checkIfPlayerIsInteracting(){
		if(playerIsClose  && interactiontriggerIsOn && !playerIsInteracting){
			// Only Player1_Use is checked here, so a player-two controller cannot start this base
			// interaction.
			if(Input.GetButtonDown("Player1_Use") && interactingPlayer.GetComponent<PlayerController>().player1){
				// Example: with cost 300 and score 250, this plays the out-of-cash beep instead of
				// starting.
				if(worldEntity.score >= costToInteract || costToInteract < 1){
					playerStartedInteracting();
				}
				else{
					PlayerOutOfCash();
				}
			}
		}
	}

	internal virtual void PlayerOutOfCash(){
		audio.clip = outOfCashBeep;
		audio.Play();
		costIndicator.GetComponent<TipCostIndicator>().ShouldFlicker();
	}

	internal virtual void playerStoppedInteracting(){
		interactionTick = 0;
		playerIsInteracting = false;
		// Only stops playback when the interaction loop was set. A one-shot sound such as the
		// out-of-cash beep is left to finish.
		if(audio.loop){
			audio.loop = false;
			audio.Stop();
		}
		interactingPlayer.GetComponentInChildren<CharacterInteractionGUI>().HideProgression();
		interactingPlayer.GetComponentInChildren<CharacterInteractionGUI>().ResetPosition();
		interactingPlayer.GetComponent<PlayerController>().isInteracting = false;
	}

	internal virtual void playerStartedInteracting(){
		interactionTick = 0;
		playerIsInteracting = true;
		audio.loop = true;
		audio.clip = interactLoop;
		audio.Play();
		// Needs a child named "PlayerInteractIndicatorPosition" on the cost indicator to place the
		// progress display.
		interactingPlayer.GetComponentInChildren<CharacterInteractionGUI>().SetNewPosition(costIndicator.transform.FindChild("PlayerInteractIndicatorPosition").transform.position);
		interactingPlayer.GetComponentInChildren<CharacterInteractionGUI>().DisplayProgression(interactionTime);
		interactingPlayer.GetComponent<PlayerController>().isInteracting = true;
	}

	public virtual void OnTriggerEnter(Collider other){
		if(other.gameObject.tag == "Player"){

			// The first player to enter is the one tracked. Another player entering is ignored
			// until the first leaves.
			if(!playerIsClose && interactiontriggerIsOn){
				if(!dontHighLight){
					HighLight();
				}
			
				playerIsClose = true;
				interactingPlayer = other.gameObject;
			}
		}
	}
	
	public virtual void OnTriggerExit(Collider other){
		// Only the tracked player leaving clears playerIsClose. interactingPlayer keeps its value
		// until a new player enters.
		if(other.gameObject.tag == "Player" && other.gameObject == interactingPlayer){
			playerIsClose = false;
			if(interactiontriggerIsOn){
				SetOriginalColor();
			}
		}
	}

	public virtual void PlayerInteract(GameObject player)
	{
		costIndicator.GetComponent<TipCostIndicator>().Hide();
		
		// Any non-zero cost is passed to removeScore; a cost of zero returns and leaves the score
		// unchanged.
		if(costToInteract > 0)
		{
			worldEntity.removeScore(costToInteract);
		}
		else if (costToInteract < 0)
		{
			worldEntity.removeScore(costToInteract);
		}
		else{	
			return;
		}
	}

	public virtual void SetOriginalColor(){
		this.ColorFade.FadeColor(ObjectToChangeColor, gold, originalColor, 0.15f);
		costIndicator.GetComponent<TipCostIndicator>().Hide();
	}

	public virtual  void HighLight(){
		ColorFade.FadeColor(ObjectToChangeColor, ObjectToChangeColor.renderer.material.color, gold, 0.15f);

		if(showCost || costToInteract > 0){
			// The last argument is true when the score is below the cost, marking the cost as
			// unaffordable.
			if (costToInteract <= worldentity.score)
			{
				costIndicator.GetComponent<TipCostIndicator>().DisplayCost(costToInteract, "-", false);
			} 
			else 
			{
				costIndicator.GetComponent<TipCostIndicator>().DisplayCost(costToInteract, "-", true);
			}
		}	
	}
	
	public virtual void SpawnCostIndicator()
	{
		Vector3 indicatorPosition;
		// Uses the root's x and z and the height of the WorldEntities object. The indicator is
		// parented to the root, so it moves with the whole object.
		indicatorPosition = new Vector3(gameObject.transform.root.position.x, GameObject.Find ("WorldEntities").transform.position.y, gameObject.transform.root.position.z);
		GameObject costIndicatorPrefab = (GameObject)Resources.Load("costTipIndicator");
		costIndicator = Instantiate(costIndicatorPrefab, indicatorPosition, Quaternion.identity) as GameObject;
		costIndicator.transform.parent = gameObject.transform.root.transform;
	}

	public virtual void OnStart() {}
	protected virtual void OnUpdate() {}
}
