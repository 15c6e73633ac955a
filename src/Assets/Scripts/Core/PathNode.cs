/*
 * Holds one waypoint of the path graph: its A* scores and Parent, which the pathfinder writes
 * during a search, and its list of neighbour nodes. CalculatePaths builds that list by raycasting
 * from every PathNode-tagged object towards this one. It then drops neighbours hidden behind a
 * nearer node in nearly the same direction. The editor draws the node icon and its neighbour
 * lines.
 */
using UnityEngine;
using System.Collections.Generic;

public class PathNode : BaseActor {
	public List<GameObject> visibleObjects;
	public GameObject Parent;
	public float H;
	public float G;
	public float F;
	public int leafNumber;
	internal bool shouldDrawPathLines = true;
	public GameObject[] pathNodeArray;
	public float angleTolerance = 0.9f;

	
	internal override void Awake(){
		base.Awake();
		pathNodeArray = GameObject.FindGameObjectsWithTag("PathNode");

	}

	public void CalculatePaths(){
		pathNodeArray = GameObject.FindGameObjectsWithTag("PathNode");
		visibleObjects = new List<GameObject>();
		updateVisibleObjects();
		visibleObjects = cleanVisibleObjects();
	}
	public void ClearAllPaths(){
		visibleObjects.Clear();
	}
	public void ToggleVisibility(){
		shouldDrawPathLines = !shouldDrawPathLines;
	}

	public void SetNewParent(GameObject newParent){
		Parent = newParent;
	}

	/// <summary>
	/// G must already be set; H is the straight-line distance to the goal, so F estimates the total
	/// cost of a path through this node.
	/// </summary>
	public virtual void CalculateF(GameObject end){
		H = Vector3.Distance(this.gameObject.transform.position, end.transform.position);
		F = H + G;
	}

	public List<GameObject> cleanVisibleObjects(){
		// This is the same list object as visibleObjects, so removals are collected first and
		// applied after the loops, since changing a list inside its foreach would throw.
		List<GameObject> _pathNodes = visibleObjects;
		List<GameObject> _visiblesWhichHasLargerDistance = new List<GameObject>();

		// for all pathnodes
		foreach (GameObject _originPathNode in visibleObjects) {
			Vector3 _directionTo_originPathNode = (_originPathNode.transform.position - this.gameObject.transform.position);
			_directionTo_originPathNode.Normalize() ;
			// iterate trough the visible objects of the pathnode again
			for (int i = 0; i < _pathNodes.Count; i++) {
				GameObject _visiblePathNode = _pathNodes[i];
				// if we are not comparing the original pathnode
				if(_visiblePathNode != _originPathNode){
					Vector3 _directionTo_visiblePathNode = (_visiblePathNode.transform.position - this.gameObject.transform.position);
					_directionTo_visiblePathNode.Normalize();
					float dot = Vector3.Dot(_directionTo_originPathNode, _directionTo_visiblePathNode);
					//is the angle same?
					if(dot > angleTolerance){
						// if the original is looking in the same direction but is further off.

						// check the distance between the two
						if(Vector3.Distance(this.gameObject.transform.position, _originPathNode.transform.position) > Vector3.Distance(this.gameObject.transform.position, _visiblePathNode.transform.position)){
							// The farther of the two is marked, e.g. nodes at 3 and 8 units in one
							// direction leave only the 3-unit one; each pair is seen twice, and at
							// equal distance both end up marked.
							_visiblesWhichHasLargerDistance.Add(_originPathNode);
						}else{
							// mark the one which has a larger distance
							_visiblesWhichHasLargerDistance.Add(_visiblePathNode);
						}
					}
				}
			}
		}

		foreach (GameObject _pathNode in _visiblesWhichHasLargerDistance){
			_pathNodes.Remove(_pathNode);
		}

		return _pathNodes;
	}

	public void runBatchPathFinderTest(){
		print ("Running batchpathfind!");

		foreach (GameObject otherPathNode in pathNodeArray) {
			// For each other node the helper reports as not visible, runs a full path query; the
			// returned path is not kept.
			if(!AiHelper.aiHelper.IsVisible(this.gameObject.transform.position, otherPathNode.transform.position)  && otherPathNode != this.gameObject){
					
				PathSystem.Pathsystem.GetPath(pathNodeArray, this.gameObject.transform.position, otherPathNode.transform.position);
			}
			
		}
		 
	}

	private bool CanSeeObject(GameObject TraceStart, GameObject TraceEnd){
		RaycastHit _hitInfo = new RaycastHit();		
		Vector3 dirToTarget = TraceEnd.transform.position - TraceStart.transform.position;
		float distance = dirToTarget.magnitude;
		// With no hit along the exact distance the target counts as visible; a hit counts as clear
		// only when its transform sits at the target's position.
		if(Physics.Raycast(TraceStart.transform.position, dirToTarget.normalized, out _hitInfo, distance, -5 )){
			if(_hitInfo.transform.position != TraceEnd.transform.position){
				return false; // blocked , occluded	
			}
		}
		return true;
	}

	internal void updateVisibleObjects(){
		pathNodeArray = GameObject.FindGameObjectsWithTag("PathNode");
		visibleObjects.Clear();
		foreach (GameObject otherPathNode in pathNodeArray) {
			if(otherPathNode != this.gameObject){
				// The ray runs from the other node towards this one, not the reverse.
				if(CanSeeObject(otherPathNode, this.gameObject)){
					visibleObjects.Add(otherPathNode);
				}
			}
		}
	}

	new internal virtual void OnDrawGizmos (){
		Gizmos.DrawIcon(transform.position, "PathNode.png");
		if(shouldDrawPathLines && visibleObjects.Count > 0){
			foreach (GameObject node in visibleObjects) {
				Debug.DrawLine(this.gameObject.transform.position, node.transform.position, Color.grey);
			}
		}

	}
	
}
