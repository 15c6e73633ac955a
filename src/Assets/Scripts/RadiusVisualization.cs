/*
 * Turns this object's light on at intensity five or off at zero.
 */
using UnityEngine;

public class RadiusVisualization : MonoBehaviour {

	void ShowRadius()
	{
		gameObject.light.intensity = 5;
	}

	void HideRadius()
	{
		gameObject.light.intensity = 0;
	}
}
