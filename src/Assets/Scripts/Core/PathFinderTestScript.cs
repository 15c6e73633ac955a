/*
 * Finds all PathNode-tagged objects at start, then about once a second runs each node's batch
 * pathfinding test.
 */
using UnityEngine;
using System.Collections.Generic;
using PathSystem;

public class PathFinderTestScript : MonoBehaviour {
	float tick;
	public GameObject[] nodeArray;
	public GameObject destination;
	public List<GameObject> tempPath = new List<GameObject>();

	// Use this for initialization

	void Start () {
		nodeArray = GameObject.FindGameObjectsWithTag("PathNode");
	}
	// Update is called once per frame
	void Update () {
		if(tick > 1.0f){
			foreach (GameObject node in nodeArray) {

				node.GetComponent<PathNode>().runBatchPathFinderTest();
			}
			tick = 0.0f;
		}
		// Added after the reset, so each new interval starts with this frame's time.
		tick += Time.deltaTime;
	}

}
