/*
 * Tints a target object toward a fixed warm colour while the player is inside this object's
 * trigger, more strongly the closer they stand. OnTriggerEnter stores the player and sets the flag
 * that makes FixedUpdate call ColorFade each physics step. OnTriggerExit only clears the flag, so
 * the last colour applied stays.
 */
using UnityEngine;

public class HighValueObject : MonoBehaviour {

	public GameObject objectToFadeColor;
	Material materialToFadeInColor;
	bool shouldChangeColor;
	GameObject player;
	Color originalColor;
	Color targetColor;


	// Use this for initialization
	void Start () {
		
		// The target's alpha is left at the struct default of 0, matching the zeroed alpha of
		// originalColor.
		targetColor.r = 1;
		targetColor.g = 0.8f;
		targetColor.b = 0;
		originalColor = objectToFadeColor.renderer.material.color;
		originalColor.a = 0;
	}
	
	void FixedUpdate () {
	
		if(shouldChangeColor){
			ColorFade();
		}
	}

	void OnTriggerEnter(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			shouldChangeColor = true;
			player = other.gameObject;
		}
		
	}
	
	void OnTriggerExit(Collider other)
	{
		if(other.gameObject.tag == "Player")
		{
			shouldChangeColor = false;
			
		}
	}

	void ColorFade()
	{
		//Fades the object's colour by the player's distance from this object.
		
		float distance = Vector3.Distance(this.gameObject.transform.position, player.transform.position);
		// Maps distance to a 0–1 weight that falls by 0.1 per unit: 0 units gives 1, 5 gives 0.5,
		// 10 or more gives 0 or below. Color.Lerp clamps this, but the emission alpha receives it
		// unclamped.
		float scale = (100 - (distance * 10)) * 0.01f;
		Color scaledColor = Color.Lerp (originalColor,targetColor, scale);
		Color scaledEmission = new Color();
		
		scaledEmission.a = scale;
		
		objectToFadeColor.renderer.material.SetColor("_Color", scaledColor);
		objectToFadeColor.renderer.material.SetColor("_Emission", scaledEmission);
	}
}
