/*
 * Camera that each frame eases toward the "CameraInterest" object while keeping its height a fixed
 * offset above it.
 */
using UnityEngine;

public class WorldCamera : MonoBehaviour {
	GameObject[] invisibleobjects;
	GameObject cameraInterestPoint;

	void Start () {
		cameraInterestPoint = GameObject.Find("CameraInterest");
		gameObject.transform.position = new Vector3(gameObject.transform.position.x,cameraInterestPoint.transform.position.y + 26,gameObject.transform.position.z);
	}

	void Update () {
		// Each frame closes 2% of the remaining distance, so speed depends on frame rate; the next
		// line overwrites y with interest y + 30.
		gameObject.transform.position = Vector3.Lerp(gameObject.transform.position,cameraInterestPoint.transform.position, 0.02f);
		gameObject.transform.position = new Vector3(gameObject.transform.position.x,cameraInterestPoint.transform.position.y + 30,gameObject.transform.position.z);
	}
}
