/*
 * Debug helper. About every 0.1 seconds it asks the ZoneSystem on WorldEntities for nearby path
 * nodes, keeps the ones AiHelper reports as visible, and picks the nearest of those. Every frame
 * it draws a red line to that node, yellow lines to the other visible nodes, black lines to nodes
 * that are near but not visible, and four diagonal lines around itself.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoneTester : MonoBehaviour {
	public ZoneSystem ZoneSystem;
	public List<GameObject> closeCandidates = new List<GameObject>();
	public List<GameObject> closeVisibleCandidates = new List<GameObject>();
	public float tick;
	public GameObject closestNode;
	private Vector3 top; 

	// Use this for initialization
	void Start () {
		ZoneSystem = GameObject.Find("WorldEntities").GetComponent<ZoneSystem>();
		// This object is the starting target, so the red line has an end before the first check.
		closestNode = this.gameObject;
	}
	
	// Update is called once per frame
	void Update () {
		DrawCharacterBoundaries(this.gameObject.transform.position);
		if(tick > 0.1f){
			FetchPathnodes();
			DoClosestNodeCheck();
			tick = 0;
		}
		Debug.DrawLine(this.gameObject.transform.position,closestNode.transform.position, Color.red);

		foreach(GameObject candidate in closeVisibleCandidates){
			if(candidate != closestNode){
				Debug.DrawLine(this.gameObject.transform.position,candidate.transform.position, Color.yellow);
			}
		}		
		foreach(GameObject candidate in closeCandidates){
			if(!closeVisibleCandidates.Contains(candidate)){
				Debug.DrawLine(this.gameObject.transform.position,candidate.transform.position, Color.black);
			}
		}
		tick +=Time.deltaTime;
	}

	private void FetchPathnodes(){
		closeVisibleCandidates.Clear();
		closeCandidates = this.ZoneSystem.FetchPathNodes(this.gameObject.transform.position);
	}

	private void DoClosestNodeCheck(){
		// Infinity lets the first visible candidate win. If no candidate is visible, closestNode
		// keeps its previous value.
		float closestDistance = Mathf.Infinity;
		// test visible nodes
		closeVisibleCandidates.Clear();
		foreach(GameObject candidate in closeCandidates){
			if(AiHelper.aiHelper.IsVisible(this.gameObject, candidate)){
				closeVisibleCandidates.Add(candidate);
			}
		}

		foreach(GameObject candidate in closeVisibleCandidates){
			float distance = Vector3.Distance(candidate.transform.position, this.gameObject.transform.position);
			if(distance < closestDistance){
				closestDistance = distance;
				closestNode = candidate;
			}
		}

	}
	
	private void DrawCharacterBoundaries(Vector3 origin) {
		// Each corner is offset 4 units on x and z with y unchanged, so the lines run diagonally
		// to the corners of an 8-unit square centred on origin.
		float characterRadius = 4;
		Vector3 top = origin;
		
		top.x = origin.x + characterRadius;
		top.z = origin.z + characterRadius;
		
		Vector3 topLeft = origin;
		topLeft.x = origin.x - characterRadius;
		topLeft.z = origin.z + characterRadius;

		Vector3 bottomLeft = origin;
		bottomLeft.x = origin.x - characterRadius;
		bottomLeft.z = origin.z - characterRadius;

		Vector3 bottomRight = origin;
		bottomRight.x = origin.x + characterRadius;
		bottomRight.z = origin.z - characterRadius;
		
		Debug.DrawLine(origin,top);
		Debug.DrawLine(origin,topLeft);
		Debug.DrawLine(origin,bottomLeft);
		Debug.DrawLine(origin,bottomRight);
	}
}
