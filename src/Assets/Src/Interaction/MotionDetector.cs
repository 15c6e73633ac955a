/*
 * Motion detector that raises heat and trips a linked alarm while the player moves inside its
 * trigger. Awake stores the child light's intensity and switches the light off. The light is lit
 * again when the player enters or starts moving. FixedUpdate acts only while the item is enabled
 * and the player is close. The trigger callbacks and the EnableItem/DisableItem overrides keep
 * playerIsClose, player and the light in step.
 */
using UnityEngine;

public class MotionDetector : SecurityItem {
	
	float tick;
	float intensity;
	public bool playerIsClose = false;
	GameObject player = null;
	public GameObject alarmSystem;
	AudioClip motionDetectorBeepEnter;
	AudioClip motionDetectorBeepLeave;
	private bool justPlayedEnterSound;

	// Use this for initialization
	public override void Awake () {
		base.Awake();
		intensity = gameObject.GetComponentInChildren<Light>().intensity;
		gameObject.GetComponentInChildren<Light>().intensity = 0;
		// Creates the source behind the audio property used for both beeps.
		gameObject.AddComponent<AudioSource>();

		motionDetectorBeepEnter = (AudioClip)Resources.Load("Sound/MotionDetectorBeepEnter");
		motionDetectorBeepLeave = (AudioClip)Resources.Load("Sound/motionDetectorBeepLeave");
	}
	
	void FixedUpdate () {
		if(isEnabled && playerIsClose)
		{
			// Fires at most about once per 0.15 s of presence. tick keeps growing while the player
			// stands still, so the first movement after a pause fires on the next step.
			if(tick > 0.15 && playerIsClose && player.GetComponent<PlayerController>().playerIsMoving)
			{
				worldEntity.addHeat(heatToAdd);
				if(alarmSystem != null)
				{
					alarmSystem.GetComponent<SecurityAlarm>().TriggerAlarm(player);
				}
				tick = 0;
			}
			// justPlayedEnterSound holds the previous moving state, so each beep plays once per
			// start or stop of movement rather than every step.
			if(playerIsClose && player.GetComponent<PlayerController>().playerIsMoving && !justPlayedEnterSound)
			{
				gameObject.GetComponentInChildren<Light>().intensity = intensity;
				audio.clip = motionDetectorBeepEnter;
				audio.Play();
				justPlayedEnterSound = true;
			}
			else if(playerIsClose && !player.GetComponent<PlayerController>().playerIsMoving && justPlayedEnterSound)
			{
				gameObject.GetComponentInChildren<Light>().intensity = 0;
				audio.clip = motionDetectorBeepLeave;
				audio.Play();
				justPlayedEnterSound = false;
			}
				
			tick+=Time.deltaTime;
	
		}
	}
	
	void OnDrawGizmos()
	{
		if(alarmSystem != null)
		{
			Gizmos.DrawLine(gameObject.transform.position, alarmSystem.transform.position);
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			player = other.gameObject;
			playerIsClose = true;
			if(isEnabled)
			{
				gameObject.GetComponentInChildren<Light>().intensity = intensity;
			}
		}
	}

	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.CompareTag("Player"))
		{
			playerIsClose = false;
			player = null;
			gameObject.GetComponentInChildren<Light>().intensity = 0;
			if (isEnabled)
			{
				audio.clip = motionDetectorBeepLeave;
				audio.Play();
				justPlayedEnterSound = false;
			}
			else{
				justPlayedEnterSound = false;
			}
		}
	}

	public override void EnableItem() {
		base.EnableItem();

		if(isEnabled && playerIsClose){
			gameObject.GetComponentInChildren<Light>().intensity = intensity;
		}
	}

	public override void DisableItem() {
		base.DisableItem();

		// Clearing playerIsClose here means a player still inside is ignored after re-enabling
		// until they leave and enter the trigger again.
		playerIsClose = false;
		player = null;
		gameObject.GetComponentInChildren<Light>().intensity = 0;	
	}
}
