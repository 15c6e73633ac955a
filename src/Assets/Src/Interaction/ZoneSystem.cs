/*
 * Builds one search zone over all path nodes and gives back the nodes near a position. At Start it
 * collects every "PathNode" object and finds their bounding edges with a margin. It then creates a
 * child named "Zone1" and passes the corners and nodes to a Zone component. FetchPathNodes tests
 * five points around a character against each zone in children. It gathers the path nodes of the
 * leaf zones that contain any of those points and highlights those zones.
 */
using UnityEngine;
using System.Collections.Generic;

public class ZoneSystem : MonoBehaviour
{
	public GameObject[] NodeArray;
	public List<GameObject> children = new List<GameObject>();
	private Vector3 topLeft, topRight, bottomLeft, bottomRight;
	
	private GameObject zone1;
	public GameObject testvector;
	
	/// <summary>
	/// Margin added around the outermost nodes when the world edges are computed.
	/// </summary>
	private float bordersize = 4.0f;
	/// <summary>
	/// Distance from the centre to each of the four extra sample points in FetchPathNodes.
	/// </summary>
	private float characterFootPrint = 4.0f;

	void Start()
	{
		// Nodes must exist before Start, because GetWorldSize and the zone both use this array.
		NodeArray = GameObject.FindGameObjectsWithTag("PathNode");
		
		GetWorldSize();
		SpawnZone();
	}
	
	private void GetWorldSize()
	{
		// Starting values of ±999 assume all nodes lie within that range on x and z.
		float rightEdge = -999f, leftEdge = 999f, topEdge = 999, bottomEdge = -999;
		
		foreach(GameObject node in NodeArray)
		{
			if (node.transform.position.x > rightEdge)
			{
				// Stores the edge with the margin added, so later comparisons on this axis use the
				// widened value.
				rightEdge = node.transform.position.x + bordersize;
			}
			if (node.transform.position.x < leftEdge)
			{
				leftEdge = node.transform.position.x -bordersize;
			}
			
			// Here "top" is the smallest z and "bottom" the largest.
			if (node.transform.position.z < topEdge)
			{
				topEdge = node.transform.position.z - bordersize;
			}
			if (node.transform.position.z > bottomEdge)
			{
				bottomEdge = node.transform.position.z + bordersize;
			}
		}
		
		// The corner names are applied as written: both "top" corners get rightEdge on x, and both
		// "bottom" corners get leftEdge. This mapping is what Zone receives.
		topLeft.x = rightEdge;
		topLeft.z = topEdge;
		
		topRight.x = rightEdge;
		topRight.z = bottomEdge;
		
		bottomLeft.x = leftEdge;
		bottomLeft.z = topEdge;
		
		bottomRight.x = leftEdge;
		bottomRight.z = bottomEdge;
	}
	
	private void SpawnZone()
	{
		zone1 = new GameObject("Zone1");
		// Every corner and the node array are set right after AddComponent, before the zone is
		// parented under this object.
		zone1.AddComponent<Zone>();
		zone1.GetComponent<Zone>().topLeft = topLeft;
		zone1.GetComponent<Zone>().topRight = topRight;
		zone1.GetComponent<Zone>().bottomLeft = bottomLeft;
		zone1.GetComponent<Zone>().bottomRight = bottomRight;
		zone1.GetComponent<Zone>().NodeArray = NodeArray;
		zone1.transform.parent = gameObject.transform;
	}
	
	/// <summary>
	/// Shared by all instances and replaced by a new list on each call, so a list returned earlier
	/// keeps its contents.
	/// </summary>
	static private List<GameObject> pathList = new List<GameObject>();
		
	public List<GameObject> FetchPathNodes(Vector3 origin)
	{
		Vector3 origin1 = origin;
		// Example: with origin (10, y, 20) and footprint 4, the samples are (14, y, 20), (6, y,
		// 20), (10, y, 24), (10, y, 16) and (10, y, 20).
		origin1.x = origin.x + characterFootPrint;
		Vector3 origin2 = origin;
		origin2.x = origin.x - characterFootPrint;
		Vector3 origin3 = origin;
		origin3.z = origin.z + characterFootPrint;
		Vector3 origin4 = origin;
		origin4.z = origin.z - characterFootPrint;

		Vector3[] characterPositions = new Vector3[5];
		characterPositions[0] = origin1;
		characterPositions[1] = origin2;
		characterPositions[2] = origin3;
		characterPositions[3] = origin4;
		characterPositions[4] = origin;

		pathList = new List<GameObject>();

		// All highlights are cleared first, so only the zones hit by this call end up lit.
		foreach (GameObject ZoneChild in children)
		{
			ZoneChild.GetComponent<Zone>().DisableHighlight();
		}

		foreach (GameObject ZoneChild in children)
		{
			if (CheckIfCharacterBoundaryEdgeIsWithinZone(ZoneChild, characterPositions))
			{
				// Only leaf zones add nodes; a non-leaf zone that contains a sample point adds
				// nothing.
				if (ZoneChild.GetComponent<Zone>().isLeaf == true)
				{
					ZoneChild.GetComponent<Zone>().Highlight();
					foreach (GameObject path in ZoneChild.GetComponent<Zone>().pathNodesWithinZone)
					{
						pathList.Add(path);
					}
				}
			}
		}
		return(pathList);
	}
	
	private bool CheckIfCharacterBoundaryEdgeIsWithinZone(GameObject Zone, Vector3[] characterBoundaryEdges)
	{
		// Returns true on the first sample point inside the zone's leaf, and false when the array
		// is empty.
		foreach(Vector3 characterEdgePosition in characterBoundaryEdges)
		{
			if(Zone.GetComponent<Zone>().CheckIfWithinLeaf(characterEdgePosition))
			{
				return true;
			}
		}
		return false;
	}
}
