/*
 * Fades in and spins an icon as the player gets close. Start makes its material fully transparent.
 * The trigger callbacks switch the effect on for a collider tagged Player and off again when it
 * leaves. While it is on, FixedUpdate sets the alpha from the player's distance and adds extra
 * spin.
 */
using UnityEngine;

public class ElevatorIcon : MonoBehaviour
{
	public GameObject objectToFade;
	private bool shouldChangeColor;
	private float rotationSpeed = 25;
	private GameObject player;
	private Color originalColor;

	private void Start ()
	{

		Color originalColor = objectToFade.renderer.material.color;

		originalColor.a = 0;
		objectToFade.renderer.material.SetColor ("_Color", originalColor);
	}

	private void FixedUpdate ()
	{
		objectToFade.transform.RotateAroundLocal (Vector3.up, Time.deltaTime * 1.0f);
		if (shouldChangeColor == true)
		{
			this.ColorFade ();
			
			objectToFade.transform.Rotate (new Vector3 (0, 1, 0), rotationSpeed * Time.deltaTime);

		}
		
	}


	private void OnTriggerEnter (Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			shouldChangeColor = true;
			player = other.gameObject;
		}
		
	}
	
	private void OnTriggerExit (Collider other)
	{
		if (other.gameObject.tag == "Player")
		{
			shouldChangeColor = false;
		}
	}

	private void ColorFade ()
	{
		// poor mans lerp, 10 units is the maximum range
		float distance = Vector3.Distance (gameObject.transform.position, player.transform.position);
		float percentageVal;

		Color objectColor = objectToFade.renderer.material.color;
		// Alpha is 1 - distance/10: 3 units gives 0.7, 10 units gives 0, and anything farther goes
		// negative.
		percentageVal = (100f - (distance * 10f)) * 0.01f;
		objectColor.a = percentageVal;
		
		objectToFade.renderer.material.SetColor ("_Color", objectColor);

	}
}
