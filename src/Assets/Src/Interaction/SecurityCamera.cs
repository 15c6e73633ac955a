/*
 * Adds heat to the world while a player is both inside its trigger and in line of sight. Trigger
 * enter and exit keep a list of players in view range. Every tenth of a second Update checks each
 * of them for a clear line from the first child. While any one is visible, heatToAdd is added once
 * per check.
 */
using UnityEngine;
using System.Collections.Generic;

public class SecurityCamera : SecurityItem {

	float tick;
	GameObject player;
	public bool playerIsVisible;
	public bool doPlayerTraceNow;
	public bool playerTraceTest;
	public bool shouldbestatic;
	public List<GameObject> visiblePlayers;
	public float scanSpeed = 0.5f;

	public override void Awake(){
		base.Awake();
		if(!shouldbestatic){
			// The scan animation is on the great-grandparent, so this needs three levels of
			// parents above the camera.
			transform.parent.parent.parent.gameObject.animation["scan"].speed = scanSpeed;
		}
		// Overrides any inspector value, so each check while a player is visible adds 170 heat.
		heatToAdd = 170;
	}

	void Update(){
		if(isEnabled)
		{	
			// A counter of 0.1 s, not a per-frame check, sets the rate; heat goes up by about 170
			// ten times per second.
			if(tick > 0.1)
			{
				if(playerTraceTest){
					doPlayerTrace();
				}
				if(playerIsVisible){
					worldEntity.addHeat(heatToAdd);
				}

				tick=0;
			}
			tick+=Time.deltaTime;
		}
	}

	private void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{ 
			visiblePlayers.Add(other.gameObject);
			playerTraceTest = true;
			player = other.gameObject;
		}
		
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{	
			visiblePlayers.Remove(other.gameObject);
			if(visiblePlayers.Count == 0){			
				// Visibility is cleared only when no players remain in range. The last trace
				// result stays until then.
				playerIsVisible = false;
				playerTraceTest = false;
				player = null;
			}

		}
	}
	
	void doPlayerTrace()
	{
		foreach(GameObject testPlayer in visiblePlayers){
			// The trace starts from the first child's position. The loop stops at the first
			// visible player, so one visible player is enough.
			if(AiHelper.aiHelper.IsVisible(transform.GetChild(0).transform.position, testPlayer.transform.position))
			{
				playerIsVisible = true;
				break;
			}
			else
			{
				playerIsVisible = false;
			}
		}
	}
}
