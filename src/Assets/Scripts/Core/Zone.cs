/*
 * Divides a rectangular ground area into a tree of zones by path node count. In Start a zone
 * records the NodeArray nodes inside its bounds and, above fifteen, spawns four quadrant children
 * sharing that array, each repeating the count in its own Start. Every zone registers with the
 * ZoneSystem on its root transform and draws its outline each frame, grey or green when
 * highlighted.
 */
using UnityEngine;
using System.Collections.Generic;
public class Zone : MonoBehaviour {
	public Vector3 topLeft; // the coordinates in the top left corner
	public Vector3 topRight; // the coordinates in the top right corner
	public Vector3 bottomLeft; // the coordinates in the bottom left corner
	public Vector3 bottomRight; // the coordinates in the bottom right corner
	Vector3 center;
	public GameObject[] NodeArray;
    
	
	// split coordinates
	Vector3 topMiddle;
	Vector3 bottomMiddle;
	Vector3 leftMiddle;
	Vector3 rightMiddle;
	Vector3 middleMiddle;

    Color color;
    GameObject zone1;
    GameObject zone2;
    GameObject zone3;
    GameObject zone4;
    public GameObject[] children = new GameObject[4];
    public bool isLeaf = true;
    /// <summary>
    /// A zone with 16 or more nodes splits; exactly 15 stays a leaf.
    /// </summary>
    int maxNoesWithinLeaf = 15;
    /// <summary>
    /// Kept after a split, so non-leaf zones still list all their nodes.
    /// </summary>
    public List<GameObject> pathNodesWithinZone = new List<GameObject>();
	// Use this for initialization
	void Start () {
        color = Color.grey;
        DoPathNodesWithinLeafCheck();
        // Runs after the split check, so a parent registers before its children, whose Start comes
        // later.
        transform.root.GetComponent<ZoneSystem>().children.Add(this.gameObject);

    }

	void Update(){
		Debug.DrawLine(topLeft, topRight, color);
		Debug.DrawLine(bottomLeft , bottomRight, color);
		Debug.DrawLine(topLeft , bottomLeft, color);
		Debug.DrawLine(topRight , bottomRight, color);
	}

    private void DoPathNodesWithinLeafCheck() {
        int numberOfPathNodesWithinLeaf = 0;
        foreach (GameObject pathnode in NodeArray)
        {
            if (CheckIfWithinLeaf(pathnode.transform.position))
            {
                numberOfPathNodesWithinLeaf++;
                pathNodesWithinZone.Add(pathnode);
            }
        }

        if (numberOfPathNodesWithinLeaf > maxNoesWithinLeaf)
        {
            CalculateQuadrantSplit();
            SpawnZones();
            isLeaf = false;
        }
    }
    public void Highlight()
    {
        color = Color.green;
    }

    public void DisableHighlight()
    {
        color = Color.grey;
    }
	private void calculateCenter(){
		center.y = 0.0f;
		center.x = topLeft.x + Vector3.Distance(topLeft, topRight) * 0.5f;
		center.z = bottomLeft.z + Vector3.Distance(bottomLeft, topLeft) * 0.5f;
	}

	/// <summary>
	/// Top is the larger x and right the larger z; with bottomLeft (0,0,0), topLeft (10,0,0) and
	/// bottomRight (0,0,10), a point at x 5, z 5 counts, but one at x 10 lies on the border and
	/// belongs to no zone.
	/// </summary>
	public bool CheckIfWithinLeaf(Vector3 position){
		if(position.x > bottomLeft.x && position.x < topLeft.x &&
			position.z > bottomLeft.z && position.z < bottomRight.z){
			return true;
		}
		return false;
	}
	/// <summary>
	/// Expects axis-aligned edges with z rising toward the right and x toward the top. With topLeft
	/// (10,0,0), topRight (10,0,10) and bottomLeft (0,0,0), topMiddle becomes (10,0,5),
	/// bottomMiddle (0,0,5), leftMiddle (5,0,0), rightMiddle (5,0,10) and middleMiddle (5,0,5).
	/// </summary>
	private void CalculateQuadrantSplit(){
		topMiddle.x = topLeft.x;
		topMiddle.z = Vector3.Distance(topLeft, topRight) * 0.5f + topLeft.z;

		bottomMiddle.x = bottomLeft.x;
		bottomMiddle.z = topMiddle.z;

		leftMiddle.z = bottomLeft.z;
		leftMiddle.x = Vector3.Distance(topLeft, bottomLeft) * 0.5f + bottomLeft.x;

		rightMiddle.z = bottomRight.z;
		rightMiddle.x = leftMiddle.x;

		middleMiddle.z = topMiddle.z;
		middleMiddle.x = leftMiddle.x;
	}

	/// <summary>
	/// In the split example, zone1 covers x 5 to 10, z 0 to 5; zone2 x 5 to 10, z 5 to 10; zone3 x
	/// 0 to 5, z 0 to 5; zone4 x 0 to 5, z 5 to 10.
	/// </summary>
	private void SpawnZones(){
        zone1 = new GameObject("Zone1");
        zone1.AddComponent("Zone");
        zone1.GetComponent<Zone>().topLeft = topLeft;
        zone1.GetComponent<Zone>().topRight = topMiddle;
        zone1.GetComponent<Zone>().bottomLeft = leftMiddle;
        zone1.GetComponent<Zone>().bottomRight = middleMiddle;
		zone1.GetComponent<Zone> ().NodeArray = NodeArray;
		zone1.transform.parent = this.gameObject.transform;
        children[0] = zone1;

        zone2 = new GameObject("Zone2");
        zone2.AddComponent("Zone");
        zone2.GetComponent<Zone>().topLeft = topMiddle;
        zone2.GetComponent<Zone>().topRight = topRight;
        zone2.GetComponent<Zone>().bottomLeft = middleMiddle;
        zone2.GetComponent<Zone>().bottomRight = rightMiddle;
        zone2.GetComponent<Zone>().NodeArray = NodeArray;
		zone2.transform.parent = this.gameObject.transform;
        children[1] = zone2;

        zone3 = new GameObject("Zone3");
        zone3.AddComponent("Zone");
        zone3.GetComponent<Zone>().topLeft = leftMiddle;
        zone3.GetComponent<Zone>().topRight = middleMiddle;
        zone3.GetComponent<Zone>().bottomLeft = bottomLeft;
        zone3.GetComponent<Zone>().bottomRight = bottomMiddle;
        zone3.GetComponent<Zone>().NodeArray = NodeArray;
		zone3.transform.parent = this.gameObject.transform;
        children[2] = zone3;

        zone4 = new GameObject("Zone4");
        zone4.AddComponent("Zone");
        zone4.GetComponent<Zone>().topLeft = middleMiddle;
        zone4.GetComponent<Zone>().topRight = rightMiddle;
        zone4.GetComponent<Zone>().bottomLeft = bottomMiddle;
        zone4.GetComponent<Zone>().bottomRight = bottomRight;
        zone4.GetComponent<Zone>().NodeArray = NodeArray;
		zone4.transform.parent = this.gameObject.transform;
        children[3] = zone4;
	}




}
