using UnityEngine;

using System.Collections.Generic;
//This class stores and manage the path gameobjects of the PathNode system
//the entities in this project uses constant local line of sight queries
//and to do that, a pawn must know what's the next destination to look for
//therefore, pawns uses an instance of this class to store the removed nodes
//as opposed to other implementations where the entire list where sent to pawns
//I decided that constant calculations on large amount of long lists were too
//performance intesive

public class CurrentPath : MonoBehaviour {
	/// <summary>
	/// The node list is consumed from its end. Stored lists must therefore hold the first waypoint
	/// last and the destination at index 0.
	/// </summary>
	public GameObject currentPathNode;
	public GameObject LastNode;
	public List<GameObject> currentPathList = new List<GameObject>();
	public bool isEmpty = true;
	bool firstTime;
	// Use this for initialization
	void Start () {
		// These placeholder objects let the Vector3 overloads of storePath keep the destination as
		// a transform position.
		LastNode = new GameObject();
		LastNode.name = "CurrentPath_LastNode";
		currentPathNode = new GameObject();
		currentPathNode.name = "CurrentPath_CurrentPathnode";
	}
	
	public void storePath(List<GameObject> inputPath, Vector3 finalDestination){
		LastNode.transform.position = finalDestination;
		// The caller's list is kept by reference, so getNextPathNode removes entries from that
		// same list.
		currentPathList = inputPath;
		isEmpty = false;
	}

	public void storePath(GameObject finalDestination){
		currentPathList.Clear ();
		LastNode.transform.position = finalDestination.transform.position;
		currentPathList.Add (finalDestination);
		currentPathNode = finalDestination;
		isEmpty = false;
	}

	public void storePath(Vector3 finalDestination){
		currentPathList.Clear ();
		LastNode.transform.position = finalDestination;
		isEmpty = false;
	}

	public void storePath(List<GameObject> inputPath, GameObject finalDestination){
		if(currentPathList.Count > 0){
			currentPathList.Clear();
		}
		LastNode.transform.position = finalDestination.transform.position;

		// inputPath must not be empty. If it already ends at finalDestination it is shared as is.
		// Otherwise the destination goes to index 0 so it is popped last.
		if(finalDestination == inputPath[0]){
			currentPathList = inputPath;
		}else{
			currentPathList.Add(finalDestination);
			foreach (GameObject node in inputPath) {
				currentPathList.Add(node);
			}
		}
		isEmpty = false;
	}

	public bool DoesThisNodeExistInThisPathList(GameObject node) {
		foreach (GameObject pathnode in currentPathList) {
			if(pathnode == node){
				return true;
			}	
		}
		return false;
	}

	public int getPathcount(){
		return currentPathList.Count;
	}

	public bool checkIfNextNodeExists(){
		if (currentPathList.Count > 0) {
			return true;
		}
		// Once Start has created LastNode, this returns true even for an empty list.
		if(LastNode != null){
			return true;
		}
		return false;
	}

	public GameObject getNextPathNode(){
		if(currentPathList.Count > 0){
			currentPathNode = currentPathList[currentPathList.Count-1];
			currentPathList.RemoveAt(currentPathList.Count-1);


		}else{
			// With no nodes left, the pawn heads for the stored final destination.
			currentPathNode = LastNode;
		}
		return currentPathNode;
	}

	public Vector3 getNextNodeCoordinates(){
		Vector3 position;
		if(currentPathList.Count > 0 ){
			position = currentPathList[currentPathList.Count-1].transform.position;
		}else{
			// (-99,-99,-99) marks an empty list. Callers must test for it before using the result
			// as a position.
			return new Vector3(-99,-99,-99);
		}
	
		return position;
	}
	
	public void clearCurrentPath(){
		currentPathList.Clear();
		isEmpty = true;
	}
}
