/*
 * Each physics step, moves the camera's interest point to a spot blended from a list of tracked
 * objects, shifted 16 units toward negative x. The list starts with the player-one object, or with
 * every Player-tagged object in co-op. Other scripts can add or remove entries, or replace the
 * list with a single object and later restore the players. FindFocalPoint reads the first entry,
 * so the list must not be empty while FixedUpdate runs.
 */
using UnityEngine;
using System.Collections.Generic;

public class WorldCameraInterest : BaseActor {
	private bool shouldFocusOnPlayer = true;	
	public List<GameObject> listOfInterestObjects;
	private Vector3 middleBetweenCharacters;
	private GameObject player;

		internal override void Awake() {
			base.Awake();
			AddPlayersToFocusList();
	}

	void Start () {
		SetFocusOnPlayer();
	}

	internal override void FixedUpdate () {
		Debug.DrawLine(gameObject.transform.position,GameObject.Find ("Main Camera").transform.position);
		gameObject.transform.position = FindFocalPoint();
	}

	public void AddMeToFocus(GameObject objectToFocusOn){
		if(!listOfInterestObjects.Contains(objectToFocusOn)){
			listOfInterestObjects.Add(objectToFocusOn);
		}
	}

	public void RemoveMeFromFocus(GameObject objectToLooseFocusOn){
		if(listOfInterestObjects.Contains(objectToLooseFocusOn)){
			listOfInterestObjects.Remove(objectToLooseFocusOn);
		}
	}

	public void ResumeFocalStateToNormal(){
		shouldFocusOnPlayer = true;
		listOfInterestObjects.Clear();
		SetFocusOnPlayer();
		AddPlayersToFocusList();
	}

	public void SolelyFocusOnObject(GameObject objectToFocusOn){
		listOfInterestObjects.Clear();
		shouldFocusOnPlayer = false;
		AddMeToFocus(objectToFocusOn);
	}

	private void SetFocusOnPlayer(){
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		foreach(GameObject go in players){
			if(go.GetComponent<PlayerController>().player1){
				player = go;
			}
		}
	}

	/// <summary>
	/// Each entry moves the result 75% toward its own position. The lerp starts from the running
	/// result when that entry is within 15 units of player one and player focus is on. Otherwise it
	/// starts from the first entry, discarding earlier blends. Example: two nearby entries at x 0
	/// and x 8 give 0, then 6, then -10 after the shift.
	/// </summary>
	private Vector3 FindFocalPoint(){
		Vector3 middleBetweenCharacters = listOfInterestObjects[0].transform.position;
		foreach(GameObject go in listOfInterestObjects){
			if(Vector3.Distance(player.transform.position,go.transform.position) < 15 && shouldFocusOnPlayer){
				middleBetweenCharacters = Vector3.Lerp(middleBetweenCharacters,go.transform.position,0.75f);
			} else {
				middleBetweenCharacters = Vector3.Lerp(listOfInterestObjects[0].transform.position,go.transform.position,0.75f);
			}
		}
		middleBetweenCharacters = new Vector3(middleBetweenCharacters.x-16,middleBetweenCharacters.y,middleBetweenCharacters.z);
		return middleBetweenCharacters;
	}

	private void AddPlayersToFocusList(){
		GameObject[] players = GameObject.FindGameObjectsWithTag("Player");
		if(!SaveSystem.Instance.IsCoop()){
			foreach(GameObject go in players){
				if(go.GetComponent<PlayerController>().player1){
					listOfInterestObjects.Add(go);
				}
			}
		} else {
			foreach(GameObject go in players){
				listOfInterestObjects.Add(go);
			}
		}
	}
}
