/*
 * Plays a camera-facing progress icon from a horizontal sprite sheet. DisplayProgression shows it
 * and restarts it at frame zero. FixedUpdate then steps the texture offset every lengthOfAnimation
 * * 0.11 seconds. The icon hides itself after the last frame, or earlier when HideProgression is
 * called.
 */
using UnityEngine;

public class CharacterInteractionGUI : MonoBehaviour
{
	private GameObject Camera;
	private float frameIndex;
	private float tick;
	private bool isDisplayingIcon;
	private Vector3 originalPosition;
	private Vector3 currentPosition;
	private float lengthOfAnimation = 10.0f;


	// Use this for initialization
	private void Start ()
	{
		Camera = GameObject.Find ("Main Camera");
		gameObject.renderer.enabled = false;
		originalPosition = gameObject.transform.position;
	}
	
	private void FixedUpdate ()
	{

		if (isDisplayingIcon)
		{
			gameObject.transform.LookAt (Camera.transform.position, Vector3.forward);
			// Pins the icon to currentPosition on every step; that value stays at the origin until
			// SetNewPosition sets it.
			gameObject.transform.position = currentPosition;
			if (tick > lengthOfAnimation * 0.11f)
			{
				PlayNextFrame ();
				tick = 0;
			}
			tick += Time.deltaTime;

		}
		
	}

	public void SetNewPosition (Vector3 _position)
	{
		currentPosition = _position;
		gameObject.transform.position = currentPosition;
	}

	public void ResetPosition ()
	{
		gameObject.transform.position = originalPosition;
	}

	public void DisplayProgression (float timeForInteraction)
	{
		// to take the bloody time length into account.
		lengthOfAnimation = timeForInteraction;
		gameObject.renderer.enabled = true;
		PlayAnimation ();

	}

	private void PlayAnimation ()
	{
		frameIndex = 0;
		renderer.material.SetTextureOffset ("_MainTex", new Vector2 (0, 0));
		isDisplayingIcon = true;
		
	}

	public void HideProgression ()
	{
		gameObject.renderer.enabled = false;
		isDisplayingIcon = false;
		tick = 0;

	}

	// Image spritesheet is 10 in width so adding 0.1 to X moves to the right
	private void PlayNextFrame ()
	{
		frameIndex += 0.1f;

		// Nine advances reach 0.9 and are shown, and the tenth passes 0.95 and hides the icon.
		// With timeForInteraction 2, that means about 10 x 0.22 = 2.2 seconds.
		if (frameIndex > 0.95f)
		{
			HideProgression ();
		}
		else
		{
			renderer.material.SetTextureOffset ("_MainTex", new Vector2 (frameIndex, 0));
		}
	}
}
