/*
 * Sounds an alarm when a player walks into its trigger. It wakes guards within range, adds the
 * alarm to the camera focus and spawns another agent. While active, the light blinks every quarter
 * second and guards are told about the player again on each blink. After about 12 seconds it
 * switches off and leaves the camera focus.
 */
using UnityEngine;

public class SecurityAlarm : SecurityItem {
	
	GameObject[] aiList;
	bool alarmIsOn = false;
	float flickerTick;
	float alarmTick;
	public bool drawRadius = true;
	public GameObject AlarmLight;
	public GameObject SpawnPoint;
	public float alarmRange = 100f;
	bool alarmBlinkState = false;
	GameObject alarmingPlayer;
	AudioClip alarmLoop;

	public override void Awake(){
		base.Awake();
		gameObject.AddComponent<AudioSource>();
		gameObject.GetComponent<AudioSource>().playOnAwake = false;

		// Found one time in Awake, so only guards tagged at that moment are ever notified, not
		// agents spawned later.
		aiList = GameObject.FindGameObjectsWithTag("Guard");

		alarmLoop = (AudioClip)Resources.Load("Sound/AlarmLoop");
		audio.clip = alarmLoop;
		audio.Stop();
	}

	void Update(){
		if(alarmIsOn && isEnabled)
		{
			// Every 0.25 s the light switches between 0 and 4. Each switch to 4 also tells the
			// guards about the same player again.
			if(flickerTick > 0.25f)
			{
				if(alarmBlinkState)
				{
					alarmBlinkState = false;
					AlarmLight.GetComponent<Light>().intensity = 0;
				}
				else
				{	
					//////////////////////////////This is just a fail safe so the AI know which player to follow
					//onst alarm triggered //////////////////////////
					NotifyAIAboutPlayer(alarmingPlayer);
					///////////////////////////////////////////////////////////////////////////////
					alarmBlinkState = true;
					AlarmLight.GetComponent<Light>().intensity = 4;				
				}	
				flickerTick = 0;
			}
			
			// alarmTick starts at zero when the alarm begins, so the alarm runs a little over 12
			// seconds and then resets for the next trigger.
			if(alarmTick > 12)
			{
				GameObject.Find("CameraInterest").GetComponent<WorldCameraInterest>().RemoveMeFromFocus(this.gameObject);
				alarmIsOn = false;
				alarmTick = 0;
				AlarmLight.GetComponent<Light>().enabled = false;
				audio.Stop ();
			}
			alarmTick += Time.deltaTime;
			flickerTick += Time.deltaTime;
		}
	}
	
	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.CompareTag("Player") && isEnabled)
		{					
			TriggerAlarm(other.gameObject);			
		}
	}
	
	public void TriggerAlarm(GameObject player)
	{
		// Calls while the alarm is on do nothing, so a new player entering does not change
		// alarmingPlayer or spawn more agents.
		if(!alarmIsOn && isEnabled)
		{
			audio.Play();


			alarmIsOn = true;
			alarmingPlayer = player;
			NotifyAIAboutPlayer(alarmingPlayer);
			GameObject.Find("CameraInterest").GetComponent<WorldCameraInterest>().AddMeToFocus(this.gameObject);
			AlarmLight.GetComponent<Light>().enabled = true;
			worldEntity.SpawnAgent(); // More guards spawn.				
		}
	}

	void NotifyAIAboutPlayer(GameObject player) 
	{
		foreach(GameObject ai in aiList)
		{
			// Compares the straight-line distance to alarmRange; for example, a guard 120 units
			// away with range 100 is not told.
			if(Vector3.Distance(this.gameObject.transform.position, ai.transform.position) < alarmRange){
				ai.GetComponent<AIGuardController>().EnemyPresent(player);
			}
		}
	}

	void OnDrawGizmos()
	{
		if(drawRadius)
		{
			Gizmos.DrawWireSphere(transform.position,alarmRange);
		}
	}

	public override void DisableItem() {
		base.DisableItem();

		// Only stops the blinking loop. The light, sound and camera focus are not changed here.
		alarmIsOn = false;
	}
}
